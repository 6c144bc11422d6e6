using ThermWin;
using Xunit;

namespace ThermWin.Tests
{
    public class DeviceTests : Simulator
    {
        [Fact]
        public void ShortReportsReadTheIdChainAndWriteWithWriteData()
        {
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
            Poke(0x1B0 + 9, 99);
            Connect();
            Assert.Equal(10.0m, ThermostatData.Parameters.AntiFrostTemp);
            Assert.Equal(20.0m, ThermostatData.Parameters.ComfortTemp);
            Assert.Empty(ThermostatData.CalenderList);
        }
    }
}
