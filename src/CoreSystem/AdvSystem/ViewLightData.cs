/*
 * Holds four lights for a view, direct, point, spotL and spotR, each a ValueData with enable flag,
 * intensity, range, angle, position, rotation, color and an optional MoveData of target values
 * with timing. The default constructor configures a temporary ValueData per light and stores a
 * copy of it, so each stored light gets its own MoveData although the temporary has none. All four
 * lights start disabled.
 */
using UnityEngine;
using System.Runtime.Serialization;

namespace CoreSystem.AdvSystem
{
	[DataContract]
	public class ViewLightData
	{
		[DataContract]
		public class ValueData
		{
			public ValueData()
			{
				Clear();
			}
		
			/// <summary>
			/// Intensity, position and rotation come from the arguments; range 100, angle 50, a
			/// disabled state and a null move are fixed.
			/// </summary>
			public ValueData(float i,Vector3Serializer v,Vector3Serializer r)
			{
				enable = false;
				intensity = i;
				range = 100f;
				angle = 50f;
				position = new Vector3Serializer(v);
				rotation = new Vector3Serializer(r);
				color = new ColorSerializer();
				move = null;
			}
			
			public ValueData(ValueData d)
			{
				enable = d.enable;
				intensity = d.intensity;
				range = d.range;
				angle = d.angle;
				position = new Vector3Serializer(d.position);
				rotation = new Vector3Serializer(d.rotation);
				color = new ColorSerializer(d.color);
				// A source with no MoveData yields a default one (intensity 0, range 100, angle
				// 50), so a copy always has a non-null move even when Clear or the three-argument
				// constructor left the source's null.
				move = new MoveData(d.move ?? new MoveData());
			}
			public void Clear()
			{
				enable = false;
				// The outer constructor overrides this intensity of 5 for every light: 0.35 for
				// direct and 0.5 for the others.
				intensity = 5;
				range = 100f;
				angle = 50;
				position = new Vector3Serializer();
				rotation = new Vector3Serializer();
				color = new ColorSerializer();
				move = null;
			}

			[DataMember]public bool enable;
			[DataMember]public float intensity;
			[DataMember]public float range;
			[DataMember]public float angle;
			[DataMember]public Vector3Serializer position;
			[DataMember]public Vector3Serializer rotation;
			[DataMember]public ColorSerializer color;
			[DataMember]public MoveData move;
		}

		//ライトの動き
		[DataContract]
		public class MoveData
		{
			[DataMember] public Vector3Serializer position;
			[DataMember] public Vector3Serializer rotation;
			[DataMember] public ColorSerializer color;
			[DataMember] public float intensity;
			[DataMember] public float range;
			[DataMember] public float angle;
			[DataMember] public int moveMode;
			[DataMember] public float moveTime;
			[DataMember] public float moveDelay;
			[DataMember] public int moveLoop;
			[DataMember] public bool moveNext;

			public MoveData() {
				Clear();
			}
			public MoveData(MoveData d) {
				position = new Vector3Serializer(d.position);
				rotation = new Vector3Serializer(d.rotation);
				color = new ColorSerializer(d.color);
				intensity = d.intensity;
				range = d.range;
				angle = d.angle;
				moveMode = d.moveMode;
				moveTime = d.moveTime;
				moveDelay = d.moveDelay;
				moveLoop = d.moveLoop;
				moveNext = d.moveNext;
			}
			public void Clear() {
				position = new Vector3Serializer();
				rotation = new Vector3Serializer();
				color = new ColorSerializer();
				 intensity = 0;
				 range = 100f;
				 angle = 50;
				 moveMode = 0;
				 moveTime = 0f;
				 moveDelay = 0f;
				 moveLoop = 0;
				 moveNext = false;
			}
		}

		public ViewLightData() {
			 ValueData v = new ValueData();
			 v.intensity = 0.35f;
			 direct = new ValueData(v);
			 v = new ValueData();
			 v.intensity = 0.5f;
			 v.range = 50f;
			 point = new ValueData(v);

			 v = new ValueData();
			 v.intensity = 0.5f;
			 v.range = 100f;
			 v.angle = 40f;
			 // The two spotlights are mirrored: spotL at x -5 with second rotation component 2.9,
			 // spotR at x 5 with -2.9, both at height 4, angle 40 and range 100.
			 v.position = new Vector3Serializer(-5f, 4f, 0f);
			 v.rotation = new Vector3Serializer(2.3f, 2.9f, 0f);
			 spotL = new ValueData(v);
			 v = new ValueData();
			 v.intensity = 0.5f;
			 v.range = 100f;
			 v.angle = 40f;
			 v.position = new Vector3Serializer(5f, 4f, 0f);
			 v.rotation = new Vector3Serializer(2.3f, -2.9f, 0f);
			 spotR = new ValueData(v);
		}
		public ViewLightData(ViewLightData d) {
			direct = new ValueData(d.direct);
			point = new ValueData(d.point);
			spotL = new ValueData(d.spotL);
			spotR = new ValueData(d.spotR);
		}

		[DataMember]public ValueData direct;
		[DataMember]public ValueData point;
		[DataMember]public ValueData spotL;
		[DataMember]public ValueData spotR;
	}
}
