/*
 * Exception for HID device failures; GenerateWithWinError appends the last Win32 error from a
 * platform call to the message, as eight hex digits.
 */
using System;
using System.Runtime.InteropServices;


namespace ThermWin {

    public class HIDDeviceException : ApplicationException {
        public HIDDeviceException(string strMessage) : base(strMessage) { }
        static public HIDDeviceException GenerateWithWinError(string strMessage) {
            return (new HIDDeviceException(String.Format("Msg:{0} WinEr:{1:X8}", strMessage, Marshal.GetLastWin32Error())));
        }
    }

}
