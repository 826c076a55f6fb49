/*
 * Shows a point-group toy in the property panel, with a color choice, a live count of its points
 * and a prompt-driven inputs list through which points are added. The lazily built display
 * properties read the toy and the facade each time they are evaluated. The default-color flag is
 * the only state this class adds, and it is written after the base state during serialization.
 * GraphicItemsIAffect walks the direct child toys' view models and shares one RecursionSafety
 * across the whole walk, so cycles in the toy graph end instead of recursing forever.
 */
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Prompting;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Toys;

[Blur]
public class PointGroupToyViewModel : MeasurementTargetViewModel<PointGroupToy>, IColorableToyViewModel
{
    #region Variable declarations, constructors
    private bool _usingDefaultColor = true;

    public PointGroupToyViewModel(PointGroupToy toy, IFacade facade)
        : base(toy, facade) { }
    /// <summary>
    /// The base state is read first and the flag after it, matching the order in which Serialize
    /// writes them; reordering either side would misread saved data.
    /// </summary>
    protected PointGroupToyViewModel(BlurSerializer s)
        : base(s)
    {
        _usingDefaultColor = s.ReadBool();
    }

    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.Write(_usingDefaultColor);
    }
    #endregion

    #region Display Properties
    private ContainerDetail _inputsGroup;
    /// <summary>
    /// The container's content is locked whenever the toy is locked, and this is checked each time
    /// rather than fixed at construction.
    /// </summary>
    [Container(Group.Points, Group.None, 1000, Order = 50)]
    public ContainerDetail InputsGroup => _inputsGroup ??= new ContainerDetail
    {
        IsExpanded = true,
        IsContentLocked = () => Toy.Locked
    };

    public override string IconResource => "PointGroupIcon";

    public bool UsingSpecialColor
    {
        get => _usingDefaultColor;
        set => _usingDefaultColor = value;
    }

    private ColorBindable _colorBindable;
    /// <summary>
    /// The "use default" state of the color property comes from _usingDefaultColor, which is saved
    /// and restored with this view model.
    /// </summary>
    [Property(Group.None, true, Order = 10, Intersectable = true, PreferedTemplate = "ToyColorTemplate")]
    public ColorBindable ColorBindable => _colorBindable ??= GetColorDisplayProperty(false, () => true, () => PropertyStrings.Use_Default, () => _usingDefaultColor, DisplayPropertyTooltip.UseDefaultColorTooltip);

    private IntValue _pointCount;
    /// <summary>
    /// The count is recomputed on every read from the PointToy children found through
    /// GetChildToysOfTypeAndDrillContainers, so it follows points added or removed without further
    /// wiring.
    /// </summary>
    [Property(Group.None, true, Order = 12, Intersectable = true, PreferedTemplate = "TextEntryLabelLeft")]
    public IntValue PointCount =>_pointCount??= new IntValue(() => Facade, () => Strings.Points, DisplayPropertyTooltip.None, true)
    {
        DataSource = () => Toy.GetChildToysOfTypeAndDrillContainers<PointToy>().Count
    };

    private PromptInputsWrapper _inputs;
    /// <summary>
    /// The wrapper's source is this toy alone, narrowed to PointGroupToy, and it uses the shared
    /// step factory and the lock check below.
    /// </summary>
    [Property(Group.None, true, Group = Group.Points, Order = 10, PreferedTemplate = "WrappedPhysicalToyInputsDataTemplate")]
    private PromptInputsWrapper Inputs
    {
        get 
        {
            return _inputs ??= new PromptInputsWrapper(Facade,
                EnumerableYieldedToy,
                sourceData => sourceData.OfType<PointGroupToy>(),
                FirstAllowableStepsForSources,
                () => PropertyStrings.PointsFeaturesText,
                () => PropertyStrings.Input,
                ValidatePromptWrapperRefreshing);
        }
    }

    public override string MeasurementTypeIconResource => "ProbedFeatureIcon";
    #endregion

    #region AffectedViewModels
    public override System.Collections.Generic.HashSet<IToyViewModel> GraphicItemsIAffect(RecursionSafety safety = null)
    {
        // The guard returns an empty set when this view model is already on the current walk; for
        // example, if group A's child view model leads back to A, the inner visit to A adds
        // nothing.
        if (safety == null)
            safety = new RecursionSafety();
        else if (safety.HaveBeenHereBefore(this))
            return new();//don't blow RAM on recursion

        // The push comes before both the base call and the child walk, so the guard also covers
        // cycles that pass through either of them.
        safety.Push(this);//put it on to prevent recursive stack overflow later

        var orig = base.GraphicItemsIAffect(safety);

        // GetDirectChildToys may return null, and the null-conditional then leaves d null.
        // Children without a view model are dropped before recursing.
        var d = Toy.GetDirectChildToys()
            ?.Select(toy => Facade.ViewModelManager.ViewModelForToy(toy))
            .Where(vm => vm != null)
            .SelectMany(vm => vm.GraphicItemsIAffect(safety));
        if (d != null)
            orig.UnionWith(d);

        // The pop lets a sibling branch visit this view model again, so only true cycles are cut
        // off.
        safety.Pop();
        return orig;
    }
    #endregion

    #region Privates

    private System.Collections.Generic.IEnumerable<Toy> EnumerableYieldedToy()
        => Toy.Yield();

    /// <summary>
    /// The point groups are their own input buckets, so one step adds points to all of them.
    /// </summary>
    private System.Collections.Generic.IEnumerable<UI.Interfaces.Prompting.IPromptStep> FirstAllowableStepsForSources(System.Collections.Generic.IEnumerable<Toy> sourceData)
        => new[] { new AddToPointGroupInputBucketStep(Facade, () => sourceData.OfType<PointGroupToy>().Cast<Toy>().ToList()) };

    /// <summary>
    /// The wrapper may refresh when every source toy is either unlocked or the SPC control node is
    /// inactive; an empty source passes, because All is true on an empty sequence.
    /// </summary>
    private bool ValidatePromptWrapperRefreshing(System.Collections.Generic.IEnumerable<Toy> sourceData)
        => sourceData.All(t => !t.Locked || !Facade.SPCManager.ControlNodeIsActive);

    #endregion
}
