/*
 * Plays by starting a remeasure-out-of-tolerance command with this view model and the toy's retry
 * count. The retry count is edited through a lazily built up/down iterator. That iterator's value
 * is bound to the toy and limited to 1 to 100.
 */
using System.Collections.Generic;
using GARSALIA.Core;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Commands.PlayToys;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Behaviors.Settings;
using UI.Interfaces.Attributes;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;
using UI.Settings;

namespace UI.BusinessLogic.ViewModels.Toys.PlayToys;

[Blur(nameof(PlayRemeasureOutOfToleranceViewModel), 0)]
public class PlayRemeasureOutOfToleranceViewModel
    : PlayToyViewModel<GARSALIA.Data.Metrology.Play_Toys.PlayRemeasureOutOfTolerance>
{
    List<GARSALIA.Data.Metrology.PlayMeasurementTarget> ManuallySkippedPlayToys = new();

    public PlayRemeasureOutOfToleranceViewModel(
        IFacade facade,
        GARSALIA.Data.Metrology.Play_Toys.PlayRemeasureOutOfTolerance toy)
        : base(toy, facade)
    {
    }

    protected PlayRemeasureOutOfToleranceViewModel(BlurSerializer s)
        : base(s)
    {
    }

    protected override ICommandBase? GetPlay()
    {
        // MaxRetries is read when the toy is played, so later edits take effect on the next play.
        return new RemeasureOutOfToleranceCommand(Facade, this, Toy.MaxRetries);
    }

    private IntIterator? _maxRetriesIterator;

    [Refreshable]
    [Property(Group.None, true, 1000, PreferedTemplate = PreferedTemplates.UpDownLabelLeft,
        Order = 15)]
    public IIterativeValue MaxRetriesDisplay
    {
        get
        {
            if (_maxRetriesIterator == null)
            {
                // Edits made through the value go through CreateModifyMaxRetriesCommand as a
                // command, limited to 1 to 100.
                var v = new IntValue(() => Facade, () => CommandStrings.Max_Retries, DisplayPropertyTooltip.None, false)
                {
                    MinValue = 1,
                    MaxValue = 100,
                    DataSource = () => Toy.MaxRetries,
                    CommandWhenChanged = CreateModifyMaxRetriesCommand
                };

                // The iterator's setter writes Toy.MaxRetries directly instead of going through
                // the command.
                _maxRetriesIterator = new IntIterator(() => Facade, v, x => Toy.MaxRetries = x);
            }

            return _maxRetriesIterator;
        }
    }

    #region Methods

    public SetPropertyOrFieldCommand CreateModifyMaxRetriesCommand(int maxRetries)
    {
        // The property is set by its name on the toy, with nameof keeping that name in step with
        // the property.
        return new SetPropertyOrFieldCommand(Facade, Toy, nameof(GARSALIA.Data.Metrology.Play_Toys.PlayRemeasureOutOfTolerance.MaxRetries),
            maxRetries, Toy);
    }

    #endregion
}
