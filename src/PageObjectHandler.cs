/*
 * The same paging logic, bound to a child named pageText. pages and pageMax hold the state, and
 * Update pushes them into the valueControl only when its shown values differ. pageMove clamps the
 * page and reports it through m_OnClick.
 */
using UnityEngine;
using CoreSystem;
using UnityEngine.Events;

/// ページ切り替えオブジェクト
public class PageObjectHandler : ComponentsBase
{
	[SerializeField] [SetComponent( "pageText" )] valueControl	pageText;		// ページテキスト
	public int				pages;
	public int				pageMax;

	[System.Serializable]
	public class PageObjectEvent : UnityEvent<int, int> { }
	public PageObjectEvent m_OnClick = new PageObjectEvent();
	

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if( pageText.value1 != pages || pageText.max1 != pageMax )
		{
			pageText.Set( pages, pageMax );
		}
	}

	/// ページ情報をセットする
	public void SetPage( int n, int m )
	{
		pages = n;
		pageMax = m;
	}

	// ページ情報を更新する
	public void pageMove( int n )
	{
		// An n of 999 or more means the last page, and -999 or less means the first. Otherwise the
		// step is clamped, so pages 1 with n=-3 gives 0. The event fires even when the page does
		// not change.
		if( -999 < n && n < 999 ){		//　数値
			pages += n;
			if( pages < 0 ) pages = 0;
			if( pages > pageMax ) pages = pageMax;
		}
		else if( n > 0 ){	//　最大値
			pages = pageMax;
		}
		else{	// 最小値
			pages = 0;
		}
		
		m_OnClick.Invoke( pages, pageMax );		//このデータをハンドラーへ渡す
	}
}
