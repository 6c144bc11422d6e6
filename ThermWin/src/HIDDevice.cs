using System;
using System.Threading;

namespace ThermWin {
    /// <summary>
    /// Base class of a USB HID device. FindDevice opens the first device with the given vendor and
    /// product id; a background thread then reads its input reports and hands each one to
    /// HandleDataReceived.
    /// </summary>
    public abstract class HIDDevice : IDisposable {
        private IntPtr m_hHandle = Win32Usb.InvalidHandleValue;
        private int m_nInputReportLength;
        private int m_nOutputReportLength;

        public int InputReportLength {  get { return m_nInputReportLength; }  }
        public int OutputReportLength {  get { return m_nOutputReportLength; }  }

        public abstract InputReport CreateInputReport();
        protected virtual void HandleDataReceived(InputReport oInRep) { }
        protected virtual void HandleDataWritten(OutputReport oOutRep) { }

        /// <summary>
        /// Returns null when no such device is plugged in.
        /// </summary>
        public static HIDDevice FindDevice(int nVid, int nPid, Type oType) {
            string strSearch = string.Format("vid_{0:x4}&pid_{1:x4}", nVid, nPid);
            foreach (string strPath in Win32Usb.GetDevicePaths(Win32Usb.HIDGuid)) {
                if (strPath.ToLower().IndexOf(strSearch) >= 0) {
                    HIDDevice oNewDevice = (HIDDevice)Activator.CreateInstance(oType);
                    oNewDevice.Initialise(strPath);
                    return oNewDevice;
                }
            }
            return null;
        }

        private void Initialise(string strPath) {
            m_hHandle = Win32Usb.CreateFile(strPath);
            if (m_hHandle == Win32Usb.InvalidHandleValue) throw new HIDDeviceException("Failed to open device " + strPath);
            Win32Usb.HidCaps oCaps = Win32Usb.HidP_GetCaps(m_hHandle);
            m_nInputReportLength = oCaps.InputReportByteLength;
            m_nOutputReportLength = oCaps.OutputReportByteLength;
            Thread oReader = new Thread(ReadReports);
            oReader.IsBackground = true;
            oReader.Start();
        }

        private void ReadReports() {
            IntPtr hHandle = m_hHandle;
            byte[] arrBuff = new byte[m_nInputReportLength];
            // ReadFile fails once the device is gone or the handle is closed, which ends the thread.
            while (Win32Usb.ReadFile(hHandle, arrBuff)) {
                InputReport oInRep = CreateInputReport();
                oInRep.SetData(arrBuff);
                HandleDataReceived(oInRep);
                arrBuff = new byte[m_nInputReportLength];
            }
        }

        public void Write(OutputReport oOutRep) {
            if (!Win32Usb.WriteFile(m_hHandle, oOutRep.Buffer)) throw new HIDDeviceException("Probably the device was removed");
            HandleDataWritten(oOutRep);
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool bDisposing) {
            if (m_hHandle != Win32Usb.InvalidHandleValue) {
                Win32Usb.CloseHandle(m_hHandle);
                m_hHandle = Win32Usb.InvalidHandleValue;
            }
        }
    }
}
