/*
 * Draws the side menu and save button that the thermostat screens share, and gives derived screens
 * empty hooks to override. A menu click reads the static ThermostatData flags and then asks the
 * parent MainForm to switch screens, so the control only works when hosted in a MainForm. The
 * public enable, disable and highlight methods only change the labels' Enabled state and colours.
 * The save button calls MainForm.SaveSettings under a wait cursor and starts a one-second timer
 * whose first tick restores the cursor saved at click time. Menu fonts follow dpiXScale only when
 * setDpiXScale runs before setMenuDpiScaling.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;

namespace ThermWin
{
    /// <summary>
    /// Base screen with the side menu. Derived screens override UpdateFields, SetSkin,
    /// OnDataWritten and OnDataReceived, and ParentForm must be a MainForm.
    /// </summary>
    public class ScreenControl : UserControl
    {
        /// <summary>
        /// Owns timer_1sec, because the timer is created with this container.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Each menu entry is a clickable text label paired with an arrow label at the left edge.
        /// The arrow only shows whether the entry is selected.
        /// </summary>
        protected LinkLabel labelOverview;
        protected LinkLabel labelBasicSettings;
        protected LinkLabel labelClockSettings;
        protected LinkLabel labelHelp;
        protected LinkLabel arrowClockSettings;
        protected LinkLabel arrowHelp;
        protected LinkLabel arrowBasicSettings;
        protected LinkLabel arrowOverview;
        /// <summary>
        /// Starts hidden in InitializeComponent, and nothing in this class makes it visible.
        /// </summary>
        protected RoundButton button_SaveSettings;
        protected LinkLabel arrowFirmwareUpdate;
        protected LinkLabel labelFirmwareUpdate;
        /// <summary>
        /// Used as a one-shot delay. It is started by the save click and stopped by its own first
        /// tick.
        /// </summary>
        private Timer timer_1sec;

        /// <summary>
        /// These two colours replace the Maroon LinkColor set in InitializeComponent, first in the
        /// constructor and again on every HighlightMenuItem call.
        /// </summary>
        private Color highlightColor = Color.White;
        private Color inactiveColor  = ColorTranslator.FromHtml("#C8C8C8");
        /// <summary>
        /// Protected so a derived screen can change it before SetSkin copies it onto the save
        /// button.
        /// </summary>
        protected Color textColor      = ColorTranslator.FromHtml("#292A48");

        /// <summary>
        /// Holds the cursor from before the first save click in a pending wait, so the tick can put
        /// it back.
        /// </summary>
        private Cursor previousCursor = Cursors.Default;

        /// <summary>
        /// A value of 1.0 makes setFont return the same point size, so the menu keeps its designer
        /// fonts until a scale is set.
        /// </summary>
        protected float dpiXScale = 1.0F;

        protected override void Dispose(bool disposing)
        {
            // This also disposes timer_1sec, which was created inside components.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// AutoScaleMode.None turns off automatic scaling, which is why fonts are rescaled by hand
        /// through dpiXScale.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScreenControl));
            this.labelOverview = new LinkLabel();
            this.labelBasicSettings = new LinkLabel();
            this.labelClockSettings = new LinkLabel();
            this.labelHelp = new LinkLabel();
            this.arrowBasicSettings = new LinkLabel();
            this.arrowClockSettings = new LinkLabel();
            this.arrowHelp = new LinkLabel();
            this.arrowOverview = new LinkLabel();
            this.arrowFirmwareUpdate = new LinkLabel();
            this.labelFirmwareUpdate = new LinkLabel();
            this.timer_1sec = new Timer(this.components);
            this.button_SaveSettings = new RoundButton();
            this.SuspendLayout();
            // 
            // labelOverview
            // 
            this.labelOverview.ActiveLinkColor = Color.White;
            this.labelOverview.BackColor = Color.Transparent;
            this.labelOverview.DisabledLinkColor = Color.Gray;
            this.labelOverview.Font = new Font("Microsoft Sans Serif", 14F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.labelOverview.LinkBehavior = LinkBehavior.NeverUnderline;
            this.labelOverview.LinkColor = Color.Maroon;
            this.labelOverview.Location = new Point(29, 255);
            this.labelOverview.Name = "labelOverview";
            this.labelOverview.Size = new Size(182, 31);
            this.labelOverview.TabIndex = 0;
            this.labelOverview.TabStop = true;
            this.labelOverview.Text = "Overzicht";
            this.labelOverview.LinkClicked += new LinkLabelLinkClickedEventHandler(this.labelOverview_LinkClicked);
            // 
            // labelBasicSettings
            // 
            this.labelBasicSettings.ActiveLinkColor = Color.White;
            this.labelBasicSettings.BackColor = Color.Transparent;
            this.labelBasicSettings.DisabledLinkColor = Color.Gray;
            this.labelBasicSettings.Font = new Font("Microsoft Sans Serif", 14F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.labelBasicSettings.LinkArea = new LinkArea(0, 18);
            this.labelBasicSettings.LinkBehavior = LinkBehavior.NeverUnderline;
            this.labelBasicSettings.LinkColor = Color.Maroon;
            this.labelBasicSettings.Location = new Point(29, 299);
            this.labelBasicSettings.Name = "labelBasicSettings";
            this.labelBasicSettings.Size = new Size(172, 32);
            this.labelBasicSettings.TabIndex = 1;
            this.labelBasicSettings.TabStop = true;
            this.labelBasicSettings.Text = "Basis instellingen";
            this.labelBasicSettings.LinkClicked += new LinkLabelLinkClickedEventHandler(this.labelBasicSettings_LinkClicked);
            // 
            // labelClockSettings
            // 
            this.labelClockSettings.ActiveLinkColor = Color.White;
            this.labelClockSettings.BackColor = Color.Transparent;
            this.labelClockSettings.DisabledLinkColor = Color.Gray;
            this.labelClockSettings.Font = new Font("Microsoft Sans Serif", 14F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.labelClockSettings.LinkBehavior = LinkBehavior.NeverUnderline;
            this.labelClockSettings.LinkColor = Color.Maroon;
            this.labelClockSettings.Location = new Point(29, 348);
            this.labelClockSettings.Name = "labelClockSettings";
            this.labelClockSettings.Size = new Size(182, 31);
            this.labelClockSettings.TabIndex = 2;
            this.labelClockSettings.TabStop = true;
            this.labelClockSettings.Text = "Klok instellingen";
            this.labelClockSettings.LinkClicked += new LinkLabelLinkClickedEventHandler(this.labelClockSettings_LinkClicked);
            // 
            // labelHelp
            // 
            this.labelHelp.ActiveLinkColor = Color.White;
            this.labelHelp.BackColor = Color.Transparent;
            this.labelHelp.DisabledLinkColor = Color.Gray;
            this.labelHelp.Font = new Font("Microsoft Sans Serif", 14F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.labelHelp.LinkBehavior = LinkBehavior.NeverUnderline;
            this.labelHelp.LinkColor = Color.Maroon;
            this.labelHelp.Location = new Point(29, 474);
            this.labelHelp.Name = "labelHelp";
            this.labelHelp.Size = new Size(134, 49);
            this.labelHelp.TabIndex = 4;
            this.labelHelp.TabStop = true;
            this.labelHelp.Text = "Hoe werkt dit programma";
            this.labelHelp.LinkClicked += new LinkLabelLinkClickedEventHandler(this.labelHelp_LinkClicked);
            // 
            // arrowBasicSettings
            // 
            this.arrowBasicSettings.ActiveLinkColor = Color.White;
            this.arrowBasicSettings.BackColor = Color.Transparent;
            this.arrowBasicSettings.DisabledLinkColor = Color.Gray;
            this.arrowBasicSettings.Font = new Font("Webdings", 18F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(2)));
            this.arrowBasicSettings.LinkArea = new LinkArea(0, 0);
            this.arrowBasicSettings.LinkBehavior = LinkBehavior.NeverUnderline;
            this.arrowBasicSettings.LinkColor = Color.White;
            this.arrowBasicSettings.Location = new Point(3, 300);
            this.arrowBasicSettings.Name = "arrowBasicSettings";
            this.arrowBasicSettings.Size = new Size(26, 24);
            this.arrowBasicSettings.TabIndex = 0;
            this.arrowBasicSettings.Text = "4";
            this.arrowBasicSettings.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // arrowClockSettings
            // 
            this.arrowClockSettings.ActiveLinkColor = Color.White;
            this.arrowClockSettings.BackColor = Color.Transparent;
            this.arrowClockSettings.DisabledLinkColor = Color.Gray;
            this.arrowClockSettings.Font = new Font("Webdings", 18F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(2)));
            this.arrowClockSettings.LinkArea = new LinkArea(0, 0);
            this.arrowClockSettings.LinkBehavior = LinkBehavior.NeverUnderline;
            this.arrowClockSettings.LinkColor = Color.White;
            this.arrowClockSettings.Location = new Point(3, 348);
            this.arrowClockSettings.Name = "arrowClockSettings";
            this.arrowClockSettings.Size = new Size(26, 24);
            this.arrowClockSettings.TabIndex = 0;
            this.arrowClockSettings.Text = "4";
            this.arrowClockSettings.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // arrowHelp
            // 
            this.arrowHelp.ActiveLinkColor = Color.White;
            this.arrowHelp.BackColor = Color.Transparent;
            this.arrowHelp.DisabledLinkColor = Color.Gray;
            this.arrowHelp.Font = new Font("Webdings", 18F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(2)));
            this.arrowHelp.LinkArea = new LinkArea(0, 0);
            this.arrowHelp.LinkBehavior = LinkBehavior.NeverUnderline;
            this.arrowHelp.LinkColor = Color.White;
            this.arrowHelp.Location = new Point(3, 475);
            this.arrowHelp.Name = "arrowHelp";
            this.arrowHelp.Size = new Size(26, 24);
            this.arrowHelp.TabIndex = 0;
            this.arrowHelp.Text = "4";
            this.arrowHelp.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // arrowOverview
            // 
            this.arrowOverview.ActiveLinkColor = Color.White;
            this.arrowOverview.BackColor = Color.Transparent;
            this.arrowOverview.DisabledLinkColor = Color.Gray;
            this.arrowOverview.Font = new Font("Webdings", 18F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(2)));
            this.arrowOverview.LinkArea = new LinkArea(0, 0);
            this.arrowOverview.LinkBehavior = LinkBehavior.NeverUnderline;
            this.arrowOverview.LinkColor = Color.White;
            this.arrowOverview.Location = new Point(3, 256);
            this.arrowOverview.Name = "arrowOverview";
            this.arrowOverview.Size = new Size(26, 24);
            this.arrowOverview.TabIndex = 0;
            this.arrowOverview.Text = "4";
            this.arrowOverview.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // arrowFirmwareUpdate
            // 
            this.arrowFirmwareUpdate.ActiveLinkColor = Color.White;
            this.arrowFirmwareUpdate.BackColor = Color.Transparent;
            this.arrowFirmwareUpdate.DisabledLinkColor = Color.Gray;
            this.arrowFirmwareUpdate.Font = new Font("Webdings", 18F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(2)));
            this.arrowFirmwareUpdate.LinkArea = new LinkArea(0, 0);
            this.arrowFirmwareUpdate.LinkBehavior = LinkBehavior.NeverUnderline;
            this.arrowFirmwareUpdate.LinkColor = Color.White;
            this.arrowFirmwareUpdate.Location = new Point(3, 403);
            this.arrowFirmwareUpdate.Name = "arrowFirmwareUpdate";
            this.arrowFirmwareUpdate.Size = new Size(26, 24);
            this.arrowFirmwareUpdate.TabIndex = 0;
            this.arrowFirmwareUpdate.Text = "4";
            this.arrowFirmwareUpdate.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // labelFirmwareUpdate
            // 
            this.labelFirmwareUpdate.ActiveLinkColor = Color.White;
            this.labelFirmwareUpdate.BackColor = Color.Transparent;
            this.labelFirmwareUpdate.DisabledLinkColor = Color.Gray;
            this.labelFirmwareUpdate.Font = new Font("Microsoft Sans Serif", 14F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.labelFirmwareUpdate.LinkBehavior = LinkBehavior.NeverUnderline;
            this.labelFirmwareUpdate.LinkColor = Color.Maroon;
            this.labelFirmwareUpdate.Location = new Point(29, 403);
            this.labelFirmwareUpdate.Name = "labelFirmwareUpdate";
            this.labelFirmwareUpdate.Size = new Size(182, 49);
            this.labelFirmwareUpdate.TabIndex = 3;
            this.labelFirmwareUpdate.TabStop = true;
            this.labelFirmwareUpdate.Text = "Thermostaat verbeteren";
            this.labelFirmwareUpdate.LinkClicked += new LinkLabelLinkClickedEventHandler(this.labelFirmwareUpdate_LinkClicked);
            // 
            // timer_1sec
            // 
            this.timer_1sec.Interval = 1000;
            this.timer_1sec.Tick += new EventHandler(this.timer_1sec_Tick);
            // 
            // button_SaveSettings
            // 
            this.button_SaveSettings.BackColor = Color.Transparent;
            this.button_SaveSettings.BackgroundImage = ((Image)(resources.GetObject("button_SaveSettings.BackgroundImage")));
            this.button_SaveSettings.BackgroundImageLayout = ImageLayout.Stretch;
            this.button_SaveSettings.FlatAppearance.BorderSize = 0;
            this.button_SaveSettings.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.button_SaveSettings.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.button_SaveSettings.FlatStyle = FlatStyle.Flat;
            this.button_SaveSettings.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.button_SaveSettings.ForeColor = Color.FromArgb(40, 42, 72);
            this.button_SaveSettings.Location = new Point(777, 655);
            this.button_SaveSettings.Name = "button_SaveSettings";
            this.button_SaveSettings.Size = new Size(200, 35);
            this.button_SaveSettings.TabIndex = 2;
            this.button_SaveSettings.Text = "Wijzigingen Opslaan";
            this.button_SaveSettings.UseVisualStyleBackColor = false;
            this.button_SaveSettings.Visible = false;
            this.button_SaveSettings.Click += new EventHandler(this.button_SaveSettings_Click);
            // 
            // ScreenControl
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.AutoScroll = true;
            this.AutoSize = true;
            this.BackColor = Color.Transparent;
            this.Controls.Add(this.button_SaveSettings);
            this.Controls.Add(this.labelFirmwareUpdate);
            this.Controls.Add(this.labelHelp);
            this.Controls.Add(this.labelClockSettings);
            this.Controls.Add(this.labelBasicSettings);
            this.Controls.Add(this.arrowFirmwareUpdate);
            this.Controls.Add(this.arrowHelp);
            this.Controls.Add(this.arrowClockSettings);
            this.Controls.Add(this.arrowOverview);
            this.Controls.Add(this.arrowBasicSettings);
            this.Controls.Add(this.labelOverview);
            this.Name = "ScreenControl";
            this.Size = new Size(980, 693);
            this.ResumeLayout(false);
        }

        public ScreenControl()
        {
            InitializeComponent();

            // Set explicitly so the button keeps the default cursor instead of taking the
            // control's wait cursor.
            button_SaveSettings.Cursor = Cursors.Default;

            // De kleur van de niet-geselecteerde menu tekst instellen:
            labelBasicSettings.LinkColor = inactiveColor;
            labelClockSettings.LinkColor = inactiveColor;
            labelOverview.LinkColor      = inactiveColor;
            labelHelp.LinkColor          = inactiveColor;
            labelFirmwareUpdate.LinkColor = inactiveColor;

            // De kleur van de niet-geselecteerde menu pijltjes instellen:
            arrowHelp.ForeColor          = inactiveColor;
            arrowBasicSettings.ForeColor = inactiveColor;
            arrowClockSettings.ForeColor = inactiveColor;
            arrowOverview.ForeColor      = inactiveColor;
            arrowFirmwareUpdate.ForeColor = inactiveColor;
        }

        /// <summary>
        /// Only stores the value. Fonts change when setMenuDpiScaling runs, and fonts built before
        /// this call keep their old size.
        /// </summary>
        public void setDpiXScale(float scale)
        {
            dpiXScale = scale;
        }

        /// <summary>
        /// Builds a new Font and keeps the old family and style. This Font constructor measures the
        /// size in points.
        /// </summary>
        protected Font setFont(Font font)
        {
            // Point size is divided by the scale, so 14 pt at a scale of 1.25 becomes 11.2 pt. A
            // scale of 0 gives an infinite size, which the Font constructor rejects with an
            // ArgumentException.
            return new Font(font.FontFamily, font.SizeInPoints / dpiXScale, font.Style);
        }

        /// <summary>
        /// Only the five text labels are rescaled; the arrows keep their size. Each call divides
        /// again, so call it once, after setDpiXScale.
        /// </summary>
        protected void setMenuDpiScaling()
        {
            this.labelBasicSettings.Font = setFont(this.labelBasicSettings.Font);
            this.labelClockSettings.Font = setFont(this.labelClockSettings.Font);
            this.labelOverview.Font = setFont(this.labelOverview.Font);
            this.labelHelp.Font = setFont(this.labelHelp.Font);
            this.labelFirmwareUpdate.Font = setFont(this.labelFirmwareUpdate.Font);
        }


        /// <summary>
        /// The flags are read when the link is clicked, not cached, so a flag change takes effect
        /// on the next click.
        /// </summary>
        private void labelBasicSettings_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Navigation is ignored while starting up, while a firmware update is required, or
            // while the EEPROM is being read.
            if (!ThermostatData.StartingUp && !ThermostatData.MustUpdateFirmware)
            {
                if (!ThermostatData.ReadEeprom)
                {
                    MainForm mainForm = (MainForm)ParentForm;
                    mainForm.ShowScreen(Screens.BasicSettings);
                }
            }
        }

        /// <summary>
        /// Has no startup, firmware or EEPROM check, so it switches to the overview whenever the
        /// enabled label is clicked.
        /// </summary>
        private void labelOverview_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            MainForm mainForm = (MainForm)ParentForm;
            mainForm.ShowScreen(Screens.Overview);
        }

        /// <summary>
        /// The four virtual hooks do little or nothing here, so a derived screen overrides only the
        /// ones it needs.
        /// </summary>
        public virtual void UpdateFields()
        {

        }

        /// <summary>
        /// The base version only recolours the save button. An override that still wants that must
        /// call base.
        /// </summary>
        public virtual void SetSkin(bool icytest)
        {
            button_SaveSettings.ForeColor = textColor;
        }

        /// <summary>
        /// Does nothing in the base class.
        /// </summary>
        public virtual void OnDataWritten(ThermDataWrittenEventArgs args)
        {

        }

        /// <summary>
        /// Does nothing in the base class.
        /// </summary>
        public virtual void OnDataReceived(ThermDataReceivedEventArgs args)
        {
        }

        private void labelClockSettings_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The cast runs before the checks, so a parent that is not a MainForm throws even when
            // nothing would be shown.
            MainForm mainForm = (MainForm)ParentForm;
            if (!ThermostatData.StartingUp && !ThermostatData.MustUpdateFirmware)
            {
                if (!ThermostatData.ReadEeprom)
                {
                    // UsingDayClock chooses between the day and the week clock screen. Both
                    // branches share the same guards and the same menu entry.
                    if (ThermostatData.UsingDayClock)
                        mainForm.ShowScreen(Screens.ClockDay);
                    else
                        mainForm.ShowScreen(Screens.ClockWeek);
                }
            }
        }

        /// <summary>
        /// Hands the address to Process.Start, which opens it with the system's default handler. No
        /// ThermostatData flag is checked.
        /// </summary>
        private void labelHelp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start("http://www.vendor.example/consument/producten/thermostat-assistant/help");
        }

        /// <summary>
        /// Help is never disabled. The firmware item stays reachable when an update is required.
        /// </summary>
        public void DisableMenuItems()
        {
            // Overview is disabled here as well, so none of the navigation links can fire until
            // EnableMenuItems runs.
            labelBasicSettings.Enabled = false;
            labelClockSettings.Enabled = false;
            labelOverview.Enabled = false;
            if (ThermostatData.MustUpdateFirmware)
                labelFirmwareUpdate.Enabled = true;
            else
                labelFirmwareUpdate.Enabled = false;
        }

        /// <summary>
        /// Help is never touched, so it keeps whatever Enabled state it had.
        /// </summary>
        public void EnableMenuItems()
        {
            // While a firmware update is required, only the firmware item is enabled, even here.
            if (ThermostatData.MustUpdateFirmware)
            {
                labelBasicSettings.Enabled = false;
                labelClockSettings.Enabled = false;
                labelOverview.Enabled = false;
                labelFirmwareUpdate.Enabled = true;
            }
            else
            {
                labelBasicSettings.Enabled = true;
                labelClockSettings.Enabled = true;
                labelOverview.Enabled = true;
                labelFirmwareUpdate.Enabled = true;
            }
        }

        /// <summary>
        /// Everything is reset first, so exactly one item stays highlighted. A value not listed in
        /// the switch leaves none highlighted.
        /// </summary>
        public void HighlightMenuItem(MenuItem item)
        {
            // Every label and arrow goes back to the inactive colour first, so an earlier
            // highlight never lingers.
            labelBasicSettings.LinkColor = inactiveColor;
            labelClockSettings.LinkColor = inactiveColor;
            labelOverview.LinkColor = inactiveColor;
            labelHelp.LinkColor = inactiveColor;
            labelFirmwareUpdate.LinkColor = inactiveColor;

            // The arrows have an empty LinkArea, so they are coloured through ForeColor and cannot
            // be clicked.
            arrowHelp.ForeColor = inactiveColor;
            arrowBasicSettings.ForeColor = inactiveColor;
            arrowClockSettings.ForeColor = inactiveColor;
            arrowOverview.ForeColor = inactiveColor;
            arrowFirmwareUpdate.ForeColor = inactiveColor;

            // For example, MenuItem.Clock turns labelClockSettings and arrowClockSettings white,
            // and the other eight controls stay #C8C8C8.
            switch(item)
            {
                case MenuItem.Overview:
                    labelOverview.LinkColor = highlightColor;
                    arrowOverview.ForeColor = highlightColor;
                    break;
                case MenuItem.BasicSettings:
                    labelBasicSettings.LinkColor = highlightColor;
                    arrowBasicSettings.ForeColor = highlightColor;
                    break;
                case MenuItem.Clock:
                    labelClockSettings.LinkColor = highlightColor;
                    arrowClockSettings.ForeColor = highlightColor;
                    break;
                case MenuItem.FirmwareUpdate:
                    labelFirmwareUpdate.LinkColor = highlightColor;
                    arrowFirmwareUpdate.ForeColor = highlightColor;
                    break;
                case MenuItem.Help:
                    labelHelp.LinkColor = highlightColor;
                    arrowHelp.ForeColor = highlightColor;
                    break;
            }
        }

        /// <summary>
        /// Two clicks within one second keep the cursor from before the first click, because
        /// previousCursor is only overwritten when no tick is pending.
        /// </summary>
        private void button_SaveSettings_Click(object sender, EventArgs e)
        {
            // The cursor is saved before the wait cursor is set, unless a tick is still pending.
            // SaveSettings runs on the UI thread, and the tick about 1000 ms after it returns
            // restores the saved cursor.
            if (!timer_1sec.Enabled) previousCursor = this.Cursor;
            this.Cursor = Cursors.WaitCursor;
            MainForm mainform = (MainForm)ParentForm;
            // SaveSettings runs synchronously, so the wait cursor stays at least as long as the
            // save takes.
            mainform.SaveSettings();
            timer_1sec.Start();
        }

        private void labelFirmwareUpdate_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // This handler does not check MustUpdateFirmware, so the firmware screen opens exactly
            // when an update is required and the other links refuse.
            if (!ThermostatData.StartingUp)
            {
                if (!ThermostatData.ReadEeprom)
                {
                    MainForm mainform = (MainForm)ParentForm;
                    mainform.ShowScreen(Screens.NewFirmware);
                }
            }
        }

        private void timer_1sec_Tick(object sender, EventArgs e)
        {
            // This puts back the cursor captured before the wait cursor was set, not
            // Cursors.Default.
            this.Cursor = previousCursor;
            // Stopping on the first tick makes the timer fire only once per click.
            timer_1sec.Stop();
        }

 
    }
}
