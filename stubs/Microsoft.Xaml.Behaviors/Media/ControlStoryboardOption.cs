// Stand-in for Microsoft.Xaml.Behaviors.Media.ControlStoryboardOption (the parts import this namespace, nothing from it).
namespace Microsoft.Xaml.Behaviors.Media
{
    public enum ControlStoryboardOption
    {
        Play,
        Stop,
        TogglePlayPause,
        Pause,
        Resume,
        SkipToFill
    }
}
