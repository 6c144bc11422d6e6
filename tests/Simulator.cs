using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ThermWin;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ThermWin.Tests
{
    /// <summary>
    /// Plugs a fresh copy of stubs/thermostat.bin into the Win32Usb stand-in for each test.
    /// </summary>
    public abstract class Simulator : IDisposable
    {
        protected readonly string File_;
        protected ThermostatDevice Device;
        protected MainForm form;

        protected ScreenControl Screen { get { return (ScreenControl)Get(form, "currentScreen"); } }

        protected Simulator()
        {
            Win32Usb.ReportLength = 65;
            File_ = Path.Combine(Path.GetTempPath(), "thermostat-" + Guid.NewGuid() + ".bin");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "thermostat.bin"), File_);
            Environment.SetEnvironmentVariable("THERMOSTAT", File_);
        }

        /// <summary>
        /// Starts the main window as Program does, and waits until it shows the settings.
        /// </summary>
        protected void Start()
        {
            form = new MainForm(false);
            form.Show();
            WaitFor(() => Screen is ScreenBasicSettingsControl);
        }

        public void Dispose()
        {
            if (form != null) form.Dispose();
            if (Device != null) Device.Dispose();
            Environment.SetEnvironmentVariable("THERMOSTAT", null);
            File.Delete(File_);
        }

        protected byte[] Memory { get { return File.ReadAllBytes(File_); } }

        protected void Poke(int at, byte value)
        {
            byte[] mem = Memory;
            mem[at] = value;
            File.WriteAllBytes(File_, mem);
        }

        /// <summary>
        /// Connects as MainForm does, and waits for the ID reply that ends the start-up.
        /// </summary>
        protected void Connect()
        {
            ThermostatData.Init();
            ThermostatData.StartingUp = true;
            Device = ThermostatDevice.GetInstance();
            Device.ReadParametersAndCalendar();
            WaitFor(() => !ThermostatData.StartingUp);
        }

        protected static void WaitFor(Func<bool> done)
        {
            DateTime end = DateTime.Now.AddSeconds(20);
            while (!done())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        internal static object Get(object o, string name)
        {
            return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        /// <summary>
        /// Clicks one of the side menu items of ScreenControl.
        /// </summary>
        protected static void ClickMenu(ScreenControl screen, string item)
        {
            typeof(ScreenControl).GetMethod(item + "_LinkClicked", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(screen, new object[] { null, null });
        }
    }
}
