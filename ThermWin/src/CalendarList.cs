/*
 * List of switch points that holds the thermostat calendar.
 */
using System.Collections.Generic;

namespace ThermWin
{
	public class CalendarList : List<CalendarEntry>
	{
		public CalendarList()
		{
		}
	}
}
