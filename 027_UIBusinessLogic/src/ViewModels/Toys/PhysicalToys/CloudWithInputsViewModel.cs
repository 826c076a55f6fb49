/*
 * Presents a cloud that is built from input clouds and scan passes as a property panel, with
 * entries for its inputs, clipping planes, voxelization and scan pass processing. CommonInit
 * builds every display value from lambdas that cast Toy to CloudWithInputs, so each value reads
 * the cloud's current state whenever it is evaluated. User edits become commands or user actions
 * rather than direct writes to the cloud. After cleaning, the view model refreshes the instrument
 * view of the last input scan pass. After a rename, it renames matching play measurement targets
 * and, in one narrow case, the single clipping plane.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Physical_Toys;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Commands.Clouds;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Prompting;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Toys.PhysicalToys
{
    [Blur("CloudWithInputsViewModel", 0)]
    public class CloudWithInputsViewModel : CloudViewModel, IMeasurementTargetViewModel, IFitAndForm, IRespondToRename
    {
        [Container(Group.Inputs, Group.None, 1000, null, false, Order = 40)]
        public ContainerDetail InputsContainer { get; private set; }

        [Container(Group.ClippingPlanes, Group.None, 1000, null, false, Order = 50)]
        public ContainerDetail ClippingPlanesContainer { get; private set; }

        [Property(Group.Inputs, true, 25, null, CompositeGroup.None, false, false, PreferedTemplate = "BoolEntryLabelLeft")]
        public BoolValue PreserveRawDataDisplay { get; private set; }

        [Property(Group.Inputs, true, 29, null, CompositeGroup.None, false, false, PreferedTemplate = "WrappedPhysicalToyInputsDataTemplateWithoutXYZ")]
        public PromptInputsWrapper InputCloudsWrapper { get; private set; }

        [Property(Group.Inputs, false, 72, "TextEntryLabelLeft", CompositeGroup.None, false, false)]
        public UlongValue InputPointCountDisplay { get; private set; }

        [Property(Group.ClippingPlanes, true, 0, null, CompositeGroup.None, false, false, PreferedTemplate = "WrappedPhysicalToyInputsDataTemplateWithoutXYZ")]
        public PromptInputsWrapper ClippingPlanesDisplay { get; private set; }

        [Property(Group.ClippingPlanes, true, 10, "TextEntryLabelLeft", CompositeGroup.None, false, false)]
        public LengthValue ClippingPlaneOffsetDisplay { get; private set; }


        [Property(Group.Processing, true, 82, "BoolEntryLabelLeft", CompositeGroup.None, false, false)]
        public BoolValue VoxelizeDisplay { get; private set; }

        [Property(Group.Processing, true, 84, null, CompositeGroup.None, false, false, PreferedTemplate = "TextEntryLabelLeft")]
        public LengthValue CurrentVoxelSizeDisplay { get; private set; }

        [Property(Group.Processing, false, 88, "ButtonNoLabel", CompositeGroup.None, false, false)]
        public ButtonValue FitScanPassesDisplay { get; private set; }

        [Property(Group.Processing, false, 90, "ButtonNoLabel", CompositeGroup.None, false, false)]
        public ButtonValue ResetAdjustmentTransformsDisplay { get; private set; }

        [Property(Group.Processing, false, 95, "ButtonNoLabel", CompositeGroup.None, false, false)]
        public ButtonValue FinalizeCloudDisplay { get; private set; }


        /// <summary>
        /// Later code casts Toy to CloudWithInputs in every display lambda, so a plain Cloud passed
        /// here makes those lambdas throw InvalidCastException when they are first evaluated.
        /// </summary>
        public CloudWithInputsViewModel(Cloud cloud, IFacade facade) : base(cloud, facade)
        {
        }
       
        /// <summary>
        /// Does no setup of its own; the display values are created in CommonInit.
        /// </summary>
        protected CloudWithInputsViewModel(BlurSerializer s) : base(s)
        {
        }

        /// <summary>
        /// Base initialization runs first. Each lambda below captures Toy lazily, so nothing is
        /// read from the cloud until the panel asks for a value.
        /// </summary>
        protected override void CommonInit()
        {
            base.CommonInit();

            InputsContainer = new ContainerDetail()
            {
                IsExpanded = true,
            };

            ClippingPlanesContainer = new ContainerDetail()
            {
                IsExpanded = true,
                HeaderString = () => PropertyStrings.Clipping_Planes,
            };

            // The property is set by its name string through SetPropertyOrFieldCommand, so
            // renaming PreserveRawDataOnSave on CloudWithInputs would not be caught by the
            // compiler.
            PreserveRawDataDisplay = new BoolValue(() => Strings.PreserveRawDataOnSave, DisplayPropertyTooltip.PreserveRawDataOnSaveTooltip)
            {
                DataSource = () => ((CloudWithInputs)Toy).PreserveRawDataOnSave,
                CommandWhenChanged = val => new SetPropertyOrFieldCommand(Facade, new List<CloudWithInputs>(){(CloudWithInputs)Toy}, "PreserveRawDataOnSave", val)
            };

            // The only source is the cloud's single input bucket, and the add step offers clouds
            // or scan passes. The final check allows edits when the toy is unlocked or when no SPC
            // control node is active, so a locked toy stays editable while SPC control is off.
            InputCloudsWrapper = new PromptInputsWrapper(Facade,
                                                         () =>
                                                             ((CloudWithInputs)Toy).GetInputBucket().Yield(),
                                                         sourceData => sourceData,
                                                         sourceData => new AddCloudsAndPassesToInputBucketStep(Facade, () => sourceData.ToList(), false, () => PromptingStrings.SelectCloudsOrScanPassesToAddToThisFeature).Yield(),
                                                         () => PropertyStrings.Inputs,
                                                         () => PromptingStrings.SelectCloudsOrScanPassesToAddToThisFeature,
                                                         a => !Toy.Locked || !Facade.SPCManager.ControlNodeIsActive);

            // The count is recomputed by GetInputPointCount on every read rather than stored.
            InputPointCountDisplay = new UlongValue(() => Facade, () => PropertyStrings.InputPointCount, DisplayPropertyTooltip.InputPointCountTooltip, true)
            {
                DataSource = () => ((CloudWithInputs)Toy).GetInputPointCount()
            };

            // Unlike the inputs wrapper, this one depends only on the lock state and has no SPC
            // check.
            ClippingPlanesDisplay = new PromptInputsWrapper(Facade,
                                                         () =>
                                                             ((CloudWithInputs)Toy).GetClippingPlaneBucket().Yield(),
                                                         sourceData => sourceData,
                                                         sourceData => new AddPlaneToInputBucketStep(Facade, () => sourceData.ToList()).Yield(),
                                                         () => PropertyStrings.Clipping_Planes,
                                                         () => PromptingStrings.AddPlaneToInputBucketStep_AddPlaneToInputBucketStep_Add_Clipping_Plane,
                                                         a => !Toy.Locked);


            // Disabled while the toy is locked; changes go through the same named-field command
            // path as PreserveRawDataOnSave.
            ClippingPlaneOffsetDisplay = new LengthValue(() => Facade, () => PropertyStrings.Clipping_Plane_Offset, DisplayPropertyTooltip.ClippingPlaneOffsetTooltip)
            {
                DataSource = () => ((CloudWithInputs)Toy).ClippingPlaneOffset,
                CommandWhenChanged = val => new SetPropertyOrFieldCommand(Facade, Toy.Yield<Cloud>(), "ClippingPlaneOffset", val, Toy.Yield<Cloud>()),
                EnabledCheck = () => !Toy.Locked
            };

            // Toggling sends the new flag together with the current DesiredVoxelSize, so switching
            // voxelization on or off keeps the chosen size.
            VoxelizeDisplay = new BoolValue(() => Strings.Voxelize, DisplayPropertyTooltip.Voxelize)
            {
                DataSource = () => ((CloudWithInputs)Toy).Voxelize,
                EnabledCheck = () => !Toy.Locked,
                CommandWhenChanged = (val) => new RevoxelizeCloudCommand(Facade, ((CloudWithInputs)Toy).Yield<CloudWithInputs>(), val, ((CloudWithInputs)Toy).DesiredVoxelSize)
            };

            // When Voxelize is false the label uses "{0} ({1})", giving the Voxel_Size text
            // followed by the Disabled text in parentheses. When it is true, only the Voxel_Size
            // text is shown.
            CurrentVoxelSizeDisplay = new LengthValue(() => Facade,
                                                      () => string.Format(((CloudWithInputs)Toy).Voxelize ? "{0}" : "{0} ({1})", PropertyStrings.Voxel_Size, Strings.Disabled),
                                                      DisplayPropertyTooltip.VoxelSizeTooltip)
            {
                // The mirror of VoxelizeDisplay: a new size is sent with the current Voxelize
                // flag, so editing the size does not change whether voxelization is on. Values
                // below 0.0005 are bounded by MinValue.
                DataSource = () => ((CloudWithInputs)Toy).DesiredVoxelSize,
                EnabledCheck = () => !Toy.Locked,
                CommandWhenChanged = (val) => new RevoxelizeCloudCommand(Facade, ((CloudWithInputs)Toy).YieldList(), ((CloudWithInputs)Toy).Voxelize, val),
                MinValue = 0.0005,
            };

            // Enabled only when the cloud is unlocked and has at least two input scan passes; with
            // one pass there is nothing to fit against, so the button stays disabled.
            FitScanPassesDisplay = new ButtonValue(() => String.Empty, 
                                                   () => CommandStrings.Fit_Scan_Passes, 
                                                   DisplayPropertyTooltip.FitScanPassesTooltip, 
                                                   HorizontalAlignment.Center)
            {
                EnabledCheck = () => !Toy.Locked && ((CloudWithInputs)Toy).GetInputScanPasses().Count > 1,
                OnUserClicked = () =>
                {
                    // The context override points the action at this cloud only.
                    var ua = new FitScanPassesUserAction(Facade);
                    ua.ContextOverrideCloudWithInputs = new List<CloudWithInputs>() {(CloudWithInputs)Toy};
                    // The action runs on a thread-pool task and is not awaited. Returning null
                    // means no command is handed back to the button's caller.
                    Task.Run(() => ua.Execute(null));
                    return null;
                },
            };

            // Hidden when the cloud has no input scan passes. Enabled only when it is unlocked and
            // at least one pass carries an AdjustmentTransform.
            ResetAdjustmentTransformsDisplay = new ButtonValue(() => String.Empty, 
                                                                () => CommandStrings.ResetPasses, 
                                                                DisplayPropertyTooltip.ResetAdjustmentTransformTooltip, 
                                                                HorizontalAlignment.Center)
            {
                VisibilityCheck = () => ((CloudWithInputs)Toy).GetInputScanPasses().Count > 0,
                EnabledCheck = () => !Toy.Locked && ((CloudWithInputs)Toy).GetInputScanPasses().Any(pass => pass.AdjustmentTransform != null),
                OnUserClicked = () => new RemoveScanPassFitsCommand(Facade, ((CloudWithInputs)Toy).GetInputScanPasses().ToList())
            };

            // Requires an unlocked cloud with a nonzero PointCount. The command takes a
            // one-element list containing this cloud.
            FinalizeCloudDisplay = new ButtonValue(() => String.Empty, 
                                                   () => CommandStrings.FinalizeCloud,
                                                   DisplayPropertyTooltip.FinalizeCloudTooltip,
                                                   HorizontalAlignment.Center)
            {
                EnabledCheck = () => !Toy.Locked && Toy.PointCount > 0,
                OnUserClicked = () => new FinalizeCloudsCommand(Facade, new List<CloudWithInputs>() {(CloudWithInputs)Toy}),
            };
        }

        /// <summary>
        /// The three user actions are added to the base set; because it is a HashSet, a type the
        /// base already added is not duplicated.
        /// </summary>
        public override HashSet<Type> GetMenuItems()
        {
            var menuItems = base.GetMenuItems();
            menuItems.Add(typeof (FitScanPassesUserAction));
            menuItems.Add(typeof(RemoveScanPassFitsUserAction));
            menuItems.Add(typeof(FinalizeCloudsUserAction));
            return menuItems;
        }

        /// <summary>
        /// Runs after the base cleaning so the instrument view sees the updated point count.
        /// </summary>
        public override void OnCleaned()
        {
            base.OnCleaned();

            // If there are no input scan passes, the null-conditional passes a null instrument.
            // The block runs only when the lookup returns an InstrumentToyViewModel.
            if (Facade.ViewModelManager.ViewModelForToy(((CloudWithInputs)Toy).GetInputScanPasses().LastOrDefault()?.Instrument) is InstrumentToyViewModel instrumentToyViewModel)
            {
                instrumentToyViewModel.MeasurementController?.UpdateUIForPointCountChange();
            }
        }

        /// <summary>
        /// Renaming first updates every play measurement target in the active play list whose data
        /// is this cloud. It then renames the clipping plane under narrow conditions.
        /// </summary>
        public void OnToyRenamed(List<Toy> runningListOfToysThatWereRenamed)
        {
            foreach (var pt in Facade.PlayToysManager.ActivePlayList.GetPlayToys().OfType<PlayMeasurementTarget>().Where(p => p.GetData() == Toy))
            {
                pt.DisplayName = Toy.Name;
            }

            var clippingPlaneBucket = ((CloudWithInputs)Toy).GetClippingPlaneBucket();
            var clippingPlaneBucketInputs = clippingPlaneBucket.GetChildToysAndDrillContainers();
            // Continues only when the bucket holds exactly one child and exactly one child toy or
            // drill container, so the plane is unambiguous.
            if (clippingPlaneBucket.Children.Count == 1 && clippingPlaneBucketInputs.Count == 1)
            {
                // Only a Construction with PlaneBehavior is treated as a clipping plane; any other
                // single input is left alone.
                if (clippingPlaneBucketInputs.First() is Construction construction &&
                    construction.Behavior is PlaneBehavior)
                {
                    // If the plane's first holder is not this bucket, the plane belongs to
                    // something else and keeps its name.
                    if (clippingPlaneBucket.Children[0] != construction.GetFirstHolderOfMe())
                    {
                        return;
                    }

                    // A name the user chose is never overwritten.
                    if (Facade.ViewModelManager.WaitForToyToBeWrapped(construction).NameChangedByUser)
                    {
                        return;
                    }

                    // For a cloud named Cloud1 the plane becomes the Clip_Plane text followed by
                    // "-Cloud1". The running list is passed along so cascading renames can track
                    // which toys were already renamed.
                    UpdateToyName(construction, CommandStrings.Clip_Plane + "-" + Toy.Name, runningListOfToysThatWereRenamed);
                }
            }
        }

        /// <summary>
        /// These measurement target members return fixed null or zero values: this cloud has no fit
        /// summary, form value, form type, measurement limit or projection plane.
        /// </summary>
        public IFitSummaryBindable FitSummaryBindable => null;
        public IDoubleDisplayValue FormDisplay => null;
        public CriteriaGDT FormType => null;
        public bool HasHudAugment => true;
        public int MeasurementLimit => 0;
        public IToyViewModel ProjectionPlaneVm => null;
        public IProjectionPlaneBindable ProjectionPlaneBindable => null;

        /// <summary>
        /// An empty cloud reports Valid; as soon as it has any points, for example a PointCount of
        /// 1, it reports Unknown.
        /// </summary>
        public MeasurementTargetToleranceState ToleranceState => Toy.PointCount == 0 ? MeasurementTargetToleranceState.Valid : MeasurementTargetToleranceState.Unknown;
        public String MeasurementTypeIconResource => "BlankControlTemplate";
    }
}
