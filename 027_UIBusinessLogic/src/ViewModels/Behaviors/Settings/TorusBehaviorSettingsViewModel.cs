/*
 * Gives the torus construction's settings a single drill-down group with its radial fit settings,
 * built lazily on first access.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Meshing;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.ViewModels.Behaviors.Settings;

[Blur("TorusBehaviorSettingsViewModel")]
public class TorusBehaviorSettingsViewModel : GeometryBehaviorSettingsViewModel<TorusBehavior>
{
    protected TorusBehaviorSettingsViewModel(BlurSerializer s) : base(s)
    {
    }

    public TorusBehaviorSettingsViewModel(IFacade facade, Construction toy, TorusBehavior beh) :
        base(facade, toy, beh)
    {
    }

    /// <summary>
    /// The getter lambda makes the bindable read the behavior's current radial settings on every
    /// access.
    /// </summary>
    [Drillable(Group.Geomfit_Settings)]
    public RadialSettingsBindable RadialSettings => _radialSettings ??= new RadialSettingsBindable(_facade, Toy, () => Behavior.TorusBehaviorSettings.Radial);

    private RadialSettingsBindable _radialSettings;
}
