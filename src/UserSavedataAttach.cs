/*
 * Header kept with a save slot: display name, play time, save time, serial and extra flag values.
 * setData fills it from the running game.
 */
using System;
using UnityEngine;

using System.Runtime.Serialization;
using CoreSystem.AdvSystem;

[DataContract]
public class UserSavedataAttach{
    [DataMember]
	public string name;
    [DataMember]
	public long playTime;
    [DataMember]
	public string saveTime;
    [DataMember]
	public string gameSeriale;
    [DataMember]
	public DataFlagSet values;
	public UserSavedataAttach(){
		name = "title";
		playTime = 0;
		saveTime = "2015/01/01 01:01:01";
		values = new DataFlagSet();
		gameSeriale = string.Empty;
	}
	public UserSavedataAttach(UserSavedataAttach c){
		name = c.name;
		playTime = c.playTime;
		saveTime = c.saveTime;
		// The copy gets its own DataFlagSet object built from c.values instead of sharing c's
		// instance.
		values = new DataFlagSet(c.values);
		gameSeriale = c.gameSeriale;
	}
	public void setData(GameDatas gd,bool pt){
		DateTime t = DateTime.Now;
		saveTime = t.ToString("yyyy/MM/dd HH:mm:ss");
		if(pt){
			playTime = 0;
		}else{
			// Play time is in ticks of 100 ns, so 10 s since startPlayTimes (100,000,000 ticks)
			// plus a stored 50,000,000 gives 150,000,000; pt true resets it to 0.
			playTime = t.Ticks - gd.startPlayTimes.Ticks + gd.gamePlayTimes;
		}
		name = gd.rootManagerSave.SaveName + " " + gd.rootManagerSave.SaveSubName;
	}
}
