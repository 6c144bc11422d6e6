/*
 * Checks ThermostatDevice directly, without the main form. It covers reading and writing over
 * 9-byte reports, rejecting a settings block with a wrong checksum, and the text dump of the
 * settings with its checksum verdict.
 */
using ThermWin;
using Xunit;

namespace ThermWin.Tests
{
    public class DeviceTests : Simulator
    {
        [Fact]
        public void ShortReportsReadTheIdChainAndWriteWithWriteData()
        {
            // 9-byte reports make every transfer short. Reading must still return the versions,
            // settings and 5 entries, and a write must reach the last parameter byte, 79, at
            // 0x1FF.
            Win32Usb.ReportLength = 9;
            Connect();
            Assert.Equal(new[] { 105, 203, 0xC3 }, new[] { ThermostatData.BootloaderVersion, ThermostatData.HardwareVersion, ThermostatData.FirmwareImage.FirmwareVersion });
            Assert.Equal(8.5m, ThermostatData.Parameters.AntiFrostTemp);
            Assert.Equal(5, ThermostatData.CalenderList.Count);
            ThermostatData.Parameters.RestTime = 5;
            Device.WriteParametersAndCalendar();
            Assert.Equal(5, Memory[0x1B0 + 13]);
            Assert.Equal(ThermostatData.ParameterBytes[79], Memory[0x1FF]);
        }

        [Fact]
        public void ChecksumMismatchKeepsThePreviousValues()
        {
            // Changing one settings byte without fixing the checksum must leave the defaults in
            // place and the calendar empty.
            Poke(0x1B0 + 9, 99);
            Connect();
            Assert.Equal(10.0m, ThermostatData.Parameters.AntiFrostTemp);
            Assert.Equal(20.0m, ThermostatData.Parameters.ComfortTemp);
            Assert.Empty(ThermostatData.CalenderList);
        }

        [Fact]
        public void FactoryDumpChecksTheSettingsBlock()
        {
            Connect();
            string file = System.IO.Path.GetTempFileName();
            ThermostatData.DumpParametersToFile("Firmware version   C.3", file);
            string dump = System.IO.File.ReadAllText(file);
            Assert.Contains("AT:8.5 MT:27.5 CP:9 RT:16.5 RP:8 CT:21.5", dump);
            Assert.Contains("checksum ok", dump);
            Assert.Contains("Firmware version   C.3", dump);
            Assert.Contains("CLOCK_DEACT_SET =>48", dump);

            int sum = ThermostatData.CalculateChecksum();
            // Zeroing parameter byte 20 must lower the computed sum by 0x83 for the fault line to
            // match.
            ThermostatData.PutParameterByte(20, 0);
            ThermostatData.DumpParametersToFile("", file);
            Assert.Contains("CHECKSUM FAULT  must be " + (sum - 0x83), System.IO.File.ReadAllText(file));
            System.IO.File.Delete(file);
        }
    }
}
