using System;

namespace ThermWin
{
	/// <summary>
	/// Carries the report that ThermostatDevice has just sent.
	/// </summary>
	public class ThermDataWrittenEventArgs : EventArgs
	{
		public readonly OutputReport OutputReport;

		public ThermDataWrittenEventArgs(OutputReport oOutRep)
		{
			OutputReport = oOutRep;
		}
	}
}
