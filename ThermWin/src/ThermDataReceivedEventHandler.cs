/*
 * Handler signature for events that report received thermostat data.
 */
namespace ThermWin
{
	public delegate void ThermDataReceivedEventHandler(object sender, ThermDataReceivedEventArgs args);
}
