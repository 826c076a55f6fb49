namespace UI.Interfaces;

/// <summary>
/// This is a simple wrapper over the GARSALIA.Licensing code to help keep the UI free of references.
/// </summary>
public interface ILicenseAndAnalyticsWrapper
{
	bool DemoLicense { get; }

	string GetAlignmentAnalyticsKey(string name);
	string GetFeatureAnalyticsKey(string name);
	string GetInstrumentAnalyticsKey(string name);
	void SignalException(string code, string description);
	/// <summary>
	/// Only feature use returns a Task; awaiting it is how callers observe a failure.
	/// </summary>
	Task SignalFeatureUse(string featName);
	void SignalFeatureEnd(string featName);
}
