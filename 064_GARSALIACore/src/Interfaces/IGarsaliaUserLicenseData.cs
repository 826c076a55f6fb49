namespace GARSALIA.Core.Interfaces
{
    /// <summary>
    /// Who the licence belongs to, as the licence service that made it reads it.
    /// </summary>
    public interface IGarsaliaUserLicenseData
    {
        string LicensedTo { get; }

        string SerialNumber { get; }

        DateTime CurrentBuildDate { get; }

        /// <summary>Loads the licence holder's details (HULL reads them from the held feature).</summary>
        void PopulateUserInfo(string heldFeatureId);
    }
}
