/*
 * Base save record serialized as a data contract: only the DataMember fields are written, and the
 * constructor gives a fresh record zeroed flags and empty containers. The virtual hooks are empty
 * for subclasses to fill.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 記録用クラスメッセージ
/// </summary>
[DataContract]
public class UserDataSetBase
{
   //フラグ関連はデータ量削減の為1クラスにまとめておく
   [DataMember]
   public int[] Flags;         //汎用でつかう領域
   [DataMember]
   public DataFlagSet Flg;

   [DataMember]
   public int debugLevel;

   [DataMember]   //Sceneごとのデフォルト配置の記録場所
   public Dictionary<string, string> defaultScreenSet;

   [DataMember]
   public ActiveLogControl activeLogControl;

   [DataMember]
   public InformationCutinQueueDataQueue DialogQueue;

   public UserDataSetBase()
   {
      //デバッグレベルの初期化
      debugLevel = 0;

      // 200 flag slots, all starting at 0.
      Flags = new int[200];
      Flg = new DataFlagSet();
      activeLogControl = new ActiveLogControl();

      DialogQueue = new InformationCutinQueueDataQueue();

      defaultScreenSet = new Dictionary<string, string>();
   }

   public virtual void Awake()
   {
      //new UserDataSetを作成した時にはAwakeが呼ばれていない状態なので
      //作成した段階でAwakeを呼ぶ（Singletonで作成したときはこの関数は呼ばれない）

   }

   public virtual void Start()
   {
      //新しくデータを初期化時　と　データ復帰の時に呼ばれる関数            
   }

   public virtual void OnRestor()
   {
      //データ復帰の時に呼ばれる関数
   }

   public virtual void OnDataReset()
   {
      //データを初期化時　に呼ばれる関数
   }

}
