using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;

namespace CoreSystem.AdvSystem
{
	/// <summary>
	/// The logs shared by every save: text read, choices taken, CG seen, BGM heard and scenes finished.
	/// </summary>
	[DataContract]
	public class AdvDataControlSystem
	{
		/// <summary>
		/// 既読: file → cut indexes read
		/// </summary>
		[DataMember]
		public Dictionary<string, List<int>> readLog;
		/// <summary>
		/// 選択肢: "file:index" → choice ids taken
		/// </summary>
		[DataMember]
		public Dictionary<string, List<int>> selectLog;
		/// <summary>
		/// CG: image names without extension
		/// </summary>
		[DataMember]
		public List<string> imageLog;
		/// <summary>
		/// BGM: file names without folder or extension
		/// </summary>
		[DataMember]
		public List<string> bgmLog;
		/// <summary>
		/// 完了したシーンのタグ
		/// </summary>
		[DataMember]
		public List<string> scenarioLog;

		public AdvDataControlSystem()
		{
			readLog = new Dictionary<string, List<int>>();
			selectLog = new Dictionary<string, List<int>>();
			imageLog = new List<string>();
			bgmLog = new List<string>();
			scenarioLog = new List<string>();
		}
		/// <summary>
		/// コピーコンストラクター
		/// </summary>
		public AdvDataControlSystem(AdvDataControlSystem d)
		{
			readLog = d.readLog.ToDictionary(a => a.Key, a => new List<int>(a.Value));
			selectLog = d.selectLog.ToDictionary(a => a.Key, a => new List<int>(a.Value));
			imageLog = new List<string>(d.imageLog);
			bgmLog = new List<string>(d.bgmLog);
			scenarioLog = new List<string>(d.scenarioLog);
		}

		#region 既読
		/// <summary>
		/// Marks the cut read; returns whether it had been read before.
		/// </summary>
		public bool SetReadLog(string file, int index)
		{
			if (GetReadLog(file, index))
			{
				return true;
			}
			if (!readLog.ContainsKey(file))
			{
				readLog[file] = new List<int>();
			}
			readLog[file].Add(index);
			return false;
		}
		public bool GetReadLog(string file, int index)
		{
			return readLog.ContainsKey(file) && readLog[file].Contains(index);
		}
		public void ClearReadLog()
		{
			readLog.Clear();
		}
		#endregion

		#region 選択肢
		public void SetSelectLog(string file, int index, int id)
		{
			var key = file + ":" + index;
			if (!selectLog.ContainsKey(key))
			{
				selectLog[key] = new List<int>();
			}
			if (!selectLog[key].Contains(id))
			{
				selectLog[key].Add(id);
			}
		}
		public bool GetSelectLog(string file, int index, int id)
		{
			var key = file + ":" + index;
			return selectLog.ContainsKey(key) && selectLog[key].Contains(id);
		}
		#endregion

		#region CG
		public void SetImageLog(string file)
		{
			if (!imageLog.Contains(file))
			{
				imageLog.Add(file);
			}
		}
		public void RemoveImageLog(string file)
		{
			imageLog.Remove(file);
		}
		public bool CheckImageLog(string file)
		{
			return imageLog.Contains(file);
		}
		/// <summary>
		/// Whether any image of the group (names starting with ident) was seen.
		/// </summary>
		public bool CheckImageLog2(string ident)
		{
			return GetImageLogCount(ident) > 0;
		}
		/// <summary>
		/// How many images of the group (names starting with ident) were seen.
		/// </summary>
		public int GetImageLogCount(string ident)
		{
			return imageLog.Count(a => a.StartsWith(ident));
		}
		#endregion

		#region BGM
		public void SetBgmLog(string file)
		{
			var name = Path.GetFileNameWithoutExtension(file);
			if (!bgmLog.Contains(name))
			{
				bgmLog.Add(name);
			}
		}
		public void RemoveBgmLog(string file)
		{
			bgmLog.Remove(Path.GetFileNameWithoutExtension(file));
		}
		public bool CheckBgmLog(string file)
		{
			return bgmLog.Contains(Path.GetFileNameWithoutExtension(file));
		}
		#endregion

		#region シーン
		public void SetSceneLog(string tag)
		{
			if (!scenarioLog.Contains(tag))
			{
				scenarioLog.Add(tag);
			}
		}
		public void RemoveSceneLog(string tag)
		{
			scenarioLog.Remove(tag);
		}
		/// <summary>
		/// Whether a scene of the group (tags starting with ident) was finished.
		/// </summary>
		public bool CheckSceneLog2(string ident)
		{
			return scenarioLog.Any(a => a.StartsWith(ident));
		}
		/// <summary>
		/// Records the scene tags of a cut's fileTag ("tag;saveTagControl;").
		/// </summary>
		public void sceneSkipSave(string fileTag, AdvOptionDataSet options)
		{
			foreach (var tag in SceneTags(fileTag))
			{
				SetSceneLog(tag);
			}
		}
		/// <summary>
		/// During a scene jump: whether this cut may be passed over, because its scene was finished before, it shows no text, or its text was read.
		/// </summary>
		public bool sceneSkipCheck(string tag, AdvOptionDataSet options, string file, int index, bool windowEnable)
		{
			return SceneTags(tag).Any(a => scenarioLog.Contains(a)) || !windowEnable || GetReadLog(file, index);
		}
		static IEnumerable<string> SceneTags(string fileTag)
		{
			return (fileTag ?? string.Empty).Split(';').Where(a => a != string.Empty && a != "saveTagControl");
		}
		#endregion
	}
}
