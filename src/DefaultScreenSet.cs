using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// デフォルトの画面配置データ
/// </summary>
public class DefaultScreenSet : Dictionary<string, object>
{
}
