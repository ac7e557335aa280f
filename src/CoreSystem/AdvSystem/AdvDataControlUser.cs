using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CoreSystem.AdvSystem
{
	/// <summary>
	/// Where the scenario stands in one save: the file, the cut, the pending jumps and the call stack.
	/// </summary>
	[DataContract]
	public class AdvDataControlUser
	{
		/// <summary>
		/// One GOSUB return point.
		/// </summary>
		[DataContract]
		public class CallStackData
		{
			[DataMember]
			public string file;
			[DataMember]
			public int index;
			[DataMember]
			public bool isCall;
		}

		[DataMember]
		public string filename;
		[DataMember]
		public string jumplabel;
		[DataMember]
		public string jumpfile;
		[DataMember]
		public int indexNum;
		[DataMember]
		public int indexMax;
		[DataMember]
		public bool IsCall;
		[DataMember]
		public List<CallStackData> callStack;
		/// <summary>
		/// このセーブで通ったシーン
		/// </summary>
		[DataMember]
		public Dictionary<string, bool> scenarioLog;

		public AdvDataControlUser()
		{
			filename = string.Empty;
			jumplabel = string.Empty;
			jumpfile = string.Empty;
			indexNum = 0;
			indexMax = 0;
			IsCall = false;
			callStack = new List<CallStackData>();
			scenarioLog = new Dictionary<string, bool>();
		}

		public bool IsEnableCallStack
		{
			get { return callStack.Count > 0; }
		}

		/// <summary>
		/// Pushes the point to come back to: the file, the cut index to resume at and whether that point was inside a call.
		/// </summary>
		public void stackCall(string file, int index, bool isCall)
		{
			callStack.Add(new CallStackData { file = file, index = index, isCall = isCall });
		}

		/// <summary>
		/// Pops the last return point.
		/// </summary>
		public CallStackData returnCall()
		{
			var d = callStack[callStack.Count - 1];
			callStack.RemoveAt(callStack.Count - 1);
			return d;
		}

		public void SetSceneLog(string s)
		{
			scenarioLog[s] = true;
		}
		public void RemoveSceneLog(string s)
		{
			scenarioLog.Remove(s);
		}
		public bool CheckSceneLog(string s)
		{
			return scenarioLog.ContainsKey(s);
		}
	}
}
