/*
 * Wrappers that keep a list or a single object in a private [SerializeField] field of a
 * [Serializable] class, so the value can be serialised as an object's field and read back through
 * ToList.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

/// <summary>
/// SerializationDictionary.cs
/// </summary>
[System.Serializable]
public class Serialization<T>
{
    // 私的メンバー
    [SerializeField]
    private List<T> target;
    // 公的プロパティ
    public Serialization(List<T> target) { this.target = target; }

    /// <summary>
    /// Returns the same list instance given to the constructor, not a copy.
    /// </summary>
    public List<T> ToList() { return target; }
}
[System.Serializable]
public class Serialization 
{
    // 私的メンバー
    [SerializeField]
    private List<object> target;
    // 公的プロパティ
    public Serialization(List<object> target) { this.target = target; }
    public List<object> ToList() { return target; }
}
[System.Serializable]
public class SerializationObj 
{
    // 私的メンバー
    [SerializeField]
    private object target;
    // 公的プロパティ
    public SerializationObj(object target) { this.target = target; }

    /// <summary>
    /// Returns the single wrapped object, not a list.
    /// </summary>
    public object ToList() { return target; }
}
