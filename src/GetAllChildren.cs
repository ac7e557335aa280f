using UnityEngine;
using System.Collections.Generic;
/*
　子オブジェクトにメッセージを送信するとき以下のように使う。
　例：SendMessageを飛ばす場合
　obj.SendMessage ( "取得した子オブジェクトで呼ばれるメソッド名",引数 ) ;
　obj -> 対象のGameObject変数
*/
public static class GetAllChildren{
    /// <summary>
    /// 全ての子オブジェクトを取得する
    /// </summary>
    /// <param name="obj">
    /// 取得元のオブジェクト
    /// </param>
    public static List<GameObject> GetAll(this GameObject obj){
        // The list is depth-first, with each child listed before its own children.
        List<GameObject> allChildren = new List<GameObject>();
        GetChildren(obj,ref allChildren);
        return allChildren;
    }

    /// <summary>
    /// 子要素を再帰的に全て取得する
    /// </summary>
    /// <param name="obj">
    /// 親要素のオブジェクト
    /// </param>
    /// <param name="allChildren">
    /// 子要素を格納するリスト
    /// </param>
    public static void GetChildren(GameObject obj,ref List<GameObject> allChildren){
        // obj's own Transform, so the loop walks direct children and the recursion reaches every
        // descendant.
        Transform parent = obj.transform;
        if(parent.childCount == 0){
            return;//子オブジェクトを持っていない場合処理を終了する
        }
        foreach (Transform child in parent){//子オブジェクトの数ループする
            allChildren.Add(child.gameObject);//リストに子オブジェクトを追加する
            GetChildren(child.gameObject,ref allChildren);//子のオブジェクトからGetChildrenを実行する(再帰的に呼ぶ事で子供を全取得)
        }   
    }
}
/*
　使い方
  GameObject tObject = new GameObject();
　List<GameObject> returnList = tObject.GetAll();
   子オブジェクトが全てリストに格納される。
*/
