/*
 * Form that asks Windows for device-change notices for one device class, HID by default. It raises
 * DeviceArrived or DeviceRemoved when WndProc sees a WM_DEVICECHANGE arrival or remove-complete
 * event. Registration is bound to the window handle, so it is made in OnHandleCreated and released
 * in Dispose.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace ThermWin {
    public class UsbAwareForm : Form {
        public UsbAwareForm() {
            this.InitializeComponent();
            // Set in the constructor because OnHandleCreated registers for this class.
            m_gDeviceClass = Win32Usb.HIDGuid;  // default to HID class
        }

        public Guid DeviceClassGuid {
            get { return m_gDeviceClass; }
        }


        public event EventHandler DeviceArrived;
        public event EventHandler DeviceRemoved;

        /// <summary>
        /// Derived forms can override these to react without subscribing; calling the base method
        /// keeps the events raised.
        /// </summary>
        protected virtual void OnDeviceArrived(EventArgs args) {
            if (DeviceArrived != null) DeviceArrived(this, args);
        }
        protected virtual void OnDeviceRemoved(EventArgs args) {
            if (DeviceRemoved != null) DeviceRemoved(this, args);
        }

        protected override void OnHandleCreated(EventArgs e){
            base.OnHandleCreated (e);
            // Registration needs the window handle, so it runs here and again whenever the handle
            // is recreated, after releasing the registration of the old handle.
            Win32Usb.UnregisterForUsbEvents(m_hUsbEventHandle);
            m_hUsbEventHandle = Win32Usb.RegisterForUsbEvents(this.Handle, m_gDeviceClass);
        }
        
        protected override void WndProc(ref Message m){
            if (m.Msg == Win32Usb.WM_DEVICECHANGE){
                // Other device-change event types raise nothing, but every message still reaches
                // base.WndProc below.
                switch (m.WParam.ToInt32()){ // WParam contains the event type
                    case Win32Usb.DBT_DEVICEARRIVAL:
                        OnDeviceArrived(new EventArgs());
                        break;
                    case Win32Usb.DBT_DEVICEREMOVECOMPLETE:
                        OnDeviceRemoved(new EventArgs());
                        break;
                }
            }
            // let the form do its default stuff
            base.WndProc(ref m);
        }// WndProc
        
    
        private IContainer components = null;
        private Guid m_gDeviceClass;
        private IntPtr m_hUsbEventHandle;


        /// <summary>
        /// Unregisters whatever the value of disposing, before the form's own cleanup.
        /// </summary>
        protected override void Dispose(bool disposing){
            Win32Usb.UnregisterForUsbEvents(m_hUsbEventHandle);
            if (disposing && (components != null)){
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent(){
            this.SuspendLayout();
            // 
            // UsbAwareForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(292, 270);
            this.Name = "UsbAwareForm";
            this.Text = "UsbAwareForm";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
