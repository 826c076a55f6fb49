/*
 * View model for a play toy. It can be made active asynchronously, gives commands for playing and
 * for leaving, and has a display name. It reports whether it is active, skipped, auto-advancing
 * and valid, and whether the playhead can move.
 */
namespace UI.Interfaces.Data;

using Commands.Base;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using System;
using System.ComponentModel;
using UI;

public interface IPlayToyViewModel : IToyViewModel,
                                     INotifyPropertyChanged,
                                     IHaveToyVmEventManager,
                                     IExposeToy,
                                     IExposeToy<Toy>,
                                     IRefreshable,
                                     IBlurSerializable
{
    IAsyncCommand SetActive { get; }

    /// <summary>
    ///     Not a property because actual int may change over time. (Very unlikely, but could)
    /// </summary>
    ICommandBase MasterPlay();

    Func<ICommandBase> OnLeaving { get; }
    bool IsActive { get; }
    ITextValue DisplayName { get; }
    bool Skip { get; set; }
    bool AutomaticallyAdvance { get; }
    bool ValidPlay { get; }
    bool CanMovePlayhead();
}
