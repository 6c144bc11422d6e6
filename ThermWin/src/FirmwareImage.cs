/*
 * Holds the 0x6000-byte firmware image for program addresses 0x2000 to 0x7FFF, so image index =
 * address - StartAddressProgram. FirmwareVersion is read little-endian from bytes 0 and 1, and the
 * stored check value from bytes 4 and 5. The calculated check value and the language version are
 * set from outside.
 */
namespace ThermWin {
    public class FirmwareImage {
        
        public const int StartAddressProgram = 0x2000;
        public const int LastAddressProgram = 0x7fff;
        public const int Size = 3 * 0x2000;

        private int languageVersion = 0x1f;
        private byte[] firmwareImageBytes = new byte[Size];
        private int calculatedCRC;

        public int FirmwareVersion {  get { return ((firmwareImageBytes[1] * 0x100) + (firmwareImageBytes[0])); } }
        /// <summary>
        /// Shows the first two hex digits with a dot between them, e.g. 0x28 gives "2.8" and 0x1C3
        /// gives "1.C". The version must be at least 0x10 so the hex text has two digits.
        /// </summary>
        public static string getHexAndDot(int version) {
            string sh = version.ToString("X");
            return sh.Substring(0,1) + "." + sh.Substring(1,1);
        }
        public string FirmwareVersionScreen {
            get { return getHexAndDot(this.FirmwareVersion); }
        }
        public string FirmwareVersionInternet {  
            get { return this.FirmwareVersion.ToString("X"); } 
        }
        public int LanguageVersion {
            get { return this.languageVersion; }
            set { this.languageVersion = value; }
        }
        public int CalculatedCRC {
            get {
                return this.calculatedCRC;
            }
            set {
                calculatedCRC = value;
            }
        }
        /// <summary>
        /// Byte 4 is the low part and byte 5 the high part, e.g. 0x22 and 0xAE make 0xAE22. For
        /// firmware versions 0x28 and 0xAA only the three values listed for that version pass, and
        /// any other reads as 0.
        /// </summary>
        public int StoredCRC {
            get { 
                int storedVal = firmwareImageBytes[5] * 0x0100 + firmwareImageBytes[4];
                if(this.FirmwareVersion == 0x28 && (storedVal != 0xAE22) && storedVal != 0x6EF0 && (storedVal != 0x91E2)) storedVal = 0;
                if (this.FirmwareVersion == 0xAA && (storedVal != 0xC2F4) && storedVal != 0x264F && (storedVal != 0x0FD8)) storedVal = 0;
                return storedVal;
            }
        }
        private int BcdToInt(byte bcdVal) {
            return (((0xF0 & bcdVal) >> 4) * 10 + (0x0F & bcdVal));
        }

        public byte[] FirmwareImageBytes {
            get {
                return this.firmwareImageBytes;
            }
            set {
                this.firmwareImageBytes = value;
            }
        }

        /// <summary>
        /// Copies into the existing array, as many bytes as it holds, so byteStream must be at
        /// least that long; extra bytes are ignored.
        /// </summary>
        public void PutNewFirmware(byte[] byteStream) {
            for (int i = 0; i < firmwareImageBytes.Length; i++) {
                firmwareImageBytes[i] = byteStream[i];
            }
        }
    }
}
