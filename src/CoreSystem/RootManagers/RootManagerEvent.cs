using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using CoreSystem.RootManagers;

using NCalc;

namespace CoreSystem.RootManagers{
	[AttributeUsage( AttributeTargets.Class )]
	internal class RootManagerEventAttribute : Attribute {
		public RootManagerEventAttribute(){
		}
	}

	/// <summary>
	/// Script-side event object: callFunction stores the current save set and node, then scripts
	/// call the SetGoNode methods to choose the next jump.
	/// </summary>
	public class RootManagerEvent : EventClassBase {

		protected RootManagerSaveSet		_savenode;
		protected RootManagerDataNode		_node;		// ノードデータ
		protected EventClassBase.EventType	_type;
		protected string					_tag;
		protected string[]					_option;
		protected int						_return;

		public RootManagerEvent(){
		}

		/// <summary>
		/// パラメーターを初期化
		/// </summary>
		/// <param name="pam">Parameter.</param>
		public override void ParameterSetter(Dictionary<string, object> pam)
		{
			this._userData.Flg.ToObjectCopy( pam );
		}

		/// <summary>
		/// パラメーターを取得
		/// </summary>
		/// <param name="name">Name.</param>
		/// <param name="value">Value.</param>
		public override void ParameterGetter(string name, object value)
		{
			this._userData.Flg.ContainsKeyValue( name, value );
		}

		/// <summary>
		/// 関数をにすべて丸投げ
		/// </summary>
		/// <param name="name">関数名</param>
		/// <param name="arg">引数</param>
		/// <returns>objectで返却</returns>
		public override object callFunction( string name, object[] arg ){
			// Argument order is fixed: save set, node, event type, then the value the jump methods
			// return on success.
			this._savenode = (RootManagerSaveSet)arg[0];
			this._node = (RootManagerDataNode)arg[1];
			this._type = (EventClassBase.EventType)arg[2];
			this._return = (int)arg[3];

			if ( this._node != null ){
				this._tag = this._node.Tags;
			}
			// A trailing ';' is trimmed first so "a;b;" splits to two options, not three with an
			// empty last one. A node without options has none, rather than the previous node's.
			this._option = null;
			if ( this._node != null && !String.IsNullOrEmpty( this._node.sceneOption ) ){
				this._option = this._node.sceneOption.TrimEnd( new char[]{ ';' } ).Split( new char[]{ ';' } );
			}

			object ret = this.ExecNcalc( name );

			// A null expression result maps to -1, the same value the jump methods use for
			// failure.
			return ( ret != null )? (int)ret : -1;
		}

		/// <summary>
		/// ノードの移動位置を指定
		/// </summary>
		/// <param name="name">出力先の名前</param>
		public int SetSelectGoNode( string name ){
			return SetSelectGoNode( name, "next" );
		}

		/// <summary>
		/// ノードの移動位置を指定
		/// </summary>
		/// <param name="name">出力先の名前</param>
		/// <param name="def">見つからない時の出力先の名前</param>
		public int SetSelectGoNode( string name, string def ){
			// Both the save set and the node must be set by callFunction first; otherwise nothing
			// changes and -1 is returned.
			if ( this._savenode != null && this._node != null ){
				// The log shows the plain name lookup, but the stored guid uses the fallback
				// chain, so the two can differ.
				Debug.Log( "SetGoNode(" + name + ")= " + this._node.GetNodeGuid( name ) );
				this._savenode.nextNode.guid = this._node.GetNodeGuid( name, def );
				return this._return;
			}
			return -1;
		}
		/// <summary>
		/// ノードの移動位置を指定
		/// </summary>
		/// <param name="id">ノードID</param>
		public int SetGoNode( int id ){
			return SetGoNode( id, String.Empty );
		}
		/// <summary>
		/// ノードの移動位置を指定
		/// </summary>
		/// <param name="id">ノードID</param>
		/// <param name="fn">シナリオファイル</param>
		public int SetGoNode( int id, string fn ){
			if ( this._savenode != null && this._node != null ){
				Debug.Log( "SetGoNode(" + id + ")= " + id );
				this._savenode.nextNode.guid = RootManager.Instance.GetFileGuid( id, fn );
				// The file is only replaced when one is given, so an empty fn keeps the current
				// scenario file.
				if ( fn != String.Empty ){
					this._savenode.nextNode.file = Path.GetFileNameWithoutExtension( fn );
				}
				return this._return;
			}
			return -1;
		}
		/// <summary>
		/// ノードの移動位置を指定
		/// </summary>
		/// <param name="name">ノード名</param>
		public int SetGoNode( string name ){
			return SetGoNode( name, String.Empty );
		}
		/// <summary>
		/// ノードの移動位置を指定
		/// </summary>
		/// <param name="name">ノード名</param>
		/// <param name="fn">シナリオファイル名</param>
		public int SetGoNode( string name, string fn ){
			if ( this._savenode != null && this._node != null ){
				Debug.Log( "SetGoNode(" + name + ")= " + RootManager.Instance.GetFileGuid( name, fn ) );
				this._savenode.nextNode.guid = RootManager.Instance.GetFileGuid( name, fn );
				if ( fn != String.Empty ){
					this._savenode.nextNode.file = Path.GetFileNameWithoutExtension( fn );
				}
				return this._return;
			}
			return -1;
		}

		/// <summary>
		/// ノードの移動位置を指定
		/// </summary>
		/// <param name="name">ノード名</param>
		public int SetGoNodeGuid( string name ){
			return SetGoNodeGuid( name, String.Empty );
		}
		/// <summary>
		/// ノードの移動位置を指定
		/// </summary>
		/// <param name="name">ノード名</param>
		/// <param name="fn">シナリオファイル名</param>
		public int SetGoNodeGuid( string name, string fn ){
			if ( this._savenode != null && this._node != null ){
				Debug.Log( "SetGoNode(" + name + ")= " + name );
				// The name is stored as the guid unchanged, with no lookup.
				this._savenode.nextNode.guid = name;
				if ( fn != String.Empty ){
					this._savenode.nextNode.file = Path.GetFileNameWithoutExtension( fn );
				}
				return this._return;
			}
			return -1;
		}

		/// <summary>
		/// ノードのタグチェック
		/// </summary>
		/// <param name="tag">タグ文字列</param>
		/// <param name="t">検索するタグ</param>
		/// <returns>含まれていればtrue</returns>
		public bool IsTags( string tag, string t ){
			// Plain substring test, so tag "ab" also matches a search for "a"; an empty t always
			// matches.
			return !( tag.IndexOf( t ) == -1 );
		}
	}
}
