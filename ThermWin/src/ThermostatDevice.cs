/*
 * Talks to a thermostat over USB HID by sending boot loader command reports and turning the
 * replies into ThermostatData. Transfers share the fields readAddress, bytesToRead, writeAddress,
 * bytesToWrite and bytesWritten. Each write method loops in place, with SendCommand_WriteFlash or
 * SendCommand_ProgramDevice sending one chunk and reporting its size in bytesWritten. A read sends
 * one GET_DATA, and ProcessInputReport requests each following chunk from the reply. After the
 * data read, the boot loader ID query runs either in one report or as a GET_BLID0, GET_BLID1,
 * GET_BLID2 chain on reports under 65 bytes, and IsFlashingNewFirmware holds most commands back
 * during a firmware write.
 */
using System;
using System.Windows.Forms;

namespace ThermWin {
    public class ThermostatDevice : HIDDevice {

        /// <summary>
        /// USB vendor and product IDs that GetInstance searches for.
        /// </summary>
        public const int VID = 0x1EEF;
        public const int PID = 0x3815;
        /// <summary>
        /// Read cursor for GET_DATA: the next device address to ask for and how many bytes remain;
        /// either being 0 means no read is pending.
        /// </summary>
        private int readAddress = 0;
        private int bytesToRead = 0;
        /// <summary>
        /// Write cursor shared with the SendCommand_ methods, which read writeAddress and
        /// bytesToWrite and set bytesWritten; each write method resets all three to 0 at its end.
        /// </summary>
        private int writeAddress = 0;
        private int bytesToWrite = 0;
        private int bytesWritten = 0;
        /// <summary>
        /// When true, startup reads the calculated CRC too, never forces a firmware update, and
        /// shows and saves a version and CRC summary.
        /// </summary>
        private bool icytest = false;
        public bool Icytest {
            get { return icytest; }
            set { icytest = value; }
        }
        /// <summary>
        /// Set only inside WriteNewFirmware. While it is set, most command methods return early;
        /// WriteInitMemory and the two chunk senders are the exceptions.
        /// </summary>
        private bool isFlashingNewFirmware;
        public bool IsFlashingNewFirmware {
            get { return isFlashingNewFirmware; }
            set { isFlashingNewFirmware = value; }
        }

        public ThermostatDevice() : base() {
            ThermostatData.ClearBytes();
        }
        public event ThermDataReceivedEventHandler OnDataReceived;
        public event ThermDataWrittenEventHandler OnDataWritten;

        /// <summary>
        /// The base class builds incoming reports through this; ThermostatInputReport parses
        /// nothing, so HandleDataReceived does the work.
        /// </summary>
        public override InputReport CreateInputReport() {  return (new ThermostatInputReport(this));  }
        /// <summary>
        /// writeAddress is nonzero only while a write method runs, since each resets it to 0 when
        /// done.
        /// </summary>
        public bool WriteInProgress() {  return (writeAddress != 0);  }

        /// <summary>
        /// Sends command to read EEPROM parameters and calendar. 
        /// Reads 80 bytes.
        /// </summary>
        public void ReadParametersAndCalendar() {
            if (IsFlashingNewFirmware) return;

            // Only the first chunk is requested here. Each GET_DATA reply in ProcessInputReport
            // stores its bytes and requests the next, then the single byte at 0x108.
            readAddress = ThermostatData.StartAddressData;
            bytesToRead = 80;
            SendCommand_GetData();
        }

        /// <summary>
        /// Sends command to write EEPROM parameters and calendar. 
        /// Writes 74 bytes.
        /// </summary>
        public void WriteParametersAndCalendar() {
            if (IsFlashingNewFirmware) return;
            if (WriteInProgress()) return;

            // SendCommand_ProgramDevice copies from ThermostatData.ParameterBytes at index
            // writeAddress - StartAddressData, so the bytes are built before the loop.
            ThermostatData.ParametersToBytes();
            ThermostatData.CalendarToBytes();

            // Starts OffsetParameters bytes into the data area, so the first byte sent is
            // ParameterBytes[OffsetParameters]. For example, with a 30-byte chunk the 74 bytes go
            // out as 30, 30 and 14.
            writeAddress = ThermostatData.StartAddressData + ThermostatData.OffsetParameters;
            bytesToWrite = 74;   
            bytesWritten = 0;
            // Each call sets bytesWritten to the size of the chunk it sent, and the loop moves the
            // window on by that amount. A failed write sets it to 0, which ends the loop.
            do {
                SendCommand_ProgramDevice();
                bytesToWrite -= bytesWritten;
                writeAddress += bytesWritten;
            } while ((bytesToWrite > 0) && (bytesWritten > 0));
            // Firmware version 195 and later also takes the single clock deactivation byte, once
            // the whole window is sent. SendCommand_ProgramDevice does not change bytesWritten for
            // this address.
            if (bytesToWrite <= 0 && ThermostatData.FirmwareImage.FirmwareVersion >= ThermostatData.WEEKKLOKOFFVERSION) {
                writeAddress = 4194568;
                bytesToWrite = 1;   
                SendCommand_ProgramDevice();
            }
            // Clearing the cursor ends WriteInProgress and keeps counts out of the next transfer.
            bytesToWrite = 0;
            bytesWritten = 0;
            writeAddress = 0;
        }

        /// <summary>
        /// Starting address 4194736, 6 bytes
        /// </summary>
        public void WriteRTClock() {
            // StartingUp is cleared only once the boot loader ID reply has been handled, so the
            // clock is not written before then.
            if (IsFlashingNewFirmware || ThermostatData.StartingUp) return;
            if (WriteInProgress()) return;

            ThermostatData.RTClockToBytes();

            // SendCommand_ProgramDevice maps this address to ParameterBytes index 0, so the clock
            // bytes are copied from the start of that array.
            writeAddress = ThermostatData.StartAddressData;
            bytesToWrite = ThermostatData.SizeOfRTClock;
            bytesWritten = 0;
            do {
                SendCommand_ProgramDevice();
                bytesToWrite -= bytesWritten;
                writeAddress += bytesWritten;
            } while ((bytesToWrite > 0) && (bytesWritten > 0));
            bytesToWrite = 0;
            bytesWritten = 0;
            writeAddress = 0;
        }

        /// <summary>
        /// Starting address 4194731, 2 bytes
        /// </summary>
        public void WriteInitMemory() {
            // There are no flag checks, because WriteNewFirmware calls this while
            // IsFlashingNewFirmware is still set. One report carries the fixed bytes 4 and 5 that
            // SendCommand_ProgramDevice puts in for this address, and its result is not checked.
            writeAddress = 4194731;
            bytesToWrite = 2;
            SendCommand_ProgramDevice();
            bytesToWrite = 0;
            bytesWritten = 0;
            writeAddress = 0;
        }

        public void WriteNewFirmware() {
            if (WriteInProgress()) return;

            // Set before the loop so that commands started from incoming replies return early
            // during the flash.
            IsFlashingNewFirmware = true;
            
            // The whole image, so the last byte lands on LastAddressProgram (0x7FFF).
            writeAddress = FirmwareImage.StartAddressProgram;
            bytesToWrite = FirmwareImage.Size;
            bytesWritten = 0;

            do {
                SendCommand_WriteFlash();
                bytesToWrite -= bytesWritten;
                writeAddress += bytesWritten;
            } while ((bytesToWrite > 0) && (bytesWritten > 0));

            // A chunk that failed leaves bytes to write.
            bool imageSent = (bytesToWrite <= 0);
            bytesToWrite = 0;
            bytesWritten = 0;
            writeAddress = 0;

            // Sent only after a complete image, and before the flashing flag is cleared.
            if (imageSent) WriteInitMemory();

            // Cleared whether or not the image went out in full.
            IsFlashingNewFirmware = false;
        }

        /// <summary>
        /// writeAddress is set in WriteNewFirmware(), immediately before first call
        /// </summary>
        public void SendCommand_WriteFlash() {
            byte[] firmwareImageBytes = ThermostatData.FirmwareImage.FirmwareImageBytes;

            ThermostatOutputReport oRep = new ThermostatOutputReport(this);
            byte[] Buff = oRep.Buffer;

            // The write header is sized like the GET_DATA header, so each chunk fills the rest of
            // the report.
            int headerSize = oRep.HeaderSizeGetDataCommand;
            int chunkSize = oRep.BufferLength - headerSize;

            // An out-of-range address returns without sending and leaves bytesWritten unchanged;
            // WriteNewFirmware starts with bytesWritten at 0, so an out-of-range first call ends
            // its loop.
            if (writeAddress >= FirmwareImage.StartAddressProgram && writeAddress <= FirmwareImage.LastAddressProgram) {
                oRep.SetCommand(BootLoaderCommands.PROGRAM_DEVICE); 
                oRep.SetAddress(writeAddress);
            } else {
                return;
            }

            int numBytes = bytesToWrite;
            if (numBytes > chunkSize) numBytes = chunkSize;
            oRep.SetLength(numBytes);
            // Maps the device address to an image index, e.g. 0x2000 to 0 and 0x2040 to 0x40.
            int firmwareOffset = writeAddress - FirmwareImage.StartAddressProgram;
            // Data is right-aligned in the report: a full chunk starts right after the header, and
            // a shorter last chunk ends at the last byte. For example, with 60-byte chunks the
            // 24576-byte image goes out as 409 full chunks and one of 36 bytes.
            int firstIndex = oRep.BufferLength - numBytes;
            bytesWritten = 0;
            for (int i = 0; i < numBytes; i++) {
				Buff[i + firstIndex] = firmwareImageBytes[i + firmwareOffset];
				bytesWritten++;
            }
            // A failed write sets bytesWritten to 0, so the caller stops.
            try { Write(oRep); } catch (HIDDeviceException) { bytesWritten = 0; }
        }

        public void SendCommand_ProgramDevice() {
            byte[] parameterBytes = ThermostatData.ParameterBytes;

            ThermostatOutputReport oRep = new ThermostatOutputReport(this);
            byte[] Buff = oRep.Buffer;

            int chunkSize = 0;

            // Accepts the data range plus two single addresses outside it; anything else returns
            // with nothing sent and bytesWritten unchanged.
            if (writeAddress >= ThermostatData.StartAddressData && writeAddress <= ThermostatData.LastAddressData ||
                writeAddress == 4194568 || writeAddress == 4194731) {
	            // Reports under 65 bytes use WRITE_DATA and longer ones PROGRAM_DEVICE, the same
	            // size split as GET_BLID0 versus GET_BLID in SendCommand_GetBootLoader_ID.
	            if (oRep.BufferLength < 65) {
                    oRep.SetCommand(BootLoaderCommands.WRITE_DATA);
	            } else {
                    oRep.SetCommand(BootLoaderCommands.PROGRAM_DEVICE); // write eeprom
	            }
                chunkSize = oRep.BufferLength - oRep.HeaderSizeGetDataCommand;
            } else {
                return;
            }
            oRep.SetAddress(writeAddress);

            int numBytes = bytesToWrite;
            if (numBytes > chunkSize) numBytes = chunkSize;

            oRep.SetLength(numBytes);
            // Converts the device address to a ParameterBytes index; it is unused for the two
            // single addresses.
            int parameterByteIndex = writeAddress - ThermostatData.StartAddressData;
            int firstIndex = oRep.BufferLength - numBytes;
            // The two special addresses write fixed bytes and leave bytesWritten as it was. Their
            // callers send only one report. A failed write sets bytesWritten to 0.
            if (writeAddress != 4194568 && writeAddress != 4194731) {
                bytesWritten = 0;
                for (int i = 0; i < numBytes; i++) {
				    Buff[i + firstIndex] = parameterBytes[i + parameterByteIndex];
				    bytesWritten++;
                }
            } else if (writeAddress == 4194568) {
			    // Sends the clock deactivation byte that the GET_DATA reply for 0x108 stored.
			    Buff[firstIndex] = ThermostatData.ParaByteCLOCK_DEACT_SET;
            } else {
			    Buff[firstIndex] = 4; 
			    Buff[1 + firstIndex] = 5;
            }
            try { Write(oRep); } catch (HIDDeviceException) { bytesWritten = 0; }
        }

        /// <summary>
        /// Short reports start the GET_BLID0 chain, while longer ones get everything from one
        /// GET_BLID reply. Each later step is sent from the previous reply, so a failed write here,
        /// which is ignored, means no later step runs.
        /// </summary>
        public void SendCommand_GetBootLoader_ID() {
            if (IsFlashingNewFirmware) return;

            ThermostatOutputReport oRep = new ThermostatOutputReport(this);
	        if (oRep.BufferLength < 65) {
                oRep.SetCommand(BootLoaderCommands.GET_BLID0); // get ID
	        } else {
                oRep.SetCommand(BootLoaderCommands.GET_BLID); // get ID
	        }
            try { Write(oRep); } catch (HIDDeviceException) { }
        }

        public void SendCommand(BootLoaderCommands cmd) {
            if (IsFlashingNewFirmware) return;

            ThermostatOutputReport oRep = new ThermostatOutputReport(this);
            oRep.SetCommand(cmd);
            try { Write(oRep); } catch (HIDDeviceException) { }
        }

        public void SendCommand_UnlockConfig(bool unlock) {
            const BootLoaderCommands cmd = BootLoaderCommands.UNLOCK_CONFIG; // unlock

            if (IsFlashingNewFirmware) return;

            ThermostatOutputReport oRep = new ThermostatOutputReport(this);
            oRep.SetCommand(cmd);
            // Buffer[2] carries the flag: 0 when unlocking, 1 otherwise.
            if (unlock) {
                oRep.Buffer[2] = 0;
            } else {
                oRep.Buffer[2] = 1;
            }
            try { Write(oRep); } catch (HIDDeviceException) { }
        }

        /// <summary>
        /// Each GET_EEPROM reply adds its bytes to LogImage and calls this again. The EEPROM is
        /// therefore read up to 4 bytes at a time from LogImage.FirstEmptyByte until
        /// LogImage.LoggingLoaded() returns true.
        /// </summary>
        public void SendCommand_GetEeprom() {
            if (IsFlashingNewFirmware) return;
            if (LogImage.LoggingLoaded()) return;

            ThermostatOutputReport oRep = new ThermostatOutputReport(this);
            oRep.SetCommand(BootLoaderCommands.GET_EEPROM);
            oRep.SetAddress(LogImage.FirstEmptyByte);
            int numBytes = 4;
            int chunkSize = oRep.BufferLength - oRep.HeaderSizeGetDataCommand;
            if (numBytes > chunkSize) numBytes = chunkSize;
            oRep.SetLength(numBytes);
            try { Write(oRep); } catch (HIDDeviceException) { }
        }

        private void SendCommand_GetData() {
            if (IsFlashingNewFirmware) return;
            // A zero address or count means no read is pending; the clock byte read uses address
            // 0x108, which passes this check.
            if (readAddress == 0 || bytesToRead == 0) return;

            ThermostatOutputReport oRep = new ThermostatOutputReport(this);
            oRep.SetCommand(BootLoaderCommands.GET_DATA); 
            oRep.SetAddress(readAddress);

            int numBytes = bytesToRead;
            int chunkSize = oRep.BufferLength - oRep.HeaderSizeGetDataCommand;
            if (numBytes > chunkSize) numBytes = chunkSize;

            oRep.SetLength(numBytes);
            try { Write(oRep); } catch (HIDDeviceException) { }
        }

        /// <summary>
        /// Finds the device by VID and PID through FindDevice, which is given this type to create.
        /// </summary>
        public static ThermostatDevice GetInstance() {
            return ((ThermostatDevice) (FindDevice(VID, PID, typeof(ThermostatDevice))));
        }

        /// <summary>
        /// ThermostatData is updated, and any follow-up command is sent, before OnDataReceived
        /// subscribers run.
        /// </summary>
        protected override void HandleDataReceived(InputReport oInRep) {
            ThermostatInputReport oThermIn = (ThermostatInputReport)(oInRep);
            ProcessInputReport(oThermIn);
            if (OnDataReceived != null) OnDataReceived(this, new ThermDataReceivedEventArgs(oThermIn));
        }

        protected override void HandleDataWritten(OutputReport oOutRep) {
            if (OnDataWritten != null) OnDataWritten(this, new ThermDataWrittenEventArgs(oOutRep));
        }

        private string padHex(string sh) {
            if (sh.Length == 1) return "0" + sh;
            return sh;
        }
        /// <summary>
        /// Produces four hex digits from the low two bytes, high byte first. On little-endian hosts
        /// b[0] is the low byte, so 0x0FD8 gives "0FD8"; higher bytes are dropped.
        /// </summary>
        private string intToHexString(int i) {
            byte[] b = BitConverter.GetBytes(i);
            return string.Format("{0}{1}", this.padHex(b[1].ToString("X")), this.padHex(b[0].ToString("X")));
        }

        private void ProcessInputReport(ThermostatInputReport oThermIn) {
            byte[] baRawBytes = oThermIn.Buffer;
            string s, nl="\r\n";
            byte[] ba;
            int i0, i1, addr, i;
            BootLoaderCommands inCmd = oThermIn.GetCommand();
            switch (inCmd) {
				// The four data bytes at offsets 5 to 8 are stored at the reply's address, then
				// the next EEPROM read is requested.
				case BootLoaderCommands.GET_EEPROM:
					ba = new byte[4];
					ba[0] = baRawBytes[5];
					ba[1] = baRawBytes[6];
					ba[2] = baRawBytes[7];
					ba[3] = baRawBytes[8];
					LogImage.AddMsgToBuffer(oThermIn.GetAddress(), ba);
					SendCommand_GetEeprom();
					break;
                case BootLoaderCommands.GET_DATA:	// read data starting at Addr for Len bytes.
					i0 = oThermIn.HeaderSizeGetDataCommand;
					// Converts the reply address to a ParameterBytes index, as in
					// SendCommand_ProgramDevice.
					addr = oThermIn.GetAddress() - ThermostatData.StartAddressData;
					i1 = oThermIn.GetLength();
					// The payload is right-aligned and starts at lb - i1, e.g. bytes 5 to 64 for a
					// 60-byte reply in a 65-byte buffer.
					int lb = baRawBytes.Length;
					// A reply while readAddress is 0x108 holds only the clock deactivation byte,
					// and the cursor is not moved.
					if (readAddress != 0x108) {
						for (i = 0; i <= (i1 - 1); i++)	ThermostatData.PutParameterByte(addr + i, baRawBytes[i + (lb - i1)]);
						readAddress += i1;
						bytesToRead -= i1;
					} else {
						ThermostatData.ParaByteCLOCK_DEACT_SET = baRawBytes[lb - i1];
					}
					// After the clock byte the read is done and the cursor is cleared.
					if (readAddress == 0x108) {
						bytesToRead = 0;
						readAddress = 0;
						// GET_BLID2 calls ReadParametersAndCalendar while this flag is set; this
						// branch clears it before converting the parameters and writing them back.
						if (ThermostatData.UpdateVer28Param) {
							ThermostatData.UpdateVer28Param = false;
							ThermostatData.ParametersUpdateVer28();
							WriteParametersAndCalendar();
						} else {
                            ThermostatData.BytesToParametersAndCalendar();
                            // Outside Icytest, SkipCalcedCRC makes the short-report chain go from
                            // GET_BLID0 straight to GET_BLID2, skipping the calculated CRC.
                            if (this.Icytest) {
                                ThermostatData.SkipCalcedCRC = false;
                            } else {
                                ThermostatData.SkipCalcedCRC = true;
                            }
                            SendCommand_GetBootLoader_ID();
                        }
					} else {
						// For example, 80 bytes in 60-byte chunks arrive as 60 and then 20; once
						// bytesToRead reaches 0, the next request is the single byte at 0x108.
						if (bytesToRead <= 0) {	// now get clock deactivation threshold
							readAddress = 0x108;
							bytesToRead = 1;
						}
						SendCommand_GetData();
					}
					break;
                // Versions, the calculated CRC and the firmware bytes all arrive in this one
                // reply.
                case BootLoaderCommands.GET_BLID:
                    ProcessInputReport_GET_BLID(baRawBytes);
                    // Firmware older than FIRSTWORKINGVERSION forces an update unless Icytest is
                    // set; clearing StartingUp lets WriteRTClock run.
                    if (ThermostatData.FirmwareImage.FirmwareVersion < ThermostatData.FIRSTWORKINGVERSION && !Icytest) {
                        ThermostatData.MustUpdateFirmware = true;
                    } else {
                        ThermostatData.MustUpdateFirmware = false;
                    }
                    ThermostatData.StartingUp = false;
                    if (Icytest) {
                        s = "Bootloader version " + ThermostatData.BootloaderVersion + nl +
                            "Hardware version   " + ThermostatData.HardwareVersion + nl + nl +
                            "Calc CRC           0x" + this.intToHexString(ThermostatData.FirmwareImage.CalculatedCRC) + nl + nl +
                            "Firmware version   " + ThermostatData.FirmwareImage.FirmwareVersionScreen + nl + 
                            "Language           " + ThermostatData.FirmwareImage.LanguageVersion + nl +
                            "Stored CRC         0x" + this.intToHexString(ThermostatData.FirmwareImage.StoredCRC) + nl;
                        // A CRC mismatch puts a warning line ahead of the summary that is shown
                        // and saved.
                        if (ThermostatData.FirmwareImage.CalculatedCRC != ThermostatData.FirmwareImage.StoredCRC) s = "CRC's DO NOT MATCH" +nl + nl + s;
                        ThermostatData.DumpParametersToFile(s, "ParamReadFromTT.txt");
                        MessageBox.Show(s);
                    }
                    break;
                case BootLoaderCommands.GET_BLID0:
                    ProcessInputReport_GET_BLID0(baRawBytes);
                    // SkipCalcedCRC was set in the GET_DATA branch from Icytest; when it is true,
                    // GET_BLID1 and its calculated CRC are skipped.
                    if (ThermostatData.SkipCalcedCRC) {
                        SendCommand(BootLoaderCommands.GET_BLID2);
                    } else {
                        SendCommand(BootLoaderCommands.GET_BLID1);
                    }
                    break;
                case BootLoaderCommands.GET_BLID1:
                    ProcessInputReport_GET_BLID1(baRawBytes);
                    SendCommand(BootLoaderCommands.GET_BLID2);
                    break;
                // Fills the firmware bytes that the FirmwareVersion test below reads; then, as in
                // GET_BLID, sets MustUpdateFirmware and StartingUp.
                case BootLoaderCommands.GET_BLID2:
                    ProcessInputReport_GET_BLID2(baRawBytes);
                    if (ThermostatData.FirmwareImage.FirmwareVersion < ThermostatData.FIRSTWORKINGVERSION && !Icytest) {
                        ThermostatData.MustUpdateFirmware = true;
                    } else {
                        ThermostatData.MustUpdateFirmware = false;
                    }
                    ThermostatData.StartingUp = false;
                    if (Icytest) {
                        s = "Bootloader version " + ThermostatData.BootloaderVersion + nl +
                            "Hardware version   " + ThermostatData.HardwareVersion + nl + nl +
                            "Calc CRC           0x" + this.intToHexString(ThermostatData.FirmwareImage.CalculatedCRC) + nl + nl +
                            "Firmware version   " + ThermostatData.FirmwareImage.FirmwareVersionScreen + nl +
                            "Language           " + ThermostatData.FirmwareImage.LanguageVersion + nl +
                            "Stored CRC         0x" + this.intToHexString(ThermostatData.FirmwareImage.StoredCRC) + nl;
                        if (ThermostatData.FirmwareImage.CalculatedCRC != ThermostatData.FirmwareImage.StoredCRC) s = "CRC's DO NOT MATCH"+nl + nl + s;
                        ThermostatData.DumpParametersToFile(s, "ParamReadFromTT.txt");
                        MessageBox.Show(s);
                    }
                    // Starts the second parameter read, which the GET_DATA branch turns into
                    // ParametersUpdateVer28 and a write-back.
                    if (ThermostatData.UpdateVer28Param) {
                        ReadParametersAndCalendar();
                    }
                    break;
                case BootLoaderCommands.GET_BLID3:
                    ProcessInputReport_GET_BLID3(baRawBytes);
                    break;
                case BootLoaderCommands.GET_BLID4:
                    ProcessInputReport_GET_BLID4(baRawBytes);
                    break;
                default:
                    break;
            } // switch (inCmd)
        }

        private static int ProcessInputReport_GET_BLID(byte[] tirRawBytes) {
            int count;
            int tens;
            int ones;
            int iVal;
            int len = 0x18;
            // Each version is two BCD bytes, with the second counted in hundreds: e.g. 0x23 and
            // 0x01 give 23 + 1 * 100 = 123.
            ones = BcdToInt(tirRawBytes[2]);
            tens = BcdToInt(tirRawBytes[3]);
            ThermostatData.BootloaderVersion = (tens * 100) + ones;
            ones = BcdToInt(tirRawBytes[4]);
            tens = BcdToInt(tirRawBytes[5]);
            ThermostatData.HardwareVersion = (tens * 100) + ones;
            ones = tirRawBytes[8];
            tens = tirRawBytes[9];
            // The calculated CRC comes from raw byte 8 as the low part and byte 9 as the high
            // part.
            ThermostatData.FirmwareImage.CalculatedCRC = (tens * 0x100) + ones;
            count = 10;
            // Raw bytes 10 to 23 become firmware bytes 0 to 13.
            for (iVal = count; iVal < len; iVal++) {
                ThermostatData.PutFirmwareByte(iVal - count, tirRawBytes[iVal]);
            }
            return len;
        }
        /// <summary>
        /// Each nibble is one decimal digit, e.g. 0x47 gives 4 * 10 + 7 = 47; nibbles above 9 are
        /// not checked.
        /// </summary>
        private static int BcdToInt(byte bcdVal) {
            return (((0xF0 & bcdVal) >> 4) * 10 + (0x0F & bcdVal));
        }

        /// <summary>
        /// Reads the version part of a GET_BLID reply, from the same byte positions.
        /// </summary>
        private static int ProcessInputReport_GET_BLID0(byte[] tirRawBytes) {
            int len = 6;
            int ones = BcdToInt(tirRawBytes[2]);
            int tens = BcdToInt(tirRawBytes[3]);
            ThermostatData.BootloaderVersion = (tens * 100) + ones;
            ones = BcdToInt(tirRawBytes[4]);
            tens = BcdToInt(tirRawBytes[5]);
            ThermostatData.HardwareVersion = (tens * 100) + ones;
            return len;
        }
        /// <summary>
        /// The calculated CRC comes from raw byte 2 as the low part and byte 3 as the high part.
        /// </summary>
        private static int ProcessInputReport_GET_BLID1(byte[] tirRawBytes) {
            int len = 2;
            int lo = tirRawBytes[2];
            int hi = tirRawBytes[3];
            int calcCRC = (hi * 0x100) + lo;
            ThermostatData.FirmwareImage.CalculatedCRC = calcCRC;
            return len;
        }
        /// <summary>
        /// Raw bytes 2 to 7 become firmware bytes 0 to 5.
        /// </summary>
        private static int ProcessInputReport_GET_BLID2(byte[] tirRawBytes) {
            int i;
            int len = 6;
            int offset = 2;
            for (i = 0; i < len; i++) {
                ThermostatData.PutFirmwareByte(i, tirRawBytes[i + offset]);
            }
            return len;
        }
        /// <summary>
        /// Raw bytes 2 to 5 become firmware bytes 6 to 9.
        /// </summary>
        private static int ProcessInputReport_GET_BLID3(byte[] tirRawBytes) {
            int len = 6;
            int offset = 6;
            int i;
            int j=2;
            for (i = j; i < len; i++) {
                ThermostatData.PutFirmwareByte(i - j + offset, tirRawBytes[i]);
            }
            return len;
        }
        /// <summary>
        /// Raw bytes 2 and 3 become firmware bytes 12 and 13.
        /// </summary>
        private static int ProcessInputReport_GET_BLID4(byte[] tirRawBytes) {
            int len = 4;
            int offset = 12;
            int i;
            int j=2;
            for (i = j; i < len; i++) {
                ThermostatData.PutFirmwareByte(i - j + offset, tirRawBytes[i]);
            }
            return len;
        }
        protected override void Dispose(bool bDisposing) {
            base.Dispose(bDisposing);
        }
    }
}
