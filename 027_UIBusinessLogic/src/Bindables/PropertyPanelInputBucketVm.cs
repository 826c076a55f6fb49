using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Data.Framework;
using UI.BusinessLogic.Commands;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Settings;
using UI.Localization;

namespace UI.BusinessLogic.Bindables;

/// <summary>
/// I am not sure I trust the naming of this class, as what it is really representing is the subbuckets of a
/// topmost containing bucket. The bucket that is passed in directly to the top-level instance of this
/// class is not really what the naming implies -- it is the topmost containing bucket, and all the buckets
/// that get constructed within the constructor of this class are really the subbuckets of each of those.
/// Ultimately this class does serve its purpose just fine, but the naming is confusing.
/// </summary>
public class PropertyPanelInputBucketVm : IRefreshable
{
    private readonly Func<IEnumerable<Toy>> _sourceData;
    private readonly Func<IEnumerable<Toy>, bool> _buttonsEnabled;
    private readonly IFacade _facade;

    public Toy Toy { get;  }
    public IToyViewModel ToyViewModel { get; }
    public IEnumerable<Toy> Buckets { get; }

    
    public SafeObservableCollection<PropertyPanelInputBucketVm> Children { get; } = new()
    {
        NeverOnUiThread = false
    };

    public PropertyPanelInputBucketVm(IFacade facade, IEnumerable<Toy> bucket, Func<IEnumerable<Toy>> sourceData, Func<IEnumerable<Toy>, bool> buttonsEnabled, Toy toy = null)
    {
        _sourceData = sourceData;
        _buttonsEnabled = buttonsEnabled;
        _facade = facade;
        Toy = toy;
        ToyViewModel = _facade.ViewModelManager.ViewModelForToy(Toy);
        Buckets = bucket;
        // Only drillable containers get child rows, taken from the view model of their first
        // holder. Only children included in the tree get rows.
        if (Toy is IDrillableContainer drillable)
        {
            var cubby = Toy.GetFirstHolderOfMe();
            var cubbyViewModel = cubby?.GetViewModel(_facade);
            if (cubbyViewModel != null)
            {
                // Works on a snapshot of the children, so changes to the source collection during
                // construction do not break the loop.
                foreach (var child in cubbyViewModel.Children.ToList())
                {
                    if (child.IsIncludedInTree)
                    {
                        var vm = new PropertyPanelInputBucketVm(facade, Buckets, _sourceData, _buttonsEnabled, child.GetToy());
                        Children.Add(vm);
                    }
                }
            }
        }
    }

    
    private DisplayProperties.ButtonValue _onRemoveFeature;

    [Refreshable]
    public DisplayProperties.ButtonValue DeleteThisItem
    {
        get
        {
            if (_onRemoveFeature == null)
            {
                _onRemoveFeature = new DisplayProperties.ButtonValue(
                    () => PropertyStrings.Remove_Feature, () => PropertyStrings.Remove_Feature,
                    DisplayProperties.DisplayPropertyTooltip.None, DisplayProperties.HorizontalAlignment.Left);
                // Deletes the cubbies that hold this row's toy in any of the buckets. Matching is
                // by reference, so one toy held in several cubbies removes all of them.
                _onRemoveFeature.OnUserClicked = () => new DeleteCommand(_facade,
                    Buckets.SelectMany(t => t.GetSpecificChildToysAndDrillContainersForCubbyToyPairs<Toy>())
                        .Where(t => t.toy == Toy).Select(t => t.cubby));
                _onRemoveFeature.EnabledCheck = () => _buttonsEnabled(_sourceData());
            }
            return _onRemoveFeature;
        }
    }

    public void ProcessorRefresh()
    {
        // Child rows without a view model are skipped when refresh requests are sent.
        foreach (var vm in Children.Select(t => t.ToyViewModel).Where(tvm => tvm != null))
            _facade.RequestRefresh(vm);
        DeleteThisItem.ProcessorRefresh();
    }

    /// <summary>
    /// Rows compare equal by toy. The hash is still per instance, so rows that compare equal
    /// usually hash differently, and hashed collections will not treat them as duplicates.
    /// </summary>
    public override bool Equals(object obj)
    {
        return obj is PropertyPanelInputBucketVm vm && vm.Toy == Toy;
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }
}
