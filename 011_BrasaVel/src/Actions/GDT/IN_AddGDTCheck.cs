/*
 * Scripting command that adds a non-size GD&T check to a feature, then optionally applies a
 * tolerance and up to three datums. When a script runs, OnGetCommandFromThis resolves FeatureName
 * to the feature and builds the new check toy. MappedCommand wraps both in an AddGDTCheckCommand,
 * and HarvestResults takes the toy that command reports to set its tolerance and attach datums.
 * When a UI action is recorded, SetInputs fills Tolerance from a freshly created check of the same
 * type. Diameter and radius checks are refused here and left to IN_AddGDTDimensionCheck.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using GARSALIA.Core;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Framework;
using GARSALIA.GDT;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using BrasaVel.Data.Base;

namespace BrasaVel.Actions.GDT;

[Category("GDT")]
[ExposeToScripting(Description = "Add GDT Check.")]
public class IN_AddGDTCheck : IN_AddGDTCheckBase
{
    public IN_AddGDTCheck() { }

    /// <summary>
    /// IN_AddGDTCheckBase calls this with only the feature path and check name when recording, so
    /// recorded commands keep UseDefaultTolerance true and have a null Datums list.
    /// </summary>
    public IN_AddGDTCheck(string featureName, string checkType, List<string> datums = null,
                          bool useDefaultTolerance = true, double tolerance = 0.005
    ) : base(featureName, checkType)
    {
        Datums = datums;
        UseDefaultTolerance = useDefaultTolerance;
        Tolerance = tolerance;
    }

    /// <summary>
    ///     List of datums to add to GDT check.  Datum order determines primary, secondary and tertiary datums.
    /// </summary>
    [ListInput("List of datums to add to GDT check.  Datum order determines primary, secondary and tertiary datums.",
        typeof(string), typeof(GeometryConstruction), null, 2, false, "", ExcludeFromValidation = true,
        DefaultValue = "None"
    )]
    [CanBeNull]
    public List<string> Datums { get; set; }

    /// <summary>
    /// When true, the new check keeps its default tolerance and HarvestResults does not apply
    /// Tolerance.
    /// </summary>
    [Input("Use default tolerance for new GDT check", 3, false, "True", null, -1, false, "", false,
        ExcludeFromValidation = true
    )]
    public bool UseDefaultTolerance { get; set; } = true;

    /// <summary>
    /// Tolerance is held in the script's display length unit. SetInputs converts into it from
    /// building units, and HarvestResults converts it back. It is applied only when
    /// UseDefaultTolerance is false.
    /// </summary>
    [Input("Check tolerance.  Defaults to .005.", 4, false, "0.005", null, -1, false, "", false,
        ExcludeFromValidation = true
    )]
    public double Tolerance { get; set; } = .005;

    /// <summary>
    /// This override does not call the base version, so _featureParent and CheckType must already
    /// be set by the caller.
    /// </summary>
    protected override void SetInputs(SwapOutCheckToyCommand cmd)
    {
        if (cmd.NewCheck is GDTCheckBasicTolToy)
        {
            var validCheckTypes = ValidCheckTypes;

            // A new toy of the requested type is built and attached to the building only so that
            // its default tolerance zone can be read. It is not the recorded cmd.NewCheck.
            var newToy = ValidateAndCreateNewCheckToy(cmd.Facade, validCheckTypes);

            newToy.OnToyAttachedToBuilding(cmd.Facade.Building);

            var tolerance = ((GDTCheckBasicTolToy)newToy).ToleranceZone;

            // The zone is converted from building to display units so that the conversion back in
            // HarvestResults reproduces the same zone.
            Tolerance = ScriptableObject.ConvertFromBuildingToDisplayLength(cmd.Facade, LengthUnit, AngleUnit, tolerance);
        }
    }

    /// <summary>
    /// Validates the inputs and prepares _featureParent and _newCheckToy for MappedCommand. It
    /// returns null because the check is added through the mapped AddGDTCheckCommand.
    /// </summary>
    protected override SwapOutCheckToyCommand OnGetCommandFromThis()
    {
        InputValidator.Parse<IGDTBucket>(() => FeatureName, out IGDTBucket bucket);
        // The bucket is cast to MetrologyBuildingToy so that ValidCheckTypes can test it as a
        // GeometryConstruction or PatternToy. Any other kind makes ValidCheckTypes throw.
        _featureParent = (MetrologyBuildingToy)bucket;

        var validCheckTypes = ValidCheckTypes;
        _newCheckToy = ValidateAndCreateNewCheckToy(CurrentFacade, validCheckTypes);
        if (_newCheckToy == null)
        {
            throw new ScriptCommandException(CheckType + " not created.  Make sure " + CheckType +
                                             " is valid for feature type.",
                                             ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
        }

        // Size checks need separate low and high limits, which only IN_AddGDTDimensionCheck takes,
        // so they are rejected here.
        if (_newCheckToy is GDTCheckDiameterToy || _newCheckToy is GDTCheckRadiusToy)
        {
            throw new ScriptCommandException(CheckType + " not created.  Use IN_AddGDTDimensionCheck for a size check.",
                                             ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
        }

        return null;
    }

    protected override void HarvestResults()
    {
        // The mapped command's NewToy replaces _newCheckToy, so the tolerance and datums go to the
        // toy actually added to the feature.
        _newCheckToy = ((AddGDTCheckCommand)_mappedCommand).NewToy;
        if (_newCheckToy != null)
        {
            if (_newCheckToy is GDTCheckBasicTolToy checkBasicTol && !UseDefaultTolerance)
            {
                SetFacade(CurrentFacade);
                
                checkBasicTol.SetTolerance(CurrentFacade.Building, ConvertToBuildingLength(Tolerance));
            }
        }

        // A null or empty Datums list ends here, leaving the check with no datum references.
        if (!Datums.HasElements())
        {
            return;
        }

        // The index is one-based so it maps straight to datum precedence. For example, Datums
        // {"A","B","C"} makes A primary, B secondary and C tertiary.
        for (var i = 1; i <= Datums.Count; i++)
        {
            var datum = Datums[i - 1];
            // Datums are matched by exact DatumLabel across the building's geometry constructions,
            // including those inside containers, and the first match wins.
            var datumToy = CurrentBuilding.DataNode.GetChildToysOfTypeAndDrillContainers<GeometryConstruction>()
                                          .FirstOrDefault(gc => gc.DatumLabel != null && gc.DatumLabel.Equals(datum));

            ICommandBase addDatum = null;
            switch (i)
            {
                case 1:
                    addDatum = new AddGDTDatumCommand(CurrentFacade, datumToy, null, PrescribedChild.PrimaryDatumVar,
                                                      _newCheckToy.YieldList());
                    break;
                case 2:
                    addDatum = new AddGDTDatumCommand(CurrentFacade, datumToy, null,
                                                      PrescribedChild.SecondaryDatumVar, _newCheckToy.YieldList());
                    break;
                case 3:
                    addDatum = new AddGDTDatumCommand(CurrentFacade, datumToy, null, PrescribedChild.TertiaryDatumVar,
                                                      _newCheckToy.YieldList());
                    break;
            }

            RunSync(addDatum);
        }
    }

    /// <summary>
    /// A new command is built on every read from _featureParent and _newCheckToy, so
    /// OnGetCommandFromThis must have set both first.
    /// </summary>
    protected override ICommandBase MappedCommand =>
        new AddGDTCheckCommand(CurrentFacade, _newCheckToy, (IGDTBucket)_featureParent);

    /// <summary>
    /// Supplies suggestions for CheckType, where filterValue is the feature name. It returns the
    /// DescriptiveName of each check type valid for that feature, sorted alphabetically. Any other
    /// property, or a feature that cannot be found, yields null.
    /// </summary>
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
                    // Each type is instantiated only to read its DescriptiveName.
                    // ValidateAndCreateNewCheckToy later matches that name, with spaces removed,
                    // against the type names.
                    var check = Activator.CreateInstance(t);

                    checkDetail.Add(new ValueDetail
                        { Value = ((GeometryConstructionGDTCheck)check).DescriptiveName, Description = ((GeometryConstructionGDTCheck)check).DescriptiveName
                }
                    );
                }

                checkDetail.Sort((detail, valueDetail) =>
                                     ((string)detail.Value).CompareTo((string)valueDetail.Value));

                return new AutoCompleteItems { checkDetail };
            }
        }

        return null;
    }
}
