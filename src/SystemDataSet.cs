/*
 * System-wide save data: adventure log control, a 100-slot int flag array and a keyed flag set.
 * The default constructor builds empty parts and lets AdvEventUser and DefaultNodeEventClass
 * register their system flags in Flg. The copy constructor builds new parts from another instance.
 */
using System;
using UnityEngine;
using System.Runtime.Serialization;
using CoreSystem.AdvSystem;

[DataContract]
public class SystemDataSet : IGameDatasDataBase{
    [DataMember]
	public AdvDataControlSystem advDataControl;	//論理システム用フラグ
    [DataMember]
	public int[] Flags;	//アドベンチャー用仮システムフラグ
    [DataMember]
	public DataFlagSet Flg;	//hashtable フラグ
	//==================================================================

	public SystemDataSet (){
		advDataControl = new AdvDataControlSystem();
		Flags = new int[100];
		Flg = new DataFlagSet();
		AdvEventUser.InitializationSystemFlags(Flg,this);
		DefaultNodeEventClass.InitializationSystemFlags(Flg,this);
	}
	public SystemDataSet (SystemDataSet d){
		advDataControl = new AdvDataControlSystem(d.advDataControl);
		Flags = new int[100];
		for(int i = 0 ; i < 100 ; i++){
			// Copies exactly 100 entries, so a source array shorter than 100 throws.
			Flags[i] = d.Flags[i];
		}
		Flg = new DataFlagSet(d.Flg);
	}

	public void OnLoadDataEnd(){
	}
	public object OnTestOutPut(){return this;}
}
