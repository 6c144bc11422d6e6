namespace ThermWin
{
	/// <summary>
	/// The side menu items that ScreenControl.HighlightMenuItem can highlight.
	/// </summary>
	public enum MenuItem
	{
		Overview,
		BasicSettings,
		Clock,
		FirmwareUpdate,
		Help
	}
}
