namespace ThermWin
{
	/// <summary>
	/// The screens MainForm.ShowScreen can show.
	/// </summary>
	public enum Screens
	{
		NoDevice,
		Overview,
		BasicSettings,
		ClockDay,
		ClockWeek,
		NewFirmware
	}
}
