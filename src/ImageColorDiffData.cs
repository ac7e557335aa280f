/*
 * Serializable per-index colours kept as raw ARGB bytes with conversions back to Color32;
 * ImageColorDiffDataDic maps string keys to ImageColorDiffDataList.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using UnityEngine;

[DataContract]
public class ImageColorDiffDataDic : Dictionary<string, ImageColorDiffDataList>
{
}


[DataContract]
public class ImageColorDiffDataList
{
}


[DataContract]
public class ImageColorDiffData
{
    [DataMember]
    public int index;
    
    [DataMember]
    public byte a;
    [DataMember]
    public byte r;
    [DataMember]
    public byte g;
    [DataMember]
    public byte b;

    public ImageColorDiffData() {
        this.index = 0;
        this.a = 0;
        this.r = 0;
        this.g = 0;
        this.b = 0;
    }

    public ImageColorDiffData(int n, Color32 c) {
        this.index = n;
        this.a = c.a;
        this.r = c.r;
        this.g = c.g;
        this.b = c.b;
    }

    public Color32 ToColor32()
    {
        return new Color32(this.r, this.g, this.b, this.a);
    }

    public Color32 ToColor32A()
    {
        return new Color32(this.r, this.g, this.b, 255);
    }

    public Color32 Lerp (Color32 co)
    {
        // Blends from co toward the stored colour by the stored alpha and keeps co's alpha: a=128
        // gives t≈0.502, so co (255,0,0) and stored (0,0,255) give (127,0,128).
        Color32 rc = Color32.Lerp(co, ToColor32(), alpha);
        rc.a       = co.a;
        return rc;
    }
    
    public float   alpha { get { return this.a / 255f; } }
}
