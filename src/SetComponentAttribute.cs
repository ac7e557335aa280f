/*
 * Two field-level attributes that only store the values given at the declaration: a path string
 * with a count and a force flag, or a path with a type string.
 */
using UnityEngine;

[System.AttributeUsage(System.AttributeTargets.Field)]
class SetComponentAttribute : System.Attribute
{
    string m_path = "";
	int m_count = 0;
    bool m_force = false;

    /// <summary>
    /// Omitted arguments default to a count of 0 and force false.
    /// </summary>
    public SetComponentAttribute(string p) { m_path = p; m_count = 0; m_force = false; }
    public SetComponentAttribute(string p, bool f) { m_path = p; m_count = 0; m_force = f; }
    public SetComponentAttribute(string p, int c) { m_path = p; m_count = c; m_force = false; }
    public SetComponentAttribute(string p, int c, bool f) { m_path = p; m_count = c; m_force = f; }

    public string path { get{ return m_path; } }
	public int count { get{ return m_count; } }
    public bool force { get{ return m_force; } }
}

[System.AttributeUsage(System.AttributeTargets.Field)]
class SetGameObjectAttribute : System.Attribute
{
    string m_path = "";
    string m_type = "";

    /// <summary>
    /// A missing type argument leaves type as the empty string.
    /// </summary>
    public SetGameObjectAttribute(string p) { m_path = p; m_type = string.Empty; }
    public SetGameObjectAttribute(string p, string t) { m_path = p; m_type = t; }

    public string path { get{ return m_path; } }
    public string type { get{ return m_type; } }
}
