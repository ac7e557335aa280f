using UnityEngine;

/// <summary>
/// なんとなくリテラルとして使用可
/// </summary>
public class literalDataSet
{
	public literalDataSet ()
	{
	}
	/// <summary>
	/// 難度
	/// 使用箇所　戦闘開始前
	/// </summary>
	public enum DifficultyType{
		/// <summary>
		/// Values start at 1, so a default of 0 matches no difficulty.
		/// </summary>
		Easy = 1,           
		Normal = 2,         
		Hard = 3,           
		VeryHard = 4,       
		Crazy = 5,          
	}

}
