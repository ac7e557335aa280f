/*
 * Holds a serializable routing save state: scenario file entries, the current, next and previous
 * positions, and a stack, each position stored as an isNodeData with a file, a guid and a count.
 * The constructor starts current at guid "start", and next and previous at "init".
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.Serialization;

namespace CoreSystem.RootManagers{
	/// <summary>
	/// ルートマネージャーのセーブデータ
	/// </summary>
	[DataContract]
	public class RootManagerSaveSet
	{
		[DataContract]
		public class isNodeData {
			[DataMember]
			public string	file;
			[DataMember]
			public string	guid;
			[DataMember]
			public int		count;
			public isNodeData(){
				Reset();
			}
			public isNodeData( isNodeData d ){
				Set( d );
			}
			public isNodeData( string d, string f ){
				Set( d, f );
			}
			public void Reset(){
				file = String.Empty;
				// "init" is the guid a reset position carries.
				guid = "init";
				count = 0;
			}
			public void Set( isNodeData d ){
				// Path.GetFileNameWithoutExtension drops both the directory and the extension, so
				// "dir/a.txt" is stored as "a".
				file = Path.GetFileNameWithoutExtension( d.file );
				guid = d.guid;
				count = d.count;
			}
			/// <summary>
			/// This overload changes only guid and count and keeps the current file.
			/// </summary>
			public void Set( string d ){
				guid = d;
				count = 0;
			}
			public void Set( string d, string f ){
				file = Path.GetFileNameWithoutExtension( f );
				guid = d;
				count = 0;
			}

			/// <summary>
			/// Count plays no part here; two entries match when file and guid are equal.
			/// </summary>
			public bool Contains( isNodeData d ){
				return ( ( this.file == d.file ) && ( this.guid == d.guid ) );
			}
		}
		public enum NodeType{
			id,
			/// <summary>
			/// id takes 0 and name is set to 0 explicitly, so both members have the same value.
			/// </summary>
			name = 0
		};
		[DataMember]
		public string		NodeName;
		[DataMember]
		public int			loadmode;
		[DataMember]
		public int			status;
		[DataMember]
		public string		loadSceneName;
		[DataMember]
		public string		SaveName;
		[DataMember]
		public string		SaveSubName;
		[DataMember]
		public string		over;
		[DataMember]
		public string[]		overflag;		// 上書きのフラグ文字列
		[DataMember]
		public int			snapNode;
		[DataMember]
		public int			debug;
		[DataMember]
		public List<isNodeData>	isNodes;	// シナリオファイル
		[DataMember]
		public isNodeData	currentNode;	// 現在位置
		[DataMember]
		public isNodeData	nextNode;		// 次に飛ぶ位置
		[DataMember]
		public isNodeData	prevNode;		// 前回動いてた場所
		[DataMember]
		public List<isNodeData>	stackList;	// スタック

		public RootManagerSaveSet(){
			this.NodeName = String.Empty;
			this.loadmode = 0;
			this.status = 0;
			this.loadSceneName = String.Empty;
			this.SaveName = String.Empty;
			this.SaveSubName = String.Empty;
			this.over = String.Empty;
			// Four empty slots for the override flag strings.
			this.overflag = new string[]{ String.Empty, String.Empty, String.Empty, String.Empty };
			this.snapNode = -1;
			this.debug = -1;
			this.isNodes = new List<isNodeData>();
			this.currentNode = new isNodeData( "start", String.Empty );
			this.nextNode = new isNodeData();
			this.prevNode = new isNodeData();
			this.stackList = new List<isNodeData>();
		}

		/// <summary>
		/// DataContract deserialization skips constructors, so a list missing from the data stays
		/// null; this makes an empty one.
		/// </summary>
		public void addInit(){
			if ( isNodes == null ){
				isNodes = new List<isNodeData>();
			}
		}
	}
}
