/*
 * Adds an alignment with an AlignmentQuickAlign behavior, optionally fed by a CAD model, CAD hard
 * points and an extra point group. After the mapped command runs, HarvestResults casts it, waits
 * for changes and checks that hard points come with a CAD model. It then calls AddAlignmentInputs,
 * which copies the CAD into the nominal input bucket and extracts surface points into the actual
 * input bucket. Next comes PostAlignment, which may add a point group and flags the first invalid
 * input. Finally it wraps the alignment's view model as QuickAlignment. SetInputs rebuilds Cad,
 * HardPoints and AddPointGroup from an existing alignment.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using UI.Interfaces.Data;
using BrasaVel.Actions.Base;
using BrasaVel.Actions.Features;
using BrasaVel.Data;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Fitting;
using UI.BusinessLogic;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Commands.Instruments;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.ViewModels.Toys.Alignments;
using UI.Localization;

namespace BrasaVel.Actions.Alignments
{
    [Category("Alignment")]
    [ExposeToScripting(Description = "Adds a quick alignment.")]
    public class IN_AddQuickAlignment : IN_AddAlignment
    {
        public IN_AddQuickAlignment()
        {
            _alignmentBehavior = Activator.CreateInstance(typeof(AlignmentQuickAlign)) as AlignmentBehavior;
        }

        [MultiConstructor("SingleInstrument", true)]
        public IN_AddQuickAlignment(string instrument, bool setAsActive = true, string cad = null, List<IN_CADSelectionDetails> hardPoints = null, bool addPointGroup = true) : base(instrument, setAsActive)
        {
            _alignmentBehavior = Activator.CreateInstance(typeof(AlignmentQuickAlign)) as AlignmentBehavior;
            Cad =  cad; 
            HardPoints = hardPoints; 
            AddPointGroup = addPointGroup;
        }

        [MultiConstructor("MultiInstrument")]
        public IN_AddQuickAlignment(List<string> instruments, bool setAsActive = true, string cad = null, List<IN_CADSelectionDetails> hardPoints = null, bool addPointGroup = true) : base(instruments, setAsActive)
        {
            _alignmentBehavior = Activator.CreateInstance(typeof(AlignmentQuickAlign)) as AlignmentBehavior;
            Cad = cad;
            HardPoints = hardPoints;
            AddPointGroup = addPointGroup;
        }

        [CanBeNull]
        [BucketSingleInput("CAD model", PrescribedChild.Nominals, null, 2, false, "None")]
        public string Cad { get; set; }

        [CanBeNull]
        [BucketInput("Alignment hardpoints", PrescribedChild.Toolpoints, null, 3, false, "None", ExcludeFromValidation = true)]
        public List<IN_CADSelectionDetails> HardPoints { get; set; }

        [Input("Add point group to nominals?", 4, false, "False", ExcludeFromValidation = true)]
        public bool AddPointGroup { get; set; }

        [Output("Created alignment - set after Run().", null, true)]
        public override IN_Alignment NewAlignment { get; protected set; }

        [Output("Created quick alignment - set after Run().")]
        public IN_QuickAlignment QuickAlignment { get; private set; }
            
        protected override void HarvestResults()
        {
            if (_mappedCommand == null)
                return;
            // _typedMappedCommand must be set here because AddAlignmentInputs and PostAlignment
            // both read it.
            _typedMappedCommand = _mappedCommand as AddAlignmentCommandForScripting;
            WaitForChanges();
            // Hard points need a CAD model. For example, Cad null with one hard point throws a
            // Failure, while Cad null with HardPoints null or empty passes.
            if (_typedMappedCommand.AlignmentToy != null && Cad == null && !(HardPoints == null || !HardPoints.Any()))
                throw new ScriptCommandException("CAD not specified.  Cannot create hardpoints without CAD model.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            // Both calls are async void, so this method resumes as soon as each reaches its first
            // await that has not yet completed.
            AddAlignmentInputs();
            PostAlignment();

           // QuickAlignment is built from the view model of the created alignment toy.
           var quickAlignment = _typedMappedCommand.AlignmentToy.GetToy().GetViewModel(CurrentFacade) as QuickAlignmentViewModel;
           QuickAlignment = new IN_QuickAlignment(quickAlignment);
        }

        protected override void SetInputs(AddAlignmentCommand cmd, IN_AddAlignment scriptCmd)
        {
            base.SetInputs(cmd, scriptCmd);
            // Cad, hard points and AddPointGroup are restored only when the actual input bucket
            // has children; otherwise base.SetInputs alone decides the script command.
            var savePointsBucket = cmd.AlignmentToy?.GetActualInputBucket(false);

            if (savePointsBucket?.Children.Any() == true)
            {
                // The first direct child of the nominal input bucket supplies Cad, but only when
                // it is a CADToy.
                var cadModel = cmd.AlignmentToy.GetNominalInputBucket(false).GetDirectChildToys().FirstOrDefault() as CADToy;

                if (cadModel != null)
                {
                    ((IN_AddQuickAlignment)scriptCmd).Cad = cadModel.GetPath(false);
                }

                List<IN_CADSelectionDetails> hardpoints = new List<IN_CADSelectionDetails>();
                // Each child whose toy is a point construction becomes one hard point. It is
                // rebuilt from the temporary CAD marker's selection: point on model, normal,
                // entity path and type, and CAD path.
                foreach (var child in savePointsBucket.Children)
                {
                    var alignmentPoint = child.GetToy() as GeometryConstruction;

                    if (alignmentPoint != null && alignmentPoint.Behavior is PointBehavior)
                    {
                        var cadMarker =
                            ((IConstructionToyVmBase) cmd.Facade.ViewModelManager.ViewModelForToy(child.GetToy())).TemporaryCadMarker;
                        var pointSelection = (ICadComponentSelection)cadMarker.ComponentSelection;
                        
                        // When the nominal bucket held no CAD, the first point's selected CAD
                        // becomes Cad, and later points keep that choice.
                        if (cadModel == null)
                        {
                            cadModel = (CADToy)pointSelection.Toy;
                            ((IN_AddQuickAlignment)scriptCmd).Cad = cadModel.GetPath(false);
                        }
                        
                        IN_CADEntityDetails entityDetails = new IN_CADEntityDetails(cmd.Facade, pointSelection.ComponentInfo.SubEntity.Entity.EntityPath, 
                            pointSelection.ComponentInfo.SubEntity.Entity.TypeOfEntity.ToString(), pointSelection.Toy.GetPath(false));

                        IN_CADSelectionDetails details = new IN_CADSelectionDetails(new IN_NVector(pointSelection.ComponentInfo.SelectedPointOnModel), 
                            new IN_UnitVector(pointSelection.ComponentInfo.SelectedNormalOnModel), entityDetails);

                        hardpoints.Add(details);
                    }
                }

               // HardPoints is left unchanged when no point construction was found, so it is never
               // set to an empty list.
               if (hardpoints.Any())
                {
                   ((IN_AddQuickAlignment)scriptCmd).HardPoints = hardpoints;
                }

                ((IN_AddQuickAlignment)scriptCmd).AddPointGroup = cmd.AlignmentToy?.GetDescendentToysOfType<PointGroupToy>().Any() == true;
            }
        }

        
        protected override async void AddAlignmentInputs()
        {
            if (_typedMappedCommand.AlignmentToy == null)
                return;

            // The same CAD check as in HarvestResults, repeated so the rule holds when this method
            // is reached another way.
            if (Cad == null && !(HardPoints == null || !HardPoints.Any()))
                throw new ScriptCommandException("CAD not specified.  Cannot create hardpoints without CAD model.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);

            Cubby cadModel;
            InputValidator.Parse(() => Cad, out cadModel);
            // The CAD goes to the nominal input bucket, while extracted hard points go to the
            // actual input bucket below.
            var savePointsBucket = _typedMappedCommand.AlignmentToy?.GetNominalInputBucket(false);
            
            if (cadModel != null)
            {
                CopyCommand copyCad = new CopyCommand(_typedMappedCommand.Facade, new[] { cadModel }, savePointsBucket, false);
                RunSync(copyCad);
            }

            List<ICadComponentSelection> hardpoints;
            InputValidator.Parse(() => HardPoints, out hardpoints);

            // A null HardPoints ends here. An empty list also passes through but triggers no
            // extraction.
            if (HardPoints == null)
                return;

            if (HardPoints.Any())
            {
                // All hard points become surface points in the actual input bucket, named from the
                // hardpoint label with "1" appended.
                var extractCmd = new IN_ExtractFeatureFromCAD(HardPoints, "SurfacePoints", PropertyStrings.Hardpoint + "1", _typedMappedCommand.AlignmentToy.GetActualInputBucket(false).GetPath(false));
                // Under a unit test id, the extraction is bound to the same facade as the
                // alignment command.
                if (!String.IsNullOrEmpty(CurrentUnitTestId))
                    extractCmd.SetFacade(_typedMappedCommand.Facade);
                await RunScriptCmdSync(extractCmd);
            }
        }

        protected override async void PostAlignment()
        {
            base.PostAlignment();
            // The point group is created only when requested and no PointGroupToy exists anywhere
            // under the alignment, so it is not added twice.
            if (AddPointGroup && _typedMappedCommand.AlignmentToy.GetDescendentToysOfType<PointGroupToy>().FirstOrDefault() == null)
            {
                await RunScriptCmdSync(new IN_CreatePointGroup(PropertyStrings.Additional_Pts, _typedMappedCommand.AlignmentToy.GetActualInputBucket(false).GetPath(false)));
            }

            // Waiting first lets the scan for the first invalid input see the points and group
            // just created.
            WaitForChanges();
            await SetFirstInvalidInput(_typedMappedCommand.AlignmentToy.GetActualInputBucket(false));
        }
    }
}
