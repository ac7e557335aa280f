/*
 * Saves any serializable object to a file with BinaryFormatter and reads it back, either from a
 * file or from the bytes of a Resources text asset. File loads pass every type named in the stream
 * through the nested binder. The binder accepts only this assembly's types, primitives, enums,
 * strings, object, arrays of these, and generic collections whose arguments pass the same test.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

namespace CoreSystem.AdvSystem
{
	public class AdvDataSaveLoad
	{
		/// <summary>
		/// A file may name only the game's own types and the plain values, arrays and generic
		/// collections they are made of; any other type stops the load before it is built.
		/// </summary>
		class SaveDataBinder : SerializationBinder
		{
			public override Type BindToType(string assemblyName, string typeName)
			{
				// The type is looked up by its assembly-qualified name. An unresolved name gives
				// null and is rejected the same way as a type that is not allowed.
				Type type = Type.GetType(typeName + ", " + assemblyName);
				if (type == null || !IsSaveType(type))
				{
					throw new SerializationException("Type not allowed in save data: " + typeName);
				}
				return type;
			}

			static bool IsSaveType(Type type)
			{
				if (type.IsArray)
				{
					return IsSaveType(type.GetElementType());
				}
				// A generic type passes only if every type argument passes, so List<int> is
				// accepted but a Dictionary holding a foreign type is not, even for this
				// assembly's own generics.
				if (type.IsGenericType && !type.GetGenericArguments().All(IsSaveType))
				{
					return false;
				}
				return type.Assembly == typeof(AdvDataSaveLoad).Assembly || type.IsPrimitive || type.IsEnum
					|| type == typeof(string) || type == typeof(object)
					|| (type.IsGenericType && type.Namespace == "System.Collections.Generic");
			}
		}

		public object LoadFromBinaryFile(string path)
		{
			using (FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read))
			{
				BinaryFormatter binaryFormatter = new BinaryFormatter();
				binaryFormatter.Binder = new SaveDataBinder();
				return binaryFormatter.Deserialize(fileStream);
			}
		}
		public void SaveToBinaryFile(object obj, string path)
		{
			// FileMode.Create replaces any existing file at the path.
			FileStream serializationStream = new FileStream(path, FileMode.Create, FileAccess.Write);
			BinaryFormatter binaryFormatter = new BinaryFormatter();
			binaryFormatter.Serialize(serializationStream, obj);
			serializationStream.Close();
		}
		public object LoadFromBinaryResources(string path)
		{
			// The path is relative to a Resources folder, without extension; if the asset is
			// missing or is not a TextAsset the cast yields null and reading bytes throws.
			TextAsset textAsset = (Resources.Load(path) as TextAsset);
			MemoryStream serializationStream = new MemoryStream(textAsset.bytes);
			BinaryFormatter binaryFormatter = new BinaryFormatter();
			object result = binaryFormatter.Deserialize(serializationStream);
			serializationStream.Close();
			return result;
		}
	}
}
