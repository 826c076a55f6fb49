namespace UI.Licensing;

/// <summary>
/// The activation wizard page that asks for the user's details.
/// </summary>
public interface INalpeironUserInfoView : IViewWithTitle
{
}
