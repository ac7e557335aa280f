/*
 * Holds one serializable node of a routing graph: its id, guid, scene and event strings, BGM
 * switches and a list of named outputs, each pointing to another node's guid. Set puts every field
 * back to its default and makes new empty lists. The copy constructor takes id and guid, then
 * setData copies everything else and builds new lists. GetNodeGuid and IsOutNode look up an output
 * by name so a caller can find the guid of the next node.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.Serialization;
using DG.Tweening;


namespace CoreSystem.RootManagers {
	/// <summary>
	/// ルートマネージャー用のノードデータ
	/// </summary>
	[DataContract]
	public class RootManagerDataNode
	{
		// 通し番号
		[DataMember]
		public int		id			= 0;
		// 制御類
		[DataMember]
		public int		group		= 0;
		// 基本シナリオ用
		[DataMember]
		public string	Name		= String.Empty;
		[DataMember]
		public List<OutNodes>	outNode	= null;
		[DataMember]
		public int		saveTitle	= 0;
		[DataMember]
		public string	Tags		= String.Empty;
		[DataMember]
		public string	sceneEvent	= String.Empty;
		[DataMember]
		public string	sceneName	= String.Empty;
		[DataMember]
		public int		sceneType	= 0;
		[DataMember]
		public int		flagType	= 0;
		[DataMember]
		public bool		overthrow	= false;
		[DataMember]
		public List<string>	options	= null;
		[DataMember]
		public string	sceneOption	= String.Empty;
		[DataMember]
		public string	nodeEvent	= String.Empty;
		[DataMember]
		public bool		loadImage	= false;
		[DataMember]
		public string	loadImageFile	= String.Empty;
		[DataMember]
		public string	MainBgm		= String.Empty;
		[DataMember]
		public bool		restorBgm	= false;
		[DataMember]
		public bool		stopBgm		= false;
		[DataMember]
		public int		nodeModeType = 0;
		[DataMember]
		public bool		skipScreen	= false;
		[DataMember]
		public int		skipNode	= 0;
		[DataMember]
		public bool		systemNode	= false;
		[DataMember]
		public string	memo		= String.Empty;
		[DataMember]
		public string	guid		= String.Empty;
		[DataMember]
		public string	subFile		= String.Empty;
		[DataMember]
		public string	nodePreEvent	= String.Empty;
		[DataMember]
		public string	nodePostEvent	= String.Empty;

		/// <summary>
		/// Goes through Set so that outNode and options are empty lists, not null.
		/// </summary>
		public RootManagerDataNode() {
			Set( 0, String.Empty );
		}

		/// <summary>
		/// データの初期化
		/// </summary>
		/// <param name="id">ノードのID</param>
		/// <param name="guid">ノードのGUID</param>
		public RootManagerDataNode(int id, string guid) {
			Set( id, guid );
		}

		public RootManagerDataNode( RootManagerDataNode d ) {
			id = d.id;
			guid = d.guid;

			// setData leaves id and guid alone, which is why they are copied just above.
			setData( d );
		}

		/// <summary>
		/// データの初期化
		/// </summary>
		/// <param name="id">ノードのID</param>
		/// <param name="guid">ノードのGUID</param>
		public void Set( int id, string guid ) {
			this.id = id;
			group = 0;
			Name = String.Empty;
			// New lists are made on each reset, so lists shared with an earlier copy are not
			// cleared.
			outNode = new List<OutNodes>();
			saveTitle = 0;
			Tags = String.Empty;
			sceneEvent = String.Empty;
			sceneName = String.Empty;
			sceneType = 0;
			flagType = 0;
			overthrow = false;
			options = new List<string>();
			sceneOption = String.Empty;
			nodeEvent = String.Empty;
			loadImage = false;
			loadImageFile = String.Empty;
			MainBgm = String.Empty;
			restorBgm = false;
			stopBgm = false;
			nodeModeType = 0;
			skipScreen = false;
			skipNode = 0;
			systemNode = false;
			memo = String.Empty;
			subFile = String.Empty;
			nodePreEvent = String.Empty;
			nodePostEvent = String.Empty;

			this.guid = guid;
		}

		//	出力先の名前からGUIDを取得
		public string GetNodeGuid( string name ){
			// Takes the first output with this name; duplicate names after it are never reached.
			int index = outNode.FindIndex( a => a.name == name );
			if ( index != -1 ){
				return outNode[index].guid;
			}
			return String.Empty;
		}

		/// <summary>
		/// The fallback runs name, then def, then "next". For example, with outputs "no" and
		/// "next", asking for "yes" with def "skip" returns the guid of "next". If none of them
		/// match, the result is an empty string.
		/// </summary>
		public string GetNodeGuid( string name, string def ){
			string rt = String.Empty;
			int index = outNode.FindIndex( a => a.name == name );
			if ( index != -1 ){
				rt = outNode[index].guid;
			} else {
				index = outNode.FindIndex( a => a.name == def );
				if ( index != -1 ){
					rt = outNode[index].guid;
				} else {
					index = outNode.FindIndex( a => a.name == "next" );
					if ( index != -1 ){
						rt = outNode[index].guid;
					}
				}
			}
			return rt;
		}

		public bool IsOutNode( string name ){
			OutNodes o = outNode.Find( a => a.name == name );
			// True when at least one output has this name.
			return !( o == null );
		}

		//	データを複製
		public void setData( RootManagerDataNode d ){
			group = d.group;
			Name = d.Name;
			// Each output is copied through the OutNodes constructor, so later edits to this node
			// do not change d.
			outNode = new List<OutNodes>();
			foreach ( OutNodes o in d.outNode ){
				outNode.Add( new OutNodes( o ) );
			}
			saveTitle = d.saveTitle;
			Tags = d.Tags;
			sceneEvent = d.sceneEvent;
			sceneName = d.sceneName;
			sceneType = d.sceneType;
			flagType = d.flagType;
			overthrow = d.overthrow;
			// Copies the option list itself; the strings in it are shared, which is fine because
			// strings are immutable.
			options = new List<string>( d.options );
			sceneOption = d.sceneOption;
			nodeEvent = d.nodeEvent;
			loadImage = d.loadImage;
			loadImageFile = d.loadImageFile;
			MainBgm = d.MainBgm;
			restorBgm = d.restorBgm;
			stopBgm = d.stopBgm;
			nodeModeType = d.nodeModeType;
			skipScreen = d.skipScreen;
			skipNode = d.skipNode;
			systemNode = d.systemNode;
			memo = d.memo;
			subFile = d.subFile;
			nodePreEvent = d.nodePreEvent;
			nodePostEvent = d.nodePostEvent;
		}
	}
}
