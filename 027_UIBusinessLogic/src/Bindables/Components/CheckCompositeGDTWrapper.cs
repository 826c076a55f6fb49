/*
 * Exposes the lower-tier settings of a composite GDT check as lazily built display properties: the
 * lower-tier tolerance value and three "use datums" flags for the primary, secondary and tertiary
 * order. Each property reads the current check toys through a DataSource delegate and writes
 * changes back by creating a command. The datum flags form a chain: secondary is only enabled once
 * every toy uses primary datums, and tertiary only once every toy uses secondary datums. Enabled
 * checks ask `_getChecks()` whether the checks have datums of that order, while data sources and
 * commands work on `CheckToys`.
 */
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.GDT;
using GARSALIA.GDT;
using System;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.ViewModels.Tolerance;
using UI.Interfaces;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Localization;
using UI.BusinessLogic.Bindables.Components.GDT;
using UI.BusinessLogic.ViewModels.Tolerance.ToyWithToleranceAdapter;

namespace UI.BusinessLogic.Bindables.Components;

public class CheckCompositeGDTWrapper : RefreshableGDTBase<GDTCheckCompositeToy>
{
    /// <summary>
    /// Backing fields stay null until their property is first read, and are then reused for the
    /// wrapper's lifetime.
    /// </summary>
    private LengthValue? _toleranceLowerTier;
    private BoolValue? _usePrimaryDatums;
    private BoolValue? _useSecondaryDatums;
    private BoolValue? _useTertiaryDatums;
    private MaterialModifierWrapper? _materialModifierWrapper;
        
    public CheckCompositeGDTWrapper(IFacade facade, Func<IList<GDTCheckToy>> getChecks) : base(facade, getChecks)
    {
    }

    [Refreshable]
    public LengthValue ToleranceLowerTier
    {
        get
        {
            if(_toleranceLowerTier == null)
            {
                _toleranceLowerTier = new LengthValue(()=>Facade, () => PropertyStrings.Tolerance_Lower_Tier, DisplayPropertyTooltip.None, false);
                // The shown value is the Upper bound of each toy's ToleranceLowerTier, with null
                // toys passing null into the comparison.
                _toleranceLowerTier.DataSource = ()=> 
                    GetDataSourceAndCheckDiffValues(CheckToys.Select(c=>c?.ToleranceLowerTier.Upper), _toleranceLowerTier);

                // Edits are routed through the upper display property of the lower-tier tolerance
                // factory. If the factory is null, or the invoked command comes back null, the
                // `??` makes this throw ArgumentNullException rather than silently drop the
                // change.
                _toleranceLowerTier.CommandWhenChanged = val => CreateToleranceDisplayFactory()?.CreateUpperDisplayProperty().CommandWhenChanged.Invoke(val) ?? throw new ArgumentNullException();
                _toleranceLowerTier.VisibilityCheck = () => IsVisible;
            }
            return _toleranceLowerTier;
        }
    }
    
    [CanBeNull]
    public IToleranceDisplayFactory CreateToleranceDisplayFactory()
    {
        // Builds the factory from the same toys as the data sources, through the lower-tier
        // adapter, so reads and writes use the same tier.
        return CreateTolDisplayFactory(Facade, CheckToys,  ToyWithHighTolerance.LowerTierAdapter);
    }

    [Refreshable]
    public BoolValue UsePrimaryDatums
    {
        get
        {
            if(_usePrimaryDatums == null)
            {
                _usePrimaryDatums = new BoolValue(() => PropertyStrings.Use_Primary_Datums, DisplayPropertyTooltip.None)
                {
                    DataSource = () => CheckToys.Define(c => c?.PrimaryDatums, false),
                    EnabledCheck = () => _getChecks().All(checkToy => checkToy.HasPrimaryDatums),
                    CommandWhenChanged = val=> new SetUseLowerTierDatumForCompositeChecksCommand(Facade, CheckToys, val, GDTDatumOrder.Primary),
                    VisibilityCheck = () => IsVisible
                };
            }
            return _usePrimaryDatums;
        }
    }

    [Refreshable]
    public BoolValue UseSecondaryDatums
    {
        get
        {
            if(_useSecondaryDatums == null)
            {
                _useSecondaryDatums = new BoolValue(() => PropertyStrings.Use_Secondary_Datums, DisplayPropertyTooltip.None)
                {
                    DataSource = () => CheckToys.Define(c => c?.SecondaryDatums, false),
                    EnabledCheck = ()=>
                    {
                        // Secondary datums can only be enabled when every check has them and every
                        // toy already uses primary datums. A null toy fails the `== true` test and
                        // disables the flag. With no toys at all, both All calls return true.
                        if(!_getChecks().All(checkToy => checkToy.HasSecondaryDatums))
                            return false;
                        return CheckToys.All(c => c?.PrimaryDatums == true);
                    },
                    CommandWhenChanged = val=> new SetUseLowerTierDatumForCompositeChecksCommand(Facade, CheckToys, val, GDTDatumOrder.Secondary),
                    VisibilityCheck = () => IsVisible
                };
            }
            return _useSecondaryDatums;
        }
    }

    [Refreshable]
    public BoolValue UseTertiaryDatums
    {
        get
        {
            if(_useTertiaryDatums == null)
            {
                _useTertiaryDatums = new BoolValue(() => PropertyStrings.Use_Tertiary_Datums, DisplayPropertyTooltip.None)
                {
                    DataSource = () => CheckToys.Define(c => c?.TertiaryDatums, false),
                    EnabledCheck = () =>
                    {
                        // Mirrors the secondary rule one level up: each check must have tertiary
                        // datums and every toy must already use secondary datums.
                        if(!_getChecks().All(checkToy => checkToy.HasTertiaryDatums))
                            return false;
                        return CheckToys.All(c => c?.SecondaryDatums == true);
                    },
                    CommandWhenChanged = val=> new SetUseLowerTierDatumForCompositeChecksCommand(Facade, CheckToys, val, GDTDatumOrder.Tertiary),
                    VisibilityCheck = () => IsVisible
                };
            }
            return _useTertiaryDatums;
        }
    }

    /// <summary>
    /// There should only be one materialModifierWrapper for all of the GDTSizeWrappers, so this is just creating a singleton
    /// </summary>
    [Refreshable]
    public MaterialModifierWrapper CompositeMaterialModifierWrapper
    {
        // Created on first access and then kept. The trailing true flag is passed through
        // unchanged.
        get { return _materialModifierWrapper ?? (_materialModifierWrapper = new MaterialModifierWrapper(Facade,_getChecks, true)); }
    }
}
