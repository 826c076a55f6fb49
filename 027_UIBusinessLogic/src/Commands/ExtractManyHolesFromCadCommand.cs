/*
 * Extracts circle and cylinder features from selected CAD faces and turns each one that fits the
 * size limits into a measurement construction. Do asks each selected CAD model for features and
 * keeps a list of source CAD toys parallel to the results. It filters the results by radius and
 * length, adds a node to the building, and creates one construction per feature as nested commands
 * while building change events are paused. Undo deletes that node with a DeleteCommand, and Redo
 * reverses that deletion.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using GARSALIA.CAD;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Geometry;
using GARSALIA.Logging;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Dialogs;
using UI.Interfaces.Dialogs;
using UI.Interfaces.UI;
using UI.Localization;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Commands
{
    public class ExtractManyHolesFromCadCommand : CommandWithCubbyResultsBase, IProgress<ProgressUpdate>
    {
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("ExtractManyHolesFromCadCommand");

        /// <summary>
        /// The constructor assigns all of these except SetupForCloudExtraction, so the values shown
        /// here are replaced by its arguments, which default to false and 0; with both switches
        /// false, Do returns at once.
        /// </summary>
        public bool SetupForCloudExtraction = true;
        public bool ExtractCircles = true;            
        public double CircleMinDia { get;  } = 0.25;
        public double CircleMaxDia { get; } = 5.0;
        public bool ExtractCylinders;
        public double CylinderMinDia { get;  } = 0.5;
        public double CylinderMaxDia { get;  } = 2.0;
        public double CylinderMinLength { get; } = 0.25;
        public double CylinderMaxLength { get;  } = 5.0;
        

        public override Exception CanExecuteException => null;

        public override string Description { get; set; } = CommandStrings.ExtractHolesFromCAD;

        public ExtractManyHolesFromCadCommand(IFacade facade, CadFacesHolder cadHolder, bool extractCircles = false, 
            double circleMinDia = 0, double circleMaxDia = 0, bool extractCylinders = false,
            double cylinderMinDia = 0, double cylinderMaxDia = 0, double cylinderMinLength = 0, double cylinderMaxLength = 0) : base(facade) {
            CadToExtractFrom = cadHolder;
            ExtractCircles = extractCircles;
            CircleMinDia = circleMinDia;
            CircleMaxDia = circleMaxDia;
            ExtractCylinders = extractCylinders;
            CylinderMinDia = cylinderMinDia;
            CylinderMaxDia = cylinderMaxDia;
            CylinderMinLength = cylinderMinLength;
            CylinderMaxLength = cylinderMaxLength;

        }

        public CadFacesHolder CadToExtractFrom { get; set; }

        public override IProgressDialogBehavior ProgressDialogBehavior => base.ProgressDialogBehavior.ShowsDialogImmediately();

        public override bool IsCancelable => true;

        public override void Do(CancellationToken cancelToken = default(CancellationToken))
        {
            var swTotal = Stopwatch.StartNew();

            // Each selection entry pairs a CAD toy with its chosen faces; with no entries there is
            // nothing to extract.
            if (!CadToExtractFrom.Selection.Any())
            {
                return;
            }

            //check for outer switches
            var featureTypes = new List<Type>();
            if (ExtractCircles)
            {
                featureTypes.Add(typeof(Circle));
            }

            if (ExtractCylinders)
            {
                featureTypes.Add(typeof(Cylinder));
            }

            if (!featureTypes.Any())
            {
                return;
            }

            var building = Facade.Building;
            if (building == null)
            {
                return;
            }

            Cloud cloud = null;
            if (SetupForCloudExtraction)
            {
                cloud = building.GetSoleCloud();
            }

            var cadToys = new List<CADToy>();
            var featuresResults = new List<CADGeometryExtractAutoResult>();

            foreach (var row in CadToExtractFrom.Selection)
            {
                // When a row's faces are given, extraction is limited to their entity paths; this
                // command is passed as the progress receiver.
                var results = row.Key.Model.ExtractFeatures(building.Converter.BuildingUnits, featureTypes,
                    0.01, 0.75, this, row.Value?.Select(v => v.SubEntity.Entity.EntityPath));

                cancelToken.ThrowIfCancellationRequested();

                if (results != null)
                {
                    featuresResults.AddRange(results);
                    // One copy of the source toy per result keeps cadToys index-aligned with
                    // featuresResults, which both the filter and the creation loop rely on.
                    cadToys.AddRange(results.Select(a => row.Key));
                }
            }


            // Limits are diameters and inclusive; for example CircleMinDia 0.25 and CircleMaxDia
            // 5.0 give radii 0.125 to 2.5, so a circle of radius 1.0 is kept and one of radius 3.0
            // is removed.
            var circleMinRadius = CircleMinDia / 2.0;
            var circleMaxRadius = CircleMaxDia / 2.0;
            var cylMinRadius = CylinderMinDia / 2.0;
            var cylMaxRadius = CylinderMaxDia / 2.0;
            // Removes the same index from both lists, so they stay aligned.
            for (int i = featuresResults.Count - 1; i >= 0; i--)
            {
                var featureResult = featuresResults[i];
                var circle = featureResult.Geometry as Circle;
                if (circle != null)
                {
                    if (circleMinRadius <= circle.Radius &&
                        circle.Radius <= circleMaxRadius)
                    {
                        continue;   //hole ok
                    }
                }
                else
                {
                    // A cylinder must meet both radius and length limits; any result that is
                    // neither shape falls through and is removed.
                    var cylinder = featureResult.Geometry as Cylinder;
                    if (cylinder != null)
                    {
                        if (cylMinRadius <= cylinder.Radius &&
                            cylinder.Radius <= cylMaxRadius &&
                            CylinderMinLength <= cylinder.Length &&
                            cylinder.Length <= CylinderMaxLength)
                        {
                            continue;   //cylhole ok
                        }
                    }
                }

                //delete any holes that don't meet the criteria
                cadToys.FastRemove(i);
                featuresResults.FastRemove(i);
            }

            if (!featuresResults.Any())
            {
                // An empty result after filtering is reported as a failure before anything is
                // added to the building.
                throw new CommandFailureException(CommandStrings.HoleExtractionNoResults);
            }

            // The node is added and recorded for undo before any construction is created under it;
            // Undo removes this node.
            _nodeCub = building.AddNode(CommandStrings.Extracted_Features);
            AddToUndo(_nodeCub, cancelToken);


            try
            {

                // Pausing batches the building change events of all constructions; the finally
                // block resumes them even after cancellation or an error.
                Facade.PauseBuildingChangeQueue();

                var sw = Stopwatch.StartNew();

                var usedNames = Facade.PlayToysManager.ActivePlayList.GetDirectChildToys().ToList();

                Guid guid = Guid.NewGuid();
                // The name prefix is the measurement-target text plus the first three characters
                // of a new GUID string, redrawn until no direct child of the active play list has
                // a name starting with it.
                var randomIdentifier = guid.ToString().Substring(0, 3);

                var proposedName = Strings.Set_Measurement_Target + randomIdentifier;

                
                while(usedNames.Any(toy => toy.Name.StartsWith(proposedName)))
                {
                    guid = Guid.NewGuid();
                    randomIdentifier = guid.ToString().Substring(0, 3);

                    proposedName = Strings.Set_Measurement_Target + randomIdentifier;
                }

                // With a cloud, each construction gets the cloud's first holder; without one, null
                // is passed.
                var holesCubs = cloud != null ? new List<Cubby> { cloud.GetFirstHolderOfMe() } : null;


                for (var i = 0; i < featuresResults.Count; i++)
                {
                    var cadInfo = cadToys[i];
                    var feature = featuresResults[i];

                    var physToy = MetrologyBuilding.MakePhysicalToyFromGeometryBase(feature.Geometry);

                    var definition = MetrologyBuilding.MakeDefaultConstructionBehaviorFromPhysicalToy(physToy);
                    // Numbering is one-based: the first feature becomes its descriptive name plus
                    // 1, and its construction the prefix plus -1.
                    var featureName = physToy.DescriptiveName + (i + 1);
                    var constructionName = proposedName +"-"+(i + 1);

                    CreateConstructionCommand createHoleCommand = new CreateConstructionCommand(Facade,
                        definition, true, _nodeCub, holesCubs,
                        customName: featureName, playToyName: constructionName);


                    DoNestedCommand(createHoleCommand, cancelToken);

                    var newConstruction = createHoleCommand.NewToy;

                    // The nominal is set after the nested command creates the construction; then
                    // the physical toy is marked as CAD-extracted and linked to its CAD toy and
                    // entity path.
                    newConstruction.SetNominal(physToy);

                    physToy.WasExtractedFromCad = true;
                    physToy.SetCadModelInfo(cadInfo, new List<string>{feature.EntityPath});
                    physToy.GraphicalMesh = feature.GraphicalMesh;

                    // Cancelling here throws after earlier constructions have already been created
                    // under the node.
                    cancelToken.ThrowIfCancellationRequested();

                }
                
                
                logger.Trace($"added {featuresResults.Count} geom in {sw.Elapsed.TotalMilliseconds} ms");
            }
            finally
            {
                Facade.ResumeBuildingChangeQueue();
                RequestDirtSweep();
                // we need to wait here since we need to the below process to be completed before we can delete
                // the graphical mesh from the cad face
                Facade.WaitForBuildingChangeQueueToCatchUp();
            }

            logger.Trace($"total time for multi-feature extract {swTotal.Elapsed.TotalMilliseconds} ms");

        }



        public override void Undo()
        {
            if (_nodeCub != null)
            {
                // The delete command is kept so Redo can reverse it; Undo does nothing if Do never
                // created the node.
                _delCmd = new DeleteCommand(this.Facade, _nodeCub.YieldList());
                _delCmd.Do();
            }
        }

        public override void Redo()
        {
            if (_delCmd != null)
            {
                // Without a prior Undo there is no delete to reverse, and Redo does nothing.
                _delCmd.Undo();
                _delCmd.Dispose();
            }
        }

        private Cubby _nodeCub;

        private DeleteCommand _delCmd;

        public void Report(ProgressUpdate value)
        {

        }
    }
}
