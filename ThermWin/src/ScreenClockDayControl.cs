/*
 * Edits the day clock, a single switching time stored as minutes since midnight in the first
 * calendar entry. UpdateFields splits that value into the hour and minute fields. Any user change
 * writes it back, adding the entry if the calendar is empty. The updating flag keeps the field
 * sets made by UpdateFields from writing back. The week-clock button clears UsingDayClock and
 * switches screens.
 */
#region Using directives

using System;
using System.Windows.Forms;

#endregion

namespace ThermWin
{
    /// <summary>
    /// The day clock: one switching time a day, in steps of ten minutes.
    /// </summary>
    public class ScreenClockDayControl : ScreenControl
    {
        #region Private members

        Label label_Title;
        Label label_Time;
        NumericUpDown field_Hours;
        NumericUpDown field_Minutes;
        RoundButton button_WeekClock;
        /// <summary>
        /// True only while UpdateFields is setting the two fields.
        /// </summary>
        private bool updating;
        #endregion

        #region Construction

        public ScreenClockDayControl(float dpiScale)
        {
            InitializeComponent();

            this.button_SaveSettings.Visible = true;

            HighlightMenuItem(MenuItem.Clock);

            setDpiXScale(dpiScale);
            setMenuDpiScaling();

            this.label_Title.Font = setFont(label_Title.Font);
            this.label_Time.Font = setFont(label_Time.Font);
            this.field_Hours.Font = setFont(field_Hours.Font);
            this.field_Minutes.Font = setFont(field_Minutes.Font);
            this.button_WeekClock.Font = setFont(button_WeekClock.Font);
            this.button_SaveSettings.Font = setFont(button_SaveSettings.Font);
        }

        private void InitializeComponent()
        {
            this.label_Title = new System.Windows.Forms.Label();
            this.label_Time = new System.Windows.Forms.Label();
            this.field_Hours = new System.Windows.Forms.NumericUpDown();
            this.field_Minutes = new System.Windows.Forms.NumericUpDown();
            this.button_WeekClock = new ThermWin.RoundButton();
            ((System.ComponentModel.ISupportInitialize)(this.field_Hours)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.field_Minutes)).BeginInit();
            this.SuspendLayout();
            // 
            // label_Title
            // 
            this.label_Title.BackColor = System.Drawing.Color.Transparent;
            this.label_Title.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold);
            this.label_Title.Location = new System.Drawing.Point(383, 204);
            this.label_Title.Name = "label_Title";
            this.label_Title.Size = new System.Drawing.Size(400, 24);
            this.label_Title.TabIndex = 10;
            this.label_Title.Text = "Dagklok";
            // 
            // label_Time
            // 
            this.label_Time.BackColor = System.Drawing.Color.Transparent;
            this.label_Time.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold);
            this.label_Time.Location = new System.Drawing.Point(383, 251);
            this.label_Time.Name = "label_Time";
            this.label_Time.Size = new System.Drawing.Size(300, 24);
            this.label_Time.TabIndex = 11;
            this.label_Time.Text = "Schakeltijd (uur : min)";
            // 
            // field_Hours
            // 
            this.field_Hours.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.field_Hours.Location = new System.Drawing.Point(706, 250);
            this.field_Hours.Maximum = new decimal(new int[] {
            23,
            0,
            0,
            0});
            this.field_Hours.Name = "field_Hours";
            this.field_Hours.Size = new System.Drawing.Size(61, 26);
            this.field_Hours.TabIndex = 12;
            this.field_Hours.ValueChanged += new System.EventHandler(this.field_Time_ValueChanged);
            // 
            // field_Minutes
            // 
            this.field_Minutes.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.field_Minutes.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.field_Minutes.Location = new System.Drawing.Point(773, 250);
            this.field_Minutes.Maximum = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.field_Minutes.Name = "field_Minutes";
            this.field_Minutes.Size = new System.Drawing.Size(61, 26);
            this.field_Minutes.TabIndex = 13;
            this.field_Minutes.ValueChanged += new System.EventHandler(this.field_Time_ValueChanged);
            // 
            // button_WeekClock
            // 
            this.button_WeekClock.Location = new System.Drawing.Point(383, 345);
            this.button_WeekClock.Name = "button_WeekClock";
            this.button_WeekClock.Size = new System.Drawing.Size(200, 35);
            this.button_WeekClock.TabIndex = 14;
            this.button_WeekClock.Text = "Naar weekklok";
            this.button_WeekClock.UseVisualStyleBackColor = false;
            this.button_WeekClock.Click += new System.EventHandler(this.button_WeekClock_Click);
            // 
            // ScreenClockDayControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackgroundImage = global::ThermWin.Properties.Resources.Configurator_Clock_Day;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.Controls.Add(this.label_Title);
            this.Controls.Add(this.label_Time);
            this.Controls.Add(this.field_Hours);
            this.Controls.Add(this.field_Minutes);
            this.Controls.Add(this.button_WeekClock);
            this.DoubleBuffered = true;
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "ScreenClockDayControl";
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
            this.label_Title.ForeColor = textColor;
            this.label_Time.ForeColor = textColor;
            this.field_Hours.ForeColor = textColor;
            this.field_Minutes.ForeColor = textColor;
            this.button_WeekClock.ForeColor = textColor;
        }

        public override void UpdateFields()
        {
            updating = true;
            // With no calendar, the fields show 00:00. For example, 450 minutes gives 7 hours and
            // 30 minutes.
            int minutes = ThermostatData.CalendarIsAvailable ? ThermostatData.CalenderList[0].Minutes : 0;
            field_Hours.Value = minutes / 60;
            field_Minutes.Value = minutes % 60;
            updating = false;
        }

        /// <summary>
        /// The first time set on an empty day clock adds its one entry.
        /// </summary>
        void field_Time_ValueChanged(object sender, EventArgs e)
        {
            if (updating)
            {
                // Without this check, setting the hours in UpdateFields would raise this handler
                // and store the new hours with the old minutes.
                return;
            }
            if (!ThermostatData.CalendarIsAvailable)
            {
                ThermostatData.CalenderList.Add(new CalendarEntry());
            }
            // For example, 7 hours and 30 minutes is stored as 7*60+30 = 450.
            ThermostatData.CalenderList[0].Minutes = (int)field_Hours.Value * 60 + (int)field_Minutes.Value;
            UpdateFields();
        }

        void button_WeekClock_Click(object sender, EventArgs e)
        {
            ThermostatData.UsingDayClock = false;
            // This screen is hosted by MainForm, and ShowScreen disposes this control when the
            // screen changes.
            MainForm mainForm = (MainForm)ParentForm;
            mainForm.ShowScreen(Screens.ClockWeek);
        }

        #endregion
    }
}
