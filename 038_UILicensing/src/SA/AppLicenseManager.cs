/*
 * Picks a licensing backend when the object is constructed, tries to start it, and then drives
 * every license dialog the application shows. The constructor tries the HullWrapper service first.
 * If that throws, or its InitializeService returns false, it uses NalpeironLicenseWrapper for the
 * session and registers the chosen service and its user license data in the DryIoc container.
 * Later calls use that pair for startup checks, issue dialogs, activation, deactivation and expiry
 * warnings, and some of them branch on the service's runtime type. Expiry warnings store the last
 * threshold shown in ApplicationSettings, so each threshold notifies once. Disposal shuts the
 * service down and removes the failure handler.
 */
using DryIoc;
using HULL.Licensing;
using GARSALIA.Core;
using GARSALIA.Core.Interfaces;
using GARSALIA.Logging;
using System;
using System.Composition;
using System.Globalization;
using System.Reflection;
using System.Threading.Tasks;
using UI.BusinessLogic;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Base;
using UI.Injection;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Interfaces.Managers;
using UI.Interfaces.UI;
using UI.Licensing.ViewModels;
using UI.Localization;
using UI.Settings;
using UI.Settings.Base;

namespace SA;

/// <summary>
/// Exported as a shared ILicensingManager, so consumers of the export share one instance and the
/// backend chosen in its constructor.
/// </summary>
[Export(typeof(ILicensingManager))]
[Shared]
public class AppLicenseManager : GarsaliaLightVmBase, ILicensingManager
{
	/// <summary>
	/// Holds either a HullWrapper or a NalpeironLicenseWrapper, set only in the constructor;
	/// ActivateLicense and DeactivateLicense test its runtime type.
	/// </summary>
	private readonly IGarsaliaLicensing _licenseService;
	/// <summary>
	/// Created together with _licenseService, so its concrete type always matches the chosen
	/// backend.
	/// </summary>
	private readonly IGarsaliaUserLicenseData _userLicenseData;

	private static readonly ILogIt logger = LogItFactory.Instance.GetLogger(nameof(AppLicenseManager));

	[ImportingConstructor]
	public AppLicenseManager()
	{
		// Read before either backend is built, because both user license data types take the build
		// date in their constructors.
		DateTime buildDate = ReadBuildDate();

		// Existing registrations are removed first, so the instances registered at the end of the
		// constructor are the ones that resolve.
		DryCannoli.DryContainer.Unregister<IGarsaliaUserLicenseData>();
		DryCannoli.DryContainer.Unregister<IGarsaliaLicensing>();

		// Stays false if anything in the try block throws or initialization returns false; either
		// way the fallback below runs.
		bool licenseServicesRegistered = false;
		try
		{
			_licenseService = IoC.Current.Container.GetInstance<HullWrapper>();
			_userLicenseData = new HullWrapper.HullUserLicenseData(buildDate);
			logger.Info("HULL: calling InitializeService");
			// On a false return the HULL service is shut down again before the fallback replaces
			// it.
			if (_licenseService.InitializeService(_userLicenseData.CurrentBuildDate, true))
			{
				logger.Info("HULL: InitializeService succeeded");

				licenseServicesRegistered = true;
			}
			else
			{
				logger.Info("HULL: InitializeService FAILED");

				logger.Info("HULL: calling ShutdownService");
				_licenseService.ShutdownService();
				logger.Info("HULL: ShutdownService returned");
			}
		}
		catch (Exception) //Unable to bind the HULL service
		{
		}

		// Overwrites both fields, so any HullWrapper or HULL user data assigned before a throw is
		// replaced by the Nalpeiron pair.
		if (!licenseServicesRegistered)
		{
			logger.Warn("HULL initialization and/or valid entitlement check failed; will commit to Nalpeiron for session.");

			_licenseService = IoC.Current.Container.GetInstance<GARSALIA.Licensing.NalpeironLicenseWrapper>();
			_userLicenseData = new GARSALIA.Licensing.NalpeironUserLicenseData(buildDate);
		}

		// IfAlreadyRegistered.Replace makes this registration win over any other. Both instances
		// are registered weakly referenced, so the container alone does not keep them alive and
		// this class's fields hold them.
		DryCannoli.DryContainer.RegisterInstance<IGarsaliaLicensing>(_licenseService, IfAlreadyRegistered.Replace, Setup.With(asResolutionCall: true, weaklyReferenced: true));
		DryCannoli.DryContainer.RegisterInstance<IGarsaliaUserLicenseData>(_userLicenseData, IfAlreadyRegistered.Replace, Setup.With(asResolutionCall: true, weaklyReferenced: true));

		_userLicenseData.PopulateUserInfo("");

		// The handler is removed again in OnDispose.
		_licenseService.OnPeriodicLicenseCheckFailure += OnPeriodicLicenseCheckFailure;
	}

	/// <summary>
	/// ShutdownLicenseService catches its own exceptions, so the handler is removed even if
	/// shutdown fails.
	/// </summary>
	protected override void OnDispose()
	{
		base.OnDispose();
		ShutdownLicenseService();

		_licenseService.OnPeriodicLicenseCheckFailure -= OnPeriodicLicenseCheckFailure;
	}

	/// <summary>
	/// Runs as an async void event handler. It builds the message with initialCheck false, so an
	/// activation-required failure still gets text. It then updates the user info view model, shows
	/// the failure box and waits for the unsaved-changes dialog.
	/// </summary>
	private async void OnPeriodicLicenseCheckFailure(object? sender, Exception ex)
	{
		string message = GetMessageFromLicenseException(ex, false);

		Injector.GetInstance<NalpeironUserInfoViewModel>().SetInfoOnLicenseActivationFailure(ex, message);

		Injector.GetInstance<IGarsaliaMessageBoxService>().ShowCustom(new GarsaliaMessageBox()
		{
			Title = Strings.License_Deactivation,
			Header = Strings.PeriodicLicenseCheckFailHeader,
			Message = string.Format(PropertyStrings.PeriodicLicenseCheckFailMessage, message),
			IconResource = "ShieldWithLockIcon",

			RightButton = DialogButton.OK,
			CancelButton = DialogButton.OK,
			DefaultButton = DialogButton.OK,
			RightButtonShortcut = 'x',
			Location = GarsaliaMessageBox.StartupLocation.CenterScreen
		});

		//This prompts saving/discarding ahead of deactivation
		await UnsavedChangesHelper.ShowDialog(Injector.GetInstance<IFacade>(), PropertyStrings.SaveFileBeforeDeactivatingWarning);

		// Cleared only after the unsaved-changes dialog completes, so the user can still save
		// while licensed.
		Inspire.IsLicensed = false;
	}

	/// <summary>
	/// Preform basic initialization and check of active license.
	/// If false then Inspire will default to viewer only.
	/// Not actually async!  Nalpeiron provides sync APIs, and we may have to wait on this producer thread while
	/// we can let other events take place to keep the application responsive
	/// </summary>
	public bool InitializeLicenseService()
	{
		logger.Trace("Build Date UTC: " + _userLicenseData.CurrentBuildDate.ToString(CultureInfo.InvariantCulture));

		try
		{
			bool isValidLicense = false;
			logger.Info("calling InitializeService");
			// Returns true only when the service initializes and IsValidLicense accepts the user
			// data. Any exception is logged as a service failure and also yields false, so callers
			// cannot tell it apart from an invalid license.
			if (_licenseService.InitializeService(_userLicenseData.CurrentBuildDate, true))
			{
				logger.Info("InitializeService success");
				if (_licenseService.IsValidLicense(_userLicenseData))
				{
					// A probe-only license still counts as valid; the feature-use signal is sent
					// in addition to that.
					if (_licenseService.ProbeOnlyLicense)
						Injector.GetInstance<ILicenseAndAnalyticsWrapper>()?.SignalFeatureUse("ScanningBlocked"); // send this once per launch per this situation

					isValidLicense = true;
				}
			}
			else
			{
				logger.Info("InitializeService FAILURE");
			}

			return isValidLicense;
		}
		catch (Exception ex)
		{
			logger.Error("Exception thrown initializing license service; this is a service failure (not just invalid license)", ex);
		}

		return false;
	}

	public async Task<bool> ShowLicenseIssueDialog(Exception ex = null)
	{
		try
		{
			// Branches on the exception type in this order: remote session, then any other
			// GarsaliaLicenseException, then anything else, including a null argument.
			if (ex is GARSALIA.Licensing.GarsaliaLicenseRemoteSessionException)
			{
				logger.Error("Unable to init - remote execution attempt", ex);

				await Dispatcher.BeginInvoke(() => Injector.GetInstance<IGarsaliaMessageBoxService>().ShowError(Strings.License_Error, PropertyStrings.Error_checking_license_, PropertyStrings.Remote_Session_license_block_, GarsaliaMessageBox.StartupLocation.CenterOwner));
				return false;
			}
			else if (ex is GARSALIA.Licensing.GarsaliaLicenseException)
			{
				NalpeironUserInfoViewModel userInfo = Injector.GetInstance<NalpeironUserInfoViewModel>();
				// initialCheck true makes an activation-required exception produce a null message;
				// other types produce their usual text.
				userInfo.SetInfoOnLicenseActivationFailure(ex, GetMessageFromLicenseException(ex, true));

				await Dispatcher.BeginInvoke(async () =>
				{
					NalpeironActivationShellViewModel licenseActivation = Injector.GetInstance<NalpeironActivationShellViewModel>();
					await licenseActivation.Show();
				});

				// The result is userInfo.Activated as read after the dispatched activation call.
				// Every other branch returns false.
				return userInfo.Activated;
			}
			else
			{
				//Unknown fault
				if (ex != null)
					logger.Error("Unable to init - problem checking license", ex);

				// Reached for a null or non-license exception. It shows the viewer-only text
				// together with the service's LastErrorDetail and LastErrorCode, and logs only
				// when an exception was passed.
				await Dispatcher.BeginInvoke(() => Injector.GetInstance<IGarsaliaMessageBoxService>().ShowError(Strings.License_Error, PropertyStrings.Error_checking_license_, XamlStrings.UnlicensedSoftwareViewerOnlyMode + Environment.NewLine + $"{_licenseService.LastErrorDetail} : {_licenseService.LastErrorCode}", GarsaliaMessageBox.StartupLocation.CenterOwner));
			}

			return false;
		}
		catch (Exception ex2)
		{
			logger.Error("Exception thrown showing license issue dialog", ex2);

			return false;
		}
	}

	private void ShutdownLicenseService()
	{
		try
		{
			_licenseService.ShutdownService();
		}
		catch (Exception ex)
		{
			logger.Error("Exception thrown shutting down license service; occured during shutdown, logged for diagnostics.", ex);
		}
	}

	public async Task<bool> ActivateLicense()
	{
		// Activation goes through NalpeironActivationShellViewModel, so it is refused outright for
		// the HULL backend.
		if (_licenseService is HullWrapper)
			throw new InvalidOperationException("Attempted to ActivateLicense with HULL service!");

		NalpeironActivationShellViewModel vm = Injector.GetInstance<NalpeironActivationShellViewModel>();
		vm.IsAppRunning = true;

		await vm.Show();

		// A failed or cancelled activation leaves Inspire.IsLicensed as it was.
		if (vm.Successful)
			Inspire.IsLicensed = true;

		return vm.Successful;
	}

	/// <returns>True if the license has been deactivated</returns>
	public async Task<bool> DeactivateLicense(IFacade facade)
	{
		// A null facade skips the save prompt. Because that prompt comes first, the HULL check
		// below can throw after the user has already answered it.
		if (facade != null && !await UnsavedChangesHelper.ShowDialog(facade, PropertyStrings.SaveFileBeforeDeactivatingWarning))
			return false; // user canceled

		if (_licenseService is HullWrapper)
			throw new InvalidOperationException("Attempted to DeactivateLicense with HULL service!");

		var preferredOwner = Injector.GetInstance<IApplicationHelper>().FirstWindowOfType<IAboutView>();
		DialogButton deactivationResult = Injector.GetInstance<IGarsaliaMessageBoxService>().ShowCustom(new GarsaliaMessageBox()
		{
			PreferredOwner = (IGarsaliaWindow)preferredOwner,

			Title = PropertyStrings.Deactivation_Warning,
			Header = PropertyStrings.Are_you_sure_you_want_to_deactivate_your_license_,
			IconResource = "ExclamationIconForDialog",

			LeftButton = DialogButton.Yes,
			LeftButtonShortcut = 'D',
			RightButton = DialogButton.No,
			RightButtonShortcut = 'C',
			CancelButton = DialogButton.No
		});

		// Deactivation proceeds only for the Nalpeiron backend and only when the user chose Yes;
		// every other answer falls through to return false.
		if (_licenseService is GARSALIA.Licensing.NalpeironLicenseWrapper NalpeironLicenseWrapper
		&& deactivationResult == DialogButton.Yes)
		{
			try
			{
				// A true return is a completed online return. A false return falls through to
				// return false without trying the offline path; only an exception reaches the
				// catch below.
				if (NalpeironLicenseWrapper.GarsaliaReturnLicense(_userLicenseData.SerialNumber!))
				{
					Injector.GetInstance<IGarsaliaMessageBoxService>().ShowCustom(new GarsaliaMessageBox()
					{
						PreferredOwner = (IGarsaliaWindow)preferredOwner,

						Title = Strings.License_Deactivation,
						Header = Strings.Deactivation_Successful,
						Message = PropertyStrings.Your_Inspire_license_is_now_deactivated_,
						IconResource = "ShieldWithLockIcon",

						RightButton = DialogButton.OK,
						CancelButton = DialogButton.OK,
						DefaultButton = DialogButton.OK,
						RightButtonShortcut = 'x'
					});

					Inspire.IsLicensed = false;

					return true;
				}
			}
			catch
			{
				// Offline fallback: a deactivation certificate is generated for the user to submit
				// by hand.
				string certificate;
				try
				{
					//Certificate generation will fail if the serial number isn't valid
					certificate = NalpeironLicenseWrapper.GenerateOfflineLicenseDeActivationCertificate(_userLicenseData.SerialNumber!);
				}
				catch (Exception ex)
				{
					// The service refused both the return and the offline certificate: the licence
					// stays as it is and the user is told why.
					logger.Error("Unable to deactivate license", ex);
					Injector.GetInstance<IGarsaliaMessageBoxService>().ShowError(Strings.License_Deactivation, Strings.License_Error, GetMessageFromLicenseException(ex));
					return false;
				}
				// The license counts as deactivated as soon as a certificate exists, before the
				// clipboard copy and the manual dialog.
				Inspire.IsLicensed = false;

				// Copy certificate to clipboard with URL
				IoC.GetInstance<IClipboardService>().SetTextAsUnicode(GARSALIA.Licensing.NalpeironLicenseWrapper.DeactivationURL + Environment.NewLine + certificate);

				//Launch dialog for manual activation process
				await new NalpeironManualDeactivationViewModel(certificate).Show();

				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// The checks run in order, and the final GarsaliaLicenseException branch catches any license
	/// exception the earlier type tests did not match. For example, a
	/// GarsaliaLicenseActivationsExceededException maps to the activations-exceeded text, while a
	/// non-license exception gets the general text followed by ex.ToString().
	/// </summary>
	public static string GetMessageFromLicenseException(Exception ex, bool initialCheck = false)
	{
		string message;
		if (ex is GARSALIA.Licensing.GarsaliaLicenseActivationRequiredException)
			message = initialCheck ? default! : PropertyStrings.No_license_available___License_data_required_from_user_;
		else if (ex is GARSALIA.Licensing.GarsaliaLicenseMaintenanceException)
			message = PropertyStrings.Perpetual_license_period_has_expired_;
		else if (ex is GARSALIA.Licensing.GarsaliaLicenseSubscriptionException)
			message = Strings.License_subscription_period_has_expired_;
		else if (ex is GARSALIA.Licensing.GarsaliaLicenseLeaseException)
			message = PropertyStrings.Offline_for_an_extended_period_of_time___Please_go_online_so_that_we_can_renew_the_lease_for_the_specified_license_;
		else if (ex is GARSALIA.Licensing.GarsaliaLicenseActivationsExceededException)
			message = PropertyStrings.Attempted_new_activation_that_exceeds_allowed_limit_for_license_specified_;
		else if (ex is GARSALIA.Licensing.GarsaliaLicenseInactiveException)
			message = PropertyStrings.License_has_been_deactivated_;
		else if (ex is GARSALIA.Licensing.GarsaliaLicenseRemoteSessionException)
			message = PropertyStrings.Remote_Session_license_block_;
		else if (ex is GARSALIA.Licensing.GarsaliaLicenseException internalError)
		{
			// This one error code gets the process-lock message. Otherwise an invalid license code
			// is shown with LicenseCode, a valid error code with ErrorCode, and anything else
			// falls back to the general text with LicenseCode.
			if (internalError.ErrorCode == -4018)
				message = $"{PropertyStrings.cant_activate_process_lock_message} {internalError.ErrorCode}";
			else
				if (!internalError.IsValidLicenseCode())
				message = $"{PropertyStrings.License_Invalid__}{internalError.LicenseCode}";
			else if (internalError.IsValidErrorCode())
				message = $"{PropertyStrings.License_Error__}{internalError.ErrorCode}";
			else
				message = $"{PropertyStrings.General_license_error___Please_contact_customer_support_} {internalError.LicenseCode}";
		}
		else
			message = $"{PropertyStrings.General_license_error___Please_contact_customer_support_} {ex}";

		return message;
	}

	public void WarnOfUpcomingExpirations()
	{
		var licenseStatus = CheckLicenseStatus();

		if (licenseStatus.Notify)
		{
			IGarsaliaMessageBoxService errorHandler = Injector.GetInstance<IGarsaliaMessageBoxService>();

			GarsaliaMessageBox data;
			// Zero days gets the less-than-a-day text, a negative count gets the expired-on date,
			// and a positive count gets the days text. For example, 7 formats as "7", "s" and the
			// date, while 1 drops the "s".
			if (licenseStatus.DaysLeftBeforeExpiration == 0)
			{
				data = new GarsaliaMessageBox()
				{
					Title = PropertyStrings.License_Expiration_Warning,
					Header = PropertyStrings.Your_software_license_will_expire_soon_,
					Message = PropertyStrings.Your_software_license_will_expire_in_less_than_a_day___Please_contact_your_support_representative_to_extend_your_maintenance_and_continue_receiving_updates_,
					IconResource = "ShieldWithLockIcon",

					DefaultButton = DialogButton.OK,
					RightButton = DialogButton.OK,
					RightButtonShortcut = 'o'
				};
			}
			else if (licenseStatus.DaysLeftBeforeExpiration < 0)
			{
				data = new GarsaliaMessageBox()
				{
					Title = PropertyStrings.License_Expiration_Warning,
					Header = PropertyStrings.Your_software_license_has_expired_,
					Message = string.Format(PropertyStrings.Your_software_license_expired_on__0____Please_contact_your_support_representative_to_extend_your_maintenance_and_continue_receiving_updates_, licenseStatus.LicenseExpirationDate.ToString("d")),
					IconResource = "ShieldWithLockIcon",

					DefaultButton = DialogButton.OK,
					RightButton = DialogButton.OK,
					RightButtonShortcut = 'o'
				};
			}
			else
			{
				data = new GarsaliaMessageBox()
				{
					Title = PropertyStrings.License_Expiration_Warning,
					Header = PropertyStrings.Your_software_license_will_expire_soon_,
					Message = string.Format(PropertyStrings.Your_software_license_will_expire_in__0__day_1____2____Please_contact_your_support_representative_to_extend_your_maintenance_and_continue_receiving_updates_, licenseStatus.DaysLeftBeforeExpiration, licenseStatus.DaysLeftBeforeExpiration > 1 ? "s" : "", licenseStatus.LicenseExpirationDate.ToString("d")),
					IconResource = "ShieldWithLockIcon",

					DefaultButton = DialogButton.OK,
					RightButton = DialogButton.OK,
					RightButtonShortcut = 'o'
				};
			}

			// The location is set here, after the branch, so all three boxes open centred on their
			// owner.
			data.Location = GarsaliaMessageBox.StartupLocation.CenterOwner;
			errorHandler.ShowCustom(data);
		}
	}

	public bool IsProbeOnlyLicense => _licenseService.ProbeOnlyLicense;
	public bool IsAnalysisOnlyLicense => _licenseService.AnalysisOnlyLicense;

	/// <summary>
	/// Read straight from the service, without the threshold bookkeeping that CheckLicenseStatus
	/// does.
	/// </summary>
	public DateTime ExpirationDate => _licenseService.CurrentLicenseStatus.LicenseExpirationDate;

	/// <summary>
	/// Lifetime licenses never notify. For other types, at 20 days left with the stored threshold
	/// at int.MaxValue, the loop matches the 15–30 bucket, notifies and stores 30. At 18 days, 30
	/// &gt; 30 fails, so nothing is shown. At 12 days, the 7–15 bucket matches, 30 &gt; 15 holds,
	/// so it notifies and stores 15.
	/// </summary>
	private IGarsaliaLicensing.LicenseStatus CheckLicenseStatus()
	{
		IGarsaliaLicensing.LicenseStatus licenseStatus = _licenseService.CurrentLicenseStatus;

		if (licenseStatus.LicenseType != IGarsaliaLicensing.LicenseType.Lifetime)
		{
			//Initial notification point is 60 days out
			int[] thresholds = { 0, 7, 15, 30, 60 };

			if (licenseStatus.DaysLeftBeforeExpiration <= thresholds[thresholds.Length - 1])
			{
				// Zero days goes here, not to the loop, because the loop's first bucket needs more
				// than 0. Expired licenses of types other than Evaluation and Temporary notify on
				// every call.
				if (licenseStatus.DaysLeftBeforeExpiration <= 0)
				{
					switch (licenseStatus.LicenseType)
					{
						case IGarsaliaLicensing.LicenseType.Evaluation:
						case IGarsaliaLicensing.LicenseType.Temporary:
							// If days is -1 and the stored value is 7, it notifies and stores -31.
							// The next warning then needs fewer than -31 days, roughly one warning
							// every 30 days after expiry.
							if (licenseStatus.DaysLeftBeforeExpiration < ApplicationSettings.Instance.LicenseWarningThreshold)
							{
								licenseStatus.Notify = true;
								ApplicationSettings.Instance.LicenseWarningThreshold = licenseStatus.DaysLeftBeforeExpiration - 30;
								ApplicationSettings.Save();
							}
							break;
						default:
							//Sub, Maint etc. just get notification if they've expired
							licenseStatus.Notify = true;
							break;
					}
				}
				else
				{
					//A threshold match only, not a >= mapping
					for (int i = 1; i < thresholds.Length; i++)
					{
						if (licenseStatus.DaysLeftBeforeExpiration > thresholds[i - 1] && licenseStatus.DaysLeftBeforeExpiration <= thresholds[i]
						&& ApplicationSettings.Instance.LicenseWarningThreshold > thresholds[i])
						{
							licenseStatus.Notify = true;
							ApplicationSettings.Instance.LicenseWarningThreshold = thresholds[i];
							ApplicationSettings.Save();
							break;
						}
					}
				}
			}
			else if (ApplicationSettings.Instance.LicenseWarningThreshold != int.MaxValue)
			{
				//Reset out of threshold range (such as after renewal)
				ApplicationSettings.Instance.LicenseWarningThreshold = int.MaxValue;
				ApplicationSettings.Save();
			}
		}

		return licenseStatus;
	}

	private DateTime ReadBuildDate()
	{
		// Throws if the entry assembly has no CustomMetaAttribute, because index 0 of an empty
		// array is read.
		Assembly assembly = Assembly.GetEntryAssembly()!;

		string version = assembly.GetName().Version!.ToString();
		CustomMetaAttribute attribute = (CustomMetaAttribute)assembly.GetCustomAttributes(typeof(CustomMetaAttribute), false)[0];

		// The attribute's Base64 text is decoded to bytes and passed to GarsaliaCipher.DecryptDate
		// together with the entry assembly's version string.
		return GarsaliaCipher.DecryptDate(Convert.FromBase64String(attribute.metaData), version);
	}
}
