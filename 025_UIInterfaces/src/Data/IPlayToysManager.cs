/*
 * Drives playback. It tracks the active play list, the active play toy and the toy currently
 * playing, and offers commands and methods to play from the beginning, play next, play previous or
 * stop. It can also find the next play toy for a data toy, the next unskipped play toy, or the
 * first play target for a measurement target.
 */
namespace UI.Interfaces.Data;

using GARSALIA.Data.Metrology;
using Prism.Commands;
using System;
using UI;

public interface IPlayToysManager : IRefreshable, IDisposable
{
    ICubbyViewModel PlayListCubbyViewModel { get; }
    PlayToy ActivePlayToy { get; }
    PlayList ActivePlayList { get; }

    IPlayActionMenuItem MenuItemBase { get; }

    DelegateCommand PlayFromBeginningTarget { get; }
    DelegateCommand PreviousPlayTarget { get; }
    DelegateCommand NextPlayTarget { get; }

    void PlayNext();
    void PlayPrevious();

    bool PlaybackInProgress { get; set; }

    void UpdateCanPlayNextPrevious();

    void SetActivePlayToy(PlayToy playToy);

    PlayToy CurrentlyPlayingToy { get; set; }

    bool IgnoreSetActivePlaytoy { get; set; }

    string TitleForActionPane { get; }

    PlayToy GetNextPlayToyForData(MetrologyBuildingToy dataToy);

    PlayToy GetNextUnskippedPlayToy(bool advancedManually = false);
    PlayMeasurementTarget GetFirstPlayMeasurementTargetForTarget(IMeasurementTarget target);

    void StopPlayback();
}
