namespace GARSALIA.Enterprise.Models
{
    /// <summary>A file on disk sent with an upload.</summary>
    public class EnterpriseFile
    {
        public string DisplayName { get; set; }
        public Guid FileId { get; set; }
        public FileType FileType { get; set; }
        public string Filename { get; set; }
    }
}
