/*
 * Holds the names of the camera, background and sprite animations for one view, with one flag per
 * animation and a wait count, as a serializable record. The default constructor leaves every name
 * empty and every flag off, and the copy constructor duplicates all seven fields.
 */
using UnityEngine;
using System.Runtime.Serialization;


namespace CoreSystem.AdvSystem
{
	//Tweenアニメのデータ
	[DataContract]
	public class ViewAnimeData
	{
		public ViewAnimeData() {
			 
			// Empty strings rather than null let readers test or compare the names without a null
			// check.
			camera_anime = string.Empty;
			bg_anime = string.Empty;
			sprite_anime = string.Empty;
			camera_anime_loop = false;
			bg_anime_loop = false;
			sprite_anime_loop = false;
			anime_wait = 0;
		}
		public ViewAnimeData(ViewAnimeData d) {
			
			camera_anime = d.camera_anime;
			bg_anime = d.bg_anime;
			sprite_anime = d.sprite_anime;
			camera_anime_loop = d.camera_anime_loop;
			bg_anime_loop = d.bg_anime_loop;
			sprite_anime_loop = d.sprite_anime_loop;
			anime_wait = d.anime_wait;

		}
		[DataMember] public string camera_anime;					//カメラアニメーション
		[DataMember] public string bg_anime;						//背景アニメーション
		[DataMember] public string sprite_anime;					//立ち絵アニメーション
		[DataMember] public bool camera_anime_loop;					//カメラアニメーションを 終端まで待機するかどうか
		[DataMember] public bool bg_anime_loop;						//背景アニメーションを 終端まで待機するかどうか
		[DataMember] public bool sprite_anime_loop;					//立ち絵アニメーションを 終端まで待機するかどうか
		[DataMember] public int anime_wait;                         //アニメーションの終端を待つ時間　0は終端を無視して通常通り遷移
	}
}
