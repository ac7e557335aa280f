/*
 * Stores seven camera effects, from blur to sunshafts, each as a ViewCameraEffectsDataValue with
 * an enable flag and two float parameters, under shared enable and sync flags. Both classes copy
 * by building fresh value objects, so editing a copy leaves its source unchanged. Reset rebuilds
 * the seven values but keeps enable and sync as they were.
 */
using System.Runtime.Serialization;
using UnityEngine;

namespace CoreSystem.AdvSystem
{
	//カメラエフェクト
	[DataContract]
	public class ViewCameraEffectsData
	{
		public ViewCameraEffectsData() {
			enable = false;
			sync = false;
			blur = new ViewCameraEffectsDataValue();
			gray = new ViewCameraEffectsDataValue();
			sepia = new ViewCameraEffectsDataValue();
			nega = new ViewCameraEffectsDataValue();
			glow = new ViewCameraEffectsDataValue();
			motionblur = new ViewCameraEffectsDataValue();
			sunshafts = new ViewCameraEffectsDataValue();
		}
		public ViewCameraEffectsData(ViewCameraEffectsData d) {
			enable = d.enable;
			sync = d.sync;
			blur = new ViewCameraEffectsDataValue(d.blur);
			gray = new ViewCameraEffectsDataValue(d.gray);
			sepia = new ViewCameraEffectsDataValue(d.sepia);
			nega = new ViewCameraEffectsDataValue(d.nega);
			glow = new ViewCameraEffectsDataValue(d.glow);
			motionblur = new ViewCameraEffectsDataValue(d.motionblur);
			sunshafts = new ViewCameraEffectsDataValue(d.sunshafts);
		}

		public void Reset() {
			blur = new ViewCameraEffectsDataValue();
			gray = new ViewCameraEffectsDataValue();
			sepia = new ViewCameraEffectsDataValue();
			nega = new ViewCameraEffectsDataValue();
			glow = new ViewCameraEffectsDataValue();
			motionblur = new ViewCameraEffectsDataValue();
			sunshafts = new ViewCameraEffectsDataValue();
		}

		[DataMember]public bool enable;
		[DataMember]public bool sync;
		[DataMember]public ViewCameraEffectsDataValue blur;
		[DataMember]public ViewCameraEffectsDataValue gray;
		[DataMember]public ViewCameraEffectsDataValue sepia;
		[DataMember]public ViewCameraEffectsDataValue nega;
		[DataMember]public ViewCameraEffectsDataValue glow;
		[DataMember]public ViewCameraEffectsDataValue motionblur;
		[DataMember]public ViewCameraEffectsDataValue sunshafts;
	}

	//カメラエフェクトごとの値
	[DataContract]
	public class ViewCameraEffectsDataValue
	{
		public ViewCameraEffectsDataValue() {
			// A fresh value starts disabled with both parameters at 1, which is also what the
			// outer Reset falls back to for every effect.
			Set(false, 1f, 1f);
		}
		public ViewCameraEffectsDataValue(ViewCameraEffectsDataValue d) {
			Set(d);
		}

		/// <summary>
		/// Both copy paths funnel into the three-argument Set, so a new field needs changes only in
		/// that overload and this one.
		/// </summary>
		public void Set(ViewCameraEffectsDataValue d) {
			Set(d.enable, d.value0, d.value1);
		}
		public void Set(bool b, float v0, float v1) {
			enable = b;
			value0 = v0;
			value1 = v1;
		}

		[DataMember]public bool enable;
		[DataMember]public float value0;
		[DataMember]public float value1;
	}
}
