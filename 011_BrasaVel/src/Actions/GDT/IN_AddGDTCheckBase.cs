/*
 * Shared base for the scripting commands that add a GD&T check: it holds the feature path and
 * check name and turns the check name into a new check toy. When a SwapOutCheckToyCommand is
 * recorded, OnSetThisFromCommand reads the feature and the check from it. It then hands the
 * recording to IN_AddGDTCheck or IN_AddGDTDimensionCheck according to the check's kind, or marks
 * the command ignored when no usable feature is found. When a script runs, subclasses set
 * _featureParent and then use ValidCheckTypes and ValidateAndCreateNewCheckToy. The base cannot
 * run by itself, because its OnGetCommandFromThis throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using BrasaVel.Data.Base;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.GDT;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;
using GARSALIA.GDT;

namespace BrasaVel.Actions.GDT;

/// <summary>
///     Generic AddGDTCheck command.  Hide from UI Script Editor.
/// </summary>
[ExposeToScripting(HideFromUI = true, Description = "Generic AddGDTCheck command.  Hide from UI Script Editor.")]
public class IN_AddGDTCheckBase : ScriptingCommandWithFacade<SwapOutCheckToyCommand>
{
    /// <summary>
    ///     Name of feature to apply the GDT check to.
    /// </summary>
    [ToyInput("Feature where check should be added", typeof(IGDTBucket), null, 0, true, "",
        ExcludeFromValidation = true)]
    public string FeatureName { get; set; }

    /// <summary>
    ///     Type of check to add.
    /// </summary>
    [ToyInput("Type of GD&T check", typeof(GeometryConstructionGDTCheck), null, 1, true, "", ExcludeFromValidation = true,
        FilterArgIndex = 0
    )]
    public string CheckType { get; set; }

    /// <summary>
    /// The feature that receives the check. It must be set before ValidCheckTypes is read.
    /// </summary>
    protected MetrologyBuildingToy _featureParent;
    /// <summary>
    /// The check being added. It is set during validation and then replaced in HarvestResults by
    /// the toy the mapped command reports.
    /// </summary>
    protected GDTCheckToy _newCheckToy;

    public IN_AddGDTCheckBase() { }

    public IN_AddGDTCheckBase(string featureName, string checkType)
    {
        FeatureName = featureName;
        CheckType = checkType;
    }

    /// <summary>
    /// SetInputs runs first because it sets _featureParent, and that field decides whether any
    /// mapped command is created.
    /// </summary>
    protected override void OnSetThisFromCommand(SwapOutCheckToyCommand cmd)
    {
        SetInputs(cmd);
        if (_featureParent != null)
        {
            if (cmd.NewCheck is GDTCheckBasicTolToy)
            {
                // _featureParent is copied into the new command because the subclass SetInputs,
                // called next, reads it without setting it.
                MappedSetCommand = new IN_AddGDTCheck(_featureParent.GetPath(), cmd.NewCheck.DescriptiveName)
                    { _featureParent = _featureParent };
                ((IN_AddGDTCheckBase)MappedSetCommand).SetInputs(cmd);
            }
            else if (cmd.NewCheck is GDTCheckDimensionToy dim)
            {
                // The recorded check's low and high limits go to the constructor. The subclass
                // SetInputs that follows then sets both limits from the defaults of a newly
                // created check of the same type.
                MappedSetCommand = new IN_AddGDTDimensionCheck(_featureParent.GetPath(), cmd.NewCheck.DescriptiveName,
                                                               ((GDTDimensionTolLimit)dim.Tolerance).Low, ((GDTDimensionTolLimit)dim.Tolerance).High
                )
                                       {
                                           _featureParent = _featureParent
                                       };
                ((IN_AddGDTDimensionCheck)MappedSetCommand).SetInputs(cmd);
            }
        }
        else
        {
            // No geometry construction or pattern was found among the command's buckets, so
            // nothing is recorded.
            IgnoreCommand = true;
        }

        base.OnSetThisFromCommand(cmd);
    }

    /// <summary>
    /// Asks the feature which check types it supports. Only GeometryConstruction and PatternToy
    /// parents are handled, and any other parent raises a failure.
    /// </summary>
    protected List<Type> ValidCheckTypes
    {
        get
        {
            var validCheckTypes = new List<Type>();

            if (_featureParent is GeometryConstruction geometryConstruction)
            {
                validCheckTypes = geometryConstruction.GetValidCheckTypesForGDTBucketHolder();
            }
            else if (_featureParent is PatternToy patternToy)
            {
                validCheckTypes = patternToy.GetValidCheckTypesForGDTBucketHolder();
            }
            else
            {
                throw new ScriptCommandException("No valid check types for " + _featureParent.Name,
                                                 ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure
                );
            }


            return validCheckTypes;
        }
    }

    protected virtual void SetInputs(SwapOutCheckToyCommand cmd)
    {
        // Only the first bucket is considered, and it is accepted only as a GeometryConstruction
        // or PatternToy. Otherwise _featureParent keeps its earlier value.
        var gdtBucket = cmd.GdtBuckets.FirstOrDefault();
        if (gdtBucket != null && (gdtBucket is GeometryConstruction || gdtBucket is PatternToy))
        {
            _featureParent = (MetrologyBuildingToy)gdtBucket;
            FeatureName = _featureParent?.GetPath();
        }

        // This line runs whether or not a bucket was accepted, so FeatureName becomes null while
        // _featureParent is null.
        FeatureName = _featureParent?.GetPath();
        CheckType = cmd.NewCheck.DescriptiveName;
    }

    /// <summary>
    /// The base builds no command itself. Each subclass overrides this method.
    /// </summary>
    protected override SwapOutCheckToyCommand OnGetCommandFromThis()
    {
        throw new InvalidOperationException();
    }

    public override bool IgnoreCommand { get; set; }

    /// <summary>
    /// Picks a type from validCheckTypes whose name contains CheckType with its spaces removed,
    /// then creates an instance of that type. It returns null when the chosen type matches none of
    /// the listed classes, and callers treat that as a failure.
    /// </summary>
    protected GDTCheckToy ValidateAndCreateNewCheckToy(IFacade facade, List<Type> validCheckTypes)
    {
        Type checkType = null;
        GDTCheckToy newCheckToy = null;

        // For example, "True Position" becomes "TruePosition". That string is contained in both
        // GDTCheckTruePositionToy and GDTCheckCompositeTruePositionToy, so the ambiguous branch
        // below picks one. The Contains test is case-sensitive.
        string strippedCheckName = CheckType.Replace(" ", string.Empty);
        var typeResults = validCheckTypes.Where(c => c.Name.Contains(strippedCheckName));
        // When several types match, the word composite in the check name, in any case, selects a
        // composite type. Otherwise the first non-composite type is taken. If that filter finds
        // nothing, checkType stays null and the check below throws.
        if (typeResults.Count() > 1)
        {
            //search for composite in checkname

            if (strippedCheckName.ToLower().Contains("composite"))
            {
                checkType = typeResults.FirstOrDefault(t => t.Name.Contains("Composite"));
            }
            else
            {
                checkType = typeResults.FirstOrDefault(t => !t.Name.Contains("Composite"));
            }
        }
        else if (typeResults.Any())
        {
            checkType = typeResults.First();
        }
        else
        {
            // No valid type name contains the stripped check name, for example when the feature
            // does not support that check.
            throw new ScriptCommandException($"'{CheckType}' is not a valid check for '{FeatureName}'",
                                             ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure
            );
        }

        if (checkType == null)
        {
            throw new ScriptCommandException(
                $"GDT Check type '{CheckType}' is not found or is not valid for '{FeatureName}'.",
                ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure
            );
        }

        // The cases are tested from top to bottom with IsAssignableFrom, so the first listed class
        // that checkType is, or derives from, decides which toy is created.
        switch (checkType)
        {
            case Type t when typeof(GDTCheckAngularityToy).IsAssignableFrom(t):
                newCheckToy = new GDTCheckAngularityToy();
                break;
            case Type t when typeof(GDTCheckCircularRunoutToy).IsAssignableFrom(t):
                newCheckToy = new GDTCheckCircularRunoutToy();
                break;
            case Type t when typeof(GDTCheckCircularityToy).IsAssignableFrom(t):
                newCheckToy = new GDTCheckCircularityToy();
                break;
            case Type t when typeof(GDTCheckCompositeLineProfileToy).IsAssignableFrom(t):
                newCheckToy = new GDTCheckCompositeLineProfileToy();
                break;
            case Type t when typeof(GDTCheckCompositeSurfaceProfileToy).IsAssignableFrom(t):
                newCheckToy = new GDTCheckCompositeSurfaceProfileToy();
                break;
            case Type t when typeof(GDTCheckCompositeTruePositionToy).IsAssignableFrom(t):
                newCheckToy = new GDTCheckCompositeTruePositionToy();
                break;
            case Type t when typeof(GDTCheckConcentricityToy).IsAssignableFrom(t):
                newCheckToy = new GDTCheckConcentricityToy();
                break;
            case Type t when typeof(GDTCheckCylindricityToy).IsAssignableFrom(t):
                newCheckToy = new GDTCheckCylindricityToy();
                break;
            case Type t when typeof(GDTCheckFlatnessToy).IsAssignableFrom(t):
                newCheckToy = new GDTCheckFlatnessToy();
                break;
            case Type t when typeof(GDTCheckLineProfileToy).IsAssignableFrom(t):
                newCheckToy = new GDTCheckLineProfileToy();
                break;
            case Type t when typeof(GDTCheckParallelismToy).IsAssignableFrom(t):
                newCheckToy = new GDTCheckParallelismToy();
                break;
            case Type t when typeof(GDTCheckPerpendicularityToy).IsAssignableFrom(t):
                newCheckToy = new GDTCheckPerpendicularityToy();
                break;
            case Type t when typeof(GDTCheckStraightnessToy).IsAssignableFrom(t):
                newCheckToy = new GDTCheckStraightnessToy();
                break;
            case Type t when typeof(GDTCheckSurfaceProfileToy).IsAssignableFrom(t):
                newCheckToy = new GDTCheckSurfaceProfileToy();
                break;
            case Type t when typeof(GDTCheckSymmetryToy).IsAssignableFrom(t):
                newCheckToy = new GDTCheckSymmetryToy();
                break;
            case Type t when typeof(GDTCheckTotalRunoutToy).IsAssignableFrom(t):
                newCheckToy = new GDTCheckTotalRunoutToy();
                break;
            case Type t when typeof(GDTCheckTruePositionToy).IsAssignableFrom(t):
                newCheckToy = new GDTCheckTruePositionToy();
                break;
            case Type t when typeof(GDTCheckWidthToy).IsAssignableFrom(t):
                newCheckToy = new GDTCheckWidthToy();
                break;
            case Type t when typeof(GDTCheckDiameterToy).IsAssignableFrom(t):
                newCheckToy = new GDTCheckDiameterToy();
                break;
            case Type t when typeof(GDTCheckRadiusToy).IsAssignableFrom(t):
                newCheckToy = new GDTCheckRadiusToy();
                break;
        }

        return newCheckToy;
    }
}
