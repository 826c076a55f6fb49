/*
 * Exposes one Alignment's best-fit inputs to a property panel as three lazily built, ordered
 * entries: the nominal (reference) inputs, the actual inputs, and a button that renames actuals to
 * match nominals. Both input entries are PromptInputsWrapper instances whose source data is the
 * single Alignment. Each maps that Alignment to its nominal or actual input bucket and, when
 * clicked, prompts with a SelectBestFitInputsStep for that bucket. Their buttons and the rename
 * button are disabled while the Alignment is Locked.
 */
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;
using GARSALIA.Core;

namespace UI.BusinessLogic.Bindables;

public class BestFitInputsBindable : RefreshableVmBase
{
    /// <summary>
    /// Set once in the constructor and read by every lambda below, so all three entries act on this
    /// same Alignment.
    /// </summary>
    public Alignment Alignment { get;  }
    private readonly IFacade _facade;


    public BestFitInputsBindable(IFacade facade, Alignment pointsToPointsAlignment)
    {
        _facade = facade;
        Alignment = pointsToPointsAlignment;
    }

    private PromptInputsWrapper _actualInputs;
    private PromptInputsWrapper _referenceInputs;
    private ButtonValue _syncActualNamesWithNominals;

    [Property(Order = 0, PreferedTemplate = "WrappedPhysicalToyInputsDataTemplate")]
    public PromptInputsWrapper ReferenceInputs
    {
        get
        {
            // Built on first read and cached in _referenceInputs, so later reads return the same
            // wrapper. The last lambda enables the wrapper's buttons only when no alignment in the
            // source data is locked.
            return _referenceInputs ?? (_referenceInputs = new PromptInputsWrapper(_facade,
                () => Alignment.Yield<Toy>(),
                (sourceData) => sourceData.Cast<Alignment>().Select(a => a.GetNominalInputBucket()),
                (sourceData) => new List<IPromptStep>()
                {
                    new SelectBestFitInputsStep(_facade, () => sourceData.Cast<Alignment>().ToList(), nominalBucket: true)
                },
                () => PropertyStrings.NominalsFixedLabel,
                () => PromptingStrings.BestFitReferencesPrompt,
                sourceData => sourceData.Cast<Alignment>().All(a => !a.Locked)));
        }
    }

    [Property(Order = 10, PreferedTemplate = "WrappedPhysicalToyInputsDataTemplate")]
    public PromptInputsWrapper ActualInputs
    {
        get
        {
            // Mirrors ReferenceInputs but passes nominalBucket: false, so the same select step
            // fills the actual input bucket instead of the nominal one.
            return _actualInputs ?? (_actualInputs = new PromptInputsWrapper(_facade,
                () => Alignment.Yield<Toy>(),
                (sourceData) => sourceData.Cast<Alignment>().Select(a => a.GetActualInputBucket()),
                (sourceData) => new List<IPromptStep>()
                {
                    new SelectBestFitInputsStep(_facade, () => sourceData.Cast<Alignment>().ToList(), nominalBucket: false),
                },
                () => PropertyStrings.ActualsMovingLabel,
                () => PromptingStrings.BestFitActualsPrompt,
                sourceData => sourceData.Cast<Alignment>().All(a => !a.Locked)));
        }
    }
    [Property(Order = 20, PreferedTemplate = "ButtonNoLabel")]
    public ButtonValue SyncActualNamesWithNominals
    {
        get
        {
            return 
                _syncActualNamesWithNominals ?? (_syncActualNamesWithNominals 
                                                 = new ButtonValue(() => Strings.MatchNominalNames, () => Strings.MatchNominalNames,
                                                         DisplayPropertyTooltip.None, HorizontalAlignment.Center)
                                                 {
                                                     OnUserClicked = () => new RenameActualsForAlignmentCommand(_facade, Alignment),
                                                     EnabledCheck = () =>
                                                     {
                                                         // While the Alignment is locked the button stays
                                                         // disabled, which matches the Locked check used by
                                                         // both input wrappers.
                                                         if (Alignment.Locked)
                                                             return false;

                                                         // Enabled only after a fit has produced results. If
                                                         // LastFitResults is null, the lifted comparison null
                                                         // > 0 is false; an empty collection gives 0 > 0,
                                                         // also false.
                                                         return Alignment.LastFitResults?.Count > 0;
                                                     }
                                                 });
        }
    }
}
