/*
 * View model for a custom feature that carries toleranced criteria. Its active criteria come from
 * serialization or defaults; CustomMagnitudes and CustomVectors start active. It builds a
 * TolerancedCriteriaSetProvider on demand over those criteria and a frame of reference, exposes it
 * to the UI, and disposes it with the view model.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.ViewModels.Criteria;
using UI.Interfaces;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using System;
using System.Collections.Generic;
using UI.BusinessLogic.DisplayProperties;
using DefaultTemplates = UI.BusinessLogic.Mapping.PreferedTemplates;

namespace UI.BusinessLogic.ViewModels.Toys;

using Criteria = GARSALIA.Data.Metrology.Criteria;

[Blur("CustomFeatureToyViewModel", 1)]
public class CustomFeatureToyViewModel : ToyViewModel<CustomFeature>, ICriteria
{
    private ActiveCriteria _activeCriteria;
    private ITolerancedCriteriaSetProvider _criteriaSetProvider;

    #region serialization
    protected CustomFeatureToyViewModel(BlurSerializer s) : base(s)
    {
        // Schema 0 saved ActiveCriteriaSettings, converted here, while later schemas store
        // ActiveCriteria directly. A null result is replaced later by the ActiveCriteria getter.
        if (s.GetSavedSchema<CustomFeatureToyViewModel>(this) < 1)
        {
            var acs = (ActiveCriteriaSettings)s.ReadObject();
            _activeCriteria = acs?.ToActiveCriteria();
        }
        else
            _activeCriteria = (ActiveCriteria)s.ReadObject();

        // Sets or adds the default starting states for the custom criteria on the loaded criteria.
        _activeCriteria?.SetOrAddActiveStartingStates(CustomCriteriaActiveByDefault);
    }
    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.Write(_activeCriteria);
    }
    #endregion

    public CustomFeatureToyViewModel(CustomFeature toy, IFacade facade) : base(toy, facade)
    {
        CommonInit();
    }

    public override void OnFacadeAssigned()
    {
        base.OnFacadeAssigned();
        CommonInit();
    }

    private void CommonInit()
    {
        // Tells bindings to re-read the provider after construction or facade assignment.
        RaisePropertyChanged(nameof(CriteriaSetProvider));
    }

    public override string IconResource => "CustomFeatureIcon";

    #region ICriteria

    [Refreshable]
    public ITolerancedCriteriaSetProvider CriteriaSetProvider => _criteriaSetProvider ?? (_criteriaSetProvider = new TolerancedCriteriaSetProvider(this, GetFrameOfReference, ActiveCriteria));


    private static readonly Dictionary<Criteria, bool> CustomCriteriaActiveByDefault = new Dictionary<Criteria, bool>
    {
            { Criteria.CustomMagnitudes, true },
            { Criteria.CustomVectors, true }
    };
    private NTransform GetFrameOfReference()
    {
        // Uses the toy's reporting frame when it has one; otherwise it uses the building's working
        // frame. The provider calls this each time it needs the frame.
        return Toy.ReportingFrame?.Transform ?? Facade.Building.Converter.WorkingFrame;
    }
    public  ActiveCriteria ActiveCriteria => _activeCriteria ?? (_activeCriteria = new ActiveCriteria(CustomCriteriaActiveByDefault));

    #region Displays to satisfy ICriteria interface
    [Property(PreferedTemplate = DefaultTemplates.ButtonNoLabelIgnoreLock, Intersectable = true, Order = 20)]
    public MultiCriteriaButtonValue ShowCriteriaSet => GetShowCriteriaSetButtonValue();
    #endregion

    #endregion

    /// <summary>
    /// The provider is disposed here; accessing the property creates one if none existed yet.
    /// </summary>
    protected override void OnDispose()
    {
        CriteriaSetProvider.Dispose();
        base.OnDispose();
    }

    /// <summary>
    /// Exposes the same toy to the interface typed for toleranced criteria sets.
    /// </summary>
    IToyWithTolerancedCriteriaSet IToyViewModel<IToyWithTolerancedCriteriaSet>.Toy => Toy;
}
