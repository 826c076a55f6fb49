namespace GARSALIA.Core.Interfaces
{
    /// <summary>
    /// A licence service (HULL or Nalpeiron): initialises, validates the licence and reports entitlements.
    /// </summary>
    public interface IGarsaliaLicensing
    {
        /// <summary>Kinds of licence, as the services report them.</summary>
        enum LicenseType
        {
            Lifetime,
            Standard,
            Evaluation,
            Temporary,
            DEVELOP,
            TRIAL,
            MAINTENENCE,
            SUBSCRIPTION
        }

        /// <summary>
        /// Type and end of the current licence. The default (no licence known) is a Lifetime type with no
        /// date, so it never raises an expiry warning. Notify is set by the caller that decides to warn.
        /// </summary>
        struct LicenseStatus
        {
            public LicenseStatus(LicenseType licenseType, DateTime licenseExpirationDate, int daysLeftBeforeExpiration)
            {
                LicenseType = licenseType;
                LicenseExpirationDate = licenseExpirationDate;
                DaysLeftBeforeExpiration = daysLeftBeforeExpiration;
                Notify = false;
            }

            public LicenseType LicenseType { get; }

            public DateTime LicenseExpirationDate { get; }

            public int DaysLeftBeforeExpiration { get; }

            public bool Notify { get; set; }
        }

        int LastErrorCode { get; }

        string LastErrorDetail { get; }

        bool DemoLicense { get; }

        bool ProbeOnlyLicense { get; }

        bool AnalysisOnlyLicense { get; }

        LicenseStatus CurrentLicenseStatus { get; }

        /// <summary>Raised when a periodic check finds the licence no longer valid.</summary>
        event EventHandler<Exception> OnPeriodicLicenseCheckFailure;

        bool InitializeService(DateTime buildDateTime, bool silentStartup = true);

        void ShutdownService();

        bool IsValidLicense(IGarsaliaUserLicenseData licenseData);
    }
}
