/*
 * Groups the per-view effect settings: the fixeffect and fixdis_* settings, a particle block, a
 * nested ViewCameraEffectsData, a transfx_* block and a fix_* block. The copy constructor copies
 * value fields directly and rebuilds the transform, color and camera-effect objects through their
 * own copy constructors. Reset touches only the transfx_* and fix_* groups, so dither, particle
 * and camera-effect settings carry over unchanged.
 */
using UnityEngine;
using System.Runtime.Serialization;

namespace CoreSystem.AdvSystem
{
	[DataContract]
	public class ViewEffectsData {
		public ViewEffectsData() {
			
			fixeffect = string.Empty;
			fixetype = 0;
			fixdis_image = string.Empty;
			fixdis_type = 0;
			fixdis_enabled = false;
			fixdis_time = 0.5f;
			fixdis_speed = 1f;
			// Each transform gets its own instance, so fixdis_trans and particle_trans can be
			// edited independently.
			fixdis_trans = new TransformSerializer();
			fixdis_color = new ColorSerializer();
			particle_type = 0;
			particle_time = 0.5f;
			particle_speed = 1f;
			particle_trans = new TransformSerializer();
			particle_enabled = false;
			cam_efx = new ViewCameraEffectsData();
			// The constructor leaves transfx_mask and fix_mask empty, but Reset sets both to
			// "ru_00", so a reset object differs from a new one in these two fields.
			transfx_mask = string.Empty;
			transfx_type = 0;
			transfx_time = 0.5f;
			transfx_enabled = false;
			fix_image = string.Empty;
			fix_mask = string.Empty;
			fix_type = 1;
			fix_alpha = 1;
			fix_time = 1f;
			fix_delay = 0f;
			fix_enable = false;
			fix_color = ColorSerializer.white;
		}
		public ViewEffectsData(ViewEffectsData d) {
			
			fixeffect = d.fixeffect;
			fixetype = d.fixetype;
			// Each of the 27 fields is assigned once, in a different order than the constructor; a
			// field added to the class but not here takes its type default in copies.
			fixdis_type = d.fixdis_type;
			fixdis_image = d.fixdis_image;
			fixdis_enabled = d.fixdis_enabled;
			fixdis_time = d.fixdis_time;
			fixdis_speed = d.fixdis_speed;
			fixdis_trans = new TransformSerializer(d.fixdis_trans);
			fixdis_color = new ColorSerializer(d.fixdis_color);
			particle_type = d.particle_type;
			particle_time = d.particle_time;
			particle_speed = d.particle_speed;
			particle_trans = new TransformSerializer(d.particle_trans);
			particle_enabled = d.particle_enabled;
			// Copying cam_efx goes through ViewCameraEffectsData's copy constructor, which
			// rebuilds all seven effect values, so the copy's camera effects are independent of
			// the source's.
			cam_efx = new ViewCameraEffectsData(d.cam_efx);
			transfx_mask = d.transfx_mask;
			transfx_type = d.transfx_type;
			transfx_time = d.transfx_time;
			transfx_enabled = d.transfx_enabled;
			fix_image = d.fix_image;
			fix_mask = d.fix_mask;
			fix_type = d.fix_type;
			fix_alpha = d.fix_alpha;
			fix_time = d.fix_time;
			fix_delay = d.fix_delay;
			fix_enable = d.fix_enable;
			fix_color =new ColorSerializer( d.fix_color);
		}

		//ポストエフェクト用のリセット。
		public void Reset() {
			transfx_mask = "ru_00";
			transfx_type = 0;
			transfx_time = 0.5f;
			transfx_enabled = false;
			fix_image = string.Empty;
			fix_mask = "ru_00";
			fix_type = 1;
			fix_alpha = 1;
			fix_time = 1f;
			fix_delay = 0f;
			fix_enable = false;
			fix_color = ColorSerializer.white;
		}

		[DataMember] public string fixeffect;			//ゆれのタイプディザインのパーセンテージか、
		[DataMember] public int fixetype;				//ゆれのタイプ
		[DataMember] public string fixdis_image;		//ディザ画像
		[DataMember] public int fixdis_type;			//ディザタイプ
		[DataMember] public float fixdis_time;			//ディザの時間。低速にできる。
		[DataMember] public float fixdis_speed;			//ディザスピード。→ディレイ	最低値0.01
		[DataMember] public ColorSerializer fixdis_color;		//ディザーカラー
		[DataMember] public TransformSerializer fixdis_trans;	//トランスフォーム。
		[DataMember] public bool fixdis_enabled;		//ディザ有効かどうか。

		[DataMember] public int particle_type;			//パーティクルタイプ
		[DataMember] public float particle_time;		//時間
		[DataMember] public float particle_speed; 		//スピード。レイトの逆の挙動。1なら初期値。
		[DataMember] public TransformSerializer particle_trans;	//ポジション、スケール、回転の情報
		[DataMember] public bool particle_enabled;				//パーティクルが有効化

		[DataMember] public ViewCameraEffectsData cam_efx;		//カメラエフェクト
		
		[DataMember] public int transfx_type;					//以下ポストエフェクト用
		[DataMember] public string transfx_mask;
		[DataMember] public float transfx_time;
		[DataMember] public bool transfx_enabled;

		[DataMember] public string fix_image;
		[DataMember] public string fix_mask;
		[DataMember] public int fix_type;
		[DataMember] public int fix_alpha;
		[DataMember] public ColorSerializer fix_color;			//色
		[DataMember] public float fix_time;
		[DataMember] public float fix_delay;
		[DataMember] public bool fix_enable;
	}
}
