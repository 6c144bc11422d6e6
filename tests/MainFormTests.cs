/*
 * Exercises MainForm end to end on the simulated thermostat. It covers the start-up read,
 * identification and clock setting, and the firmware-only mode for old firmware. It also covers
 * saving edited settings with their checksum, and unplugging and replugging by moving the memory
 * file away and back. The last tests check the overview texts and a log dump that holds the menu
 * while it runs.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ThermWin;
using Xunit;

namespace ThermWin.Tests
{
    public class MainFormTests : Simulator
    {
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
            Assert.Equal(8.5m, ((NumericUpDown)Get(Screen, "field_AT")).Value);
            Assert.Equal(new[] { 105, 203, 0xC3 }, new[] { ThermostatData.BootloaderVersion, ThermostatData.HardwareVersion, ThermostatData.FirmwareImage.FirmwareVersion });
            Assert.False(ThermostatData.MustUpdateFirmware);
            byte[] mem = Memory;
            // Hours at 0x1B0 and minutes at 0x1B1 form minutes since midnight. That value must lie
            // between the times taken before Start and after the asserts.
            int written = mem[0x1B0] * 60 + mem[0x1B1];
            Assert.InRange(written, before.Hour * 60 + before.Minute, System.DateTime.Now.Hour * 60 + System.DateTime.Now.Minute);
        }

        [Fact]
        public void FirmwareBelow28OffersOnlyTheFirmwareUpdate()
        {
            // Program byte 0x27 is below 0x28, so the form shows the upgrade message and disables
            // the settings menu. Start cannot be used here, because the settings screen never
            // appears.
            Poke(SimulatedThermostat.ProgramOffset, 0x27);
            form = new MainForm(false);
            form.Show();
            WaitFor(() => ((LinkLabel)Get(Screen, "label_Message")).Text == "Verbeter uw thermostaat");
            Assert.False(((LinkLabel)Get(Screen, "labelBasicSettings")).Enabled);
            Assert.True(((LinkLabel)Get(Screen, "labelFirmwareUpdate")).Enabled);
            ClickMenu(Screen, "labelFirmwareUpdate");
            Assert.IsType<ScreenFirmwareUpdateControl>(Screen);
        }

        [Fact]
        public void SaveWritesTheEditedSettingsBlock()
        {
            Start();
            ((NumericUpDown)Get(Screen, "field_CT")).Value = 22.2m;
            ((Button)Get(Screen, "button_SaveSettings")).PerformClick();
            byte[] mem = Memory;
            // CT 22.2 is stored as 44 in half degrees and reads back as 22.0 after reconnecting.
            // The checksum and the untouched 48 at 0x108 must also be written.
            Assert.Equal(44, mem[0x1B0 + 14]);
            int sum = 51;
            for (int i = 0x1B8; i < 0x200; i++) sum += mem[i];
            Assert.Equal(sum, mem[0x1B6] + mem[0x1B7] * 256);
            Assert.Equal(48, mem[0x108]);
            // The form is disposed and set to null so the Simulator Dispose skips it.
            form.Dispose();
            form = null;
            Connect();
            Assert.Equal(22.0m, ThermostatData.Parameters.ComfortTemp);
        }

        [Fact]
        public void UnplugShowsTheNotConnectedScreenAndPlugInConnectsAgain()
        {
            Start();
            // Moving the memory file away acts as an unplugged device. The form must switch to the
            // no-device screen and set StartingUp again, and moving the file back must bring the
            // settings screen.
            File.Move(File_, File_ + ".away");
            WaitFor(() => Screen is ScreenNoDeviceControl);
            Assert.True(ThermostatData.StartingUp);
            File.Move(File_ + ".away", File_);
            WaitFor(() => Screen is ScreenBasicSettingsControl);
        }
    
        [Fact]
        public void OverviewShowsTheStoredSettingsClockAndVersions()
        {
            Start();
            ClickMenu(Screen, "labelOverview");
            Assert.IsType<ScreenOverviewControl>(Screen);
            string text = ((Label)Get(Screen, "label_Settings")).Text + ((Label)Get(Screen, "label_Clock")).Text + ((Label)Get(Screen, "label_Versions")).Text;
            foreach (string shown in new[] { "8.5 °C", "27.5 °C", "90 min.", "16.5 °C", "8 uren", "21.5 °C", "beweging  aan", "Weekklok (2 dagen uit)", "maandag 06:30  Comfort", "maandag 22:30  Antivorst", "zaterdag 09:00  Comfort", "Bootloader versie  105", "Hardware versie  203", "Firmware versie  C.3" })
            {
                Assert.Contains(shown, text);
            }
        }

        [Fact]
        public void LogReadDumpsTheLogMemoryAndBlocksTheMenuMeanwhile()
        {
            Start();
            ClickMenu(Screen, "labelOverview");
            ((Button)Get(Screen, "button_ReadLog")).PerformClick();
            ClickMenu(Screen, "labelBasicSettings");
            // While the log is read, a menu click leaves the overview in place. After ReadEeprom
            // clears, the dump's 0x tokens must equal the log area of memory byte for byte. The
            // menu then works again.
            Assert.IsType<ScreenOverviewControl>(Screen);
            WaitFor(() => !ThermostatData.ReadEeprom);
            byte[] log = new byte[LogImage.IMAGE_SIZE];
            System.Array.Copy(Memory, SimulatedThermostat.LogOffset, log, 0, log.Length);
            string[] dumped = File.ReadAllText(ScreenOverviewControl.LogFileName).Split(new[] { ' ', '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(log, dumped.Where(w => w.StartsWith("0x")).Select(w => System.Convert.ToByte(w, 16)).ToArray());
            ClickMenu(Screen, "labelBasicSettings");
            Assert.IsType<ScreenBasicSettingsControl>(Screen);
        }
    }
}
