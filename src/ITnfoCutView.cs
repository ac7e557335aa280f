using UnityEngine;

/// <summary>
/// A banner view of InformationCutinControl: shows the banner text and returns the running motion.
/// </summary>
public interface ITnfoCutView
{
    Coroutine OnOpenMotion(string txt);
}
