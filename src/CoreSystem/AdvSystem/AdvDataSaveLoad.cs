using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

namespace CoreSystem.AdvSystem
{
	public class AdvDataSaveLoad
	{
		public object LoadFromBinaryFile(string path)
		{
			FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read);
			BinaryFormatter binaryFormatter = new BinaryFormatter();
			object result = binaryFormatter.Deserialize(fileStream);
			fileStream.Close();
			return result;
		}
		public void SaveToBinaryFile(object obj, string path)
		{
			FileStream serializationStream = new FileStream(path, FileMode.Create, FileAccess.Write);
			BinaryFormatter binaryFormatter = new BinaryFormatter();
			binaryFormatter.Serialize(serializationStream, obj);
			serializationStream.Close();
		}
		public object LoadFromBinaryResources(string path)
		{
			TextAsset textAsset = (Resources.Load(path) as TextAsset);
			MemoryStream serializationStream = new MemoryStream(textAsset.bytes);
			BinaryFormatter binaryFormatter = new BinaryFormatter();
			object result = binaryFormatter.Deserialize(serializationStream);
			serializationStream.Close();
			return result;
		}
	}
}
