/*
 * Drives the basic settings screen with no window or device. Each test starts from new Parameters
 * and edits NumericUpDown fields found by name through Simulator.Get. Where a rule only fires on
 * validation, the test runs the private _Validating handler by reflection. Asserts read both the
 * fields and ThermostatData.Parameters, covering rounding, the order of the temperatures and the
 * display with no parameters.
 */
using System.Windows.Forms;
using ThermWin;
using Xunit;

namespace ThermWin.Tests
{
    public class BasicSettingsScreenTests
    {
        private readonly ScreenBasicSettingsControl screen;

        public BasicSettingsScreenTests()
        {
            // The shared static Parameters is replaced first, so each test starts from the same
            // values whatever earlier tests stored there.
            ThermostatData.Parameters = new Parameters();
            screen = new ScreenBasicSettingsControl(1f);
            screen.UpdateFields();
        }

        private NumericUpDown Field(string name)
        {
            return (NumericUpDown)Simulator.Get(screen, name);
        }

        private void Validate(string name)
        {
            // Validation handlers are private, so they are looked up by name with NonPublic and
            // called directly, with null sender and arguments.
            typeof(ScreenBasicSettingsControl).GetMethod(name + "_Validating", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(screen, new object[] { null, null });
        }

        [Fact]
        public void TemperaturesRoundToHalfDegreesAndComfortTimeToTenMinutes()
        {
            // Setting Value alone updates Parameters. 27.3 becomes 27.5 and 16.2 becomes 16.0, the
            // nearest half degree. 125 minutes becomes 120, held as 12 in ComfortTime.
            Field("field_MT").Value = 27.3m;
            Field("field_RT").Value = 16.2m;
            Field("field_CP").Value = 125;
            Assert.Equal(27.5m, ThermostatData.Parameters.MaxTemp);
            Assert.Equal(16.0m, Field("field_RT").Value);
            Assert.Equal(16.0m, ThermostatData.Parameters.RestTemp);
            Assert.Equal(12, ThermostatData.Parameters.ComfortTime);
            Assert.Equal(120, Field("field_CP").Value);
        }

        [Fact]
        public void TemperaturesKeepTheOrderAtRtCtMt()
        {
            // AT 25 pushes RT and CT up to 25 while MT stays 30. MT 18 then pulls both down. RT 8
            // and CT 33 are clamped into the range AT 10 to MT 18.
            Field("field_AT").Value = 25;
            Validate("field_AT");
            Assert.Equal(new decimal[] { 25, 25, 30 }, new[] { Field("field_RT").Value, Field("field_CT").Value, Field("field_MT").Value });

            Field("field_AT").Value = 10;
            Field("field_MT").Value = 18;
            Validate("field_MT");
            Assert.Equal(new decimal[] { 18, 18, 18 }, new[] { Field("field_RT").Value, Field("field_CT").Value, Field("field_MT").Value });

            Field("field_RT").Value = 8;
            Validate("field_RT");
            Field("field_CT").Value = 33;
            Validate("field_CT");
            Assert.Equal(new decimal[] { 10, 18 }, new[] { Field("field_RT").Value, Field("field_CT").Value });
            Assert.Equal(18m, ThermostatData.Parameters.ComfortTemp);

            // CT set below RT lowers RT to 12, in the field and in Parameters, rather than raising
            // CT.
            Field("field_RT").Value = 16;
            Field("field_CT").Value = 12;
            Validate("field_CT");
            Assert.Equal(new decimal[] { 12, 12 }, new[] { Field("field_RT").Value, ThermostatData.Parameters.RestTemp });
        }

        [Fact]
        public void NoParametersShowTheLowestValues()
        {
            // With Parameters null, the fields fall back to their lowest values: 5 for the
            // temperatures and 0 for the two times.
            ThermostatData.Parameters = null;
            screen.UpdateFields();
            Assert.Equal(new decimal[] { 5, 5, 0, 5, 0, 5 }, new[] { Field("field_AT").Value, Field("field_MT").Value, Field("field_CP").Value, Field("field_RT").Value, Field("field_RP").Value, Field("field_CT").Value });
        }
    }
}
