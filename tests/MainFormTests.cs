using System.IO;
using ThermWin;
using Xunit;

namespace ThermWin.Tests
{
    public class MainFormTests : Simulator
    {
        private MainForm form;

        private ScreenControl Screen { get { return (ScreenControl)Get(form, "currentScreen"); } }

        private void Start()
        {
            form = new MainForm(false);
            form.Show();
            WaitFor(() => Screen is ScreenBasicSettingsControl);
        }

        public override void Dispose()
        {
            if (form != null) form.Dispose();
            base.Dispose();
        }

        [Fact]
        public void ConnectReadsIdentifiesAndSetsTheClock()
        {
            System.DateTime before = System.DateTime.Now;
            Start();
            Parameters p = ThermostatData.Parameters;
            Assert.Equal(new decimal[] { 8.5m, 27.5m, 16.5m, 21.5m }, new[] { p.AntiFrostTemp, p.MaxTemp, p.RestTemp, p.ComfortTemp });
            Assert.Equal(new[] { 9, 8, 48 }, new[] { p.ComfortTime, p.RestTime, p.WeekClockDeactHours });
            Assert.True(p.SwitchOnPIR);
            Assert.False(ThermostatData.UsingDayClock);
            Assert.Equal(5, ThermostatData.CalenderList.Count);
            Assert.Equal(8.5m, ((System.Windows.Forms.NumericUpDown)Get(Screen, "field_AT")).Value);
            Assert.Equal(new[] { 105, 203, 0xC3 }, new[] { ThermostatData.BootloaderVersion, ThermostatData.HardwareVersion, ThermostatData.FirmwareImage.FirmwareVersion });
            Assert.False(ThermostatData.MustUpdateFirmware);
            byte[] mem = Memory;
            int written = mem[0x1B0] * 60 + mem[0x1B1];
            Assert.InRange(written, before.Hour * 60 + before.Minute, System.DateTime.Now.Hour * 60 + System.DateTime.Now.Minute);
        }

        [Fact]
        public void SaveWritesTheEditedSettingsBlock()
        {
            Start();
            ((System.Windows.Forms.NumericUpDown)Get(Screen, "field_CT")).Value = 22.2m;
            ((System.Windows.Forms.Button)Get(Screen, "button_SaveSettings")).PerformClick();
            byte[] mem = Memory;
            Assert.Equal(44, mem[0x1B0 + 14]);
            int sum = 51;
            for (int i = 0x1B8; i < 0x200; i++) sum += mem[i];
            Assert.Equal(sum, mem[0x1B6] + mem[0x1B7] * 256);
            Assert.Equal(48, mem[0x108]);
            form.Dispose();
            form = null;
            Connect();
            Assert.Equal(22.0m, ThermostatData.Parameters.ComfortTemp);
        }

        [Fact]
        public void UnplugShowsTheNotConnectedScreenAndPlugInConnectsAgain()
        {
            Start();
            File.Move(File_, File_ + ".away");
            WaitFor(() => Screen is ScreenNoDeviceControl);
            Assert.True(ThermostatData.StartingUp);
            File.Move(File_ + ".away", File_);
            WaitFor(() => Screen is ScreenBasicSettingsControl);
        }
    }
}
