namespace UI.Licensing
{
	// primarily for control visibility
	public enum Step
	{
		/// <summary>
		/// The order follows the wizard flow; code may compare or step through these values by
		/// position.
		/// </summary>
		UserInfo,
		ManualActivation,
		Successful,

		About,

		//Deactivation going backwards from About
		DeactivateLicensePrompt,
		DeactivateLicense,
		DeactivationSuccessful,
	};
}
