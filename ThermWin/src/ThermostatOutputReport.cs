namespace ThermWin {
    /// <summary>
    /// Commands for the thermostat are filled in by ThermostatDevice through the Report setters.
    /// </summary>
    public class ThermostatOutputReport : OutputReport {
        public ThermostatOutputReport(HIDDevice oDev) : base(oDev) { }
    }
}
