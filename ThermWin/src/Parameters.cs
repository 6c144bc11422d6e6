/*
 * Holds thermostat settings in memory: temperatures in degrees, times and alarm flags. The alarm
 * flags also carry the PIR switch in bit 7.
 */
namespace ThermWin
{
	public class Parameters
	{
		// checksum has to 16 bits except the not fixed 51. Thats why: (int = 32 bits)
		private int checksum;
		private int alarmSettings;
		private decimal antiFrostTemp;
		private decimal maxTemp;
		private int comfortTime;
		private decimal comfortTemp;
		private int extendedComfortTime;
		private int restTime;
		private decimal restTemp;
		private int weekClockDeactHours;

		public int Checksum
		{
			get { return checksum; }
			set { checksum = value; }
		}

		public int AlarmSettings
		{
			get { return alarmSettings; }
			set { alarmSettings = value; }
		}

		public decimal AntiFrostTemp
		{
			get { return antiFrostTemp; }
			set { antiFrostTemp = value; }
		}
	
		public decimal MaxTemp
		{
			get { return maxTemp; }
			set { maxTemp = value; }
		}

		public int ComfortTime
		{
			get { return comfortTime; }
			set { comfortTime = value; }
		}

		public decimal ComfortTemp
		{
			get { return comfortTemp; }
			set { comfortTemp = value; }
		}
		
		public int ExtendedComfortTime
		{
			get { return extendedComfortTime; }
			set { extendedComfortTime = value; }
		}
		
		public int RestTime
		{
			get { return restTime; }
			set { restTime = value; }
		}

		public decimal RestTemp
		{
			get { return restTemp; }
			set { restTemp = value; }
		}

		/// <summary>
		/// Only whole-day values from 24 to 168 hours are accepted. Any other value, for example
		/// 30, is stored as 0.
		/// </summary>
		public int WeekClockDeactHours
		{
			get { return weekClockDeactHours; }
			set 
			{
				switch (value)
				{
					case 24:
						weekClockDeactHours = 24;
						break;
					case 48:
						weekClockDeactHours = 48;
						break;
					case 72:
						weekClockDeactHours = 72;
						break;
					case 96:
						weekClockDeactHours = 96;
						break;
					case 120:
						weekClockDeactHours = 120;
						break;
					case 144:
						weekClockDeactHours = 144;
						break;
					case 168:
						weekClockDeactHours = 168;
						break;
					default:
						weekClockDeactHours = 0;
						break;
				}
			}
		}

		/// <summary>
		/// Reads and sets bit 7 (value 128) of AlarmSettings, leaving the other alarm bits
		/// unchanged.
		/// </summary>
		public bool SwitchOnPIR
		{
			get { return (AlarmSettings & (1 << 7)) == 128; }
			set
			{
				if (value)
					AlarmSettings |= 1<<7;
				else
					AlarmSettings &= ~(1<<7);
			}
		}
		

		/// <summary>
		/// Default settings: anti-frost 10, maximum 30, rest 15, comfort 20, both times 12, PIR
		/// off, and the week-clock deactivation set to 0.
		/// </summary>
		public Parameters()
		{
			AntiFrostTemp = 10.0m;
			MaxTemp = 30.0m;
			ComfortTime = 12;
			RestTemp = 15.0m;
			RestTime = 12;
			ComfortTemp = 20.0m;
			SwitchOnPIR = false;
			weekClockDeactHours=0;
		}

	}
}
