/*
 * Tests the firmware update screen and ThermostatDevice flashing against a local UpdateServer
 * serving the updates folder. Cases are a full update, a write that fails partway, the settings
 * conversion from version 28, and the cases where no update is offered. Update opens the screen
 * only while the server runs, and the finally block stops the server even when an assert fails.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ThermWin;
using ThermWin.Stubs;
using Xunit;

namespace ThermWin.Tests
{
    public class FirmwareUpdateTests : Simulator
    {
        private static readonly string Updates = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "updates");

        private string Text(string label)
        {
            return ((Label)Get(Screen, label)).Text;
        }

        private bool Offered { get { return ((Button)Get(Screen, "button_Update")).Enabled; } }

        private void Update(string folder)
        {
            // The server must already run when the screen opens, because Offered is checked right
            // after the menu click.
            UpdateServer server = new UpdateServer(folder);
            server.Start();
            try
            {
                ClickMenu(Screen, "labelFirmwareUpdate");
                Assert.True(Offered);
                ((Button)Get(Screen, "button_Update")).PerformClick();
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void UpdateFlashesTheNewFirmwareAndReadsTheVersionAnew()
        {
            Start();
            Update(Updates);
            // Flashing ends asynchronously, so the test waits for the label to show C.5 before
            // comparing the program area with C5.bin.
            WaitFor(() => Text("label_Current").EndsWith("C.5"));
            byte[] program = Memory.Skip(SimulatedThermostat.ProgramOffset).Take(FirmwareImage.Size).ToArray();
            Assert.Equal(File.ReadAllBytes(Path.Combine(Updates, "C5.bin")), program);
            // A completed update must leave 4 and 5 in the two bytes at 0x1AB.
            Assert.Equal(new byte[] { 4, 5 }, Memory.Skip(0x1AB).Take(2));
            Assert.Equal(0xC5, ThermostatData.FirmwareImage.FirmwareVersion);
        }

        [Fact]
        public void FlashingStopsAtAFailedChunkAndDoesNotMarkTheMemoryInitialised()
        {
            Connect();
            byte[] before = Memory;
            ThermostatData.FirmwareImage.PutNewFirmware(File.ReadAllBytes(Path.Combine(Updates, "C5.bin")));
            int reports = 0;
            // The handler throws on the third written report. Writing must stop there: exactly 3
            // reports, 0x1AB keeps its old bytes, and program bytes past three 59-byte chunks stay
            // unchanged.
            Device.OnDataWritten += delegate { if (++reports == 3) throw new HIDDeviceException("Probably the device was removed"); };
            Device.WriteNewFirmware();
            Assert.Equal(3, reports);
            byte[] after = Memory;
            Assert.Equal(before.Skip(0x1AB).Take(2), after.Skip(0x1AB).Take(2));
            Assert.Equal(before.Skip(SimulatedThermostat.ProgramOffset + 3 * 59), after.Skip(SimulatedThermostat.ProgramOffset + 3 * 59));
        }

        [Fact]
        public void UpdateFromVersion28ConvertsTheSettingsToHalfDegrees()
        {
            Win32Usb.ReportLength = 9;
            Poke(SimulatedThermostat.ProgramOffset, 0x28);
            byte[] mem = Memory;
            // These settings are given in whole degrees: 8, 27, 16 and 21. The update from version
            // 28 must double them to 16, 54, 32 and 42.
            mem[0x1B9] = 8; mem[0x1BA] = 27; mem[0x1BC] = 16; mem[0x1BE] = 21;
            // The checksum is 51 plus each byte from 0x1B8 to 0x1FF, stored low byte first at
            // 0x1B6. It is recomputed so the edited block still reads as valid.
            int sum = 51;
            for (int i = 0x1B8; i < 0x200; i++) sum += mem[i];
            mem[0x1B6] = (byte)sum; mem[0x1B7] = (byte)(sum >> 8);
            File.WriteAllBytes(File_, mem);
            Start();
            Update(Updates);
            // The test waits for both the conversion flag to clear and the first converted byte to
            // appear in memory.
            WaitFor(() => !ThermostatData.UpdateVer28Param && Memory[0x1B9] == 16);
            mem = Memory;
            Assert.Equal(new byte[] { 16, 54, 32, 42 }, new[] { mem[0x1B9], mem[0x1BA], mem[0x1BC], mem[0x1BE] });
            sum = 51;
            for (int i = 0x1B8; i < 0x200; i++) sum += mem[i];
            Assert.Equal(sum, mem[0x1B6] + mem[0x1B7] * 256);
        }

        [Fact]
        public void NoUpdateOfferedWhenTheServerIsDownOrAnswersNoTwoHexDigits()
        {
            Start();
            ClickMenu(Screen, "labelFirmwareUpdate");
            Assert.False(Offered);
            Assert.Equal("De update server is niet bereikbaar", Text("label_Offer"));

            // A fresh temporary folder holds only an image named 1C5.bin with byte 1 changed. With
            // the server running on it, the screen must still offer no update.
            string folder = Path.Combine(Path.GetTempPath(), "updates-" + Guid.NewGuid());
            Directory.CreateDirectory(folder);
            byte[] image = File.ReadAllBytes(Path.Combine(Updates, "C5.bin"));
            image[1] = 1;
            File.WriteAllBytes(Path.Combine(folder, "1C5.bin"), image);
            UpdateServer server = new UpdateServer(folder);
            server.Start();
            try
            {
                ClickMenu(Screen, "labelOverview");
                ClickMenu(Screen, "labelFirmwareUpdate");
                Assert.False(Offered);
            }
            finally
            {
                server.Stop();
                Directory.Delete(folder, true);
            }
        }
    }
}
