/*
 * Creates a new empty cloud-with-inputs under a parent cubby as an undoable command, optionally
 * making it and the first plane in its clipping-plane bucket play measurement targets. Do fills in
 * the parent if none was given, builds the cloud through AddCloud and registers it for undo. It
 * then runs the measurement-target steps as nested commands before requesting a dirt sweep.
 */
using System;
using System.Linq;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Logging;
using UI.BusinessLogic.Base;
using UI.Localization;
using UI.Settings;
using UI.Settings.Base;

namespace UI.BusinessLogic.Commands
{
   public class CreateCloudCommand : CommandWithToyResult<CloudWithInputs>
   {
      public string CustomName { get; set; }
      /// <summary>
      /// The constructor argument overwrites this default, so it stays true only if the caller
      /// passes true or omits the argument.
      /// </summary>
      public bool SetMeasurementTarget { get; set; } = true;

      public CreateCloudCommand(UI.Interfaces.Data.IFacade facade,
                                Cubby parentCubby = null,
                                bool setMeasurementTarget = true)
         : base(facade)
      {
         ParentCubby = parentCubby;
         SetMeasurementTarget = setMeasurementTarget;
      }

      public Cubby ParentCubby { get; set; }
      public bool? CreatePreviewMesh { get; set; }

      public override Exception CanExecuteException => null;

      public override void Do(CancellationToken cancelToken = default)
      {
         // With no parent given, the cloud goes under the cubby that first holds the building's
         // data node.
         ParentCubby ??= Building.DataNode.GetFirstHolderOfMe();

         var cld = AddCloud();

         AddToUndo(cld, cancelToken);

         CloudWithInputs cloudWithInputs = (CloudWithInputs)cld.GetToy();

         if (SetMeasurementTarget)
         {
            var clippingPlaneBucket = cloudWithInputs.GetClippingPlaneBucket();
            // The null-conditional chain leaves plane null when there is no clipping-plane bucket
            // or no plane construction, and the target steps are then skipped.
            var plane = clippingPlaneBucket?.GetDescendentToysOfType<Construction>()
                                           ?.FirstOrDefault(c => c.Behavior is PlaneBehavior);

            if (plane != null)
            {
               var viewModel = Facade.ViewModelManager.WaitForToyToBeWrapped(plane);
               AddPlayMeasurementTargetCommand planeCommand = new AddPlayMeasurementTargetCommand(Facade, (IMeasurementTarget)viewModel.GetToy());
               DoNestedCommand(planeCommand, cancelToken);
               AddPlayMeasurementTargetCommand cloudCommand = new AddPlayMeasurementTargetCommand(Facade, cloudWithInputs);
               DoNestedCommand(cloudCommand, cancelToken);
               // Uses the toy the plane command created, so planeCommand must have run first; the
               // plane, not the cloud, becomes the active play toy.
               SetActivePlayToyCommand setActivePlayToyCommand = new SetActivePlayToyCommand(Facade, planeCommand.NewToy);
               DoNestedCommand(setActivePlayToyCommand, cancelToken);
            }
         }
         RequestDirtSweep();
      }

      public override string Description
      {
         get
         {
            return CommandStrings.Create_Point_Cloud;
         }
         set
         {
            // cannot edit description
         }
      }

      #region Private Methods

      private Cubby AddCloud()
      {
         string cloudName = CustomName ?? Strings.Cloud1;
         // Voxel size is zero when VoxelizeNewClouds is off, and the configured NewCloudVoxelSize
         // otherwise.
         double voxleSize = OverwriteSettingsProfile<ApplicationSettings>.Instance.VoxelizeNewClouds
                            ? OverwriteSettingsProfile<ApplicationSettings>.Instance.NewCloudVoxelSize
                            : 0.0d;
         var cubby = Building.AddCloudWithInputs(ParentCubby.Data, cloudName, voxleSize, true,
                                                 OverwriteSettingsProfile<ApplicationSettings>.Instance.PreserveRawDataOnSave);
         ((CloudWithInputs)cubby.Data).PreserveRawDataOnSave = OverwriteSettingsProfile<ApplicationSettings>.Instance.PreserveRawDataOnSave;

         // If Analytics is null the feature key is null, and it is still passed to
         // SignalAnalytics.
         var featureKey = Analytics?.GetFeatureAnalyticsKey("Cloud");
         SignalAnalytics(featureKey);

         return cubby;
      }

      #endregion Private Methods
   }
}
