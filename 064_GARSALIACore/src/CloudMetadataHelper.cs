namespace GARSALIA.Core
{
    /// <summary>
    /// Combining the metadata of several clouds.
    /// </summary>
    public static class CloudMetadataHelper
    {
        /// <summary>The flags every cloud carries; None for an empty list.</summary>
        public static CloudMetadata GetCommonMetadata(this List<CloudMetadata> metadata) =>
            metadata == null || metadata.Count == 0 ? CloudMetadata.None : metadata.Aggregate((a, b) => a & b);
    }
}
