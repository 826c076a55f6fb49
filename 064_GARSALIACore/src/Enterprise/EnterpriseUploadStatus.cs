namespace GARSALIA.Enterprise
{
    /// <summary>Outcome of an enterprise upload.</summary>
    public enum EnterpriseUploadStatus
    {
        Unknown,
        Completed,
        AuthenticationFailed,
        BadData,
        ServerError,
        Canceled
    }
}
