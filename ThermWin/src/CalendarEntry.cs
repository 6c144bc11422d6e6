/*
 * Represents one calendar switch point: a period type and a time counted in minutes from the start
 * of the week, rounded to 10-minute steps, ordered by that time.
 */
using System;

namespace ThermWin
{
	public class CalendarEntry : IComparable
	{
		public const int MaxDays = 7;
		public const int MaxMinutes = 1440 * 7;
		public const int MinuteResolution = 10;

		private TimeSlotType periodType;
		private int minutes;

		public TimeSlotType PeriodType
		{
			get { return periodType; }
			set { periodType = value; }
		}

		public int Day
		{
			// Whole days in the week-minute count, for example 3000 minutes gives day 2.
			get{ return minutes / ( 60 * 24 ); }
		}

		// Only multiples of MinuteResolution are allowed
		public int Minutes
		{
			get { return minutes; }
			// Rounds to the nearest multiple of 10, with halves rounding up: 14 becomes 10 and 15
			// becomes 20.
			set { minutes = ( ( value + MinuteResolution / 2 ) / MinuteResolution ) * MinuteResolution; }
		}

		public CalendarEntry()
		{
		}
		public CalendarEntry( TimeSlotType timeSlotType, int p_minutes )
		{
			periodType = timeSlotType;
			Minutes = p_minutes;
		}
		/// <summary>
		/// Sorts by week minute; obj must be a CalendarEntry or the cast throws.
		/// </summary>
		public int CompareTo( object obj )
		{
			CalendarEntry entry = ( CalendarEntry )obj;
			return Minutes - entry.Minutes;
		}
	}
}
