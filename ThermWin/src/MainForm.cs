/*
 * Main window that shows one ScreenControl at a time and follows the thermostat connection. On
 * load, and on each device arrival while no device is open, Connect resets ThermostatData, opens
 * the device, subscribes to its events and requests the parameters and calendar. Device events are
 * queued onto the UI thread with BeginInvoke. There, device_DataReceived may switch screens on an
 * ID reply once start-up is over, and then passes every report from the current device to the
 * current screen. Removing the device disposes it and returns to the NoDevice screen.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ThermWin
{
    /// <summary>
    /// Main window: shows one screen at a time and connects to the thermostat when it is plugged in.
    /// </summary>
    public class MainForm : UsbAwareForm
    {
        private System.ComponentModel.IContainer components = null;
        private ScreenControl currentScreen;
        private ThermostatDevice device;
        /// <summary>
        /// Set from the "icytest" command-line argument; it is copied to the device on each connect
        /// and selects the skin of every screen.
        /// </summary>
        private bool icytest;

        public MainForm(bool icytest)
        {
            this.icytest = icytest;
            InitializeComponent();
        }

        public ThermostatDevice Device
        {
            get { return device; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Disposing the device closes its handle, so its ReadFile loop fails and the reader
            // thread ends with the form.
            if (disposing && device != null)
            {
                device.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // MainForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(1014, 718);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ThermWin";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.DeviceArrived += new System.EventHandler(this.MainForm_DeviceArrived);
            this.DeviceRemoved += new System.EventHandler(this.MainForm_DeviceRemoved);
            this.ResumeLayout(false);
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            ShowScreen(Screens.NoDevice);
            Connect();
        }

        private void MainForm_DeviceArrived(object sender, EventArgs e)
        {
            // Skipped while a device is open, so another arrival does not replace the open device
            // and its event subscriptions.
            if (device == null)
            {
                Connect();
            }
        }

        private void MainForm_DeviceRemoved(object sender, EventArgs e)
        {
            if (device != null)
            {
                device.Dispose();
                // Clearing the field lets the next arrival reconnect through
                // MainForm_DeviceArrived.
                device = null;
            }
            ThermostatData.StartingUp = true;
            ShowScreen(Screens.NoDevice);
        }

        /// <summary>
        /// Reads the settings; the replies chain the reads and the ID query, and the ID reply
        /// ends the start-up in device_DataReceived.
        /// </summary>
        private void Connect()
        {
            ThermostatData.Init();
            ThermostatData.StartingUp = true;
            device = ThermostatDevice.GetInstance();
            // With no device, the NoDevice screen stays up and a later DeviceArrived retries.
            if (device == null)
            {
                return;
            }
            device.Icytest = icytest;
            // The handlers are attached before the first request, so the first reply already
            // reaches them.
            device.OnDataReceived += new ThermDataReceivedEventHandler(this.device_OnDataReceived);
            device.OnDataWritten += new ThermDataWrittenEventHandler(this.device_OnDataWritten);
            device.ReadParametersAndCalendar();
        }

        private void device_OnDataReceived(object sender, ThermDataReceivedEventArgs args)
        {
            // BeginInvoke queues the call on the UI thread without blocking the caller, because
            // screens and controls must only be touched on that thread.
            BeginInvoke(new MethodInvoker(delegate { device_DataReceived(sender, args); }));
        }

        private void device_OnDataWritten(object sender, ThermDataWrittenEventArgs args)
        {
            // currentScreen is read when the queued call runs, so the screen shown at that moment
            // gets the notice.
            BeginInvoke(new MethodInvoker(delegate { currentScreen.OnDataWritten(args); }));
        }

        private void device_DataReceived(object sender, ThermDataReceivedEventArgs args)
        {
            // Drops reports queued before a removal or reconnect: by then device is null or a
            // newer object, so sender no longer matches.
            if (sender != device)
            {
                return;
            }
            BootLoaderCommands cmd = args.InputReport.GetCommand();
            // Screens change on an ID reply only after start-up. The firmware screen re-enables
            // its menu, a required update goes to NoDevice, and the NoDevice screen sets the clock
            // and opens basic settings. Any other screen stays as it is.
            if ((cmd == BootLoaderCommands.GET_BLID || cmd == BootLoaderCommands.GET_BLID2) && !ThermostatData.StartingUp)
            {
                if (currentScreen is ScreenFirmwareUpdateControl)
                {
                    currentScreen.EnableMenuItems();
                }
                else if (ThermostatData.MustUpdateFirmware)
                {
                    ShowScreen(Screens.NoDevice);
                }
                else if (currentScreen is ScreenNoDeviceControl)
                {
                    device.WriteRTClock();
                    ShowScreen(Screens.BasicSettings);
                }
            }
            // Every report from the current device, including ID replies, still reaches the screen
            // shown at this point.
            currentScreen.OnDataReceived(args);
        }

        public void ShowScreen(Screens screen)
        {
            float dpiScale;
            using (Graphics graphics = this.CreateGraphics())
            {
                // Scale relative to 96 dpi; for example, 144 dpi gives 1.5.
                dpiScale = graphics.DpiX / 96F;
            }
            ScreenControl newScreen;
            switch (screen)
            {
                case Screens.Overview:
                    newScreen = new ScreenOverviewControl(dpiScale);
                    break;
                case Screens.BasicSettings:
                    newScreen = new ScreenBasicSettingsControl(dpiScale);
                    break;
                case Screens.ClockDay:
                    newScreen = new ScreenClockDayControl(dpiScale);
                    break;
                case Screens.ClockWeek:
                    newScreen = new ScreenClockWeekControl(dpiScale);
                    break;
                case Screens.NewFirmware:
                    newScreen = new ScreenFirmwareUpdateControl(dpiScale);
                    break;
                // Screens.NoDevice and any unlisted value both build the NoDevice screen.
                default:
                    newScreen = new ScreenNoDeviceControl(dpiScale);
                    break;
            }
            newScreen.SetSkin(icytest);
            if (screen == Screens.NoDevice)
            {
                // The side menu is disabled only on the NoDevice screen.
                newScreen.DisableMenuItems();
            }
            else
            {
                newScreen.EnableMenuItems();
            }
            this.SuspendLayout();
            if (currentScreen != null)
            {
                this.Controls.Remove(currentScreen);
                // The old screen is disposed here, so it must not be referenced after the switch.
                currentScreen.Dispose();
            }
            currentScreen = newScreen;
            this.Controls.Add(newScreen);
            this.ResumeLayout();
            // Runs after the control is added, so the screen already has its ParentForm when
            // filling its fields.
            newScreen.UpdateFields();
        }

        public void SaveSettings()
        {
            // Without a connected device there is nothing to write to, and the settings are not
            // saved.
            if (device != null)
            {
                device.WriteParametersAndCalendar();
            }
        }
    }
}
