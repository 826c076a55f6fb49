/*
 * Exposes one GD&T criterion of a criteria detail to scripts as tolerance, limit, datum and
 * modifier values, and as setters that change the check behind it. Reads go through the
 * CriteriaGDT behind Criteria.Criteria. The tolerance and dimension getters return display-unit
 * caches that GetToleranceForCheck fills at construction and the setters refresh. Each setter
 * checks the check and factory types, converts the script value to building units, runs a command
 * synchronously, marks a holder dirty, demands a sweep, then reads the model value back into its
 * cache. Composite checks are flagged once at construction, after which most read properties warn
 * and yield null.
 */
using System.Collections.Immutable;
using BrasaVel.Actions.Base;
using BrasaVel.Actions.GDT;
using BrasaVel.Data.Base;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.GDT;
using GARSALIA.GDT;
using UI.BusinessLogic;
using UI.BusinessLogic.Bindables.Components;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Criteria;
using UI.BusinessLogic.ViewModels.Criteria.Factories;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.UI;
using UI.BusinessLogic.Bindables.Components.GDT;

namespace BrasaVel.Data;

/// <summary>
/// Most members cast Criteria.Criteria straight to CriteriaGDT, so any other non-null criterion
/// type throws InvalidCastException rather than yielding null.
/// </summary>
[ExposeToScripting("GDT criteria detail object.")]
public class IN_GDTCriteriaDetail : IN_CriteriaDetailBase
{
    /// <summary>
    /// Tolerance zone of a basic-tolerance check in display units, written only by
    /// GetToleranceForCheck; it stays null for composite and dimension checks.
    /// </summary>
    private double? _tolerance;
    /// <summary>
    /// Limit caches in display units. GetToleranceForCheck sets both when the dimension tolerance
    /// is a limit, and each limit setter refreshes only its own side.
    /// </summary>
    private double? _highLimit;
    private double? _lowLimit;
    /// <summary>
    /// Plus/minus caches, filled for either plus/minus tolerance form; the nominal cache below is
    /// filled only for the form that carries a nominal.
    /// </summary>
    private double? _dimPlus;
    private double? _dimMinus;
    private double? _dimPlusMinusNominal;
    /// <summary>
    /// Decided once in the constructor from the check type; CheckForCompositeCheck reads it to make
    /// properties return null for composite checks.
    /// </summary>
    private readonly bool _isComposite;
    /// <summary>
    /// True only while the constructor reads the tolerance, so GetToleranceForCheck skips its log
    /// messages on that first read and writes them on later calls.
    /// </summary>
    private bool _initializing = false;

    /// <summary>
    /// Leaves every cache null and _isComposite false; no tolerance is read here.
    /// </summary>
    public IN_GDTCriteriaDetail()
    {
    }

    /// <summary>
    /// Non-composite checks get their caches seeded once through GetToleranceForCheck, with
    /// _initializing raised around it to keep that read out of the script log.
    /// </summary>
    public IN_GDTCriteriaDetail(ICriteriaDetail detail) : base(detail)
    {
        _initializing = true;
        var gdtCriteria = (CriteriaGDT)Criteria.Criteria;
        if (gdtCriteria.Check is GDTCheckCompositeToy)
        {
            _isComposite = true;
        }

        if (!_isComposite)
        {
            _tolerance = GetToleranceForCheck(gdtCriteria);
        }

        _initializing = false;
    }

    public override bool IsGDTCheck => true;

    [Parameter("Gdt Tolerance")]
    public double? GdtTolerance
    {
        get
        {
            // Composite checks add a warning through CheckForCompositeCheck and return null
            // instead of a tolerance.
            if (CheckForCompositeCheck(nameof(GdtTolerance)))
            {
                return null;
            }

            // Returns the cache from the last GetToleranceForCheck call, not a fresh read of the
            // check.
            return _tolerance;
        }
        set
        {
            if (value is null)
            {
                throw new ScriptCommandException(
                    "Gdt Tolerance cannot be None.",
                    ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            }

            // Limit and plus/minus checks use a deviation display factory and are changed through
            // HighLimit/LowLimit or Plus/Minus/PlusMinusNominal instead.
            if (_criteriaDetail.ToleranceDisplayFactory is IToleranceDeviationDisplayFactory)
            {
                throw new InvalidOperationException(
                    "Gdt single tolerance cannot be set on limit or plus/minus checks.  Set HighLimit/LowLimit or Plus/Minus/Nominal values.");
            }

            // Script values arrive in display units; this converts them to building units before
            // they reach the model.
            var toleranceVal = this.GetBuildingValueFromCriteriaFactoryDoubleForType(_displayFactory, value);

            // The single value is wrapped as a HighTolerance, and the tolerance display factory
            // builds the command that writes it.
            ICommandBase cmd = _criteriaDetail.ToleranceDisplayFactory.CreateSetToleranceCommand(
                new GARSALIA.Core.HighTolerance((double)toleranceVal!));

            RunSync(cmd);

            // Marking the first holder of the toleranced toy dirty and demanding a sweep has the
            // compute engine re-evaluate with the new value before the cache is refreshed below.
            CurrentFacade.Building.ComputeEngine.MarkDirty(_tolerancedCriteriaProvider.Toy.GetToy().GetFirstHolderOfMe(), false);
            CurrentFacade.DemandSweep();

            var gdtCriteria = (CriteriaGDT)Criteria.Criteria;
            // Re-reads the zone so the cache holds the model's value in display units; for
            // unequally disposed checks this also refreshes OuterTolerance.
            _tolerance = GetToleranceForCheck(gdtCriteria);
        }
    }
    
    [Parameter("GDT Dimension check High Limit.")]
    public double? HighLimit
    {
        get
        {
            // Every read checks the factory, the check type and the tolerance type, so a detail
            // that is not a limit dimension check throws instead of returning null.
            if (_criteriaDetail.ToleranceDisplayFactory is not IToleranceDeviationDisplayFactory)
            {
                throw new InvalidOperationException("Criteria does not support High Limit");
            }
            
            GDTCheckDimensionToy? dimCheck = ((CriteriaGDT)Criteria.Criteria).Check as GDTCheckDimensionToy;

            if (dimCheck == null)
            {
                throw new ScriptCommandException(
                    "Gdt check is not a Dimension check.",
                    ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            }
            
            if (dimCheck.Tolerance is not GDTDimensionTolLimit limit)
            {
                throw new ScriptCommandException(
                    "Gdt Dimension check does not contain HighLimit value.",
                    ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            }

            // Returns the cache, not the check's current High.
            return _highLimit;
        }
        set
        {
            if (value is null)
            {
                throw new ScriptCommandException(
                    "High Limit cannot be None.",
                    ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            }
            
            if (_criteriaDetail.ToleranceDisplayFactory is not IToleranceDeviationDisplayFactory)
            {
                throw new InvalidOperationException("Criteria does not support High Limit");
            }

            GDTCheckDimensionToy? dimCheck = ((CriteriaGDT)Criteria.Criteria).Check as GDTCheckDimensionToy;

            if (dimCheck == null)
            {
                throw new ScriptCommandException(
                    "Gdt check is not a Dimension check.",
                    ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            }

            if (dimCheck.Tolerance is not GDTDimensionTolLimit limit)
            {
                throw new ScriptCommandException(
                    "Gdt check does not support HighLimit value.",
                    ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            }
            
            // Converts the display-unit script value to building units.
            var toleranceVal = this.GetBuildingValueFromCriteriaFactoryDoubleForType(_displayFactory, value);

            // Only the high side changes: the new limit pairs the converted value with the current
            // Low, which is already in building units. Example: High 10.2 and Low 9.8, setting
            // HighLimit to 10.3 sends High = converted 10.3 and Low = 9.8.
            var highLowCmd = new SetDimensionChecksToleranceCommand(CurrentFacade, dimCheck.YieldList(),
                new GDTDimensionTolLimit
                {
                    High = (double)toleranceVal!,
                    Low = limit.Low
                });
            RunSync(highLowCmd);

            // Same dirty mark and sweep as the tolerance setter, so evaluation uses the new limit.
            CurrentFacade.Building.ComputeEngine.MarkDirty(_tolerancedCriteriaProvider.Toy.GetToy().GetFirstHolderOfMe(), false);
            CurrentFacade.DemandSweep();

            // Reads High back from the tolerance now on the check and converts it to display units
            // through the criteria display factory.
            _highLimit =
                this.GetCriteriaFactoryDoubleForType((ICriteriaDisplaySingleFactory)_criteriaDetail.CriteriaDisplayFactory,
                    ((GDTDimensionTolLimit)dimCheck.Tolerance).High);
        }
    }

    [Parameter("GDT Dimension check Low Limit.")]
    public double? LowLimit
    {
        get
        {
            if (_criteriaDetail.ToleranceDisplayFactory is not IToleranceDeviationDisplayFactory)
            {
                throw new InvalidOperationException("Criteria does not support Low Limit");
            }
            
            GDTCheckDimensionToy? dimCheck = ((CriteriaGDT)Criteria.Criteria).Check as GDTCheckDimensionToy;

            if (dimCheck == null)
            {
                throw new ScriptCommandException(
                    "Gdt check is not a Dimension check.",
                    ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            }

            if (dimCheck.Tolerance is not GDTDimensionTolLimit limit)
            {
                throw new ScriptCommandException(
                    "Gdt Dimension check does not contain LowLimit value.",
                    ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            }

            // Returns the cache, not the check's current Low.
            return _lowLimit;
        }
        set
        {
            if (value is null)
            {
                throw new ScriptCommandException(
                    "Low Limit cannot be None.",
                    ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            }

            if (_criteriaDetail.ToleranceDisplayFactory is not IToleranceDeviationDisplayFactory)
            {
                throw new InvalidOperationException("Criteria does not support Low Limit");
            }

            GDTCheckDimensionToy? dimCheck = ((CriteriaGDT)Criteria.Criteria).Check as GDTCheckDimensionToy;

            if (dimCheck == null)
            {
                throw new ScriptCommandException(
                    "Gdt check is not a Dimension check.",
                    ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            }

            if (dimCheck.Tolerance is not GDTDimensionTolLimit limit)
            {
                throw new ScriptCommandException(
                    "Gdt check does not support LowLimit value.",
                    ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            }
            
            // Converts the display-unit script value to building units.
            var toleranceVal = this.GetBuildingValueFromCriteriaFactoryDoubleForType(_displayFactory, value);

            // Mirror of the HighLimit setter: the converted Low is paired with the current High.
            // Example: High 10.2 and Low 9.8, setting LowLimit to 9.7 sends Low = converted 9.7
            // and High = 10.2.
            var highLowCmd = new SetDimensionChecksToleranceCommand(CurrentFacade, dimCheck.YieldList(),
                new GDTDimensionTolLimit
                {
                    Low = (double)toleranceVal!,
                    High = limit.High
                });
            RunSync(highLowCmd);

            CurrentFacade.Building.ComputeEngine.MarkDirty(_tolerancedCriteriaProvider.Toy.GetToy().GetFirstHolderOfMe(), false);
            CurrentFacade.DemandSweep();

            // Refreshes only the low cache from the model; the high cache keeps its last value.
            _lowLimit =
                this.GetCriteriaFactoryDoubleForType((ICriteriaDisplaySingleFactory)_criteriaDetail.CriteriaDisplayFactory,
                    ((GDTDimensionTolLimit)dimCheck.Tolerance).Low);
        }
    }

    [Parameter("GDT Dimension check Plus value.")]
    public double? Plus
    {
        get
        {
            // Plus checks the check type before the factory, the reverse of the limit getters, so
            // a non-dimension check reports that error first.
            GDTCheckDimensionToy? dimCheck = ((CriteriaGDT)Criteria.Criteria).Check as GDTCheckDimensionToy;

            if (dimCheck == null)
            {
                throw new ScriptCommandException(
                    "Gdt check is not a Dimension check.",
                    ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            }

            if (CriteriaDetail.ToleranceDisplayFactory is not IToleranceDeviationDisplayFactory)
            {
                throw new InvalidOperationException("Criteria does not support Plus value.");
            }

            // The getter accepts the plain plus/minus type, the same as the setter.
            if (dimCheck.Tolerance is not GDTDimensionTolPlusMinusNoNominal plusMinus)
            {
                throw new ScriptCommandException(
                    "Gdt Dimension check does not contain Plus value.",
                    ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            }

            // Returns the cache, not the check's current Plus.
            return _dimPlus;
        }

        set
        {
            if (value is null)
            {
                throw new ScriptCommandException(
                    "Plus value cannot be None.",
                    ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            }

            if (_criteriaDetail.ToleranceDisplayFactory is not IToleranceDeviationDisplayFactory)
            {
                throw new InvalidOperationException("Criteria does not support Plus value.");
            }

            GDTCheckDimensionToy? dimCheck = ((CriteriaGDT)Criteria.Criteria).Check as GDTCheckDimensionToy;

            // The null-conditional access makes a non-dimension check fail this same test and
            // throw the same exception.
            if (dimCheck?.Tolerance is not GDTDimensionTolPlusMinusNoNominal plusMinus)
            {
                throw new ScriptCommandException(
                    "Gdt Dimension check does not contain Plus value.",
                    ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            }

            // An existing nominal is kept; otherwise the rewritten tolerance gets Nominal 0.
            // Example: +0.1/-0.05 with no nominal and Plus set to 0.2 sends Plus = converted 0.2,
            // Minus 0.05, Nominal 0.
            double? nominal = null;
            if (dimCheck.Tolerance is GDTDimensionTolPlusMinus withNominal)
            {
                nominal = withNominal.Nominal;
            }

            var buildingVal = this.GetBuildingValueFromCriteriaFactoryDoubleForType(_displayFactory, value);

            // The tolerance is always written as a GDTDimensionTolPlusMinus, whichever form it had
            // before.
            var cmd = new SetDimensionChecksToleranceCommand(CurrentFacade, dimCheck.YieldList(),
                new GDTDimensionTolPlusMinus
                {
                    Plus = (double)buildingVal!,
                    Minus = plusMinus.Minus,
                    Nominal = nominal ?? 0
                });

            RunSync(cmd);
            // Unlike the tolerance and limit setters, this marks the first holder of the dimension
            // check itself dirty, not that of the toleranced toy.
            CurrentFacade.Building.ComputeEngine.MarkDirty(dimCheck.GetFirstHolderOfMe(), false);
            CurrentFacade.DemandSweep();

            // Reads Plus back from the tolerance now on the check and converts it to display
            // units; only the plus cache is refreshed.
            _dimPlus =
                this.GetCriteriaFactoryDoubleForType((ICriteriaDisplaySingleFactory)_criteriaDetail.CriteriaDisplayFactory,
                    ((GDTDimensionTolPlusMinusNoNominal)dimCheck.Tolerance).Plus);
        }
    }

    [Parameter("GDT Dimension check Minus value.")]
    public double? Minus
    {
        get
        {
            GDTCheckDimensionToy? dimCheck = ((CriteriaGDT)Criteria.Criteria).Check as GDTCheckDimensionToy;

            if (dimCheck == null)
            {
                throw new ScriptCommandException(
                    "Gdt check is not a Dimension check.",
                    ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            }

            if (CriteriaDetail.ToleranceDisplayFactory is not IToleranceDeviationDisplayFactory)
            {
                throw new InvalidOperationException("Criteria does not support Minus value.");
            }

            if (dimCheck.Tolerance is not GDTDimensionTolPlusMinusNoNominal plusMinus)
            {
                throw new ScriptCommandException(
                    "Gdt Dimension check does not contain Minus value.",
                    ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            }

            // Returns the cache, not the check's current Minus.
            return _dimMinus;
        }
        set
        {
            if (value is null)
            {
                throw new ScriptCommandException(
                    "Plus value cannot be None.",
                    ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            }

            if (_criteriaDetail.ToleranceDisplayFactory is not IToleranceDeviationDisplayFactory)
            {
                throw new InvalidOperationException("Criteria does not support Minus value.");
            }

            GDTCheckDimensionToy? dimCheck = ((CriteriaGDT)Criteria.Criteria).Check as GDTCheckDimensionToy;

            // A non-dimension check fails this test through the null-conditional and throws here.
            if (dimCheck?.Tolerance is not GDTDimensionTolPlusMinusNoNominal plusMinus)
            {
                throw new ScriptCommandException(
                    "Gdt Dimension check does not contain Plus value.",
                    ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            }

            // As in the Plus setter, the nominal is kept if present and otherwise written as 0.
            double? nominal = null;
            if (dimCheck.Tolerance is GDTDimensionTolPlusMinus withNominal)
            {
                nominal = withNominal.Nominal;
            }

            var buildingVal = this.GetBuildingValueFromCriteriaFactoryDoubleForType(_displayFactory, value);

            // Only Minus takes the converted script value; Plus is copied from the current
            // tolerance in building units.
            var cmd = new SetDimensionChecksToleranceCommand(CurrentFacade, dimCheck.YieldList(),
                new GDTDimensionTolPlusMinus
                {
                    Minus = (double)buildingVal!,
                    Plus = plusMinus.Plus,
                    Nominal = nominal ?? 0
                });

            RunSync(cmd);
            // Marks the dimension check's own first holder dirty, then demands a sweep.
            CurrentFacade.Building.ComputeEngine.MarkDirty(dimCheck.GetFirstHolderOfMe(), false);
            CurrentFacade.DemandSweep();

            // Refreshes only the minus cache from the model, in display units.
            _dimMinus =
                this.GetCriteriaFactoryDoubleForType((ICriteriaDisplaySingleFactory)_criteriaDetail.CriteriaDisplayFactory,
                    ((GDTDimensionTolPlusMinusNoNominal)dimCheck.Tolerance).Minus);
        }
    }

    [Parameter("GDT Dimension check Plus/Minus Nominal value.")]
    public double? PlusMinusNominal
    {
        get
        {
            GDTCheckDimensionToy? dimCheck = ((CriteriaGDT)Criteria.Criteria).Check as GDTCheckDimensionToy;

            if (dimCheck == null)
            {
                throw new ScriptCommandException(
                    "Gdt check is not a Dimension check.",
                    ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            }

            if (CriteriaDetail.ToleranceDisplayFactory is not IToleranceDeviationDisplayFactory)
            {
                throw new InvalidOperationException("Criteria does not support PlusMinusNominal value.");
            }

            // Unlike Plus and Minus, this needs the form that carries a nominal; a plain
            // plus/minus tolerance throws here.
            if (dimCheck.Tolerance is not GDTDimensionTolPlusMinus plusMinus)
            {
                throw new ScriptCommandException(
                    "Gdt Dimension check does not contain Plus/Minus Nominal value.",
                    ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            }

            // Returns the cache, not the check's current Nominal.
            return _dimPlusMinusNominal;
        }
        set
        {
            if (value is null)
            {
                throw new ScriptCommandException(
                    "Plus value cannot be None.",
                    ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            }

            if (_criteriaDetail.ToleranceDisplayFactory is not IToleranceDeviationDisplayFactory)
            {
                throw new InvalidOperationException("Criteria does not support Minus value.");
            }

            GDTCheckDimensionToy? dimCheck = ((CriteriaGDT)Criteria.Criteria).Check as GDTCheckDimensionToy;

            if (dimCheck?.Tolerance is not GDTDimensionTolPlusMinus plusMinus)
            {
                throw new ScriptCommandException(
                    "Gdt Dimension check does not contain Plus/Minus Nominal value.",
                    ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            }

            // Converts the display-unit script value to building units.
            var buildingVal = this.GetBuildingValueFromCriteriaFactoryDoubleForType(_displayFactory, value);

            // Plus and Minus are copied unchanged and only the nominal is replaced. Example:
            // +0.1/-0.05 with nominal 25, setting 25.5 sends Plus 0.1, Minus 0.05 and Nominal =
            // converted 25.5.
            var cmd = new SetDimensionChecksToleranceCommand(CurrentFacade, dimCheck.YieldList(),
                new GDTDimensionTolPlusMinus()
                {
                    Minus = plusMinus.Minus,
                    Plus = plusMinus.Plus,
                    Nominal = (double)buildingVal!
                });

            RunSync(cmd);
            CurrentFacade.Building.ComputeEngine.MarkDirty(dimCheck.GetFirstHolderOfMe(), false);
            CurrentFacade.DemandSweep();

            // Refreshes only the nominal cache from the model, in display units.
            _dimPlusMinusNominal =
                this.GetCriteriaFactoryDoubleForType((ICriteriaDisplaySingleFactory)_criteriaDetail.CriteriaDisplayFactory,
                    ((GDTDimensionTolPlusMinus)dimCheck.Tolerance).Nominal);
        }
    }
    
    /// <summary>
    /// Set only by GetToleranceForCheck when a basic-tolerance check is unequally disposed;
    /// otherwise it stays null.
    /// </summary>
    [Output("GDT Dimension Outer Tolerance.")]
    public double? OuterTolerance { get; private set; } = null;
    private double? LowerTierTolerance { get; set; } = null;

    [Output("Did GD&T Pass or Fail? ")]
    public bool? GdtCheckPass
    {
        get
        {
            // The result comes from the GD&T view model's DidPass data source; any other view
            // model type yields null instead of a pass or fail.
            if (CriteriaDetail is GDTCriteriaDetailViewModel gdtCritDetail)
            {
                return ((IHaveDataSource<bool?>)gdtCritDetail.DidPass).DataSource();
            }

            return null;
        }
    }

    /// <summary>
    /// IsPlusMinus, IsPlusMinusWithNominal, HasLimits and HasOuterTolerance are set only to true,
    /// by GetToleranceForCheck, and never reset.
    /// </summary>
    [Output("GDT Dimension Check with Plus/Minus. ")]
    public bool? IsPlusMinus { get; private set; } = null;
    
    [Output("GDT Dimension Check with Plus/Minus and Nominal. ")]
    public bool? IsPlusMinusWithNominal { get; private set; } = null;

    /// <summary>
    /// HasLimits is set with the limit caches; HasOuterTolerance is set with OuterTolerance.
    /// </summary>
    public bool? HasLimits { get; private set; }
    public bool? HasOuterTolerance { get; private set; }

    [Output("Primary Datum Label")]
    public string? PrimaryDatum
    {
        get
        {
            // Composite checks warn and return null.
            if (CheckForCompositeCheck(nameof(PrimaryDatum)))
            {
                return null;
            }

            var check = ((CriteriaGDT)Criteria.Criteria).Check;

            // Only the first element of the tuple from GetPrimaryAndSecondaryDatums is used. A
            // datum without a label also gives null, the same as a check with no datum.
            if (check.HasPrimaryDatums)
            {
                var (primaryDatum, _) =
                    check.GetPrimaryAndSecondaryDatums(GDTDatumOrder.Primary);
                return primaryDatum?.DatumLabel;
            }

            return null;
        }
    }

    [Output("Primary Datum Label")]
    public string? SecondaryDatum
    {
        get
        {
            if (CheckForCompositeCheck(nameof(SecondaryDatum)))
            {
                return null;
            }

            var check = ((CriteriaGDT)Criteria.Criteria).Check;

            // Same lookup as PrimaryDatum, for the secondary order.
            if (check.HasSecondaryDatums)
            {
                var (secondaryDatum, _) =
                    check.GetPrimaryAndSecondaryDatums(GDTDatumOrder.Secondary);
                return secondaryDatum?.DatumLabel;
            }

            return null;
        }
    }

    [Output("Primary Datum Label")]
    public string? TertiaryDatum
    {
        get
        {
            if (CheckForCompositeCheck(nameof(TertiaryDatum)))
            {
                return null;
            }

            var check = ((CriteriaGDT)Criteria.Criteria).Check;

            // Same lookup as PrimaryDatum, for the tertiary order.
            if (check.HasTertiaryDatums)
            {
                var (tertiaryDatum, _) =
                    check.GetPrimaryAndSecondaryDatums(GDTDatumOrder.Tertiary);
                return tertiaryDatum?.DatumLabel;
            }

            return null;
        }
    }

    [Output("Warning messages related to the GD&T eval")]
    public string? GDTWarningMessages
    {
        get
        {
            // Warnings are read from the view model's building value; a detail backed by another
            // view model type returns null.
            if (CriteriaDetail is GDTCriteriaDetailViewModel gdtCritDetail)
            {
                return gdtCritDetail.WarningMessages.BuildingValue;
            }

            return null;
        }
    }

    [Output("Error message related to the GD&T eval")]
    public string? GDTErrorMessage
    {
        get
        {
            // The error text comes from the view model in the same way; other view model types
            // return null.
            if (CriteriaDetail is GDTCriteriaDetailViewModel gdtCritDetail)
            {
                return gdtCritDetail.ErrorMessage.BuildingValue;
            }

            return null;
        }
    }
    
    [Output("Direction Features for GDT Check.")]
    public List<IN_Data>? DirectionFeatures
    {
        get
        {
            if (CheckForCompositeCheck(nameof(DirectionFeatures)))
            {
                return null;
            }

            List<IN_Data>? dfList = null;

            // A direct cast, so a check that is not a GeometryConstructionGDTCheck throws
            // InvalidCastException here.
            var check = (GeometryConstructionGDTCheck)((CriteriaGDT)Criteria.Criteria).Check;
            var bucket = check.GetDirectionFeaturesBucket();

            // An empty bucket returns null, not an empty list; each child's data is wrapped as
            // IN_Data through the view model the manager maps to it.
            if (bucket.Children.HasElements())
            {
                dfList = new List<IN_Data>();
                bucket.Children.ForEach(df =>
                {
                    dfList.Add(new IN_Data(CurrentFacade.ViewModelManager.ViewModelForToy(df.Data)));
                });
            }

            return dfList;
        }
    }

    [Output("Material Modifier")]
    public string? MaterialModifier
    {
        get
        {
            if (CheckForCompositeCheck(nameof(MaterialModifier)))
            {
                return null;
            }

            var check = ((CriteriaGDT)Criteria.Criteria).Check;

            // Starts as None and is overwritten by the modifier of whichever of the two check
            // types matches.
            GDTMatMod gDTMatMod = GDTMatMod.None;
            if (check is GDTCheckBasicTolWithMatModToy basicTolCheck)
            {
                gDTMatMod = basicTolCheck.Mod;
            }

            if (check is GDTCheckCompositeTruePositionToy compositeTruePosCheck)
            {
                gDTMatMod = compositeTruePosCheck.ModLowerTier;
            }

            // The wrapper supplies the display name used in the returned text.
            MaterialModifierWrapperObject wrapper = new(gDTMatMod);

            // A wrapper name containing '*' and the None modifier both report "None"; otherwise
            // the text is the wrapper name followed by the enum member name in parentheses.
            if (!wrapper.Name.Contains("*") && gDTMatMod != GDTMatMod.None)
            {
                return wrapper.Name + " (" + Enum.GetName(typeof(GDTMatMod), gDTMatMod) + ")";
            }

            return "None";
        }
    }

    [Output("Primary/Secondary/Tertiary Datum Material Modifiers")]
    public Dictionary<string, string>? DatumMaterialModifiers
    {
        get
        {
            if (CheckForCompositeCheck(nameof(DatumMaterialModifiers)))
            {
                return null;
            }

            // A key is added only for a datum order that carries at least one modifier, so a check
            // with none returns an empty dictionary rather than null.
            var dataBuilder = ImmutableSortedDictionary.CreateBuilder<string, string>();

            // The `as` cast leaves check null for other check types, and the null-conditional
            // calls then pass a null bucket to the modifier lookup.
            var check = ((CriteriaGDT)Criteria.Criteria).Check as GeometryConstructionGDTCheck;


            List<GDTMatModToy>? primaryDatumMatMods =
                RemoveMaterialModifiersFromDatumBucketCommand.GetMaterialModifiersFromThing(check
                    ?.GetDatumBucketPrimary());
            if (primaryDatumMatMods != null && primaryDatumMatMods.Any())
            {
                // Several modifiers on one datum are joined into one value with ", ".
                dataBuilder["Primary"] =
                    string.Join(", ", primaryDatumMatMods.Select(mm => mm.Mod.ToString()));
            }

            List<GDTMatModToy>? secondaryDatumMatMods =
                RemoveMaterialModifiersFromDatumBucketCommand.GetMaterialModifiersFromThing(check
                    ?.GetDatumBucketSecondary());
            if (secondaryDatumMatMods != null && secondaryDatumMatMods.Any())
            {
                dataBuilder["Secondary"] =
                    string.Join(", ", secondaryDatumMatMods.Select(mm => mm.Mod.ToString()));
            }

            List<GDTMatModToy>? tertiaryDatumMatMods =
                RemoveMaterialModifiersFromDatumBucketCommand.GetMaterialModifiersFromThing(check
                    ?.GetDatumBucketTertiary());
            if (tertiaryDatumMatMods != null && tertiaryDatumMatMods.Any())
            {
                dataBuilder["Tertiary"] =
                    string.Join(", ", tertiaryDatumMatMods.Select(mm => mm.Mod.ToString()));
            }

            // The builder's contents are copied into a plain Dictionary for the caller.
            return dataBuilder.ToDictionary();
        }
    }

    [ScriptableMethod("Set Primary/Secondary/Tertiary datum on GDT check.")]
    public void SetDatum(string datumLabelForPrimary, string? datumLabelForSecondary = null,
        string? datumLabelForTertiary = null)
    {
        // Blank and whitespace labels count as absent; the call fails only when all three are
        // blank.
        if (string.IsNullOrWhiteSpace(datumLabelForPrimary) && string.IsNullOrWhiteSpace(datumLabelForSecondary) &&
            string.IsNullOrWhiteSpace(datumLabelForTertiary))
        {
            throw new ScriptCommandException(
                "At least one datum must be provided",
                ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
        }

        var check = ((CriteriaGDT)Criteria.Criteria).Check;

        if (!string.IsNullOrWhiteSpace(datumLabelForPrimary))
        {
            // A label resolves to the first GeometryConstruction under the building's data node,
            // drilling into containers, whose DatumLabel equals it with case-sensitive ordinal
            // comparison.
            var feat = CurrentFacade.Building.DataNode.GetChildToysOfTypeAndDrillContainers<GeometryConstruction>()
                .FirstOrDefault(gc => gc.DatumLabel != null && gc.DatumLabel.Equals(datumLabelForPrimary));
            if (feat == null)
            {
                throw new ScriptCommandException("Datum label must be set on a feature!",
                    ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            }

            // Each order runs its own command straight away, so if a later label is missing the
            // exception comes after the earlier datums were already added.
            var pDatumCmd = new AddGDTDatumCommand(CurrentFacade, feat, null,
                PrescribedChild.GdtCheckPrimary, check.YieldList());
            RunSync(pDatumCmd);
        }

        // Same lookup and command as the primary datum, targeting the secondary slot.
        if (!string.IsNullOrWhiteSpace(datumLabelForSecondary))
        {
            var feat = CurrentFacade.Building.DataNode.GetChildToysOfTypeAndDrillContainers<GeometryConstruction>()
                .FirstOrDefault(gc => gc.DatumLabel != null && gc.DatumLabel.Equals(datumLabelForSecondary));
            if (feat == null)
            {
                throw new ScriptCommandException("Datum label must be set on a feature!",
                    ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            }

            var pDatumCmd = new AddGDTDatumCommand(CurrentFacade, feat, null,
                PrescribedChild.GdtCheckSecondary, check.YieldList());
            RunSync(pDatumCmd);
        }

        // Same lookup and command as the primary datum, targeting the tertiary slot.
        if (!string.IsNullOrWhiteSpace(datumLabelForTertiary))
        {
            var feat = CurrentFacade.Building.DataNode.GetChildToysOfTypeAndDrillContainers<GeometryConstruction>()
                .FirstOrDefault(gc => gc.DatumLabel != null && gc.DatumLabel.Equals(datumLabelForTertiary));
            if (feat == null)
            {
                throw new ScriptCommandException("Datum label must be set on a feature!",
                    ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            }

            var pDatumCmd = new AddGDTDatumCommand(CurrentFacade, feat, null,
                PrescribedChild.GdtCheckTertiary, check.YieldList());
            RunSync(pDatumCmd);
        }
    }


    [ScriptableMethod("Remove Primary/Secondary/Tertiary Datum from GDT check.")]
    public void RemoveDatum(bool primaryDatum, bool? secondaryDatum = default, bool? tertiaryDatum = default)
    {
        // Returns early only when primary is false and both others are left null. An explicit
        // false still runs on, so the type check below can still throw.
        if (!primaryDatum &&
            secondaryDatum is null &&
            tertiaryDatum is null)
        {
            return;
        }

        var check = ((CriteriaGDT)Criteria.Criteria).Check;

        // Removal goes through the toleranced toy's path, which requires that toy to be a
        // GeometryConstruction.
        if (_tolerancedCriteriaProvider.Toy.GetToy() is not GeometryConstruction tolCriteriaSetThing)
        {
            throw new InvalidOperationException("Invalid type for datum removal.");
        }

        if (primaryDatum)
        {
            // When the check has no primary datum, nothing is run and the method moves on to the
            // other orders.
            var (pDatum, _) = check.GetPrimaryAndSecondaryDatums(GDTDatumOrder.Primary);
            if (pDatum != null)
            {
                // The datum is named by the toy path, the check's descriptive name and the enum
                // name of the order, with true as the last argument.
                var pDatumCmd = new IN_AddDatumToCheck(tolCriteriaSetThing.GetPath(), check.DescriptiveName, null,
                    Enum.GetName(typeof(GDTDatumOrder), GDTDatumOrder.Primary), true);
                // Task.Run with Wait blocks the caller until the script command, the dirty mark
                // and the sweep all finish; a failure inside comes out as an AggregateException.
                Task.Run(async () =>
                {
                    await RunScriptCmdSync(pDatumCmd);
                    CurrentFacade.Building.ComputeEngine.MarkDirty(this._tolerancedCriteriaProvider.Toy.GetToy().GetFirstHolderOfMe(), false);
                    CurrentFacade.DemandSweep();
                }).Wait();
                // After removing the primary datum the method returns unless a secondary or
                // tertiary removal was also requested in the same call.
                if (secondaryDatum != true && tertiaryDatum != true)
                {
                    return;
                }
            }
        }

        // Only an explicit true removes the secondary datum; null and false both skip it.
        if (secondaryDatum is { } setSecondary && setSecondary)
        {
            var (sDatum, _) = check.GetPrimaryAndSecondaryDatums(GDTDatumOrder.Secondary);
            if (sDatum != null)
            {
                var pDatumCmd = new IN_AddDatumToCheck(tolCriteriaSetThing.GetPath(), check.DescriptiveName, null,
                    Enum.GetName(typeof(GDTDatumOrder), GDTDatumOrder.Secondary), true);
                Task.Run(async () =>
                {
                    await RunScriptCmdSync(pDatumCmd);
                    CurrentFacade.Building.ComputeEngine.MarkDirty(this._tolerancedCriteriaProvider.Toy.GetToy().GetFirstHolderOfMe(), false);
                    CurrentFacade.DemandSweep();
                }).Wait();
            }
        }

        // As with the secondary datum, only an explicit true removes the tertiary one, and only
        // when the check has one.
        if (tertiaryDatum is { } setTertiary && setTertiary)
        {
            var (tDatum, _) = check.GetPrimaryAndSecondaryDatums(GDTDatumOrder.Tertiary);
            if (tDatum != null)
            {
                var pDatumCmd = new IN_AddDatumToCheck(tolCriteriaSetThing.GetPath(), check.DescriptiveName, null,
                    Enum.GetName(typeof(GDTDatumOrder), GDTDatumOrder.Tertiary), true);
                Task.Run(async () =>
                {
                    await RunScriptCmdSync(pDatumCmd);
                    CurrentFacade.Building.ComputeEngine.MarkDirty(this._tolerancedCriteriaProvider.Toy.GetToy().GetFirstHolderOfMe(), false);
                    CurrentFacade.DemandSweep();
                }).Wait();
            }
        }
    }

    [ScriptableMethod(
        "Set Material Modifier on GDT check. Modifiers can be 'Least Material Condition', 'Maximum Material Condition' or 'None'.")]
    public void SetMaterialModifier(string matModifier)
    {
        var check = ((CriteriaGDT)Criteria.Criteria).Check;

        // The command addresses the check through the toleranced toy's path, so that toy must be a
        // GeometryConstruction.
        if (_tolerancedCriteriaProvider.Toy.GetToy() is not GeometryConstruction tolCriteriaSetThing)
        {
            throw new InvalidOperationException("Invalid type for datum removal.");
        }

        // The modifier string goes unchanged to IN_AddMaterialModifier along with the check's
        // descriptive name; it is not validated here.
        var matModCmd = new IN_AddMaterialModifier(tolCriteriaSetThing.GetPath(), check.DescriptiveName, matModifier,
            true);

        // Blocks until the command, the dirty mark and the sweep finish, the same pattern as
        // RemoveDatum.
        Task.Run(async () =>
        {
            await RunScriptCmdSync(matModCmd);
            CurrentFacade.Building.ComputeEngine.MarkDirty(this._tolerancedCriteriaProvider.Toy.GetToy().GetFirstHolderOfMe(), false);
            CurrentFacade.DemandSweep();
        }).Wait();
    }

    /// <summary>
    /// Shared guard: on composite checks it adds a warning naming the property and returns true,
    /// and every caller then returns null.
    /// </summary>
    private bool CheckForCompositeCheck(string propertyName)
    {
        if (_isComposite)
        {
            AddWarning($"Property '{propertyName}' is not currently supported for GD&T Composite check.");
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns the tolerance zone of a basic-tolerance check in display units. As a side effect it
    /// fills the outer tolerance, limit and plus/minus caches and flags; dimension checks and all
    /// other check types return null.
    /// </summary>
    private double? GetToleranceForCheck(CriteriaGDT crit)
    {
        var check = crit.Check;

        if (check is GDTCheckBasicTolToy basicTolCheck)
        {
            // Unequally disposed checks also publish their outer tolerance, converted through
            // _displayFactory.
            if (basicTolCheck is IUnequallyDisposed udCheck)
            {
                HasOuterTolerance = true;
                OuterTolerance = this.GetCriteriaFactoryDoubleForType(_displayFactory, udCheck.OuterTolerance);

                if (!_initializing)
                {
                    ScriptLogger.Log(
                        "GDT check has Outer Tolerance value.");
                }
            }

            // The zone is converted through the criteria display factory, not through
            // _displayFactory as the outer tolerance is.
            return this.GetCriteriaFactoryDoubleForType((ICriteriaDisplaySingleFactory)_criteriaDetail.CriteriaDisplayFactory,
                basicTolCheck.ToleranceZone);
        }

        if (check is GDTCheckDimensionToy dimensionTolCheck)
        {
            GDTDimensionTol tol = dimensionTolCheck.Tolerance;

            // Limit and plus/minus forms are tested separately, so one dimension tolerance can
            // fill more than one group of caches if it matches both.
            if (tol is GDTDimensionTolLimit limit)
            {
                HasLimits = true;
                _highLimit = this.GetCriteriaFactoryDoubleForType(_displayFactory, limit.High);
                _lowLimit = this.GetCriteriaFactoryDoubleForType(_displayFactory, limit.Low);
                if (!_initializing)
                {
                    ScriptLogger.Log(
                        "GDT Dimension check has High/Low limits.");
                }
            }

            // If a tolerance matches both plus/minus patterns, the with-nominal branch wins
            // because of the else.
            if (tol is GDTDimensionTolPlusMinus plusMinus)
            {
                IsPlusMinusWithNominal = true;
                _dimPlus = this.GetCriteriaFactoryDoubleForType(_displayFactory, plusMinus.Plus);
                _dimMinus = this.GetCriteriaFactoryDoubleForType(_displayFactory, plusMinus.Minus);
                _dimPlusMinusNominal = this.GetCriteriaFactoryDoubleForType(_displayFactory, plusMinus.Nominal);
                if (!_initializing)
                {
                    ScriptLogger.Log(
                        "GDT Dimension check has Plus/Minus and Nominal values.");
                }
            }
            else if (tol is GDTDimensionTolPlusMinusNoNominal plusMinusNoNominal)
            {
                IsPlusMinus = true;
                _dimPlus = this.GetCriteriaFactoryDoubleForType(_displayFactory, plusMinusNoNominal.Plus);
                _dimMinus = this.GetCriteriaFactoryDoubleForType(_displayFactory, plusMinusNoNominal.Minus);
                if (!_initializing)
                {
                    ScriptLogger.Log(
                        "GDT Dimension check has Plus/Minus values.");
                }
            }
        }


        // Dimension checks end here too, so callers get their values from the caches, not from the
        // return value.
        return null;
    }

    protected override string GetNominalOutput()
    {
        // GD&T criteria always report a nominal of 0, formatted as "Nominal: 0  ".
        return $"Nominal: {0d}  ";
    }

    protected override string GetToleranceOutput()
    {
        var gdtCriteria = ((CriteriaGDT)base.Criteria.Criteria);

        // Pattern criteria list one line per feature evaluation. Each GetToleranceForCheck call
        // also overwrites this object's caches and flags with that instance's values.
        if (gdtCriteria is IPatternCriteriaGDT patternCriteriaGDT)
        {
            var patternString = "Pattern tolerances:\r\n";

            foreach (CriteriaGDT patGDTCritInstance in patternCriteriaGDT.FeatureEvaluations)
            {
                patternString += "Tolerance:  ";
                var toleranceToDisplay = GetToleranceForCheck(patGDTCritInstance);
                // A null result, as for a dimension instance, appends an empty value. Example:
                // instances with 0.1 and 0.2 give "Pattern tolerances:", then "Tolerance:  0.1"
                // and "Tolerance:  0.2", each on its own CRLF-ended line.
                patternString += toleranceToDisplay + "\r\n";
            }

            return patternString;
        }

        if (gdtCriteria.Check is GDTCheckBasicTolToy)
        {
            // Bonus is the allowed tolerance minus the upper tolerance, and the shown tolerance
            // adds it back. Example: upper 0.1 and allowed 0.15 give bonus 0.05 and tolerance
            // 0.15.
            if (gdtCriteria.Check.LastEvalResults.HasAllowedTolerance(out var checkAllowedTolerance))
            {
                var bonus = checkAllowedTolerance - gdtCriteria.GetTolerance().Upper;
                var tolerance = gdtCriteria.GetTolerance().Upper + bonus;

                return
                    $"Tolerance: {this.GetCriteriaFactoryDoubleForType((ICriteriaDisplaySingleFactory)_criteriaDetail.CriteriaDisplayFactory, tolerance)}  Bonus Tolerance: {ConvertFromBuildingToDisplayLength(bonus)}  ";
            }

            // Without an allowed tolerance, the label builder formats the criterion's tolerance in
            // script units through the length conversion.
            return
                $"Tolerance: {ToleranceLabelBuilder.GetToleranceString(gdtCriteria.GetTolerance(), new ConvertToScriptUnits(ConvertFromBuildingToDisplayLength))}  ";
        }


        // Diameter checks reuse the public properties, which return the caches and throw when the
        // factory is not a deviation factory.
        if (gdtCriteria.Check is GDTCheckDiameterToy diaCheck)
        {
            if (diaCheck.Tolerance is GDTDimensionTolLimit)
            {
                return $"High Limit: {HighLimit}  Low Limit: {LowLimit}  ";
            }

            if (diaCheck.Tolerance is GDTDimensionTolPlusMinus)
            {
                return $"Plus: {Plus}  Minus: {Minus}  Nominal w/Limit: {PlusMinusNominal}  ";
            }

            if (diaCheck.Tolerance is GDTDimensionTolPlusMinusNoNominal)
            {
                return $"Plus: {Plus}  Minus: {Minus}   ";
            }
        }

        // Any other case, including dimension checks that are not diameter checks, yields "NaN".
        return "NaN";
    }


    /// <summary>
    /// Builds one line per feature evaluation of a pattern criterion; non-pattern criteria give an
    /// empty string.
    /// </summary>
    public string PatternToOutput()
    {
        string res = "";
        if (Criteria.Criteria as CriteriaGDT is IPatternCriteriaGDT)
        {
            // A direct cast, so a pattern criterion must be backed by a
            // GDTPatternCriteriaDetailViewModel or this throws.
            foreach (GDTCriteriaDetailViewModel featureEntry in ((GDTPatternCriteriaDetailViewModel)CriteriaDetail)
                     .FeatureEvaluations)
            {
                var active = featureEntry.Active;
                res +=
                    $"{Criteria.Criteria.Id.CriteriaName()} ({featureEntry.CriteriaDisplayFactory.CreateNameDisplayProperty().BuildingValue})  Active: {active}  ";

                // CRLF pairs become spaces so each feature's fields stay on its single line, which
                // ends with "\n".
                var nominalStr =
                    featureEntry.NominalString.Replace("\r\n", " ");
                res += $"Nominal: {nominalStr}  ";

                var actualStr =
                    featureEntry.ActualString.Replace("\r\n", " ");
                res += $"Actual: {actualStr}  ";

                // Every pattern entry is reported as a GD&T criterion.
                res += $"Is GD&T?: True  ";

                var toleranceStr =
                    featureEntry.ToleranceString.Replace("\r\n", " ");
                res += $"Tolerance: {toleranceStr}  ";

                var deltaStr =
                    featureEntry.DeltaString.Replace("\r\n", " ");
                res += $"Deviation: {deltaStr}  ";

                res += $"Did Pass: {((IHaveDataSource<bool?>)featureEntry.DidPass).DataSource()}\n";
            }
        }

        return res;
    }
}
