/*
 * Scripting command that adds a diameter or radius size check to a feature, with explicit low and
 * high tolerance limits. OnGetCommandFromThis resolves the feature, builds the check toy and
 * refuses every other check type. MappedCommand adds the toy with an AddGDTCheckCommand, and
 * HarvestResults writes both limits onto the toy that command reports. When a UI action is
 * recorded, SetInputs fills the limits from a newly created check of the same type. Helper offers
 * only the size check types a feature supports.
 */
using System;
using System.ComponentModel;
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using BrasaVel.Data.Base;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Metrology;
using GARSALIA.GDT;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;

namespace BrasaVel.Actions.GDT;

[Category("GDT")]
[ExposeToScripting(Description = "Add GDT Dimension Check.")]
public class IN_AddGDTDimensionCheck : IN_AddGDTCheckBase
{
    public IN_AddGDTDimensionCheck() { }

    /// <summary>
    /// IN_AddGDTCheckBase calls this with the recorded check's limits when recording a dimension
    /// check. The parameterless constructor instead starts from the defaults of
    /// GDTDimensionTolLimit.
    /// </summary>
    public IN_AddGDTDimensionCheck(string featureName, string checkType, double toleranceLowLimit = .005,
                                   double toleranceHighLimit = 0.005
    ) : base(featureName, checkType)
    {
        ToleranceLowerLimit = toleranceLowLimit;
        ToleranceUpperLimit = toleranceHighLimit;
    }

    /// <summary>
    /// Both limits are in the script's display length unit, and HarvestResults converts them to
    /// building units. ToleranceUpperLimit follows the same rule.
    /// </summary>
    [Input("Check tolerance lower limit.  Defaults to 0.", 2, false, "0", null, -1, false, "", false,
        ExcludeFromValidation = true
    )]
    public double ToleranceLowerLimit { get; set; } = new GDTDimensionTolLimit().Low;

    [Input("Check tolerance upper limit.  Defaults to 0.", 3, false, "0", null, -1, false, "", false,
        ExcludeFromValidation = true
    )]
    public double ToleranceUpperLimit { get; set; } = new GDTDimensionTolLimit().High;

    /// <summary>
    /// This override does not call the base version, so _featureParent and CheckType must already
    /// be set. The limits come from a fresh toy attached to the building, converted from building
    /// to display units, and not from cmd.NewCheck.
    /// </summary>
    protected override void SetInputs(SwapOutCheckToyCommand cmd)
    {
        if (cmd.NewCheck is GDTCheckDimensionToy)
        {
            var validCheckTypes = ValidCheckTypes;
            var newToy = ValidateAndCreateNewCheckToy(cmd.Facade, validCheckTypes);
            newToy.OnToyAttachedToBuilding(cmd.Facade.Building);
            var tolerance = (GDTDimensionTolLimit)((GDTCheckDimensionToy)newToy).Tolerance;


            ToleranceLowerLimit = ScriptableObject.ConvertFromBuildingToDisplayLength(cmd.Facade, LengthUnit, AngleUnit, tolerance.Low);
            ToleranceUpperLimit = ScriptableObject.ConvertFromBuildingToDisplayLength(cmd.Facade, LengthUnit, AngleUnit, tolerance.High);
        }
    }

    protected override ICommandBase MappedCommand =>
        new AddGDTCheckCommand(CurrentFacade, _newCheckToy, (IGDTBucket)_featureParent);

    protected override SwapOutCheckToyCommand OnGetCommandFromThis()
    {
        InputValidator.Parse<IGDTBucket>(() => FeatureName, out IGDTBucket bucket);
        // Only a GeometryConstruction is taken as the parent here, whereas IN_AddGDTCheck takes
        // any MetrologyBuildingToy.
        _featureParent = (GeometryConstruction)bucket;

        var validCheckTypes = ValidCheckTypes;
        _newCheckToy = ValidateAndCreateNewCheckToy(CurrentFacade, validCheckTypes);
        if (_newCheckToy == null)
        {
            throw new ScriptCommandException(CheckType + " not created.  Make sure " + CheckType +
                                             " is valid for feature type.",
                                             ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
        }

        // Returning null is the success path, because the check is added through MappedCommand.
        // Non-size checks fall through to the exception below and belong to IN_AddGDTCheck.
        if (_newCheckToy is GDTCheckDiameterToy || _newCheckToy is GDTCheckRadiusToy)
        {
            return null;
        }

        throw new ScriptCommandException(CheckType + " not created.  Use IN_AddGDTCheck for a regular form check.",
                                         ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
    }

    /// <summary>
    /// Takes the toy the mapped command produced and sets its Low and High in place from the
    /// converted display values. Unlike IN_AddGDTCheck, there is no default-tolerance switch and no
    /// datum handling.
    /// </summary>
    protected override void HarvestResults()
    {
        _newCheckToy = ((AddGDTCheckCommand)_mappedCommand).NewToy;
        if (_newCheckToy != null)
        {
            if (_newCheckToy is GDTCheckDimensionToy checkDimension)
            {
                SetFacade(CurrentFacade);
                
                
                ((GDTDimensionTolLimit)checkDimension.Tolerance).Low = ConvertToBuildingLength(ToleranceLowerLimit);
                ((GDTDimensionTolLimit)checkDimension.Tolerance).High = ConvertToBuildingLength(ToleranceUpperLimit);
            }
        }
    }

    [AutoCompleteFiltered]
    public static AutoCompleteItems Helper(IFacade facade, string propertyName, object filterValue)
    {
        if (propertyName == "CheckType")
        {
            var cubby = ScriptableObject.FindCubbyForFacade(facade, (string)filterValue);
            if (cubby != null)
            {
                var geometryConstruction = (GeometryConstruction)cubby.Data;
                var checks = geometryConstruction.GetValidCheckTypesForGDTBucketHolder();

                var checkDetail = new AutoCompleteItem(typeof(string));
                foreach (var t in checks)
                {
                    // Only diameter and radius types are offered, matching what
                    // OnGetCommandFromThis accepts. Each one is instantiated just to read its
                    // DescriptiveName.
                    if (t == typeof(GDTCheckDiameterToy) || t == typeof(GDTCheckRadiusToy))
                    {
                        var check = Activator.CreateInstance(t);

                        checkDetail.Add(new ValueDetail
                            { Value = ((GeometryConstructionGDTCheck)check).DescriptiveName, Description = ((GeometryConstructionGDTCheck)check).DescriptiveName
                }
                        );
                    }
                }

                checkDetail.Sort((detail, valueDetail) =>
                                     ((string)detail.Value).CompareTo((string)valueDetail.Value));

                return new AutoCompleteItems { checkDetail };
            }
        }

        return null;
    }
}
