/*
 * Shows and edits a thermostat's basic settings: four temperatures in half degrees, a comfort
 * period, a rest period and a switch-on-by-movement flag. UpdateFields, run on Load, copies
 * ThermostatData.Parameters into the spin boxes and checkbox, with fallbacks when stored values
 * fall outside the control ranges. Each ValueChanged handler normalises its field and writes the
 * result straight into that same Parameters object. The Validating handlers keep the temperatures
 * ordered by moving other fields, whose own ValueChanged handlers then store the change.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using MessageBox = System.Windows.Forms.MessageBox;

using ThermIO;

#endregion

namespace ThermWin
{
    /// <summary>
    /// Uses the base screen's save button, menu arrows and labels, skin colour and DPI helpers.
    /// </summary>
    public class ScreenBasicSettingsControl : ScreenControl
    {
        #region Private members

        /// <summary>
        /// AT, MT, CT and RT accept 5 to 35 in steps of 0.5 with one decimal; CP accepts 0 to 990
        /// in steps of 10, and RP accepts 0 to 99.
        /// </summary>
        NumericUpDown field_CT;
        NumericUpDown field_RP;
        NumericUpDown field_RT;
        NumericUpDown field_CP;
        NumericUpDown field_MT;
        NumericUpDown field_AT;
        /// <summary>
        /// Each LinkLabel has an empty link area, black link colour and no underline, so it reads
        /// as plain text; linkLabel6 to linkLabel11 are the unit captions beside the fields.
        /// </summary>
        LinkLabel label_CT;
        LinkLabel label_RP;
        LinkLabel label_RT;
        LinkLabel label_CP;
        LinkLabel label_MT;
        LinkLabel linkLabel6;
        LinkLabel linkLabel7;
        LinkLabel linkLabel8;
        LinkLabel linkLabel9;
        LinkLabel linkLabel10;
        LinkLabel linkLabel11;
        LinkLabel label_AT;
        LinkLabel label_inschakelenOpBeweging;
        CheckBox cbInschakelenOpBeweging;
        Label label1;
        private ToolTip toolTip1;
        private IContainer components;
        /// <summary>
        /// Holds the Parameters object read in UpdateFields; the handlers change it in place and do
        /// nothing while it is null.
        /// </summary>
        private Parameters m_parameters;
        #endregion

        #region Construction

        public ScreenBasicSettingsControl(float dpiScale)
        {
            // Must run first, because the scaling calls and setFont below read the controls it
            // creates.
            InitializeComponent();

            this.button_SaveSettings.Visible = true;

            HighlightMenuItem(MenuItem.BasicSettings);

            // AutoScaleMode is None, so scaling is left to these calls and the setFont calls
            // below.
            setDpiXScale(dpiScale);
            setMenuDpiScaling();

            // Each setFont result replaces the control's font, so the DPI scale must already be
            // set.
            this.label_AT.Font = setFont(label_AT.Font);
            this.label_CP.Font = setFont(label_CP.Font);
            this.label_CT.Font = setFont(label_CT.Font);
            this.label_inschakelenOpBeweging.Font = setFont(label_inschakelenOpBeweging.Font);
            this.label_MT.Font = setFont(label_MT.Font);
            this.label_RP.Font = setFont(label_RP.Font);
            this.label_RT.Font = setFont(label_RT.Font);
            this.label1.Font = setFont(label1.Font);
            this.field_AT.Font = setFont(field_AT.Font);
            this.field_CP.Font = setFont(field_CP.Font);
            this.field_CT.Font = setFont(field_CT.Font);
            this.field_MT.Font = setFont(field_MT.Font);
            this.field_RP.Font = setFont(field_RP.Font);
            this.field_RT.Font = setFont(field_RT.Font);
            this.linkLabel6.Font = setFont(linkLabel6.Font);
            this.linkLabel7.Font = setFont(linkLabel7.Font);
            this.linkLabel8.Font = setFont(linkLabel8.Font);
            this.linkLabel9.Font = setFont(linkLabel9.Font);
            this.linkLabel10.Font = setFont(linkLabel10.Font);
            this.linkLabel11.Font = setFont(linkLabel11.Font);
            this.button_SaveSettings.Font = setFont(button_SaveSettings.Font);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components holds only toolTip1; child controls are disposed by the base Control
            // through the Controls collection.
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// In the decimal arrays the fourth value 65536 sets a scale of one, so {5,0,0,65536} is
        /// 0.5. SetChildIndex(…, 0) brings each control in turn to the front, so the last one
        /// called ends on top. Layout is suspended until every control is added.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Generated constructor is too long")]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.field_CT = new System.Windows.Forms.NumericUpDown();
            this.field_RP = new System.Windows.Forms.NumericUpDown();
            this.field_RT = new System.Windows.Forms.NumericUpDown();
            this.field_CP = new System.Windows.Forms.NumericUpDown();
            this.field_MT = new System.Windows.Forms.NumericUpDown();
            this.field_AT = new System.Windows.Forms.NumericUpDown();
            this.label_CT = new System.Windows.Forms.LinkLabel();
            this.label_RP = new System.Windows.Forms.LinkLabel();
            this.label_RT = new System.Windows.Forms.LinkLabel();
            this.label_CP = new System.Windows.Forms.LinkLabel();
            this.label_MT = new System.Windows.Forms.LinkLabel();
            this.linkLabel6 = new System.Windows.Forms.LinkLabel();
            this.linkLabel7 = new System.Windows.Forms.LinkLabel();
            this.linkLabel8 = new System.Windows.Forms.LinkLabel();
            this.linkLabel9 = new System.Windows.Forms.LinkLabel();
            this.linkLabel10 = new System.Windows.Forms.LinkLabel();
            this.linkLabel11 = new System.Windows.Forms.LinkLabel();
            this.label_AT = new System.Windows.Forms.LinkLabel();
            this.label_inschakelenOpBeweging = new System.Windows.Forms.LinkLabel();
            this.cbInschakelenOpBeweging = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.field_CT)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.field_RP)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.field_RT)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.field_CP)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.field_MT)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.field_AT)).BeginInit();
            this.SuspendLayout();
            // 
            // button_SaveSettings
            // 
            this.button_SaveSettings.FlatAppearance.BorderSize = 0;
            this.button_SaveSettings.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.button_SaveSettings.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.button_SaveSettings.TabIndex = 17;
            this.button_SaveSettings.Click += new System.EventHandler(this.button_SaveSettings_Click);
            // 
            // field_CT
            // 
            this.field_CT.DecimalPlaces = 1;
            this.field_CT.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.field_CT.Increment = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            this.field_CT.Location = new System.Drawing.Point(706, 438);
            this.field_CT.Maximum = new decimal(new int[] {
            35,
            0,
            0,
            0});
            this.field_CT.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.field_CT.Name = "field_CT";
            this.field_CT.Size = new System.Drawing.Size(61, 26);
            this.field_CT.TabIndex = 15;
            this.field_CT.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.field_CT.ValueChanged += new System.EventHandler(this.field_CT_ValueChanged);
            this.field_CT.Validating += new System.ComponentModel.CancelEventHandler(this.field_CT_Validating);
            // 
            // field_RP
            // 
            this.field_RP.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.field_RP.Location = new System.Drawing.Point(706, 391);
            this.field_RP.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
            this.field_RP.Name = "field_RP";
            this.field_RP.Size = new System.Drawing.Size(61, 26);
            this.field_RP.TabIndex = 14;
            this.field_RP.ValueChanged += new System.EventHandler(this.field_RP_ValueChanged);
            this.field_RP.Validating += new System.ComponentModel.CancelEventHandler(this.field_RP_Validating);
            // 
            // field_RT
            // 
            this.field_RT.DecimalPlaces = 1;
            this.field_RT.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.field_RT.Increment = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            this.field_RT.Location = new System.Drawing.Point(706, 344);
            this.field_RT.Maximum = new decimal(new int[] {
            35,
            0,
            0,
            0});
            this.field_RT.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.field_RT.Name = "field_RT";
            this.field_RT.Size = new System.Drawing.Size(61, 26);
            this.field_RT.TabIndex = 13;
            this.field_RT.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.field_RT.ValueChanged += new System.EventHandler(this.field_RT_ValueChanged);
            this.field_RT.Validating += new System.ComponentModel.CancelEventHandler(this.field_RT_Validating);
            // 
            // field_CP
            // 
            this.field_CP.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.field_CP.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.field_CP.Location = new System.Drawing.Point(706, 297);
            this.field_CP.Maximum = new decimal(new int[] {
            990,
            0,
            0,
            0});
            this.field_CP.Name = "field_CP";
            this.field_CP.Size = new System.Drawing.Size(61, 26);
            this.field_CP.TabIndex = 12;
            this.field_CP.ValueChanged += new System.EventHandler(this.field_CP_ValueChanged);
            this.field_CP.Validating += new System.ComponentModel.CancelEventHandler(this.field_CP_Validating);
            // 
            // field_MT
            // 
            this.field_MT.DecimalPlaces = 1;
            this.field_MT.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.field_MT.Increment = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            this.field_MT.Location = new System.Drawing.Point(706, 250);
            this.field_MT.Maximum = new decimal(new int[] {
            35,
            0,
            0,
            0});
            this.field_MT.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.field_MT.Name = "field_MT";
            this.field_MT.Size = new System.Drawing.Size(61, 26);
            this.field_MT.TabIndex = 11;
            this.field_MT.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.field_MT.ValueChanged += new System.EventHandler(this.field_MT_ValueChanged);
            this.field_MT.Validating += new System.ComponentModel.CancelEventHandler(this.field_MT_Validating);
            // 
            // field_AT
            // 
            this.field_AT.DecimalPlaces = 1;
            this.field_AT.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.field_AT.Increment = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            this.field_AT.Location = new System.Drawing.Point(706, 203);
            this.field_AT.Maximum = new decimal(new int[] {
            35,
            0,
            0,
            0});
            this.field_AT.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.field_AT.Name = "field_AT";
            this.field_AT.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.field_AT.Size = new System.Drawing.Size(61, 26);
            this.field_AT.TabIndex = 10;
            this.field_AT.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.field_AT.ValueChanged += new System.EventHandler(this.field_AT_ValueChanged);
            this.field_AT.Validating += new System.ComponentModel.CancelEventHandler(this.field_AT_Validating);
            // 
            // label_CT
            // 
            this.label_CT.AutoSize = true;
            this.label_CT.BackColor = System.Drawing.Color.Transparent;
            this.label_CT.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold);
            this.label_CT.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label_CT.LinkArea = new System.Windows.Forms.LinkArea(0, 0);
            this.label_CT.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.label_CT.LinkColor = System.Drawing.Color.Black;
            this.label_CT.Location = new System.Drawing.Point(383, 439);
            this.label_CT.Name = "label_CT";
            this.label_CT.Size = new System.Drawing.Size(238, 24);
            this.label_CT.TabIndex = 12;
            this.label_CT.Text = "Ct - Comfort temperatuur";
            // 
            // label_RP
            // 
            this.label_RP.AutoSize = true;
            this.label_RP.BackColor = System.Drawing.Color.Transparent;
            this.label_RP.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold);
            this.label_RP.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label_RP.LinkArea = new System.Windows.Forms.LinkArea(0, 0);
            this.label_RP.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.label_RP.LinkColor = System.Drawing.Color.Black;
            this.label_RP.Location = new System.Drawing.Point(383, 392);
            this.label_RP.Name = "label_RP";
            this.label_RP.Size = new System.Drawing.Size(174, 24);
            this.label_RP.TabIndex = 13;
            this.label_RP.Text = "Rp - Rust periode";
            // 
            // label_RT
            // 
            this.label_RT.AutoSize = true;
            this.label_RT.BackColor = System.Drawing.Color.Transparent;
            this.label_RT.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold);
            this.label_RT.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label_RT.LinkArea = new System.Windows.Forms.LinkArea(0, 0);
            this.label_RT.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.label_RT.LinkColor = System.Drawing.Color.Black;
            this.label_RT.Location = new System.Drawing.Point(383, 345);
            this.label_RT.Name = "label_RT";
            this.label_RT.Size = new System.Drawing.Size(207, 24);
            this.label_RT.TabIndex = 14;
            this.label_RT.Text = "Rt - Rust temperatuur";
            // 
            // label_CP
            // 
            this.label_CP.AutoSize = true;
            this.label_CP.BackColor = System.Drawing.Color.Transparent;
            this.label_CP.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold);
            this.label_CP.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label_CP.LinkArea = new System.Windows.Forms.LinkArea(0, 0);
            this.label_CP.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.label_CP.LinkColor = System.Drawing.Color.Black;
            this.label_CP.Location = new System.Drawing.Point(383, 298);
            this.label_CP.Name = "label_CP";
            this.label_CP.Size = new System.Drawing.Size(205, 24);
            this.label_CP.TabIndex = 5;
            this.label_CP.Text = "Cp - Comfort periode";
            // 
            // label_MT
            // 
            this.label_MT.AutoSize = true;
            this.label_MT.BackColor = System.Drawing.Color.Transparent;
            this.label_MT.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold);
            this.label_MT.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label_MT.LinkArea = new System.Windows.Forms.LinkArea(0, 0);
            this.label_MT.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.label_MT.LinkColor = System.Drawing.Color.Black;
            this.label_MT.Location = new System.Drawing.Point(383, 251);
            this.label_MT.Name = "label_MT";
            this.label_MT.Size = new System.Drawing.Size(259, 24);
            this.label_MT.TabIndex = 6;
            this.label_MT.Text = "Mt - Maximum temperatuur";
            // 
            // linkLabel6
            // 
            this.linkLabel6.ActiveLinkColor = System.Drawing.Color.Black;
            this.linkLabel6.AutoSize = true;
            this.linkLabel6.BackColor = System.Drawing.Color.Transparent;
            this.linkLabel6.CausesValidation = false;
            this.linkLabel6.DisabledLinkColor = System.Drawing.Color.Black;
            this.linkLabel6.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold);
            this.linkLabel6.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.linkLabel6.LinkArea = new System.Windows.Forms.LinkArea(0, 0);
            this.linkLabel6.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.linkLabel6.LinkColor = System.Drawing.Color.Black;
            this.linkLabel6.Location = new System.Drawing.Point(773, 345);
            this.linkLabel6.Name = "linkLabel6";
            this.linkLabel6.Size = new System.Drawing.Size(31, 24);
            this.linkLabel6.TabIndex = 3;
            this.linkLabel6.Text = "°C";
            // 
            // linkLabel7
            // 
            this.linkLabel7.ActiveLinkColor = System.Drawing.Color.Black;
            this.linkLabel7.AutoSize = true;
            this.linkLabel7.BackColor = System.Drawing.Color.Transparent;
            this.linkLabel7.CausesValidation = false;
            this.linkLabel7.DisabledLinkColor = System.Drawing.Color.Black;
            this.linkLabel7.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold);
            this.linkLabel7.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.linkLabel7.LinkArea = new System.Windows.Forms.LinkArea(0, 0);
            this.linkLabel7.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.linkLabel7.LinkColor = System.Drawing.Color.Black;
            this.linkLabel7.Location = new System.Drawing.Point(773, 439);
            this.linkLabel7.Name = "linkLabel7";
            this.linkLabel7.Size = new System.Drawing.Size(31, 24);
            this.linkLabel7.TabIndex = 4;
            this.linkLabel7.Text = "°C";
            // 
            // linkLabel8
            // 
            this.linkLabel8.ActiveLinkColor = System.Drawing.Color.Black;
            this.linkLabel8.AutoSize = true;
            this.linkLabel8.BackColor = System.Drawing.Color.Transparent;
            this.linkLabel8.CausesValidation = false;
            this.linkLabel8.DisabledLinkColor = System.Drawing.Color.Black;
            this.linkLabel8.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold);
            this.linkLabel8.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.linkLabel8.LinkArea = new System.Windows.Forms.LinkArea(0, 0);
            this.linkLabel8.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.linkLabel8.LinkColor = System.Drawing.Color.Black;
            this.linkLabel8.Location = new System.Drawing.Point(773, 392);
            this.linkLabel8.Name = "linkLabel8";
            this.linkLabel8.Size = new System.Drawing.Size(53, 24);
            this.linkLabel8.TabIndex = 7;
            this.linkLabel8.Text = "uren";
            // 
            // linkLabel9
            // 
            this.linkLabel9.ActiveLinkColor = System.Drawing.Color.Black;
            this.linkLabel9.AutoSize = true;
            this.linkLabel9.BackColor = System.Drawing.Color.Transparent;
            this.linkLabel9.CausesValidation = false;
            this.linkLabel9.DisabledLinkColor = System.Drawing.Color.Black;
            this.linkLabel9.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold);
            this.linkLabel9.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.linkLabel9.LinkArea = new System.Windows.Forms.LinkArea(0, 0);
            this.linkLabel9.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.linkLabel9.LinkColor = System.Drawing.Color.Black;
            this.linkLabel9.Location = new System.Drawing.Point(773, 298);
            this.linkLabel9.Name = "linkLabel9";
            this.linkLabel9.Size = new System.Drawing.Size(50, 24);
            this.linkLabel9.TabIndex = 10;
            this.linkLabel9.Text = "min.";
            // 
            // linkLabel10
            // 
            this.linkLabel10.ActiveLinkColor = System.Drawing.Color.Black;
            this.linkLabel10.AutoSize = true;
            this.linkLabel10.BackColor = System.Drawing.Color.Transparent;
            this.linkLabel10.CausesValidation = false;
            this.linkLabel10.DisabledLinkColor = System.Drawing.Color.Black;
            this.linkLabel10.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold);
            this.linkLabel10.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.linkLabel10.LinkArea = new System.Windows.Forms.LinkArea(0, 0);
            this.linkLabel10.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.linkLabel10.LinkColor = System.Drawing.Color.Black;
            this.linkLabel10.Location = new System.Drawing.Point(773, 251);
            this.linkLabel10.Name = "linkLabel10";
            this.linkLabel10.Size = new System.Drawing.Size(31, 24);
            this.linkLabel10.TabIndex = 11;
            this.linkLabel10.Text = "°C";
            // 
            // linkLabel11
            // 
            this.linkLabel11.ActiveLinkColor = System.Drawing.Color.Black;
            this.linkLabel11.AutoSize = true;
            this.linkLabel11.BackColor = System.Drawing.Color.Transparent;
            this.linkLabel11.CausesValidation = false;
            this.linkLabel11.DisabledLinkColor = System.Drawing.Color.Black;
            this.linkLabel11.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold);
            this.linkLabel11.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.linkLabel11.LinkArea = new System.Windows.Forms.LinkArea(0, 0);
            this.linkLabel11.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.linkLabel11.LinkColor = System.Drawing.Color.Black;
            this.linkLabel11.Location = new System.Drawing.Point(773, 204);
            this.linkLabel11.Name = "linkLabel11";
            this.linkLabel11.Size = new System.Drawing.Size(31, 24);
            this.linkLabel11.TabIndex = 8;
            this.linkLabel11.Text = "°C";
            // 
            // label_AT
            // 
            this.label_AT.ActiveLinkColor = System.Drawing.Color.Black;
            this.label_AT.AutoSize = true;
            this.label_AT.BackColor = System.Drawing.Color.Transparent;
            this.label_AT.CausesValidation = false;
            this.label_AT.DisabledLinkColor = System.Drawing.Color.Black;
            this.label_AT.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold);
            this.label_AT.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label_AT.LinkArea = new System.Windows.Forms.LinkArea(0, 0);
            this.label_AT.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.label_AT.LinkColor = System.Drawing.Color.Black;
            this.label_AT.Location = new System.Drawing.Point(383, 204);
            this.label_AT.Name = "label_AT";
            this.label_AT.Size = new System.Drawing.Size(246, 24);
            this.label_AT.TabIndex = 9;
            this.label_AT.Text = "At - Antivorst temperatuur";
            // 
            // label_inschakelenOpBeweging
            // 
            this.label_inschakelenOpBeweging.BackColor = System.Drawing.Color.Transparent;
            this.label_inschakelenOpBeweging.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold);
            this.label_inschakelenOpBeweging.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label_inschakelenOpBeweging.LinkArea = new System.Windows.Forms.LinkArea(0, 0);
            this.label_inschakelenOpBeweging.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.label_inschakelenOpBeweging.LinkColor = System.Drawing.Color.Black;
            this.label_inschakelenOpBeweging.Location = new System.Drawing.Point(383, 492);
            this.label_inschakelenOpBeweging.Name = "label_inschakelenOpBeweging";
            this.label_inschakelenOpBeweging.Size = new System.Drawing.Size(317, 37);
            this.label_inschakelenOpBeweging.TabIndex = 21;
            this.label_inschakelenOpBeweging.Text = "Start Comfort bij beweging (vanuit rust)";
            // 
            // cbInschakelenOpBeweging
            // 
            this.cbInschakelenOpBeweging.AutoSize = true;
            this.cbInschakelenOpBeweging.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbInschakelenOpBeweging.Location = new System.Drawing.Point(706, 495);
            this.cbInschakelenOpBeweging.Name = "cbInschakelenOpBeweging";
            this.cbInschakelenOpBeweging.Size = new System.Drawing.Size(15, 14);
            this.cbInschakelenOpBeweging.TabIndex = 16;
            this.toolTip1.SetToolTip(this.cbInschakelenOpBeweging, "Let op! De funktie heeft een negatieve invloed op de energiebesparing");
            this.cbInschakelenOpBeweging.UseVisualStyleBackColor = true;
            this.cbInschakelenOpBeweging.CheckedChanged += new System.EventHandler(this.cbInschakelenOpBeweging_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.Red;
            this.label1.Location = new System.Drawing.Point(384, 512);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(468, 17);
            this.label1.TabIndex = 22;
            this.label1.Text = "Let op! Deze functie heeft een negatieve invloed op de energiebesparing";
            this.toolTip1.SetToolTip(this.label1, "Let op! De funktie heeft een negatieve invloed op de energiebesparing");
            // 
            // toolTip1
            // 
            this.toolTip1.AutomaticDelay = 200;
            this.toolTip1.IsBalloon = true;
            this.toolTip1.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Warning;
            // 
            // ScreenBasicSettingsControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackgroundImage = global::ThermWin.Properties.Resources.Configurator_Basic_Settings;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cbInschakelenOpBeweging);
            this.Controls.Add(this.label_inschakelenOpBeweging);
            this.Controls.Add(this.field_CT);
            this.Controls.Add(this.field_RP);
            this.Controls.Add(this.field_RT);
            this.Controls.Add(this.field_CP);
            this.Controls.Add(this.field_MT);
            this.Controls.Add(this.field_AT);
            this.Controls.Add(this.label_CT);
            this.Controls.Add(this.label_RP);
            this.Controls.Add(this.label_RT);
            this.Controls.Add(this.label_CP);
            this.Controls.Add(this.label_MT);
            this.Controls.Add(this.linkLabel6);
            this.Controls.Add(this.linkLabel7);
            this.Controls.Add(this.linkLabel8);
            this.Controls.Add(this.linkLabel9);
            this.Controls.Add(this.linkLabel10);
            this.Controls.Add(this.linkLabel11);
            this.Controls.Add(this.label_AT);
            this.DoubleBuffered = true;
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "ScreenBasicSettingsControl";
            this.Size = new System.Drawing.Size(1014, 718);
            this.Load += new System.EventHandler(this.BasicSettingsControl_Load);
            this.Validated += new System.EventHandler(this.BasicSettingsControl_Validated);
            this.Controls.SetChildIndex(this.arrowFirmwareUpdate, 0);
            this.Controls.SetChildIndex(this.labelFirmwareUpdate, 0);
            this.Controls.SetChildIndex(this.button_SaveSettings, 0);
            this.Controls.SetChildIndex(this.labelOverview, 0);
            this.Controls.SetChildIndex(this.arrowOverview, 0);
            this.Controls.SetChildIndex(this.arrowBasicSettings, 0);
            this.Controls.SetChildIndex(this.arrowClockSettings, 0);
            this.Controls.SetChildIndex(this.arrowHelp, 0);
            this.Controls.SetChildIndex(this.labelBasicSettings, 0);
            this.Controls.SetChildIndex(this.labelClockSettings, 0);
            this.Controls.SetChildIndex(this.labelHelp, 0);
            this.Controls.SetChildIndex(this.label_AT, 0);
            this.Controls.SetChildIndex(this.linkLabel11, 0);
            this.Controls.SetChildIndex(this.linkLabel10, 0);
            this.Controls.SetChildIndex(this.linkLabel9, 0);
            this.Controls.SetChildIndex(this.linkLabel8, 0);
            this.Controls.SetChildIndex(this.linkLabel7, 0);
            this.Controls.SetChildIndex(this.linkLabel6, 0);
            this.Controls.SetChildIndex(this.label_MT, 0);
            this.Controls.SetChildIndex(this.label_CP, 0);
            this.Controls.SetChildIndex(this.label_RT, 0);
            this.Controls.SetChildIndex(this.label_RP, 0);
            this.Controls.SetChildIndex(this.label_CT, 0);
            this.Controls.SetChildIndex(this.field_AT, 0);
            this.Controls.SetChildIndex(this.field_MT, 0);
            this.Controls.SetChildIndex(this.field_CP, 0);
            this.Controls.SetChildIndex(this.field_RT, 0);
            this.Controls.SetChildIndex(this.field_RP, 0);
            this.Controls.SetChildIndex(this.field_CT, 0);
            this.Controls.SetChildIndex(this.label_inschakelenOpBeweging, 0);
            this.Controls.SetChildIndex(this.cbInschakelenOpBeweging, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            ((System.ComponentModel.ISupportInitialize)(this.field_CT)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.field_RP)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.field_RT)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.field_CP)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.field_MT)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.field_AT)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region Methods

        /// <summary>
        /// UpdateFields runs at Load rather than in the constructor, so it reads the parameters
        /// that exist when the screen is shown.
        /// </summary>
        void BasicSettingsControl_Load(object sender, EventArgs e)
        {
            // Fields are filled before focus is taken, so validation runs on the loaded values.
            UpdateFields();
            this.Focus();
        }

        /// <summary>
        /// label1 is not recoloured and keeps the red set in InitializeComponent.
        /// </summary>
        public override void SetSkin(Boolean icytest)
        {
            // textColor is read only after the base skin has run.
            base.SetSkin(icytest);
            this.label_AT.ForeColor = textColor;
            this.label_MT.ForeColor = textColor;
            this.label_CP.ForeColor = textColor;
            this.label_RT.ForeColor = textColor;
            this.label_RP.ForeColor = textColor;
            this.label_CT.ForeColor = textColor;
            this.label_inschakelenOpBeweging.ForeColor = textColor;
            this.field_AT.ForeColor = textColor;
            this.field_MT.ForeColor = textColor;
            this.field_CP.ForeColor = textColor;
            this.field_RT.ForeColor = textColor;
            this.field_RP.ForeColor = textColor;
            this.field_CT.ForeColor = textColor;
            this.cbInschakelenOpBeweging.ForeColor = textColor;
            this.linkLabel11.ForeColor = textColor;
            this.linkLabel10.ForeColor = textColor;
            this.linkLabel9.ForeColor = textColor;
            this.linkLabel6.ForeColor = textColor;
            this.linkLabel8.ForeColor = textColor;
            this.linkLabel7.ForeColor = textColor;
        }

        /// <summary>
        /// Can be called again to reload; every call replaces m_parameters with the current
        /// ThermostatData.Parameters.
        /// </summary>
        public override void UpdateFields()
        {
            m_parameters = ThermostatData.Parameters;

            // With no parameters, every ValueChanged handler returns early, so these resets only
            // change what is shown.
            if (m_parameters == null)
            {
                field_AT.Value = field_AT.Minimum;
                field_MT.Value = field_MT.Minimum;
                field_CP.Value = 0;
                field_CT.Value = field_CT.Minimum;
                field_RP.Value = 0;
                field_RT.Value = field_RT.Minimum;
                cbInschakelenOpBeweging.Checked = false;
            }
            else
            {
                // One try covers all four temperatures, so a single bad value sends all four to
                // the retry below.
                try
                {
                    // m_parameters is assigned before any field, because every ValueChanged
                    // handler writes into it.
                    field_AT.Value = m_parameters.AntiFrostTemp;
                    field_MT.Value = m_parameters.MaxTemp;
                    field_CT.Value = m_parameters.ComfortTemp;
                    field_RT.Value = m_parameters.RestTemp;
                }
                catch (ArgumentOutOfRangeException)
                {
                    try
                    {
                        // Any stored temperature outside the 5 to 35 range lands here and all four
                        // are retried doubled, so 4 becomes 8. Fields set before the throw keep
                        // their values, and each assignment also writes back to m_parameters
                        // through ValueChanged.
                        field_AT.Value = m_parameters.AntiFrostTemp * 2;
                        field_MT.Value = m_parameters.MaxTemp * 2;
                        field_CT.Value = m_parameters.ComfortTemp * 2;
                        field_RT.Value = m_parameters.RestTemp * 2;
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                        // initalize with valid values
                        field_AT.Value = 7;
                        // Reached only if a doubled value is still out of range. These defaults
                        // then replace the stored values through the ValueChanged handlers.
                        field_MT.Value = 35;
                        field_CT.Value = 20;
                        field_RT.Value = 17;
                    }
                }
                // If CP succeeds but RP throws, CP is still overwritten with 120. For example,
                // ComfortTime 12 shows 120, while ComfortTime 100 gives 1000 and triggers the
                // defaults.
                try
                {
                    // The stored comfort time times ten must fit 0 to 990 and the rest time 0 to
                    // 99, or both fall back to the defaults below.
                    field_CP.Value = m_parameters.ComfortTime * 10;
                    field_RP.Value = m_parameters.RestTime;
                }

                catch (ArgumentOutOfRangeException)
                {
                    // Through the handlers these become ComfortTime 12 and RestTime 12.
                    field_CP.Value = 120;
                    field_RP.Value = 12;
                }
                // Setting Checked here also fires CheckedChanged, which copies the value back
                // unchanged.
                cbInschakelenOpBeweging.Checked = m_parameters.SwitchOnPIR;
            }
            // Clears the wait cursor on both the empty and loaded paths.
            this.UseWaitCursor = false;
        }

        void BasicSettingsControl_Validated(object sender, EventArgs e)
        {
        }

        void field_AT_ValueChanged(object sender, EventArgs e)
        {
            // This guard, shared by every ValueChanged handler here, lets UpdateFields reset the
            // controls when no parameters exist.
            if (m_parameters == null) return;
            // Rounds to the nearest half degree: 21.3 gives (int)(43.1) = 43, so 21.5; 21.2 gives
            // (int)(42.9) = 42, so 21.0. Writing Value back raises ValueChanged again, but the
            // second pass finds a half step and changes nothing, so the recursion stops.
            field_AT.Value = (int)(field_AT.Value * 2 + 0.5M) / 2M;  // simple method to round value! 
            m_parameters.AntiFrostTemp = field_AT.Value;
        }

        void field_MT_ValueChanged(object sender, EventArgs e)
        {
            if (m_parameters == null) return;
            // Same half-degree rounding as AT: 30.7 gives (int)(61.9) = 61, so 30.5.
            field_MT.Value = (int)(field_MT.Value * 2 + 0.5M) / 2M;  // simple method to round value! 
            m_parameters.MaxTemp = field_MT.Value;
        }

        void field_CP_ValueChanged(object sender, EventArgs e)
        {
            if (m_parameters == null) return;
            // Comfort time is held in tens of minutes and truncated: 125 gives 12, shown again as
            // 120. It must be stored before being written back, because the write-back re-enters
            // this handler.
            m_parameters.ComfortTime = ((int)field_CP.Value / 10) ;
            // On re-entry 120 / 10 is 12 and 12 * 10 is 120 again, so the value no longer changes
            // and the recursion ends.
            field_CP.Value = (m_parameters.ComfortTime * 10);
        }

        void field_RT_ValueChanged(object sender, EventArgs e)
        {
            if (m_parameters == null) return;
            // A quarter rounds up: 17.25 gives (int)(35.0) = 35, so 17.5.
            field_RT.Value = (int)(field_RT.Value * 2 + 0.5M) / 2M;  // simple method to round value! 
            m_parameters.RestTemp = field_RT.Value;
        }

        /// <summary>
        /// Rest period is whole hours, so no rounding is needed.
        /// </summary>
        void field_RP_ValueChanged(object sender, EventArgs e)
        {
            if (m_parameters == null) return;
            // The cast drops any fraction, so RestTime is whole hours.
            m_parameters.RestTime = ((int)field_RP.Value);
        }

        void field_CT_ValueChanged(object sender, EventArgs e)
        {
            if (m_parameters == null) return;
            // Comfort uses the same rounding, so a typed 20.3 is stored as 20.5.
            field_CT.Value = (int)(field_CT.Value * 2 + 0.5M) / 2M;  // simple method to round value! 
            m_parameters.ComfortTemp = field_CT.Value;
        }

        /// <summary>
        /// These handlers keep the order AT &lt;= RT &lt;= CT &lt;= MT. Raising frost protection
        /// pushes the other three up to match.
        /// </summary>
        void field_AT_Validating(object sender, CancelEventArgs e)
        {
            // Example: with AT raised to 22 while MT is 21, CT 20 and RT 17, all three become 22,
            // and the same values reach m_parameters.
            if (field_AT.Value > field_MT.Value)
            {
                // Setting another field raises its ValueChanged, which stores the new value in
                // m_parameters; the value is already on a half step, so rounding leaves it as is.
                field_MT.Value = field_AT.Value;
            }
            if (field_AT.Value > field_CT.Value)
            {
                field_CT.Value = field_AT.Value;
            }
            if (field_AT.Value > field_RT.Value)
            {
                field_RT.Value = field_AT.Value;
            }
        }

        /// <summary>
        /// Lowering the maximum pulls comfort and rest down to it, but never below frost
        /// protection.
        /// </summary>
        void field_MT_Validating(object sender, CancelEventArgs e)
        {
            // MT is first raised back to AT if set below it, so CT and RT are then compared
            // against the corrected maximum. Example: MT lowered to 19 with CT 20 and RT 17 gives
            // CT 19, and RT stays.
            if (field_AT.Value > field_MT.Value)
            {
                field_MT.Value = field_AT.Value;
            }
            if (field_CT.Value > field_MT.Value)
            {
                field_CT.Value = field_MT.Value;
            }
            if (field_RT.Value > field_MT.Value)
            {
                field_RT.Value = field_MT.Value;
            }
        }

        void field_CP_Validating(object sender, CancelEventArgs e)
        {
            // nothing to do
        }

        /// <summary>
        /// Rest is clamped between frost protection and comfort.
        /// </summary>
        void field_RT_Validating(object sender, CancelEventArgs e)
        {
            // Example: with AT 7 and CT 20, a typed RT of 25 becomes 20 and a typed 5 becomes 7.
            if (field_RT.Value < field_AT.Value)
            {
                field_RT.Value = field_AT.Value;
            }
            if (field_RT.Value > field_CT.Value)
            {
                field_RT.Value = field_CT.Value;
            }
        }

        void field_RP_Validating(object sender, CancelEventArgs e)
        {
            // nothing to do
        }

        /// <summary>
        /// Comfort is clamped between frost protection and maximum. At equality with AT it is
        /// simply set again. Lowering comfort below rest pulls rest down to it.
        /// </summary>
        void field_CT_Validating(object sender, CancelEventArgs e)
        {
            // The maximum check sits in the else branch, so it runs only when CT is above AT.
            if (field_CT.Value <= field_AT.Value)
            {
                field_CT.Value = field_AT.Value;
            }
            else if (field_CT.Value > field_MT.Value)
            {
                field_CT.Value = field_MT.Value;
            }
            // Example: CT lowered to 16 while RT is 17 gives RT 16.
            if (field_RT.Value > field_CT.Value)
            {
                field_RT.Value = field_CT.Value;
            }

        }

        /// <summary>
        /// SwitchOnPIR changes only here; label1 and the tooltip show their warning whatever the
        /// checkbox state.
        /// </summary>
        void cbInschakelenOpBeweging_CheckedChanged(object sender, EventArgs e)
        {
            if (m_parameters == null) return;
            m_parameters.SwitchOnPIR = cbInschakelenOpBeweging.Checked;
        }

        #endregion

        /// <summary>
        /// Edits reach m_parameters as they happen, through the ValueChanged and CheckedChanged
        /// handlers; this click handler adds nothing to that.
        /// </summary>
        private void button_SaveSettings_Click(object sender, EventArgs e)
        {
            // Do nothing here
        }
    }
}
