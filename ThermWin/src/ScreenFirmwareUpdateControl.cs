/*
 * Shows the thermostat's firmware version next to the version and news that the update server
 * offers, and flashes the offered image into the thermostat on request. UpdateFields asks
 * FirmwareUpdate for the offered version and the news, then enables the update button only when
 * the server answered and its version is newer, or when ThermostatData.MustUpdateFirmware is set.
 * The button handler downloads the image and writes it through ThermostatDevice between an unlock
 * and a relock. It then asks for the bootloader ID, and the GET_BLID or GET_BLID2 reply that
 * reaches OnDataReceived calls UpdateFields again to refresh the labels.
 */
#region Using directives

using System;
using System.Windows.Forms;

#endregion

namespace ThermWin
{
    /// <summary>
    /// Asks the update server for newer firmware and its news, and flashes the new firmware into
    /// the thermostat.
    /// </summary>
    public class ScreenFirmwareUpdateControl : ScreenControl
    {
        #region Private members

        Label label_Current;
        Label label_Offer;
        Label label_News;
        RoundButton button_Update;
        #endregion

        #region Construction

        public ScreenFirmwareUpdateControl(float dpiScale)
        {
            InitializeComponent();

            HighlightMenuItem(MenuItem.FirmwareUpdate);

            setDpiXScale(dpiScale);
            setMenuDpiScaling();

            // The controls must exist before their fonts are passed through setFont, and the DPI
            // scale is set before that.
            this.label_Current.Font = setFont(label_Current.Font);
            this.label_Offer.Font = setFont(label_Offer.Font);
            this.label_News.Font = setFont(label_News.Font);
            this.button_Update.Font = setFont(button_Update.Font);
        }

        private void InitializeComponent()
        {
            this.label_Current = new System.Windows.Forms.Label();
            this.label_Offer = new System.Windows.Forms.Label();
            this.label_News = new System.Windows.Forms.Label();
            this.button_Update = new ThermWin.RoundButton();
            this.SuspendLayout();
            // 
            // label_Current
            // 
            this.label_Current.BackColor = System.Drawing.Color.Transparent;
            this.label_Current.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold);
            this.label_Current.Location = new System.Drawing.Point(383, 204);
            this.label_Current.Name = "label_Current";
            this.label_Current.Size = new System.Drawing.Size(600, 24);
            this.label_Current.TabIndex = 10;
            // 
            // label_Offer
            // 
            this.label_Offer.BackColor = System.Drawing.Color.Transparent;
            this.label_Offer.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold);
            this.label_Offer.Location = new System.Drawing.Point(383, 251);
            this.label_Offer.Name = "label_Offer";
            this.label_Offer.Size = new System.Drawing.Size(600, 24);
            this.label_Offer.TabIndex = 11;
            // 
            // label_News
            // 
            this.label_News.BackColor = System.Drawing.Color.Transparent;
            this.label_News.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold);
            this.label_News.Location = new System.Drawing.Point(383, 298);
            this.label_News.Name = "label_News";
            this.label_News.Size = new System.Drawing.Size(600, 200);
            this.label_News.TabIndex = 12;
            // 
            // button_Update
            // 
            this.button_Update.Enabled = false;
            this.button_Update.Location = new System.Drawing.Point(383, 520);
            this.button_Update.Name = "button_Update";
            this.button_Update.Size = new System.Drawing.Size(200, 35);
            this.button_Update.TabIndex = 13;
            this.button_Update.Text = "Nu verbeteren";
            this.button_Update.UseVisualStyleBackColor = false;
            this.button_Update.Click += new System.EventHandler(this.button_Update_Click);
            // 
            // ScreenFirmwareUpdateControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackgroundImage = global::ThermWin.Properties.Resources.Configurator_Firmware_Update;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.Controls.Add(this.label_Current);
            this.Controls.Add(this.label_Offer);
            this.Controls.Add(this.label_News);
            this.Controls.Add(this.button_Update);
            this.DoubleBuffered = true;
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "ScreenFirmwareUpdateControl";
            this.Size = new System.Drawing.Size(1014, 718);
            this.ResumeLayout(false);

        }
        #endregion

        #region Methods

        public override void SetSkin(Boolean icytest)
        {
            base.SetSkin(icytest);
            this.label_Current.ForeColor = textColor;
            this.label_Offer.ForeColor = textColor;
            this.label_News.ForeColor = textColor;
            this.button_Update.ForeColor = textColor;
        }

        /// <summary>
        /// Shows the thermostat's firmware and what the update server offers.
        /// </summary>
        public override void UpdateFields()
        {
            int current = ThermostatData.FirmwareImage.FirmwareVersion;
            this.label_Current.Text = "Huidige firmware versie  " + ThermostatData.FirmwareImage.FirmwareVersionScreen;
            // An offered version of 0 is treated as an unreachable server. The web is asked again
            // on every call, including each bootloader ID reply.
            int offered = FirmwareUpdate.CheckWebForFirmwareUpdate();
            ThermostatData.News = FirmwareUpdate.CheckWebForUpdateString();
            this.label_News.Text = ThermostatData.News;
            // With current 0x28 and offered 0x29 the button is enabled. With offered 0x28 it stays
            // disabled unless MustUpdateFirmware is set. With offered 0 it is always disabled.
            this.button_Update.Enabled = offered > 0 && (offered > current || ThermostatData.MustUpdateFirmware);
            if (offered == 0)
            {
                this.label_Offer.Text = "De update server is niet bereikbaar";
            }
            else if (this.button_Update.Enabled)
            {
                // Reached when the button was just enabled, which also covers a forced update to a
                // version that is not newer.
                this.label_Offer.Text = "Nieuwe versie beschikbaar  " + FirmwareImage.getHexAndDot(offered);
            }
            else
            {
                this.label_Offer.Text = "Uw thermostaat heeft de nieuwste versie";
            }
        }

        /// <summary>
        /// Downloads and flashes the offered firmware, then reads the versions anew. Firmware
        /// FIRSTWORKINGVERSION keeps whole degrees, so its settings are then converted.
        /// </summary>
        void button_Update_Click(object sender, EventArgs e)
        {
            // Throws if the control is not hosted in a MainForm.
            ThermostatDevice device = ((MainForm)ParentForm).Device;
            FirmwareUpdate.DownloadUpdate();
            // Nothing is flashed unless a device is attached, image bytes were downloaded and
            // their version matches the version the server announced.
            if (device == null || FirmwareUpdate.FirmwareImage.FirmwareImageBytes == null ||
                FirmwareUpdate.FirmwareImage.FirmwareVersion != FirmwareUpdate.NewVersionNumber)
            {
                return;
            }
            this.button_Update.Enabled = false;
            this.label_Offer.Text = "Bezig met verbeteren...";
            // Paints the new text and the disabled button before the device calls that follow run
            // on this same thread.
            this.Refresh();
            // Read before PutNewFirmware, because the version check after writing must compare
            // against the firmware that was replaced.
            int oldVersion = ThermostatData.FirmwareImage.FirmwareVersion;
            ThermostatData.FirmwareImage.PutNewFirmware(FirmwareUpdate.FirmwareImage.FirmwareImageBytes);
            // The firmware write is bracketed by an unlock and a relock of the configuration.
            device.SendCommand_UnlockConfig(true);
            device.WriteNewFirmware();
            device.SendCommand_UnlockConfig(false);
            if (oldVersion == ThermostatData.FIRSTWORKINGVERSION)
            {
                ThermostatData.UpdateVer28Param = true;
            }
            // The reply to this request arrives in OnDataReceived, which refreshes the labels.
            device.SendCommand_GetBootLoader_ID();
        }

        public override void OnDataReceived(ThermDataReceivedEventArgs args)
        {
            BootLoaderCommands cmd = args.InputReport.GetCommand();
            if (cmd == BootLoaderCommands.GET_BLID || cmd == BootLoaderCommands.GET_BLID2)
            {
                UpdateFields();
            }
        }

        #endregion
    }
}
