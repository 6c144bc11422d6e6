// STAND-IN: replaces the Windows USB/HID API (SetupDi device lists, CreateFile/ReadFile/WriteFile on
// a HID handle, RegisterDeviceNotification), which Mono on Linux lacks. Behind it sits
// SimulatedThermostat, whose memory is the file named by the THERMOSTAT environment variable: the
// thermostat is plugged in while that file exists.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace ThermWin {
    public class Win32Usb {
        public const int WM_DEVICECHANGE = 0x0219;
        public const int DBT_DEVICEARRIVAL = 0x8000;
        public const int DBT_DEVICEREMOVECOMPLETE = 0x8004;
        public static readonly Guid HIDGuid = new Guid("4d1e55b2-f16f-11cf-88cb-001111000030");
        public static readonly IntPtr InvalidHandleValue = new IntPtr(-1);
        /// <summary>
        /// 65, or 9 for the short-report hardware.
        /// </summary>
        public static int ReportLength = 65;

        public struct HidCaps {
            public int InputReportByteLength;
            public int OutputReportByteLength;
        }

        private class OpenDevice {
            public SimulatedThermostat Thermostat;
            public BlockingCollection<byte[]> Replies = new BlockingCollection<byte[]>();
        }

        private static readonly Dictionary<IntPtr, OpenDevice> s_devices = new Dictionary<IntPtr, OpenDevice>();
        private static readonly Dictionary<IntPtr, System.Threading.Timer> s_watchers = new Dictionary<IntPtr, System.Threading.Timer>();
        private static int s_nextHandle = 1;

        private static string FileName {  get { return Environment.GetEnvironmentVariable("THERMOSTAT"); }  }
        private static bool PluggedIn {  get { return !string.IsNullOrEmpty(FileName) && File.Exists(FileName); }  }

        public static string[] GetDevicePaths(Guid gClass) {
            if (!PluggedIn) return new string[0];
            return new string[] { @"\\?\hid#vid_1eef&pid_3815#sim#{" + gClass + "}" };
        }

        public static IntPtr CreateFile(string strPath) {
            if (!PluggedIn) return InvalidHandleValue;
            OpenDevice oDev = new OpenDevice();
            oDev.Thermostat = new SimulatedThermostat(FileName);
            lock (s_devices) {
                IntPtr h = new IntPtr(s_nextHandle++);
                s_devices[h] = oDev;
                return h;
            }
        }

        private static OpenDevice Get(IntPtr h) {
            lock (s_devices) {
                OpenDevice oDev;
                return s_devices.TryGetValue(h, out oDev) ? oDev : null;
            }
        }

        public static HidCaps HidP_GetCaps(IntPtr h) {
            HidCaps oCaps;
            oCaps.InputReportByteLength = ReportLength;
            oCaps.OutputReportByteLength = ReportLength;
            return oCaps;
        }

        /// <summary>
        /// The thermostat answers at once; the reply waits here for the reader.
        /// </summary>
        public static bool WriteFile(IntPtr h, byte[] arrBuff) {
            OpenDevice oDev = Get(h);
            if (oDev == null || !PluggedIn) return false;
            byte[] arrReply = oDev.Thermostat.Process(arrBuff);
            if (arrReply != null) oDev.Replies.Add(arrReply);
            return true;
        }

        /// <summary>
        /// Blocks until a reply arrives; false once the handle is closed or the device unplugged.
        /// </summary>
        public static bool ReadFile(IntPtr h, byte[] arrBuff) {
            OpenDevice oDev = Get(h);
            while (oDev != null && !oDev.Replies.IsCompleted && PluggedIn) {
                byte[] arrReply;
                if (oDev.Replies.TryTake(out arrReply, 500)) {
                    Array.Copy(arrReply, arrBuff, Math.Min(arrReply.Length, arrBuff.Length));
                    return true;
                }
            }
            return false;
        }

        public static void CloseHandle(IntPtr h) {
            OpenDevice oDev = Get(h);
            lock (s_devices) s_devices.Remove(h);
            if (oDev != null) oDev.Replies.CompleteAdding();
        }

        /// <summary>
        /// Checks about twice a second whether the thermostat was plugged in or out, and posts
        /// WM_DEVICECHANGE to hWnd when it was.
        /// </summary>
        public static IntPtr RegisterForUsbEvents(IntPtr hWnd, Guid gClass) {
            bool bWasPlugged = PluggedIn;
            System.Threading.Timer oTimer = new System.Threading.Timer(delegate {
                bool bPlugged = PluggedIn;
                if (bPlugged == bWasPlugged) return;
                bWasPlugged = bPlugged;
                PostMessage(hWnd, WM_DEVICECHANGE, bPlugged ? DBT_DEVICEARRIVAL : DBT_DEVICEREMOVECOMPLETE);
            }, null, 500, 500);
            lock (s_watchers) {
                IntPtr h = new IntPtr(s_nextHandle++);
                s_watchers[h] = oTimer;
                return h;
            }
        }

        public static bool UnregisterForUsbEvents(IntPtr h) {
            lock (s_watchers) {
                System.Threading.Timer oTimer;
                if (!s_watchers.TryGetValue(h, out oTimer)) return false;
                oTimer.Dispose();
                s_watchers.Remove(h);
                return true;
            }
        }

        /// <summary>
        /// Mono keeps its message queue in the internal XplatUI class.
        /// </summary>
        private static void PostMessage(IntPtr hWnd, int nMsg, int nWParam) {
            Type tXplat = typeof(Form).Assembly.GetType("System.Windows.Forms.XplatUI");
            Type tMsg = typeof(Form).Assembly.GetType("System.Windows.Forms.Msg");
            MethodInfo oPost = tXplat.GetMethod("PostMessage", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic,
                null, new Type[] { typeof(IntPtr), tMsg, typeof(IntPtr), typeof(IntPtr) }, null);
            oPost.Invoke(null, new object[] { hWnd, Enum.ToObject(tMsg, nMsg), new IntPtr(nWParam), IntPtr.Zero });
        }
    }
}
