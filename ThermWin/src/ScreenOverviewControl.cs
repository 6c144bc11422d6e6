/*
 * Fills read-only labels from ThermostatData: the parameters, the bootloader, hardware and
 * firmware versions, and the day or week clock with one line per calendar entry. The log memory is
 * read in pieces. The button handler clears LogImage, sets ThermostatData.ReadEeprom and sends the
 * first GET_EEPROM request. OnDataReceived then handles each GET_EEPROM reply while that flag is
 * set, showing progress until LogImage reports the log loaded, and at that point it writes the
 * file and clears the flag. While the flag is set, further clicks are ignored.
 */
#region Using directives

using System;
using System.IO;
using System.Windows.Forms;

#endregion

namespace ThermWin
{
    /// <summary>
    /// Read-only view of the thermostat's settings, clock and versions; also reads the log memory
    /// to a file.
    /// </summary>
    public class ScreenOverviewControl : ScreenControl
    {
        #region Private members

        /// <summary>
        /// Indexed by ce.Day % CalendarEntry.MaxDays in EntryText, so index 0 is maandag. The array
        /// holds seven names, so that modulus must stay at most 7.
        /// </summary>
        public static readonly string[] DayNames = { "maandag", "dinsdag", "woensdag", "donderdag", "vrijdag", "zaterdag", "zondag" };
        /// <summary>
        /// A relative path, so the file lands in the process's working directory. The status label
        /// shows the absolute path through Path.GetFullPath.
        /// </summary>
        public const string LogFileName = "LogReadFromTT.txt";

        Label label_Settings;
        Label label_Clock;
        Label label_Versions;
        Label label_LogStatus;
        RoundButton button_ReadLog;
        #endregion

        #region Construction

        public ScreenOverviewControl(float dpiScale)
        {
            InitializeComponent();

            HighlightMenuItem(MenuItem.Overview);

            setDpiXScale(dpiScale);
            setMenuDpiScaling();

            this.label_Settings.Font = setFont(label_Settings.Font);
            this.label_Clock.Font = setFont(label_Clock.Font);
            this.label_Versions.Font = setFont(label_Versions.Font);
            this.label_LogStatus.Font = setFont(label_LogStatus.Font);
            this.button_ReadLog.Font = setFont(button_ReadLog.Font);
        }

        private void InitializeComponent()
        {
            this.label_Settings = new System.Windows.Forms.Label();
            this.label_Clock = new System.Windows.Forms.Label();
            this.label_Versions = new System.Windows.Forms.Label();
            this.label_LogStatus = new System.Windows.Forms.Label();
            this.button_ReadLog = new ThermWin.RoundButton();
            this.SuspendLayout();
            // 
            // label_Settings
            // 
            this.label_Settings.BackColor = System.Drawing.Color.Transparent;
            this.label_Settings.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.label_Settings.Location = new System.Drawing.Point(383, 60);
            this.label_Settings.Name = "label_Settings";
            this.label_Settings.Size = new System.Drawing.Size(400, 180);
            this.label_Settings.TabIndex = 10;
            // 
            // label_Versions
            // 
            this.label_Versions.BackColor = System.Drawing.Color.Transparent;
            this.label_Versions.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.label_Versions.Location = new System.Drawing.Point(783, 60);
            this.label_Versions.Name = "label_Versions";
            this.label_Versions.Size = new System.Drawing.Size(220, 180);
            this.label_Versions.TabIndex = 11;
            // 
            // label_Clock
            // 
            this.label_Clock.BackColor = System.Drawing.Color.Transparent;
            this.label_Clock.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold);
            this.label_Clock.Location = new System.Drawing.Point(383, 250);
            this.label_Clock.Name = "label_Clock";
            this.label_Clock.Size = new System.Drawing.Size(620, 340);
            this.label_Clock.TabIndex = 12;
            // 
            // button_ReadLog
            // 
            this.button_ReadLog.Location = new System.Drawing.Point(383, 655);
            this.button_ReadLog.Name = "button_ReadLog";
            this.button_ReadLog.Size = new System.Drawing.Size(200, 35);
            this.button_ReadLog.TabIndex = 13;
            this.button_ReadLog.Text = "Logging uitlezen";
            this.button_ReadLog.UseVisualStyleBackColor = false;
            this.button_ReadLog.Click += new System.EventHandler(this.button_ReadLog_Click);
            // 
            // label_LogStatus
            // 
            this.label_LogStatus.BackColor = System.Drawing.Color.Transparent;
            this.label_LogStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold);
            this.label_LogStatus.Location = new System.Drawing.Point(383, 600);
            this.label_LogStatus.Name = "label_LogStatus";
            this.label_LogStatus.Size = new System.Drawing.Size(620, 45);
            this.label_LogStatus.TabIndex = 14;
            // 
            // ScreenOverviewControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackgroundImage = global::ThermWin.Properties.Resources.Configurator_Overview;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.Controls.Add(this.label_Settings);
            this.Controls.Add(this.label_Versions);
            this.Controls.Add(this.label_Clock);
            this.Controls.Add(this.label_LogStatus);
            this.Controls.Add(this.button_ReadLog);
            this.DoubleBuffered = true;
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "ScreenOverviewControl";
            this.Size = new System.Drawing.Size(1014, 718);
            this.ResumeLayout(false);

        }
        #endregion

        #region Methods

        public override void SetSkin(Boolean icytest)
        {
            base.SetSkin(icytest);
            this.label_Settings.ForeColor = textColor;
            this.label_Clock.ForeColor = textColor;
            this.label_Versions.ForeColor = textColor;
            this.label_LogStatus.ForeColor = textColor;
            this.button_ReadLog.ForeColor = textColor;
        }

        /// <summary>
        /// Day, time and kind of one week clock entry, or the time of the day clock.
        /// </summary>
        public static string EntryText(CalendarEntry ce)
        {
            // Drops whole days from the minute count. For example, Minutes 1530 gives 90, shown as
            // "01:30".
            int minutesOfDay = ce.Minutes % (24 * 60);
            string time = string.Format("{0:00}:{1:00}", minutesOfDay / 60, minutesOfDay % 60);
            // A day clock entry shows only its time, with no day name or kind.
            if (ThermostatData.UsingDayClock)
            {
                return time;
            }
            // Any type other than Comfort or Rest is shown as Antivorst.
            string kind = "Antivorst";
            if (ce.PeriodType == TimeSlotType.Comfort) kind = "Comfort";
            if (ce.PeriodType == TimeSlotType.Rest) kind = "Rust";
            // For example, Day 2 at 450 minutes with Comfort gives "woensdag 07:30  Comfort", as
            // long as MaxDays is above 2.
            return DayNames[ce.Day % CalendarEntry.MaxDays] + " " + time + "  " + kind;
        }

        public override void UpdateFields()
        {
            Parameters p = ThermostatData.Parameters;
            // ComfortTime is counted in tens of minutes, so a value of 3 shows as "30 min.". The
            // other values are printed as stored.
            this.label_Settings.Text =
                "At - Antivorst temperatuur  " + p.AntiFrostTemp + " °C\n" +
                "Mt - Maximum temperatuur  " + p.MaxTemp + " °C\n" +
                "Cp - Comfort periode  " + (p.ComfortTime * 10) + " min.\n" +
                "Rt - Rust temperatuur  " + p.RestTemp + " °C\n" +
                "Rp - Rust periode  " + p.RestTime + " uren\n" +
                "Ct - Comfort temperatuur  " + p.ComfortTemp + " °C\n" +
                "Start Comfort bij beweging  " + (p.SwitchOnPIR ? "aan" : "uit");
            this.label_Versions.Text =
                "Bootloader versie  " + ThermostatData.BootloaderVersion + "\n" +
                "Hardware versie  " + ThermostatData.HardwareVersion + "\n" +
                "Firmware versie  " + ThermostatData.FirmwareImage.FirmwareVersionScreen;

            string clock = ThermostatData.UsingDayClock ? "Dagklok" : "Weekklok";
            // The suffix appears only for the week clock with a positive value. Whole days use
            // integer division, so 36 hours shows "1 dagen uit".
            if (!ThermostatData.UsingDayClock && p.WeekClockDeactHours > 0)
            {
                clock += " (" + (p.WeekClockDeactHours / 24) + " dagen uit)";
            }
            // Entries are listed in CalenderList order, one line each.
            foreach (CalendarEntry ce in ThermostatData.CalenderList)
            {
                clock += "\n" + EntryText(ce);
            }
            this.label_Clock.Text = clock;
        }

        void button_ReadLog_Click(object sender, EventArgs e)
        {
            MainForm mainForm = (MainForm)ParentForm;
            // A click is ignored when no device is attached or a log read is already running.
            if (mainForm.Device == null || ThermostatData.ReadEeprom)
            {
                return;
            }
            // The image is cleared before the flag is set and the first request is sent, so the
            // first reply fills an empty image.
            LogImage.Init();
            ThermostatData.ReadEeprom = true;
            this.label_LogStatus.Text = "Logging uitlezen...";
            mainForm.Device.SendCommand_GetEeprom();
        }

        /// <summary>
        /// Each GET_EEPROM reply already asked for the next piece; the last one ends the read.
        /// </summary>
        public override void OnDataReceived(ThermDataReceivedEventArgs args)
        {
            // Replies to other commands are ignored, as are GET_EEPROM replies that arrive after
            // the read has finished.
            if (!ThermostatData.ReadEeprom || args.InputReport.GetCommand() != BootLoaderCommands.GET_EEPROM)
            {
                return;
            }
            if (LogImage.LoggingLoaded())
            {
                LogImage.DumpToFile(LogFileName);
                // Clearing the flag allows a new read and makes any later GET_EEPROM reply be
                // ignored.
                ThermostatData.ReadEeprom = false;
                this.label_LogStatus.Text = "Logging opgeslagen in " + Path.GetFullPath(LogFileName);
            }
            else
            {
                // Multiplying before dividing keeps the integer percentage from collapsing to 0.
                // For example, 250 bytes of a 1000-byte image gives 25%.
                this.label_LogStatus.Text = "Logging uitlezen... " + (LogImage.FirstEmptyByte * 100 / LogImage.IMAGE_SIZE) + "%";
            }
        }

        #endregion
    }
}
