/*
 * Keeps a capped list of log strings with the newest first. Only the list is a data-contract
 * member, and the cap is 20 unless the constructor is given another.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.Serialization;

/// <summary>
/// アド獏するの再生
/// </summary>
[DataContract]
public class ActiveLogControl
{
	[DataMember]
	private List<string> _ActiveLog;

	int MaxLine	= 20;

	public ActiveLogControl()
	{
		_ActiveLog = new List<string>();
	}

	public ActiveLogControl(int n)
	{
		MaxLine	= n;
		_ActiveLog = new List<string>();
	}

	public List<string> ActiveLog { get {return _ActiveLog; } }
	public int Count { get {return _ActiveLog.Count; } }

	public void AddActiveLog(string s)
	{
		// Newest first; past MaxLine the oldest goes.
		_ActiveLog.Insert(0, s);
		if (_ActiveLog.Count > MaxLine) 
		{
			// After the insert, Count is MaxLine+1, so index MaxLine holds the oldest entry: with
			// a cap of 20, the 21st entry is dropped.
			_ActiveLog.RemoveAt(MaxLine);
		}
	}
	
	public void ClearActiveLog()
	{
		_ActiveLog.Clear();
	}

}
