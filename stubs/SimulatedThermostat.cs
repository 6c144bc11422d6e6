// STAND-IN: the thermostat hardware behind Win32Usb. Its memory is one file: 0x200 bytes data
// EEPROM (addresses 0x400000-0x4001FF), 0x6000 bytes program memory (0x2000-0x7FFF), then 0x8000
// bytes log memory. It answers the bootloader commands of ThermostatDevice and saves every write
// back to the file.
using System;
using System.IO;

namespace ThermWin {
    public class SimulatedThermostat {
        public const int EepromSize = 0x200;
        public const int ProgramOffset = EepromSize;
        public const int LogOffset = ProgramOffset + FirmwareImage.Size;
        // Bootloader 1.05 and hardware 2.03, BCD as ThermostatDevice reads them.
        private static readonly byte[] s_versions = { 0x05, 0x01, 0x03, 0x02 };

        private readonly string m_strFile;
        private readonly byte[] m_arrMemory;
        private bool m_bUnlocked;

        public SimulatedThermostat(string strFile) {
            m_strFile = strFile;
            m_arrMemory = File.ReadAllBytes(strFile);
        }

        /// <summary>
        /// CRC-16/CCITT (poly 0x1021, init 0xFFFF) over program memory, skipping bytes 4 and 5
        /// where a firmware image keeps its stored CRC.
        /// </summary>
        public static int CalculateCRC(byte[] arrData, int nOffset) {
            int crc = 0xFFFF;
            for (int i = 0; i < FirmwareImage.Size; i++) {
                if (i == 4 || i == 5) continue;
                crc ^= arrData[nOffset + i] << 8;
                for (int bit = 0; bit < 8; bit++) crc = ((crc & 0x8000) != 0) ? ((crc << 1) ^ 0x1021) & 0xFFFF : (crc << 1) & 0xFFFF;
            }
            return crc;
        }

        /// <summary>
        /// Handles one output report and returns the reply, or null when the command has none.
        /// </summary>
        public byte[] Process(byte[] arrIn) {
            int nLen = arrIn.Length;
            int nAddr = arrIn[2] + (arrIn[3] << 8) + (arrIn[4] << 16);
            int n = arrIn[5];
            byte[] r = new byte[nLen];
            r[1] = arrIn[1];
            switch ((BootLoaderCommands)arrIn[1]) {
                case BootLoaderCommands.GET_DATA:
                    Array.Copy(arrIn, 2, r, 2, 4);
                    for (int i = 0; i < n; i++) r[nLen - n + i] = m_arrMemory[(nAddr + i) & 0x1FF];
                    return r;
                case BootLoaderCommands.PROGRAM_DEVICE:
                case BootLoaderCommands.WRITE_DATA:
                    bool bProgram = nAddr >= FirmwareImage.StartAddressProgram && nAddr <= FirmwareImage.LastAddressProgram;
                    if (bProgram && !m_bUnlocked) return null;
                    // Every write is saved back to the file, unless it was unplugged meanwhile.
                    using (FileStream fs = File.Exists(m_strFile) ? new FileStream(m_strFile, FileMode.Open, FileAccess.Write) : null) {
                        for (int i = 0; i < n; i++) {
                            int nAt = bProgram ? ProgramOffset + nAddr - FirmwareImage.StartAddressProgram + i : (nAddr + i) & 0x1FF;
                            m_arrMemory[nAt] = arrIn[nLen - n + i];
                            if (fs == null) continue;
                            fs.Seek(nAt, SeekOrigin.Begin);
                            fs.WriteByte(m_arrMemory[nAt]);
                        }
                    }
                    return null;
                case BootLoaderCommands.UNLOCK_CONFIG:
                    m_bUnlocked = (arrIn[2] == 0);
                    return null;
                case BootLoaderCommands.GET_BLID:
                    Array.Copy(s_versions, 0, r, 2, 4);
                    PutCRC(r, 8);
                    Array.Copy(m_arrMemory, ProgramOffset, r, 10, 14);
                    return r;
                case BootLoaderCommands.GET_BLID0:
                    Array.Copy(s_versions, 0, r, 2, 4);
                    return r;
                case BootLoaderCommands.GET_BLID1:
                    PutCRC(r, 2);
                    return r;
                case BootLoaderCommands.GET_BLID2:
                    Array.Copy(m_arrMemory, ProgramOffset, r, 2, 6);
                    return r;
                case BootLoaderCommands.GET_BLID3:
                    Array.Copy(m_arrMemory, ProgramOffset + 6, r, 2, 4);
                    return r;
                case BootLoaderCommands.GET_BLID4:
                    Array.Copy(m_arrMemory, ProgramOffset + 12, r, 2, 2);
                    return r;
                case BootLoaderCommands.GET_EEPROM:
                    Array.Copy(arrIn, 2, r, 2, 3);
                    for (int i = 0; i < 4; i++) r[5 + i] = m_arrMemory[LogOffset + ((nAddr + i) & 0x7FFF)];
                    return r;
                default:
                    return null;
            }
        }

        private void PutCRC(byte[] r, int nAt) {
            int crc = CalculateCRC(m_arrMemory, ProgramOffset);
            r[nAt] = (byte)(crc & 0xff);
            r[nAt + 1] = (byte)(crc >> 8);
        }
    }
}
