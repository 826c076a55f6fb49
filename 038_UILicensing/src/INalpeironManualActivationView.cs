namespace UI.Licensing;

/// <summary>
/// The activation wizard page for offline (manual) activation.
/// </summary>
public interface INalpeironManualActivationView : IViewWithTitle
{
}
