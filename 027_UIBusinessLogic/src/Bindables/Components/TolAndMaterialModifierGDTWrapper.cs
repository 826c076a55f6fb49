using System;
using System.Linq;
using System.Collections.Generic;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Commands.GDT;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using GARSALIA.Core;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Metrology;
using GARSALIA.GDT;
using UI.Interfaces.Attributes;
using UI.Localization;
using UI.BusinessLogic.Bindables.Components.GDT;

namespace UI.BusinessLogic.Bindables.Components
{
    /// <summary>
    /// Wrapper for displaying both material modifiers and tolerance
    /// </summary>
    public class TolAndMaterialModifierGDTWrapper : RefreshableGDTBase<GDTCheckBasicTolToy>
    {
        
        private MaterialModifierWrapper _materialModifierWrapper;
        private LengthValue _tolerance;
        private LengthValue _projectedZoneDisplay;
        /// <summary>
        /// Tri-state: false is off, true is on, and null means the selected checks disagree.
        /// DisableProjectionZone sets it to null.
        /// </summary>
        private bool? _isProjectedZoneEnabled = false;
        private SelectableValue<ZoneTypeWrapperItem> _zoneSelector;

        public BoolValue _isProjectedZoneEnabledDisplay;

        public TolAndMaterialModifierGDTWrapper(IFacade facade, Func<IList<GDTCheckToy>> getChecks) : base(facade, getChecks) { }

        /// <summary>
        /// ZoneOptions replaces this list on every read, so SelectedZoneType only finds items built
        /// by the latest ZoneOptions call.
        /// </summary>
        private GarsaliaThreadSafeList<ZoneTypeWrapperItem> _wrappedZones = new GarsaliaThreadSafeList<ZoneTypeWrapperItem>();
        
        /// <summary>
        /// The material modifier wrapper
        /// </summary>
        [Refreshable]
        public MaterialModifierWrapper MaterialModifierWrapper
        {
            get
            {
                return _materialModifierWrapper ?? (_materialModifierWrapper = new MaterialModifierWrapper(this.Facade, () => CheckToysBase));
            }
        }

        /// <summary>
        /// The selected zone type
        /// </summary>
        public ZoneTypeWrapperItem SelectedZoneType
        {
            get
            {
                // An empty selection gives None here, because GetZoneTypeForCheckToy treats a null
                // check as having no zone type.
                var result = GetZoneTypeForCheckToy(CheckToys.FirstOrDefault());

                var ambiguousItem = _wrappedZones.FirstOrDefault(w => !w.ZoneType.HasValue);

                // If the checks disagree, a single null-typed item stands for "multiple". It is
                // added once and reused so the dropdown never lists two such items.
                if (CheckToys.Any(c => GetZoneTypeForCheckToy(c) != result))
                {
                    if (ambiguousItem == null)
                    {
                        ambiguousItem = new ZoneTypeWrapperItem(null);
                        _wrappedZones.Add(ambiguousItem);
                    }

                    return ambiguousItem;
                }

                // Once the checks agree again, the stale "multiple" item is dropped so it stops
                // showing as an option.
                if (ambiguousItem != null)
                {
                    _wrappedZones.Remove(ambiguousItem);
                }

                // Returns null if the common zone type was filtered out of the options, because
                // not every selected check offers it.
                return _wrappedZones.FirstOrDefault(w => w.ZoneType == result);
            }
        }

        /// <summary>
        /// The possible zone types
        /// </summary>
        public GarsaliaThreadSafeList<ZoneTypeWrapperItem> ZoneOptions
        {
            get
            {
                // The list is rebuilt on every read, so the options always match the current
                // selection.
                _wrappedZones = new GarsaliaThreadSafeList<ZoneTypeWrapperItem>();

                // If no check offers any zone type, the empty list is returned. A check without
                // IHaveGDTZoneType still counts because it reports None.
                if (CheckToys.Any(c => GetZoneTypesForCheckToy(c).Any()))
                {
                    // Fills the list briefly so the early return above has something to test. It
                    // is replaced at line 118 before being returned.
                    _wrappedZones.Add(new ZoneTypeWrapperItem(GDTZoneType.None));
                }
                else
                {
                    return _wrappedZones;
                }

                //copy zone types in to a list
                var zoneTypes = GetZoneTypesForCheckToy(CheckToys.FirstOrDefault()).ToList();

                //running through the zone types of the first check
                foreach (var zoneType in zoneTypes.ToList())
                {
                    //Check if selected checks all have the current zone possibility
                    //if one of the selected checks doesn't have the zone type, it's not an option
                    if (!CheckToys.Skip(1).All(c => GetZoneTypesForCheckToy(c).Contains(zoneType)))
                    {
                        // Removing from zoneTypes while looping is allowed because the loop walks
                        // over a separate copy made with ToList.
                        zoneTypes.Remove(zoneType);
                    }
                }

                // Must be assigned before SelectedZoneType is read below, because that getter
                // searches and changes this list.
                _wrappedZones = new GarsaliaThreadSafeList<ZoneTypeWrapperItem>(zoneTypes);
                
                //if multiple different zone types are selected they cannot be displayed correctly, so add an "unknown" label
                //old UI worked like this, so set this the same for now
                if (SelectedZoneType?.ZoneType == null && !_wrappedZones.Any(w => !w.ZoneType.HasValue))
                {
                    _wrappedZones.Add(new ZoneTypeWrapperItem(null));
                }

                return _wrappedZones;
            }
        }

        /// <summary>
        /// Get or set the zone type via the selectable list
        /// </summary>
        [Refreshable]
        public SelectableValue<ZoneTypeWrapperItem> ZoneSelector
        {
            get
            {
                if (_zoneSelector == null)
                {

                    _zoneSelector = new SelectableValue<ZoneTypeWrapperItem>(true,
                        () => ZoneOptions,                                   //get the choices
                        () => SelectedZoneType,                              //get the current selection
                        () => Strings.Zone_Type,                       //constant title
                        DisplayPropertyTooltip.None,
                        null,
                        null,
                        (item, wrapperItem) =>
                        {
                            // Null on either side never counts as a match, including two nulls.
                            if (item == null || wrapperItem == null) return false;
                            return item.ZoneType == wrapperItem.ZoneType;
                        })

                    {
                        // Choosing the "multiple" item has no zone type to apply, so no command is
                        // created for it.
                        OnUserChanged = () => _zoneSelector.CurrentSelection?.ZoneType is GDTZoneType zoneType ? new SetGDTZoneTypeCommand(Facade, CheckToysBase, zoneType) : null,
                        NamerFunc = type => type.ZoneType.HasValue ? EnumHelper.GetLocalizationKey(type.ZoneType.Value).Translate() : null,       //how to name the options - localize
                        VisibilityCheck = () => IsVisible && CheckToys.All(c => c.HasZoneType), //hide if not visible or a check has no zone type
                    };
                }
                
                return _zoneSelector;
            }
        }

        /// <summary>
        /// The tolerance view property
        /// </summary>
        [Refreshable]
        public LengthValue Tolerance
        {
            get
            {
                if (_tolerance == null)
                {
                    _tolerance = new LengthValue(() => Facade, () => Strings.Tolerance);

                    // Values are read from Tolerance.Upper only. When the checks differ, the
                    // helper is given the display so it can mark it as showing several values.
                    _tolerance.DataSource = () => GetDataSourceAndCheckDiffValues(CheckToys.Select(c => c?.Tolerance.Upper), _tolerance);

                    _tolerance.CommandWhenChanged = val =>
                    {
                       // The edit goes through the upper-tolerance display of the factory, so this
                       // field edits the same value that a separate tolerance panel would.
                       var command =  CreateToleranceDisplayFactory()?.CreateUpperDisplayProperty().CommandWhenChanged(val);
                       
                       if (command == null)
                           throw new ArgumentNullException(); //This shouldn't happen
                        
                        return command;

                    };
                    
                    _tolerance.VisibilityCheck = () => IsVisible;
                }
                return _tolerance;
            }
        }
        
        /// <summary>
        /// The boundary size of the projected zone
        /// </summary>
        [Refreshable]
        public LengthValue ProjectedZone
        {
            get
            {
                if (_projectedZoneDisplay == null)
                {
                    _projectedZoneDisplay = new LengthValue(() => Facade, () => UI.Localization.PropertyStrings.Projected_Zone);
                    _projectedZoneDisplay.DataSource = () => GetDataSourceAndCheckDiffValues(CheckToys.Select(c => (c as IHaveProjectedZone)?.ProjectedZone), _projectedZoneDisplay);

                    // Disabled while the flag is false or null, so a mixed or off state cannot be
                    // edited.
                    _projectedZoneDisplay.EnabledCheck = () => _isProjectedZoneEnabled.GetValueOrDefault();

                    // Shown only if every selected check supports a projected zone.
                    _projectedZoneDisplay.VisibilityCheck = () => IsVisible && CheckToys.All(c => c is IHaveProjectedZone);
                    _projectedZoneDisplay.OnUserChanged = () => new SetGDTProjectedZoneCommand(Facade, CheckToysBase, _projectedZoneDisplay.BuildingValue);
                }

                return _projectedZoneDisplay;
            }
        }

        /// <summary>
        /// The boolean value to enable the usage of a projected zone
        /// </summary>
        [Refreshable]
        public BoolValue IsProjectedZoneCheckedDisplay
        {
            get
            {
                if (_isProjectedZoneEnabledDisplay == null)
                {
                    _isProjectedZoneEnabledDisplay = new BoolValue(() => null)
                    {
                        DataSource = () => GetDataSourceForZoneEnabledAndCheckDiffValues(),

                        CommandWhenChanged = value =>
                        {
                            // The projected zone is cleared when it is switched off for checks
                            // that all support it, or when the checks do not share one zone value.
                            if ((!value && CheckToys.All(c => c is IHaveProjectedZone))
                                || !CheckToys.Define(c => (c as IHaveProjectedZone)?.ProjectedZone, false).HasValue)
                            {
                                new SetGDTProjectedZoneCommand(Facade, CheckToysBase, null).Run();
                            }

                            _isProjectedZoneEnabled = value;
                            // _projectedZoneDisplay is dereferenced without a guard, so
                            // ProjectedZone must have been read before this toggle is used.
                            _projectedZoneDisplay.ProcessorRefresh();
                            return null;
                        }
                    };
                }
                return _isProjectedZoneEnabledDisplay;
            }
        }

        public void DisableProjectionZone() => _isProjectedZoneEnabled = null;

        /// <summary>
        /// Checked first if the user has already switched it on. After that, the state comes from
        /// the checks' actual zone values and is cached in _isProjectedZoneEnabled as a side
        /// effect.
        /// </summary>
        private bool? GetDataSourceForZoneEnabledAndCheckDiffValues()
        {
            if (_isProjectedZoneEnabled.GetValueOrDefault())
            {
                return true;
            }

            if (!CheckToys.All(c => c is IHaveProjectedZone))
            {
                return false;
            }

            var result = new List<bool?>();

            foreach (var check in CheckToys.OfType<IHaveProjectedZone>())
            {
                // Each entry is true when that check has no projected zone.
                result.Add(!check.ProjectedZone.HasValue);
            }

            // A shared non-null zone across all checks means the feature is on. Refreshing lets
            // the value field become enabled.
            var commonProjectedZone = CheckToys.Define(c => ((IHaveProjectedZone)c)?.ProjectedZone, false);

            if (commonProjectedZone.HasValue)
            {
                _isProjectedZoneEnabled = true;
                _projectedZoneDisplay?.ProcessorRefresh();
                return true;
            }

            _isProjectedZoneEnabledDisplay.RepresentsDifferentValues = false;

            // With one check and no zone, or no checks, the result is off. With several checks:
            // all lacking a zone means off, all having one means on, and a mix shows as different
            // values.
            if (result.Count > 1)
            {
                if (result.Define(v => v.HasValue && v.GetValueOrDefault(), false))
                {
                    _isProjectedZoneEnabled = false;
                }
                else if (result.All(v => v.HasValue && !v.GetValueOrDefault()))
                {
                    _isProjectedZoneEnabled = true;
                }
                else
                {
                    _isProjectedZoneEnabledDisplay.RepresentsDifferentValues = true;
                    _isProjectedZoneEnabled = null;
                }

                return _isProjectedZoneEnabled;
            }

            return false;
        }


        /// <summary>
        /// Create a tolerance display factory for the current checks
        /// </summary>
        /// <returns></returns>
        [CanBeNull]
        public IToleranceDisplayFactory CreateToleranceDisplayFactory() => CreateTolDisplayFactory(Facade, CheckToys, c => c);

        private List<ZoneTypeWrapperItem> GetZoneTypesForCheckToy(GDTCheckToy checkToy)
        {
            var hasZoneType = checkToy as IHaveGDTZoneType;
            // Checks without zone-type support offer only None, so they don't empty the
            // intersection of options for the others.
            return hasZoneType != null ? hasZoneType.AvailableZoneTypes.Select(zoneType => new ZoneTypeWrapperItem(zoneType)).ToList() : new List<ZoneTypeWrapperItem> {new ZoneTypeWrapperItem(GDTZoneType.None) };
        }


        public static GDTZoneType GetZoneTypeForCheckToy(GDTCheckToy checkToy)
        {
            
            if (checkToy is IHaveGDTZoneType hasZoneType)
                return hasZoneType.GDTZoneType;
            return GDTZoneType.None;

        }
    }

    /// <summary>
    /// Wrapper for specific zone types. Zone types aren't used on the wrapper (for use in drop-downs)
    /// </summary>
    public class ZoneTypeWrapperItem : RefreshableVmBase
    {
        /// <summary>
        /// Create a new zone type item
        /// </summary>
        /// <param name="zoneType"></param>
        public ZoneTypeWrapperItem(GDTZoneType? zoneType)
        {
            ZoneType = zoneType;
        }

        /// <summary>
        /// The zone type being wrapped - use this for dropdowns etc
        /// </summary>
        public GDTZoneType? ZoneType { get; }

        /// <summary>
        /// The localized name from zone type
        /// </summary>
        public string Name => (ZoneType.HasValue ? EnumHelper.GetLocalizationKey(ZoneType.Value).Translate() : null) ?? DisplayProperty.MultipleWatermark;

        /// <summary>
        /// The GDT symbol label
        /// </summary>
        public char GDTLabel => ZoneType.HasValue ? GDTStringFormatHelper.GetCharForZoneType(ZoneType.Value) : DisplayProperty.MultipleWatermarkChar;
        
        /// <summary>
        /// The GDT symbol label
        /// </summary>
        /// <returns></returns>
        public override string ToString() => GDTLabel.ToString();
        
        /// <summary>
        /// Checks if equal
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool Equals(ZoneTypeWrapperItem other)
        {
            if (other == null) return false;
            if (ReferenceEquals(other, this)) return true;
            return ZoneType == other.ZoneType;
        }

        /// <summary>
        /// Sealed to prevent accidentally implementing overrides where Equals(ZoneTypeWrapperItem) should be used
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public sealed override bool Equals(object obj)
        {
            var other = obj as ZoneTypeWrapperItem;
            if (other == null) return false;
            // Calls the typed Equals, so equality depends only on ZoneType. Two "multiple" items
            // therefore compare equal.
            return other.Equals(this);
        }

        /// <summary>
        /// For is equal checks
        /// </summary>
        /// <returns>The underlying hash</returns>
        public override int GetHashCode() => ZoneType.GetHashCode();
    }
}
