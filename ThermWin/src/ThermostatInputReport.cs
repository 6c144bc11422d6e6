/*
 * Input report whose ProcessData does nothing; ThermostatDevice parses the buffer itself.
 */
namespace ThermWin {
    public class ThermostatInputReport : InputReport {
        public ThermostatInputReport(HIDDevice oDev) : base(oDev) { }
        public override void ProcessData() { return; }
    }
}
