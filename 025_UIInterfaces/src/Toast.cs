/*
 * Describes toasts by location, severity, text, title, duration, id and done flag, and an overlay
 * that checks for and removes toasts by id. HeadsUp equals Top, Notice equals Notification (0),
 * Details equals Info (5) and Bad equals Error (3).
 */
namespace UI.Interfaces;

public enum ToastLocation
{
	Right = 0,
	Top = 1,
	// The toast overlay's name for the top banner.
	HeadsUp = Top
}

public enum ToastSeverity
{
	Notification = 0,
	Status = 1,
	Warning = 2,
	Error = 3,
	Failure = 4,
	Info = 5,
	Information = 6,
	Informational = 7,
	Neutral = 8,
	Ok = 9,
	Severe = 10,
	Success = 11,
	/// <summary>
	/// An alias and its target are the same constant, so a switch cannot list both as separate
	/// cases.
	/// </summary>
	Notice = Notification,
	Details = Info,
	Bad = Error
}

public interface IToast
{
	ToastSeverity Severity { get; set; }
	string ToastMessage { get; set; }
	string ToastTitle { get; set; }
	TimeSpan ToastDuration { get; set; }
	object ToastID { get; set; }
	bool Done { get; set; }
	ToastLocation Location { get; set; }
}

public interface IToastOverlayViewModel : IDisposable
{
	bool ToastShownForObject(object toChk);

	void RemoveToast(object toastId, int? optionalParameter = null);
}
