/*
 * Holds the float parts of Unity's Vector2, Vector3 and Color, and a Transform's local position,
 * Euler rotation and scale, in plain classes marked for DataContract serialization. Each class has
 * a constructor that gives a default value, a copy constructor and a constructor from the Unity
 * value. The vector and colour classes turn back into Unity values through their To methods.
 * TransformSerializer is built from three Vector3Serializer objects. Its copy constructor makes
 * new ones, so a copy and its source never share a vector.
 */
using UnityEngine;
using System.Runtime.Serialization;

namespace CoreSystem
{
    /// <summary>
    /// Vector2のシリアライズ
    /// </summary>
    [DataContract]
    public class Vector2Serializer
    {
        [DataMember]
        public float x;
        [DataMember]
        public float y;

        public Vector2Serializer()
        {
            x = 0;
            y = 0;
        }
        public Vector2Serializer(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
        /// <summary>
        /// コピーコンストラクター
        /// </summary>
        public Vector2Serializer(Vector2Serializer d)
        {
            // A null d throws a NullReferenceException here; the other copy constructors in this
            // file behave the same way.
            x = d.x;
            y = d.y;
        }
        public Vector2Serializer(Vector2 d)
        {
            x = d.x;
            y = d.y;
        }
        /// <summary>
        /// Unityクラスへ変換
        /// </summary>
        public Vector2 ToVector2()
        {
            // Vector2 is a struct, so changing the returned value leaves this object as it is.
            return new Vector2(x, y);
        }
    }

    /// <summary>
    /// Vector3のシリアライズ
    /// </summary>
    [DataContract]
    public class Vector3Serializer
    {
        [DataMember]
        public float x;
        [DataMember]
        public float y;
        [DataMember]
        public float z;

        public Vector3Serializer()
        {
            x = 0;
            y = 0;
            z = 0;
        }
        public Vector3Serializer(float x, float y, float z)
        {
            // All three non-default constructors go through Set, so a change to how the fields are
            // written belongs in Set.
            Set(x, y, z);
        }
        /// <summary>
        /// コピーコンストラクター
        /// </summary>
        public Vector3Serializer(Vector3Serializer d)
        {
            Set(d.x, d.y, d.z);
        }
        public Vector3Serializer(Vector3 d)
        {
            Set(d.x, d.y, d.z);
        }
        /// <summary>
        /// Changes this instance in place.
        /// </summary>
        public void Set(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
        /// <summary>
        /// Unityクラスへ変換
        /// </summary>
        public Vector3 ToVector3()
        {
            return new Vector3(x, y, z);
        }
    }

    /// <summary>
    /// Colorのシリアライズ
    /// </summary>
    [DataContract]
    public class ColorSerializer
    {
        [DataMember]
        public float r;
        [DataMember]
        public float g;
        [DataMember]
        public float b;
        [DataMember]
        public float a;

        /// <summary>
        /// Opaque white, so an image or text with no colour given shows as it is.
        /// </summary>
        public ColorSerializer()
        {
            r = 1;
            g = 1;
            b = 1;
            a = 1;
        }
        public ColorSerializer(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
        /// <summary>
        /// コピーコンストラクター
        /// </summary>
        public ColorSerializer(ColorSerializer d)
        {
            r = d.r;
            g = d.g;
            b = d.b;
            a = d.a;
        }
        public ColorSerializer(Color d)
        {
            r = d.r;
            g = d.g;
            b = d.b;
            a = d.a;
        }
        /// <summary>
        /// A new white each time, since callers change the colour they get.
        /// </summary>
        public static ColorSerializer white
        {
            get { return new ColorSerializer(); }
        }
        /// <summary>
        /// 同じ色か
        /// </summary>
        public bool Consistent(ColorSerializer c)
        {
            // Compares the four channels with exact float equality. A channel that differs only in
            // its last bit makes the colours count as different. A null c throws a
            // NullReferenceException.
            return r == c.r && g == c.g && b == c.b && a == c.a;
        }
        /// <summary>
        /// Unityクラスへ変換
        /// </summary>
        public Color ToColor()
        {
            // Makes a new Color from the stored channels on each call, so the caller can change it
            // without touching this object.
            return new Color(r, g, b, a);
        }
    }

    /// <summary>
    /// Transformのシリアライズ（ローカル座標、回転はオイラー角）
    /// </summary>
    [DataContract]
    public class TransformSerializer
    {
        [DataMember]
        public Vector3Serializer position;
        [DataMember]
        public Vector3Serializer rotation;
        [DataMember]
        public Vector3Serializer scale;

        public TransformSerializer()
        {
            position = new Vector3Serializer();
            rotation = new Vector3Serializer();
            // Scale starts at (1, 1, 1) while position and rotation start at zero, so a default
            // transform changes neither where an object is nor its size.
            scale = new Vector3Serializer(1, 1, 1);
        }
        /// <summary>
        /// コピーコンストラクター (each vector is copied, so changing the copy leaves the source as it is)
        /// </summary>
        public TransformSerializer(TransformSerializer d)
        {
            position = new Vector3Serializer(d.position);
            rotation = new Vector3Serializer(d.rotation);
            scale = new Vector3Serializer(d.scale);
        }
        public TransformSerializer(Transform d)
        {
            // Takes local values, so they are relative to the parent. Rotation is stored as
            // Unity's local Euler angles, which Unity reports in the range 0 to 360, so an angle
            // of -90 comes back as 270.
            position = new Vector3Serializer(d.localPosition);
            rotation = new Vector3Serializer(d.localEulerAngles);
            scale = new Vector3Serializer(d.localScale);
        }
    }
}
