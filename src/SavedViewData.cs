/*
 * A data contract for a save slot's display data; its only member is an empty constructor.
 */
using UnityEngine;
using System.Runtime.Serialization;

/// <summary>
/// セーブスロットに表示するデータ
/// </summary>
[DataContract]
public class SavedViewData
{
	public SavedViewData(){

	}
}
