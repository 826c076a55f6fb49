namespace UI.Licensing;

/// <summary>
/// The activation wizard page shown after a successful activation.
/// </summary>
public interface INalpeironActivationSuccessfulView : IViewWithTitle
{
}
