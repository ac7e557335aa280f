/*
 * Serializable state of the text window: message text, three extra strings, speaker name and
 * colors, size and speed, a face image with its own camera effects and offset, two added image
 * names and a window image. The copy constructor accepts null. Reset clears only the name, face,
 * window and option fields, leaving text, str, sizes, colors and faceeffect as they were.
 */
using UnityEngine;
using System.Runtime.Serialization;

namespace CoreSystem.AdvSystem
{
	[DataContract]
	public class ViewTextData
	{
		public ViewTextData() {
			
			name = string.Empty;
			namecolor = new ColorSerializer();
			text = string.Empty;
			str = new string[3];
			str[0] = string.Empty;
			str[1] = string.Empty;
			str[2] = string.Empty;
			textsize = 24;
			textspeed = 1.03f;
			textcolor = new ColorSerializer();
			faceimage = string.Empty;
			addimage = new string[2]{ string.Empty, string.Empty };
			faceeffect = new ViewCameraEffectsData();
			facepos = new TransformSerializer();
			faceimage_enable = false;
			windowimage = string.Empty;
			option = string.Empty;
		}
		public ViewTextData(ViewTextData d) {
			// A null source is replaced by a default instance, so copying null gives the same
			// values as new ViewTextData().
			if (d == null) {
				d = new ViewTextData();
			}
			
			name = d.name;
			namecolor = new ColorSerializer(d.namecolor);
			text = d.text;
			str = new string[3];
			// The source's str must hold at least three elements and its addimage at least two, or
			// the indexing throws.
			str[0] = d.str[0];
			str[1] = d.str[1];
			str[2] = d.str[2];
			textsize = d.textsize;
			textspeed = d.textspeed;
			textcolor = new ColorSerializer(d.textcolor);
			faceimage = d.faceimage;
			addimage = new string[2]{ d.addimage[0],d.addimage[1] };
			faceeffect = new ViewCameraEffectsData(d.faceeffect);
			facepos = new TransformSerializer(d.facepos);
			faceimage_enable = d.faceimage_enable;
			windowimage = d.windowimage;
			option = d.option;
		}

		public void Reset() {
			
			name = string.Empty;
			faceimage = string.Empty;
			addimage = new string[2]{ string.Empty, string.Empty };
			facepos = new TransformSerializer();
			faceimage_enable = false;
			windowimage = string.Empty;
			option = string.Empty;
		}

		[DataMember] public string text;						//表示テキスト
		[DataMember] public string[] str;						//表示テキスト（選択肢用に三つ確保）
		[DataMember] public string name;						//表示名前。リテラルから自動で記録される
		[DataMember] public int textsize;						//テキストサイズ
		[DataMember] public float textspeed;					//テキストスピード
		[DataMember] public ColorSerializer textcolor;						//テキスト色
		[DataMember] public ColorSerializer namecolor;						//名前の色
		[DataMember] public string faceimage;					//顔画像データ
        [DataMember] public string[] addimage;                     //追加立ち絵画像
        [DataMember] public ViewCameraEffectsData faceeffect;	//顔画像エフェクト
		[DataMember] public TransformSerializer facepos;				//顔画像オフセット
		[DataMember] public string windowimage;					//ウインドウ切り替え用の画像
		[DataMember] public bool faceimage_enable;				//フェイスセットの数値が０以上になっている描画則の制御
		/// <summary>
		/// With no DataMember attribute, option is outside the data contract, so serializers that
		/// follow it skip this field.
		/// </summary>
		public string option;
	}
}
