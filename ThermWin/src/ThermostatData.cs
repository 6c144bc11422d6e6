/*
 * Keeps, in static state shared by the program, an 80-byte image of the thermostat data area
 * alongside the decoded Parameters and calendar, and converts between them. ParametersToBytes and
 * CalendarToBytes encode the objects into the image and refresh the checksum in bytes 6 and 7.
 * BytesToParametersAndCalendar decodes the image only when that checksum matches. RTClockToBytes
 * fills clock bytes 0 to 5 from the PC time. The image starts as zeros until ClearBytes or Init
 * fills it with 0xff, the marker the calendar decoder treats as an empty slot.
 */
using System.IO;

namespace ThermWin
{
	public class ThermostatData
	{
		#region Constants
		public const int SoftwareVersionMajor = 2;
		public const int SoftwareVersionMinor = 3;
        public const int FIRSTWORKINGVERSION = 40;
        public const int WEEKKLOKOFFVERSION = 195;
        public const int INITMEMLOCATIONSVERSION = 197;
		/// <summary>
		/// 0x4001b0 to 0x4001ff spans 0x50 = 80 addresses, the same length as parameterBytes.
		/// </summary>
		public const int StartAddressData = 0x4001b0;
		public const int LastAddressData  = 0x4001ff;
		public const int OffsetRTClock = 0;
		public const int SizeOfRTClock = 6;
		/// <summary>
		/// Image layout: bytes 0 to 5 hold the clock, 6 and 7 the checksum, 8 to 15 the setting
		/// values and 16 to 79 the calendar.
		/// </summary>
		public const int OffsetParameters = OffsetRTClock + SizeOfRTClock;
		/// <summary>
		/// Ten bytes: two checksum bytes plus eight setting bytes.
		/// </summary>
		public const int SizeOfParameters = 10;
        public const int OffsetClockBlock1 = 0x10;
		/// <summary>
		/// 32 entries of two bytes each fill 64 bytes, and 16 + 64 = 80 ends exactly at the image
		/// end.
		/// </summary>
		public const int SizeOfCalendar = 64;
		public const int MaxCalendarEntries = 32;
		#endregion

		#region Constructor
		public ThermostatData()
		{
		}
		#endregion

		#region Variables
		private static string news = "";
		private static bool autoUpdate = false;
		private static bool skipCalcedCRC = false;
		private static bool mustUpdateFirmware = false;
		private static bool readEeprom = false;
		private static bool updateVer28Param = false;
		private static int hardwareVersion = 11;
		private static int bootloaderVersion = 11;
		private static FirmwareImage firmwareImage = new FirmwareImage();
		private static CalendarList calenderList = new CalendarList();
		private static bool startingUp = true;
		private static bool usingDayClock = true;
		private static byte[] parameterBytes = new byte[80];
		private static Parameters m_parameters = new Parameters();
		private static byte[] firmwarePropertyBytes = new byte[8];
        /// <summary>
        /// Kept apart from parameterBytes, so it is not covered by the checksum.
        /// </summary>
        private static byte paraByteCLOCK_DEACT_SET;
        #endregion

        #region Properties
        public static string News
		{
			get { return news; }
			set { news = value; }
		}

		public static bool AutoUpdate
		{
			get { return autoUpdate; }
			set { autoUpdate = value; }
		}

		public static bool ReadEeprom
		{
			get { return readEeprom; }
			set { readEeprom = value; }
		}

		public static bool UpdateVer28Param
		{
			get { return updateVer28Param; }
			set { updateVer28Param = value; }
		}


		public static int HardwareVersion
		{
			get { return hardwareVersion; }
			set { hardwareVersion = value; }
		}

		public static int BootloaderVersion
		{
			get { return bootloaderVersion; }
			set { bootloaderVersion = value; }
		}

		public static FirmwareImage FirmwareImage
		{
			get { return firmwareImage; }
			set { firmwareImage = value; }
		}


		public static bool SkipCalcedCRC
		{
			get { return skipCalcedCRC; }
			set { skipCalcedCRC = value; }
		}
		
		public static bool MustUpdateFirmware
		{
			get { return mustUpdateFirmware; }
			set { mustUpdateFirmware = value; }
		}

		public static CalendarList CalenderList
		{
			get { return calenderList; }
		}

		public static bool StartingUp
		{
			get { return startingUp; }
			set { startingUp = value; }
		}

		public static bool CalendarIsAvailable
		{
			get { return calenderList != null && ( calenderList.Count > 0 ); }
		}


		public static bool UsingDayClock
		{
			get { return usingDayClock; }
			set
			{
				// Changing the mode empties the calendar. Setting the same mode again keeps it.
				if (usingDayClock != value)
				{
					calenderList.Clear();
				}
				usingDayClock = value;
			}
		}

		public static byte[] ParameterBytes
		{
			get { return parameterBytes; }
		}

		public static byte ParaByteCLOCK_DEACT_SET
		{
			get { return paraByteCLOCK_DEACT_SET; }
			set { paraByteCLOCK_DEACT_SET = value; }
		}

        #endregion

        private static string padHex(string sh)
        {
            if (sh.Length == 1)
            {
                return "0" + sh;
            }
            else
            {
                return (sh);
            }
        }//end padhex


        private static string intToHexString(int i)
		{
			byte[] b = System.BitConverter.GetBytes(i);
			// Formats a byte as two hex digits; on little-endian hosts b[0] is the low byte.
			return padHex(b[0].ToString("X"));
		}

		/// <summary>
		/// Writes the image as hex, eight bytes per line, then decodes the clock and the settings
		/// by fixed index. Temperatures are halved, so byte 9 = 41 prints AT:20.5.
		/// </summary>
		public static void DumpParametersToFile(string blidText, string filename)
		{
			int i;
			using (TextWriter tw = new StreamWriter(filename))
			{
                tw.WriteLine("TA  " + SoftwareVersionMajor + "." + SoftwareVersionMinor);
				tw.WriteLine(System.DateTime.Now);
				tw.WriteLine("");
				
				for (i=0; i<parameterBytes.Length; i++)
				{
					if ((i%8) == 0)
					{
						tw.WriteLine("");
					}
					tw.Write("0x"+intToHexString(parameterBytes[i])+" ");
				}
				tw.WriteLine("");
				tw.WriteLine("");
				tw.WriteLine("param 0,1 => " + parameterBytes[0] + ":" + parameterBytes[1]);
				tw.WriteLine("param 2,3 => " + (parameterBytes[2]*256+parameterBytes[3]) + " minuten van week");
				tw.WriteLine("param 4,5 => " + (parameterBytes[4]*256+parameterBytes[5]) + " dag van jaar");
				tw.WriteLine ("AT:" + parameterBytes[9]/2.0 + " MT:" + parameterBytes[10]/2.0 + " CP:" + parameterBytes[11] + " RT:" + parameterBytes[12]/2.0 + " RP:" + parameterBytes[13] + " CT:" + parameterBytes[14]/2.0 );
				// Same sum as CalculateChecksum, here compared with the stored value whose high
				// byte is 7 and low byte is 6.
				int bc=51;
				for (i=8; i<80; i++) {
					bc+=parameterBytes[i];
				}
				if ( bc == parameterBytes[7]*256+parameterBytes[6] )
				{
					tw.WriteLine("checksum ok");
				}
				else
				{
					tw.WriteLine("CHECKSUM FAULT  must be "+bc);
				}
				
				tw.WriteLine("");
				tw.WriteLine("");
				tw.WriteLine("");
				tw.WriteLine(blidText);
				tw.WriteLine("CLOCK_DEACT_SET =>"+ParaByteCLOCK_DEACT_SET);
				tw.Close();
			}
			
		}

		public static Parameters Parameters
		{
			get	{return m_parameters; }
			set { m_parameters = value; }
		}

        #region Init and clear

        /// <summary>
        /// 0xff marks every byte as unset, so the calendar area reads as empty.
        /// </summary>
        public static void ClearBytes()
        {
            for( int i = 0; i < parameterBytes.Length; i++ )
            {
                parameterBytes[ i ] = 0xff;
            }
            paraByteCLOCK_DEACT_SET = 0;
        }
   
        /// <summary>
        /// Resets the image, the settings and the calendar. usingDayClock and the other flags keep
        /// their values.
        /// </summary>
        public static void Init ()
		{
			ClearBytes();
			
			m_parameters = new Parameters();
			calenderList = new CalendarList();		
		}

		public static void PutParameterByte( int i, byte val )
		{
			parameterBytes[i] = val;
		}

		public static void PutFirmwareByte( int i, byte val )
		{
			firmwareImage.FirmwareImageBytes[i] = val;
		}

		/// <summary>
		/// Sums bytes 8 to 79 and adds 51. For an all-0xff image this gives 72 * 255 + 51 = 18411
		/// (0x47EB), which always fits in 16 bits.
		/// </summary>
		public static int CalculateChecksum()
		{
			int chksum = 0;
			for (int i = OffsetParameters + 2; i < parameterBytes.Length; i++)
			{
				chksum += parameterBytes[i];
			}
			chksum += 51;
			return chksum;
		}
		#endregion

		#region Write to Bytes array

		/// <summary>
		/// Encodes the calendar into bytes 16 onward, then refreshes the checksum.
		/// </summary>
		public static void CalendarToBytes()
		{
			int index = OffsetClockBlock1;
			// Clears all slots first so that unused ones read as empty, 0xff 0xff.
			for (int i = index; i < parameterBytes.Length; i++)
			{
				parameterBytes[i] = 0xff;
			}
			if ( usingDayClock )
			{
				// The day clock writes only when there is exactly one entry; otherwise the area
				// stays all 0xff.
				if ( calenderList.Count == 1 )
				{
					CalendarEntry ce = calenderList[ 0 ];
					int hours = ce.Minutes / 60;
					int minutes = ce.Minutes % 60;
					// The top two bits set (0xC0) mark a day clock, the low six bits hold the hour
					// and the next byte the minute. For example, 07:30 gives 0xC7 0x1E.
					parameterBytes[ index]  = 0xc0;
					parameterBytes[ index + 1 ] = (byte)((minutes) & 0xff);
					parameterBytes[ index ] += (byte)((hours) & 0x3f);
				}
			}
			else
			{
				int CalendarIndex = index;
				// Write the calendar
				foreach (CalendarEntry ce in calenderList)
				{
					parameterBytes[ CalendarIndex ] = 0x00;
					parameterBytes[ CalendarIndex + 1 ] = 0x00;
					switch ( ce.PeriodType )
					{
						case TimeSlotType.Comfort:
							parameterBytes[CalendarIndex ] += 0x80;
							break;
						case TimeSlotType.Rest:
							parameterBytes[CalendarIndex ] += 0x40;
							break;
						case TimeSlotType.AntiFrost:
							break;
					}
					parameterBytes[ CalendarIndex + 1 ] =  (byte)((ce.Minutes) & 0xff);
					parameterBytes[ CalendarIndex ] += (byte)((ce.Minutes / 256) & 0x3F);
					CalendarIndex += 2;
				}
			}
			// Must come last because the checksum covers the calendar bytes.
			UpdateChecksum();
        }

		public static void UpdateChecksum()
		{
			m_parameters.Checksum = ThermostatData.CalculateChecksum();
			// Stored with the low byte at 6 and the high byte at 7, so 0x47EB becomes 0xEB 0x47.
			parameterBytes[ OffsetParameters ] =  (byte)( m_parameters.Checksum & 0xff );
			parameterBytes[ OffsetParameters + 1 ] = (byte) ( m_parameters.Checksum >> 8 );
		}

        /// <summary>
        /// Reads the temperature bytes as whole degrees and writes them back doubled in half-degree
        /// units, so 20 becomes 40. A byte above 127 would overflow the decimal-to-byte cast and
        /// throw.
        /// </summary>
        public static void ParametersUpdateVer28()
        {
			int index = OffsetParameters;

			m_parameters.AlarmSettings = parameterBytes[ index + 2 ];
			m_parameters.AntiFrostTemp = parameterBytes[ index + 3 ];
			m_parameters.MaxTemp = parameterBytes[ index + 4 ];
			m_parameters.ComfortTime = parameterBytes[ index + 5 ];
			m_parameters.RestTemp = parameterBytes[ index + 6 ];
			m_parameters.RestTime = parameterBytes[ index + 7 ];
			m_parameters.ComfortTemp = parameterBytes[ index + 8 ];
			m_parameters.ExtendedComfortTime = parameterBytes[ index + 9 ];
			
			parameterBytes [ index + 3 ] = (byte)(m_parameters.AntiFrostTemp * 2);
			parameterBytes [ index + 4 ] = (byte)(m_parameters.MaxTemp * 2);
			parameterBytes [ index + 6 ] = (byte)(m_parameters.RestTemp * 2);
			parameterBytes [ index + 8 ] = (byte)(m_parameters.ComfortTemp * 2);

			UpdateChecksum();
        }

		public static void ParametersToBytes()
		{
			int index = OffsetParameters;

            parameterBytes[index+2] = (byte)(m_parameters.AlarmSettings);
			
			// Temperatures are stored as twice their value, and the cast truncates: 20.5 becomes
			// 41 and 20.3 becomes 40.
			parameterBytes [ index + 3 ] = (byte)(m_parameters.AntiFrostTemp * 2);
			parameterBytes [ index + 4 ] = (byte)(m_parameters.MaxTemp * 2);
			parameterBytes [ index + 5 ] = (byte)m_parameters.ComfortTime;
			parameterBytes [ index + 6 ] = (byte)(m_parameters.RestTemp * 2);
			parameterBytes [ index + 7 ] = (byte)m_parameters.RestTime;
			parameterBytes [ index + 8 ] = (byte)(m_parameters.ComfortTemp * 2);
			parameterBytes [ index + 9 ] = (byte)m_parameters.ExtendedComfortTime;
			
			UpdateChecksum();

            // Set after the checksum and outside the image, so it does not change the checksum.
            ParaByteCLOCK_DEACT_SET = (byte)m_parameters.WeekClockDeactHours;
        }
        #endregion

        #region Get info from Bytes array

        // reads day and minutes of day from system time and put them in the parameters. This will affect the bytes array.
        public static void RTClockToBytes()
		{
			System.DateTime datetimevalue = System.DateTime.Now;
			int minutes = datetimevalue.Minute;
			int hours = datetimevalue.Hour;
			int week = (int) datetimevalue.DayOfWeek;

			// The week starts on Monday: DayOfWeek maps Monday to 0 and Sunday to 6. Wednesday
			// 14:05 gives 2 * 1440 + 845 = 3725, stored as 0x0E 0x8D.
			int minutesOfWeek = minutes + hours * 60 + ((week + 6) % 7) * 24 * 60;
			int dayofYear = datetimevalue.DayOfYear;
			int index = OffsetRTClock;
			// Bytes 0 to 5 lie outside the checksum range, so no checksum update is needed.
			parameterBytes[index] = (byte)(hours);
			parameterBytes[index+1] = (byte)(minutes);
			parameterBytes[index+2] = (byte)(minutesOfWeek >> 8 );
			parameterBytes[index+3] = (byte)(minutesOfWeek & 0xff );
			parameterBytes[index+4] = (byte)(dayofYear >> 8 );
			parameterBytes[index+5] = (byte)(dayofYear & 0xff );
		}

		public static void BytesToParametersAndCalendar()
		{
			int index = OffsetParameters;
			// Retrieve parameters
			m_parameters.Checksum = parameterBytes[index] + (parameterBytes[index+1] * 256);
			int bc = CalculateChecksum();
			// On a mismatch the previous settings and calendar stay unchanged.
			if ( bc == m_parameters.Checksum )
			{
				m_parameters.AlarmSettings = parameterBytes[ index + 2 ];
				// Half-degree bytes are halved back, so 41 becomes 20.5.
				m_parameters.AntiFrostTemp = parameterBytes[ index + 3 ] / 2m;
				m_parameters.MaxTemp = parameterBytes[ index + 4 ] / 2m;
				m_parameters.ComfortTime = parameterBytes[ index + 5 ];
				m_parameters.RestTemp = parameterBytes[ index + 6 ] / 2m;
				m_parameters.RestTime = parameterBytes[ index + 7 ];
				m_parameters.ComfortTemp = parameterBytes[ index + 8] / 2m;
				m_parameters.ExtendedComfortTime = parameterBytes[ index + 9 ];
				
				// Retrieve Calendar
				BytesToCalendar();
                // Goes through the setter, so a byte that is not a multiple of 24 up to 168
                // becomes 0.
                m_parameters.WeekClockDeactHours = ParaByteCLOCK_DEACT_SET;
            }
		}

		private static void BytesToCalendar()
		{
			// Replaces the list; an empty first slot leaves it empty and keeps the current mode.
			calenderList = new CalendarList();
			int index = OffsetClockBlock1;

			bool empty = (parameterBytes[index] == 0xff) && (parameterBytes[index + 1] == 0xff);
            if (empty) return;

			// Only the first slot decides the mode: top bits 11 mean day clock.
			usingDayClock = ( ( parameterBytes[ index  ] >> 6 ) == 3 );

			// Day Clock
			if ( usingDayClock )
			{
				CalendarEntry ce = new CalendarEntry();
				int minutes = parameterBytes[index + 1];
				int hours = (parameterBytes[index] & 0x3f);
				// The Minutes setter rounds to 10 minutes, so 07:34 is read as 07:30.
				ce.Minutes = minutes + (hours * 60);
				calenderList.Add(ce); 
			}
			else
			{
				for (int i=0;i<MaxCalendarEntries;i++)
				{
					int o = index+(i*2);
					// empty locs are 0xff
					if (( parameterBytes[o  ] != 0xff || parameterBytes[o+1 ] != 0xff))
					{
						CalendarEntry ce = new CalendarEntry();
						int tn = parameterBytes[ o  ] >> 6;

						// Code 3 in a later slot matches no case and keeps the default type,
						// Comfort.
						switch (tn)
						{
							case 0: ce.PeriodType = TimeSlotType.AntiFrost; break;
							case 1: ce.PeriodType = TimeSlotType.Rest; break;
							case 2: ce.PeriodType= TimeSlotType.Comfort; break;
						}
						// For example, 0x87 0x80 gives 7 * 256 + 128 = 1920 minutes.
						int minutes = parameterBytes[ o + 1 ] + (( parameterBytes [ o ] & 0x3f) * 256);
						ce.Minutes = minutes;
						calenderList.Add(ce); 
					}
				}
			}
        }
        #endregion
    }
}
