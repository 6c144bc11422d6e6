/*
 * Runs the clock screens of the real MainForm against the simulated thermostat file. Each test
 * starts the form, opens the clock menu, sets list, combo and numeric controls by field name and
 * saves. It then checks raw thermostat memory or the calendar read back by a fresh Connect. The
 * tests cover the week clock list, the day clock time, the limit on entries and the firmware check
 * on the weekly switch-off.
 */
using System.Linq;
using System.Windows.Forms;
using ThermWin;
using Xunit;

namespace ThermWin.Tests
{
    public class ClockScreenTests : Simulator
    {
        private void Save()
        {
            ((Button)Get(Screen, "button_SaveSettings")).PerformClick();
        }

        /// <summary>
        /// The setter is chosen by control type. A ComboBox or ListBox takes an index, and anything
        /// else is cast to NumericUpDown, so value must always be a boxed int.
        /// </summary>
        private void SetControl(string name, object value)
        {
            object control = Get(Screen, name);
            if (control is ComboBox) ((ComboBox)control).SelectedIndex = (int)value;
            else if (control is ListBox) ((ListBox)control).SelectedIndex = (int)value;
            else ((NumericUpDown)control).Value = (int)value;
        }

        private void Press(string button)
        {
            ((Button)Get(Screen, button)).PerformClick();
        }

        [Fact]
        public void WeekClockAddsRemovesAndSavesEntries()
        {
            Start();
            ClickMenu(Screen, "labelClockSettings");
            Assert.IsType<ScreenClockWeekControl>(Screen);
            Assert.Equal(new[] { "maandag 06:30  Comfort", "maandag 08:00  Rust", "maandag 17:00  Comfort", "maandag 22:30  Antivorst", "zaterdag 09:00  Comfort" },
                ((ListBox)Get(Screen, "list_Entries")).Items.Cast<string>());
            // Removing index 2 drops maandag 17:00. The new entry, day index 2 at 21:30 with kind
            // index 1, must read back as 2*1440+1290 minutes of type Rest. It sits between 1350
            // and 7740, which is zaterdag 09:00, 5*1440+540.
            SetControl("list_Entries", 2);
            Press("button_Remove");
            SetControl("combo_Day", 2);
            SetControl("field_Hours", 21);
            SetControl("field_Minutes", 30);
            SetControl("combo_Kind", 1);
            Press("button_Add");
            // Off index 3 must save as 72 at 0x108, which WeekClockDeactHours then reads back
            // after reconnecting.
            SetControl("combo_Off", 3);
            Save();
            Assert.Equal(72, Memory[0x108]);

            Connect();
            Assert.Equal(new[] { 390, 480, 1350, 2 * 1440 + 1290, 7740 }, ThermostatData.CalenderList.Select(ce => ce.Minutes));
            Assert.Equal(TimeSlotType.Rest, ThermostatData.CalenderList[3].PeriodType);
            Assert.Equal(72, ThermostatData.Parameters.WeekClockDeactHours);
        }

        [Fact]
        public void DayClockStoresItsOneTime()
        {
            Start();
            ClickMenu(Screen, "labelClockSettings");
            Press("button_DayClock");
            Assert.IsType<ScreenClockDayControl>(Screen);
            // Switching to the day clock empties the calendar list before any time is entered.
            Assert.Empty(ThermostatData.CalenderList);
            SetControl("field_Hours", 6);
            SetControl("field_Minutes", 40);
            Save();
            // The four saved bytes at 0x1C0 are compared as a whole. Hours and minutes must also
            // reappear after leaving the clock menu and coming back.
            Assert.Equal(new byte[] { 0xC6, 0x28, 0xFF, 0xFF }, Memory.Skip(0x1C0).Take(4));

            ClickMenu(Screen, "labelBasicSettings");
            ClickMenu(Screen, "labelClockSettings");
            Assert.IsType<ScreenClockDayControl>(Screen);
            Assert.Equal(new decimal[] { 6, 40 }, new[] { ((NumericUpDown)Get(Screen, "field_Hours")).Value, ((NumericUpDown)Get(Screen, "field_Minutes")).Value });
            // Returning to the week clock leaves the calendar empty rather than restoring the
            // earlier entries.
            Press("button_WeekClock");
            Assert.IsType<ScreenClockWeekControl>(Screen);
            Assert.Empty(ThermostatData.CalenderList);
        }

        [Fact]
        public void AddingStopsAt32Entries()
        {
            Start();
            ClickMenu(Screen, "labelClockSettings");
            // The stock memory holds 5 entries, so this loop fills the list up to
            // MaxCalendarEntries.
            for (int i = 5; i < ThermostatData.MaxCalendarEntries; i++) Press("button_Add");
            Assert.False(((Button)Get(Screen, "button_Add")).Enabled);
            // OnClick is invoked by reflection so the click handler runs even though the button is
            // disabled. The count must still stay at the maximum.
            Get(Screen, "button_Add").GetType().GetMethod("OnClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(Get(Screen, "button_Add"), new object[] { System.EventArgs.Empty });
            Assert.Equal(ThermostatData.MaxCalendarEntries, ThermostatData.CalenderList.Count);
        }

        [Fact]
        public void WeekClockOffOnlyFromFirmware195()
        {
            // Firmware C2 is below 195, so the switch-off combo is disabled. Saving must keep 48
            // at 0x108 rather than store the changed value of 24.
            Poke(SimulatedThermostat.ProgramOffset, 0xC2);
            Start();
            ClickMenu(Screen, "labelClockSettings");
            Assert.False(((ComboBox)Get(Screen, "combo_Off")).Enabled);
            ThermostatData.Parameters.WeekClockDeactHours = 24;
            Save();
            Assert.Equal(48, Memory[0x108]);
        }
    }
}
