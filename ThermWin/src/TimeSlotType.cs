/*
 * Period kinds. These enum values differ from the two-bit codes stored in the image.
 */
namespace ThermWin
{
	public enum TimeSlotType
	{
		Comfort = 0,
		Rest = 1,
		AntiFrost = 2
	}
}
