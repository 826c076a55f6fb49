/*
 * Exposes a settable numeric splash screen status.
 */
namespace UI.Interfaces;

public interface ISplashScreenStatus
{
	double Status { get; set; }
}
