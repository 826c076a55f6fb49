/*
 * Merges several existing clouds into a new cloud-with-inputs. Do creates the new cloud, registers
 * it for undo, and then moves each source cloud's first holding cubby into the new cloud's input
 * bucket through a nested MoveCommand. The license check in CanExecuteException is repeated at the
 * start of Do, so a blocked license stops the command before anything is created.
 */
using System;
using System.Collections.Generic;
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
   public class CombineCloudsCommand : CommandWithToyResult<CloudWithInputs>
   {
      public CombineCloudsCommand(UI.Interfaces.Data.IFacade facade,
                                  List<Cloud> sourceClouds) : base(facade)
      {
         SourceClouds = sourceClouds;
      }

      public List<Cloud> SourceClouds { get; set; }
      public string CombinedCloudName { get; set; }

      public override Exception CanExecuteException
      {
         get
         {
            // Only the license gates this command; the contents of SourceClouds are not checked
            // here.
            if (ProviderStubHub.Entitlement.IsBlockingCloudOperations)
            {
               return new CommandFailureException(BuildingStrings.License_does_not_include_cloud_operations);
            }

            return null;
         }
      }

      public override void Do(CancellationToken cancelToken = default)
      {
         if (CanExecuteException != null)
            throw CanExecuteException;

         string cloudName = CombinedCloudName ?? (CommandStrings.MergedCloud + "1");

         // Takes the finest voxel size among sources that carry one; for example, sources with 0.5
         // and 0.2 give 0.2. The Any guard keeps Min from throwing when no source is a
         // CloudWithInputs, and the settings default applies in that case.
         double defaultVoxelSize = SourceClouds.Any(c => c is CloudWithInputs) ?
                                   SourceClouds.OfType<CloudWithInputs>().Min(cld => cld.DesiredVoxelSize) :
                                   Building.SettingsBucket.DefaultVoxelSize;

         // The computed voxel size is used only when the VoxelizeNewClouds setting is on;
         // otherwise 0.0 is passed.
         Cubby cubby = Building.AddCloudWithInputs(Building.DataNode, cloudName, OverwriteSettingsProfile<ApplicationSettings>.Instance.VoxelizeNewClouds ? defaultVoxelSize : 0.0d, preserveRawData: OverwriteSettingsProfile<ApplicationSettings>.Instance.PreserveRawDataOnSave);
         CloudWithInputs cloudWithInputs = (CloudWithInputs)cubby.GetToy();
         cloudWithInputs.PreserveRawDataOnSave = OverwriteSettingsProfile<ApplicationSettings>.Instance.PreserveRawDataOnSave;

         // The new cubby is registered for undo right after creation, before the source clouds are
         // moved into it.
         AddToUndo(cubby, cancelToken);

         // This bucket belongs to the new cloud, and the source clouds are moved into it below.
         InputBucket inputBucket = cloudWithInputs.GetInputBucket();

         // need to put everything in an Input Bucket
         List<Cubby> cubbies = new List<Cubby>(SourceClouds.Select(s => s.GetFirstHolderOfMe()));
         // Waits for the bucket's view model to exist before making it visible, so the moved clouds
         // are visible.
         this.Facade.ViewModelManager.WaitForToyToBeWrapped(inputBucket).VisibilityState = UI.Interfaces.Data.VisibilityState.Expanded;
         MoveCommand moveCommand = new MoveCommand(Facade, cubbies, inputBucket);
         DoNestedCommand(moveCommand, cancelToken);

         RequestDirtSweep();
      }

      public override string Description
      {
         get
         {
            return CommandStrings.Merge_Clouds;
         }
         set
         {
            // cannot edit description
         }
      }
   }
}
