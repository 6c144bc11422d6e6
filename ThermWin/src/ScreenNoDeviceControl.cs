/*
 * Shows two centred message labels over a background image, choosing their texts by
 * ThermostatData.MustUpdateFirmware, with menu items disabled and the layout scaled by the given
 * DPI factor.
 */
using System.Windows.Forms;
using System.Drawing;

namespace ThermWin
{
    public class ScreenNoDeviceControl : ScreenControl
    {
        #region Windows Form Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        public ScreenNoDeviceControl(float dpiScale)
        {
            // The labels must exist before their texts are set; the texts below replace the
            // defaults given in InitializeComponent.
            InitializeComponent();
            DisableMenuItems();
            this.setDpiXScale(dpiScale);
            this.setMenuDpiScaling();

            if (ThermostatData.MustUpdateFirmware)
            {
                label_Message.Text = "Verbeter uw thermostaat";
                label_message2.Text = "om met deze software te werken";
            }
            else
            {
                label_Message.Text = "Sluit de thermostaat aan";
                label_message2.Text = "op uw computer";
            }

            // Fonts are passed through the base class's setFont only after the texts are chosen
            // and the DPI scale is set.
            label_Message.Font = setFont(label_Message.Font);
            label_message2.Font = setFont(label_message2.Font);      
        }

        public override void SetSkin(bool icytest)
        {
            // The base skin is applied first, so textColor is read after that step before being
            // copied to both labels.
            base.SetSkin(icytest);
            label_Message.ForeColor = textColor;
            label_message2.ForeColor = textColor;
        }

        /// <summary>
        /// Places both labels at fixed pixel positions on a 1014 by 718 surface with AutoScaleMode
        /// None, then brings each listed control to the front in turn, so the last call leaves
        /// label_message2 on top.
        /// </summary>
        private void InitializeComponent()
        {
            this.label_Message = new System.Windows.Forms.LinkLabel();
            this.label_message2 = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // button_SaveSettings
            // 
            button_SaveSettings.FlatAppearance.BorderSize = 0;
            button_SaveSettings.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            button_SaveSettings.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            // 
            // label_Message
            // 
            this.label_Message.ActiveLinkColor = System.Drawing.Color.Black;
            this.label_Message.BackColor = System.Drawing.Color.Transparent;
            this.label_Message.CausesValidation = false;
            this.label_Message.DisabledLinkColor = System.Drawing.Color.Black;
            this.label_Message.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold);
            this.label_Message.ForeColor = System.Drawing.Color.Black;
            this.label_Message.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label_Message.LinkArea = new System.Windows.Forms.LinkArea(0, 0);
            this.label_Message.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.label_Message.LinkColor = System.Drawing.Color.White;
            this.label_Message.Location = new System.Drawing.Point(231, 349);
            this.label_Message.Name = "label_Message";
            this.label_Message.Size = new System.Drawing.Size(753, 25);
            this.label_Message.TabIndex = 10;
            this.label_Message.Text = "Sluit de thermostaat aan";
            this.label_Message.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // label_message2
            // 
            this.label_message2.ActiveLinkColor = System.Drawing.Color.Black;
            this.label_message2.BackColor = System.Drawing.Color.Transparent;
            this.label_message2.CausesValidation = false;
            this.label_message2.DisabledLinkColor = System.Drawing.Color.Black;
            this.label_message2.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold);
            this.label_message2.ForeColor = System.Drawing.Color.Black;
            this.label_message2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label_message2.LinkArea = new System.Windows.Forms.LinkArea(0, 0);
            this.label_message2.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.label_message2.LinkColor = System.Drawing.Color.White;
            this.label_message2.Location = new System.Drawing.Point(227, 382);
            this.label_message2.Name = "label_message2";
            this.label_message2.Size = new System.Drawing.Size(757, 25);
            this.label_message2.TabIndex = 10;
            this.label_message2.Text = "op uw computer";
            this.label_message2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // ScreenNoDeviceControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackgroundImage = global::ThermWin.Properties.Resources.Configurator_Thermostat_not_connected;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.Controls.Add(this.label_message2);
            this.Controls.Add(this.label_Message);
            this.Name = "ScreenNoDeviceControl";
            this.Size = new System.Drawing.Size(1014, 718);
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
            this.Controls.SetChildIndex(this.label_Message, 0);
            this.Controls.SetChildIndex(this.label_message2, 0);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Released by Dispose when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private LinkLabel label_Message;
        private LinkLabel label_message2;
    }
}
