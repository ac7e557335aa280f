/*
 * Serializable description of one displayed image: file name, tag, transform, color, pivot, two
 * extra image names, flags and a list of ViewImageMoveData steps. A move step holds a transform
 * and color plus timing settings, can be built from an image's current state, and can be turned
 * back into a ViewImageData. Copy constructors rebuild nested serializers and the move list
 * instead of reusing the source's.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.Serialization;


namespace CoreSystem.AdvSystem
{
	[DataContract]
	public class ViewImageData
	{
        public ViewImageData()
        {
            id = 0;
            image = string.Empty;
            tag = string.Empty;
            transform = new TransformSerializer();
            enable = false;
            color = new ColorSerializer();
            bill = false;
            abs = 0;
            addimage = new string[2] { string.Empty, string.Empty };
            pivot = new Vector2Serializer(0.5f, 0.5f);
            flip = false;
            moveData = new List<ViewImageMoveData>();
        }
        /// <summary>
        /// Unlike the parameterless constructor, which sets the pivot to (0.5, 0.5), this one sets
        /// pivot x to 0 with y at 0.5, so images created from a file name alone get a different
        /// pivot.
        /// </summary>
        public ViewImageData(string s)
        {
            id = 0;
            image = s;
            tag = string.Empty;
            transform = new TransformSerializer();
            enable = false;
            color = new ColorSerializer();
            bill = false;
            abs = 0;
            addimage = new string[2] { string.Empty, string.Empty };
            pivot = new Vector2Serializer(0, 0.5f);
            flip = false;
            moveData = new List<ViewImageMoveData>();
        }
        public ViewImageData(ViewImageData d)
        {
            id = d.id;
            image = d.image;
            tag = d.tag;
            transform = new TransformSerializer(d.transform);
            enable = d.enable;
            color = new ColorSerializer(d.color);
            bill = d.bill;	//ビルボードかどうか
            abs = d.abs;
            // The source's addimage must have at least two elements or the indexing throws; only
            // those first two are carried over.
            addimage = new string[2];
            addimage[0] = d.addimage[0];
            addimage[1] = d.addimage[1];
            pivot = new Vector2Serializer(d.pivot);
            flip = d.flip;
            // Neither other constructor sets efx, so new objects start at its int default of 0 and
            // only copies inherit a value.
            efx = d.efx;
            moveData = new List<ViewImageMoveData>();
            foreach (ViewImageMoveData move in d.moveData)
            {
                moveData.Add(new ViewImageMoveData(move));
            }
        }
        /// <summary>
        /// Replaces the list with a new empty one instead of clearing it, so a reference taken
        /// earlier from moveData keeps its old steps.
        /// </summary>
        public void clearMove()
        {
            moveData = new List<ViewImageMoveData>();
        }
        [DataMember]
        public int id;
        [DataMember]
        public string tag;
        [DataMember]
        public string image;
        [DataMember]
        public TransformSerializer transform;
        [DataMember]
        public bool enable;     //表示有効
        [DataMember]
        public bool bill;       //ビルボード
        [DataMember]
        public ColorSerializer color;
        [DataMember]
        public string[] addimage;
        [DataMember]
        public int abs;
        [DataMember]
        public Vector2Serializer pivot;
        [DataMember]
        public bool flip;
        [DataMember]
        public int efx;
        [DataMember]
        public List<ViewImageMoveData> moveData;
    }
	
	//一時的な差分
	[DataContract]
	public class ViewImageMoveData
	{
		public ViewImageMoveData() {
			tag = string.Empty;
			transform = new TransformSerializer();
			color = new ColorSerializer();
			moveMode = 0;
			moveTime = 0f;
			moveDelay = 0f;
			moveLoop = 0;
			moveNext = false;
		}
		public ViewImageMoveData(ViewImageMoveData d) {
			tag = d.tag;
			transform = new TransformSerializer(d.transform);
			color = new ColorSerializer(d.color);
			moveMode = d.moveMode;
			moveTime = d.moveTime;
			moveDelay = d.moveDelay;
			moveLoop = d.moveLoop;
			moveNext = d.moveNext;
		}
		public ViewImageMoveData(ViewImageData d) {
			tag = d.tag;
			transform = new TransformSerializer(d.transform);
			color = new ColorSerializer(d.color);
			moveMode = 0;
			moveTime = 0f;
			moveDelay = 0f;
			moveLoop = 0;
			moveNext = false;
		}

		/// <summary>
		/// Returns a default ViewImageData whose transform and color come from this step; tag and
		/// the timing fields are not carried over.
		/// </summary>
		public ViewImageData getAvgViewImageData() {
			var v = new ViewImageData();
			v.transform =new TransformSerializer( transform);
			v.color = new ColorSerializer(color);
			return v;
		}
		[DataMember] public string tag;
		[DataMember] public TransformSerializer transform;
		[DataMember] public ColorSerializer color;
		[DataMember] public int moveMode;
		[DataMember] public float moveTime;
		[DataMember] public float moveDelay;
		[DataMember] public int moveLoop;
		[DataMember] public bool moveNext;
	}
}
