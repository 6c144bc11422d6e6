/*
 * Handler signature for events that report written thermostat data.
 */
namespace ThermWin
{
	public delegate void ThermDataWrittenEventHandler(object sender, ThermDataWrittenEventArgs args);
}
