namespace GARSALIA.Core
{
    /// <summary>
    /// <see cref="BlurSerializer.UserInfo"/> marking the writing or reading of a layout template rather than a project.
    /// </summary>
    public class GarsaliaLayoutTemplateUserInfo
    {
    }
}
