/*
 * Builds a vertical list by creating one prefab row per item under a panel and resizing the panel
 * to fit. Each row and its index go to a callback supplied by the caller, which fills the row in.
 * Rows are kept in m_Lists and destroyed on each rebuild. Once all rows exist, they are linked for
 * vertical navigation.
 */
using System.Collections.Generic;
using UnityEngine;
using CoreSystem;
using UnityEngine.UI;
using UnityEngine.Events;

/// リスト生成クラス
public class coreListHandler : ComponentsBase
{
	[SerializeField] GameObject m_listPrefab;			// リストに使うプレハブ
	[SerializeField] [SetComponent( "ListPanel" )] GameObject m_ListPanel; // リスト管理パネル
	List<GameObject> m_Lists = new List<GameObject>();	// へんせいしたリスト。この中から選んでね

	public int m_Max { get; set; }		// かかえるリストの数

	public List<GameObject> Lists
	{
		get { return m_Lists; }
	}

	// Use this for initialization
	void Start () {
	}

	/// リストを作る
	public void DrawList( int m , UnityAction<ListHandlerEventData> ev )
	{
		m_Max = m ;
		clearList();
		Vector2 size = m_listPrefab.GetComponent<RectTransform>().sizeDelta ;	// リストのサイズを取る
		// Panel height is row height times count, so 40-unit rows with m=5 give 200. The cast
		// truncates the row height before multiplying.
		int height = (int)size.y * m ;
		RectTransform rect = m_ListPanel.GetComponent<RectTransform>();
		rect.sizeDelta = new Vector2( rect.sizeDelta.x , height );
		
		for( int i=0; i<m; i++ )
		{
			GameObject lst = Instantiate( m_listPrefab );	// プレハブから生成。
			lst.transform.SetParent( m_ListPanel.transform );	// 親を設定
			lst.transform.localScale = Vector3.one ;	// ローカルスケールを1にする
			// Naming rows by index lets handlers read the index back from the row's name.
			lst.name = i.ToString();				// なまえを再設定（ネストするとthis.gameObject.nameでリストのインデックスがわからなくなる。）

			RectTransform rowRect = lst.GetComponent<RectTransform>();
			// Rows stack downward from the panel's anchor, one row height apart, so row 2 sits at
			// minus two row heights.
			rowRect.anchoredPosition = new Vector2( 0 , -(size.y*i) );
			ListHandlerEventData data = new ListHandlerEventData();
			data.index = i;
			data.obj = lst;
			// The callback runs before the row is added to m_Lists, so inside it Lists holds only
			// the earlier rows.
			ev.Invoke( data );
			m_Lists.Add( lst );
		}
		// ナビゲーションで移動できるようにする
		NavigationSetters.VerticalSetter(NavigationSetters.ToSelectable(m_Lists), null, null);
	}

	/// このリストをクリアする
	public void clearList()
	{
		// Destroy takes effect at the end of the frame, so old rows stay in the hierarchy until
		// then even though the list is cleared now.
		for( int i=0;i<m_Lists.Count;i++ ){
			Destroy( m_Lists[i] );
		}
		m_Lists.Clear();
	}

	[System.Serializable]
	public class ListHandlerEventData
	{
		public int index;
		public GameObject obj;
	}
}
