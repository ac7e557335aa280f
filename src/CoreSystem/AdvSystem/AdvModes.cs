namespace CoreSystem.AdvSystem
{
	/// <summary>
	/// シナリオの再生モード
	/// </summary>
	public enum AdvMode
	{
		Standby,
		normal,
		simple,
		locked,
	}

	/// <summary>
	/// The mode in which skip, auto and scene jump may be used.
	/// </summary>
	public static class AdvModeStatus
	{
		public const AdvMode Play = AdvMode.normal;
	}

	/// <summary>
	/// シナリオ再生の段階
	/// </summary>
	public enum AdvStageStatus
	{
		Standby,
		CheckDrawViewData,
		SetViewDataStage,
		snapScreen,
		execTransScene,
		execSoundPlay,
		execMovePlay,
		execAnimePlay,
		execViewTxt,
		execViewSelector,
		clickWaits,
		clickSkip,
		sceneSkip,
	}
}
