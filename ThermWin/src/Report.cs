namespace ThermWin {
    /// <summary>
    /// One HID report of the thermostat: [0] report id, [1] command, [2..4] address (low byte
    /// first), [5] length, and the data right-aligned to the end of the buffer.
    /// </summary>
    public abstract class Report {
        private byte[] m_arrBuffer;

        public Report(HIDDevice oDev) {
            m_arrBuffer = new byte[oDev.OutputReportLength];
        }

        public byte[] Buffer {  get { return m_arrBuffer; }  }
        public int BufferLength {  get { return m_arrBuffer.Length; }  }
        /// <summary>
        /// Bytes before the data: report id, command, three address bytes and the length.
        /// </summary>
        public int HeaderSizeGetDataCommand {  get { return 6; }  }

        protected void SetBuffer(byte[] arrBuffer) {  m_arrBuffer = arrBuffer;  }

        public void SetCommand(BootLoaderCommands cmd) {  m_arrBuffer[1] = (byte)cmd;  }
        public BootLoaderCommands GetCommand() {  return (BootLoaderCommands)m_arrBuffer[1];  }

        public void SetAddress(int addr) {
            m_arrBuffer[2] = (byte)(addr & 0xff);
            m_arrBuffer[3] = (byte)((addr >> 8) & 0xff);
            m_arrBuffer[4] = (byte)((addr >> 16) & 0xff);
        }
        public int GetAddress() {  return m_arrBuffer[2] + (m_arrBuffer[3] << 8) + (m_arrBuffer[4] << 16);  }

        public void SetLength(int len) {  m_arrBuffer[5] = (byte)len;  }
        public int GetLength() {  return m_arrBuffer[5];  }
    }
}
