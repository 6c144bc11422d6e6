/*
 * Edits the week clock in ThermostatData.CalenderList. Each entry's Minutes counts from the start
 * of the week as day*1440 + hour*60 + minute, and the entry also has a kind. The screen also sets
 * how many days the week clock is off, stored in WeekClockDeactHours in steps of 24. UpdateFields
 * sorts the list and rebuilds the list box, so each list box index equals a list index. Select,
 * change and remove all rely on that match. Every edit goes to the shared list and is followed by
 * UpdateFields.
 */
#region Using directives

using System;
using System.Windows.Forms;

#endregion

namespace ThermWin
{
    /// <summary>
    /// The week clock: up to ThermostatData.MaxCalendarEntries switching times, each with a day,
    /// a time and a kind, and the week clock off for 1 to 7 days.
    /// </summary>
    public class ScreenClockWeekControl : ScreenControl
    {
        #region Private members

        ListBox list_Entries;
        ComboBox combo_Day;
        NumericUpDown field_Hours;
        NumericUpDown field_Minutes;
        ComboBox combo_Kind;
        RoundButton button_Add;
        RoundButton button_Change;
        RoundButton button_Remove;
        Label label_Off;
        ComboBox combo_Off;
        RoundButton button_DayClock;
        #endregion

        #region Construction

        public ScreenClockWeekControl(float dpiScale)
        {
            InitializeComponent();

            this.button_SaveSettings.Visible = true;

            HighlightMenuItem(MenuItem.Clock);

            setDpiXScale(dpiScale);
            setMenuDpiScaling();

            this.combo_Day.Items.AddRange(ScreenOverviewControl.DayNames);
            this.combo_Day.SelectedIndex = 0;
            this.combo_Kind.SelectedIndex = 0;
            this.list_Entries.Font = setFont(list_Entries.Font);
            this.combo_Day.Font = setFont(combo_Day.Font);
            this.field_Hours.Font = setFont(field_Hours.Font);
            this.field_Minutes.Font = setFont(field_Minutes.Font);
            this.combo_Kind.Font = setFont(combo_Kind.Font);
            this.button_Add.Font = setFont(button_Add.Font);
            this.button_Change.Font = setFont(button_Change.Font);
            this.button_Remove.Font = setFont(button_Remove.Font);
            this.label_Off.Font = setFont(label_Off.Font);
            this.combo_Off.Font = setFont(combo_Off.Font);
            this.button_DayClock.Font = setFont(button_DayClock.Font);
            this.button_SaveSettings.Font = setFont(button_SaveSettings.Font);
        }

        private void InitializeComponent()
        {
            this.list_Entries = new System.Windows.Forms.ListBox();
            this.combo_Day = new System.Windows.Forms.ComboBox();
            this.field_Hours = new System.Windows.Forms.NumericUpDown();
            this.field_Minutes = new System.Windows.Forms.NumericUpDown();
            this.combo_Kind = new System.Windows.Forms.ComboBox();
            this.button_Add = new ThermWin.RoundButton();
            this.button_Change = new ThermWin.RoundButton();
            this.button_Remove = new ThermWin.RoundButton();
            this.label_Off = new System.Windows.Forms.Label();
            this.combo_Off = new System.Windows.Forms.ComboBox();
            this.button_DayClock = new ThermWin.RoundButton();
            ((System.ComponentModel.ISupportInitialize)(this.field_Hours)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.field_Minutes)).BeginInit();
            this.SuspendLayout();
            // 
            // list_Entries
            // 
            this.list_Entries.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold);
            this.list_Entries.Location = new System.Drawing.Point(383, 60);
            this.list_Entries.Name = "list_Entries";
            this.list_Entries.Size = new System.Drawing.Size(300, 480);
            this.list_Entries.TabIndex = 10;
            this.list_Entries.SelectedIndexChanged += new System.EventHandler(this.list_Entries_SelectedIndexChanged);
            // 
            // combo_Day
            // 
            this.combo_Day.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.combo_Day.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.combo_Day.Location = new System.Drawing.Point(706, 60);
            this.combo_Day.Name = "combo_Day";
            this.combo_Day.Size = new System.Drawing.Size(140, 26);
            this.combo_Day.TabIndex = 11;
            // 
            // field_Hours
            // 
            this.field_Hours.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.field_Hours.Location = new System.Drawing.Point(706, 100);
            this.field_Hours.Maximum = new decimal(new int[] {
            23,
            0,
            0,
            0});
            this.field_Hours.Name = "field_Hours";
            this.field_Hours.Size = new System.Drawing.Size(61, 26);
            this.field_Hours.TabIndex = 12;
            // 
            // field_Minutes
            // 
            this.field_Minutes.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.field_Minutes.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.field_Minutes.Location = new System.Drawing.Point(773, 100);
            this.field_Minutes.Maximum = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.field_Minutes.Name = "field_Minutes";
            this.field_Minutes.Size = new System.Drawing.Size(61, 26);
            this.field_Minutes.TabIndex = 13;
            // 
            // combo_Kind
            // 
            this.combo_Kind.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.combo_Kind.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.combo_Kind.Items.AddRange(new object[] {
            "Comfort",
            "Rust",
            "Antivorst"});
            this.combo_Kind.Location = new System.Drawing.Point(706, 140);
            this.combo_Kind.Name = "combo_Kind";
            this.combo_Kind.Size = new System.Drawing.Size(140, 26);
            this.combo_Kind.TabIndex = 14;
            // 
            // button_Add
            // 
            this.button_Add.Location = new System.Drawing.Point(706, 190);
            this.button_Add.Name = "button_Add";
            this.button_Add.Size = new System.Drawing.Size(200, 35);
            this.button_Add.TabIndex = 15;
            this.button_Add.Text = "Toevoegen";
            this.button_Add.UseVisualStyleBackColor = false;
            this.button_Add.Click += new System.EventHandler(this.button_Add_Click);
            // 
            // button_Change
            // 
            this.button_Change.Location = new System.Drawing.Point(706, 235);
            this.button_Change.Name = "button_Change";
            this.button_Change.Size = new System.Drawing.Size(200, 35);
            this.button_Change.TabIndex = 16;
            this.button_Change.Text = "Wijzigen";
            this.button_Change.UseVisualStyleBackColor = false;
            this.button_Change.Click += new System.EventHandler(this.button_Change_Click);
            // 
            // button_Remove
            // 
            this.button_Remove.Location = new System.Drawing.Point(706, 280);
            this.button_Remove.Name = "button_Remove";
            this.button_Remove.Size = new System.Drawing.Size(200, 35);
            this.button_Remove.TabIndex = 17;
            this.button_Remove.Text = "Verwijderen";
            this.button_Remove.UseVisualStyleBackColor = false;
            this.button_Remove.Click += new System.EventHandler(this.button_Remove_Click);
            // 
            // label_Off
            // 
            this.label_Off.BackColor = System.Drawing.Color.Transparent;
            this.label_Off.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.label_Off.Location = new System.Drawing.Point(706, 350);
            this.label_Off.Name = "label_Off";
            this.label_Off.Size = new System.Drawing.Size(200, 24);
            this.label_Off.TabIndex = 18;
            this.label_Off.Text = "Weekklok uit";
            // 
            // combo_Off
            // 
            this.combo_Off.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.combo_Off.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.combo_Off.Items.AddRange(new object[] {
            "niet",
            "1 dag",
            "2 dagen",
            "3 dagen",
            "4 dagen",
            "5 dagen",
            "6 dagen",
            "7 dagen"});
            this.combo_Off.Location = new System.Drawing.Point(706, 380);
            this.combo_Off.Name = "combo_Off";
            this.combo_Off.Size = new System.Drawing.Size(140, 26);
            this.combo_Off.TabIndex = 19;
            this.combo_Off.SelectedIndexChanged += new System.EventHandler(this.combo_Off_SelectedIndexChanged);
            // 
            // button_DayClock
            // 
            this.button_DayClock.Location = new System.Drawing.Point(383, 560);
            this.button_DayClock.Name = "button_DayClock";
            this.button_DayClock.Size = new System.Drawing.Size(200, 35);
            this.button_DayClock.TabIndex = 20;
            this.button_DayClock.Text = "Naar dagklok";
            this.button_DayClock.UseVisualStyleBackColor = false;
            this.button_DayClock.Click += new System.EventHandler(this.button_DayClock_Click);
            // 
            // ScreenClockWeekControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackgroundImage = global::ThermWin.Properties.Resources.Configurator_Clock_Week;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.Controls.Add(this.list_Entries);
            this.Controls.Add(this.combo_Day);
            this.Controls.Add(this.field_Hours);
            this.Controls.Add(this.field_Minutes);
            this.Controls.Add(this.combo_Kind);
            this.Controls.Add(this.button_Add);
            this.Controls.Add(this.button_Change);
            this.Controls.Add(this.button_Remove);
            this.Controls.Add(this.label_Off);
            this.Controls.Add(this.combo_Off);
            this.Controls.Add(this.button_DayClock);
            this.DoubleBuffered = true;
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "ScreenClockWeekControl";
            this.Size = new System.Drawing.Size(1014, 718);
            ((System.ComponentModel.ISupportInitialize)(this.field_Hours)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.field_Minutes)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #region Methods

        public override void SetSkin(Boolean icytest)
        {
            base.SetSkin(icytest);
            this.label_Off.ForeColor = textColor;
            this.button_Add.ForeColor = textColor;
            this.button_Change.ForeColor = textColor;
            this.button_Remove.ForeColor = textColor;
            this.button_DayClock.ForeColor = textColor;
        }

        /// <summary>
        /// Lists the entries in time order; adding stops at MaxCalendarEntries, and the week clock
        /// can only be switched off from firmware WEEKKLOKOFFVERSION on.
        /// </summary>
        public override void UpdateFields()
        {
            // Sorting before the list box is filled keeps list box positions equal to CalenderList
            // positions, so SelectedIndex can index the list directly.
            ThermostatData.CalenderList.Sort();
            list_Entries.Items.Clear();
            foreach (CalendarEntry ce in ThermostatData.CalenderList)
            {
                list_Entries.Items.Add(ScreenOverviewControl.EntryText(ce));
            }
            button_Add.Enabled = ThermostatData.CalenderList.Count < ThermostatData.MaxCalendarEntries;
            combo_Off.Enabled = ThermostatData.FirmwareImage.FirmwareVersion >= ThermostatData.WEEKKLOKOFFVERSION;
            // For example, 48 hours selects index 2, "2 dagen". Setting the index raises
            // combo_Off_SelectedIndexChanged, which stores index*24 back.
            combo_Off.SelectedIndex = ThermostatData.Parameters.WeekClockDeactHours / 24;
        }

        private CalendarEntry EditedEntry()
        {
            // The kind is cast straight from the combo index, so the items Comfort, Rust and
            // Antivorst must stay in TimeSlotType order. For example, day index 1 at 7:30 gives
            // 1*1440 + 7*60 + 30 = 1890.
            return new CalendarEntry((TimeSlotType)combo_Kind.SelectedIndex,
                combo_Day.SelectedIndex * 24 * 60 + (int)field_Hours.Value * 60 + (int)field_Minutes.Value);
        }

        void list_Entries_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The index is -1 when nothing is selected, for example after UpdateFields clears the
            // items.
            if (list_Entries.SelectedIndex < 0)
            {
                return;
            }
            CalendarEntry ce = ThermostatData.CalenderList[list_Entries.SelectedIndex];
            combo_Day.SelectedIndex = ce.Day;
            // For example, 1890 gives 1890 % 1440 = 450, then 450 / 60 = 7 hours, and 1890 % 60 =
            // 30 minutes.
            field_Hours.Value = ce.Minutes % (24 * 60) / 60;
            field_Minutes.Value = ce.Minutes % 60;
            combo_Kind.SelectedIndex = (int)ce.PeriodType;
        }

        void button_Add_Click(object sender, EventArgs e)
        {
            // Repeats the limit that also disables the button, in case the handler is reached
            // anyway.
            if (ThermostatData.CalenderList.Count < ThermostatData.MaxCalendarEntries)
            {
                ThermostatData.CalenderList.Add(EditedEntry());
                UpdateFields();
            }
        }

        void button_Change_Click(object sender, EventArgs e)
        {
            if (list_Entries.SelectedIndex >= 0)
            {
                // The replaced entry may move when UpdateFields sorts the list again, and the
                // rebuilt list box has no selection.
                ThermostatData.CalenderList[list_Entries.SelectedIndex] = EditedEntry();
                UpdateFields();
            }
        }

        void button_Remove_Click(object sender, EventArgs e)
        {
            if (list_Entries.SelectedIndex >= 0)
            {
                // Removal by index is only correct because the list box and CalenderList share the
                // same order.
                ThermostatData.CalenderList.RemoveAt(list_Entries.SelectedIndex);
                UpdateFields();
            }
        }

        void combo_Off_SelectedIndexChanged(object sender, EventArgs e)
        {
            // For example, index 3 stores 72 hours, and index 0 ("niet") stores 0.
            ThermostatData.Parameters.WeekClockDeactHours = combo_Off.SelectedIndex * 24;
        }

        void button_DayClock_Click(object sender, EventArgs e)
        {
            // The calendar list is kept, and the day clock screen shows and edits only its first
            // entry.
            ThermostatData.UsingDayClock = true;
            MainForm mainForm = (MainForm)ParentForm;
            mainForm.ShowScreen(Screens.ClockDay);
        }

        #endregion
    }
}
