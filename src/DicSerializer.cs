/*
 * Name-to-value store kept as a list of name/value pairs for serialization, mirrored into a
 * non-serialized Dictionary for lookups. Every write, removal and deserialization rebuilds the
 * dictionary from the list, so the list is the source of truth.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.Serialization;

[System.Serializable]
public class DicSerializer<T>
{
    [System.Serializable]
    class DicList
    {
        public string name;
        public T value;
        public DicList()
        {
            name = string.Empty;
            value = default(T);
        }
    }

    List<DicList> m_flg;
    [System.NonSerialized]
    Dictionary<string, T> m_Dic;

    public DicSerializer()
    {
        m_flg = new List<DicList>();
        DicUpdate();
    }

    public int Count
    {
        get { return m_flg.Count; }
    }

    /// <summary>
    /// Called by serializers that honour OnDeserialized; the dictionary is not serialized, so it is
    /// rebuilt from the restored list.
    /// </summary>
    [OnDeserialized]
    internal void OnDeserializedMethod(StreamingContext context)
    {
        DicUpdate();
    }


    public bool ContainsKey(string n)
    {
        // m_Dic is rebuilt by the constructor, after deserialization and by DicUpdate.
        return m_Dic.ContainsKey(n);
    }

    public bool ContainsValue(T n)
    {
        return m_Dic.ContainsValue(n);
    }

    public object this[string n]
    {
        // Reading a missing name throws KeyNotFoundException; the setter casts value to T, so a
        // value of another type throws.
        get { return m_Dic[n]; }
        set
        {
            // A new name adds an entry; a known one takes the value.
            DicList a = m_flg.Find(e => { return e.name.Equals(n); });
            if (a == null)
            {
                a = new DicList();
                a.name = n;
                m_flg.Add(a);
            }
            a.value = (T)value;
            DicUpdate();
        }
    }

    /// <summary>
    /// Removes only the first entry with that name; a missing name just rebuilds the dictionary.
    /// </summary>
    public void Remove(string n)
    {
        DicList a = m_flg.Find(e => { return e.name.Equals(n); });
        if (a != null)
        {
            m_flg.Remove(a);
        }

        DicUpdate();
    }

    /// <summary>
    /// Rebuilds in list order, so if the list holds a name twice the later entry wins.
    /// </summary>
    public void DicUpdate()
    {
        m_Dic = m_Dic ?? new Dictionary<string, T>();
        m_Dic.Clear();

        foreach (DicList a in m_flg)
        {
            m_Dic[a.name] = a.value;
        }
    }

    /// <summary>
    /// Returns a new copy with values boxed as object; changing it does not affect this store.
    /// </summary>
    public Dictionary<string, object> GetDic()
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        foreach (DicList a in m_flg)
        {
            dic[a.name] = a.value;
        }
        return dic;
    }
}
