namespace ThermWin {
    /// <summary>
    /// A report sent to the device with HIDDevice.Write.
    /// </summary>
    public abstract class OutputReport : Report {
        public OutputReport(HIDDevice oDev) : base(oDev) { }
    }
}
