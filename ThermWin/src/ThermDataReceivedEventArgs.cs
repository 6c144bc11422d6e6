using System;

namespace ThermWin
{
	/// <summary>
	/// Carries the reply that ThermostatDevice has just processed.
	/// </summary>
	public class ThermDataReceivedEventArgs : EventArgs
	{
		public readonly ThermostatInputReport InputReport;

		public ThermDataReceivedEventArgs(ThermostatInputReport oInRep)
		{
			InputReport = oInRep;
		}
	}
}
