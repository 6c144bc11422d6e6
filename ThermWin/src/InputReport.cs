/*
 * Base for incoming reports: SetData stores the raw bytes first, then has the subclass parse them.
 */
namespace ThermWin {
    public abstract class InputReport : Report {
        public abstract void ProcessData();
        public InputReport(HIDDevice oDev) : base(oDev) {  }
        public void SetData(byte[] arrData) { 
            SetBuffer(arrData); 
            ProcessData();
        }
    }
}
