/*
 * Aligns a moving point cloud to a fixed one as an undoable command. Do checks the inputs and the
 * license, then records the alignment toy's current guide points and the transforms of the clouds
 * and instruments that GetAlignmentInfo reports. It then activates the alignment through a nested
 * command and gives the toy copies of the supplied best-fit points. Undo writes the recorded
 * transforms and guide points back and marks what it touched dirty, so the compute engine
 * evaluates it again. The snapshot fields are filled only by Do, so Undo relies on Do having run
 * first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Fitting;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Dialogs;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
   public class AlignCloudToCloudCommand : CommandBase
   {
      /// <summary>
      /// Guide points the toy had before Do replaced them; Undo hands this same list back to the
      /// toy.
      /// </summary>
      private List<BestFitPoint> _originalBestFitPoints;

      /// <summary>
      /// Transform captured for each cloud before alignment; stays null when GetAlignmentInfo lists
      /// no clouds, and Undo then skips the cloud step.
      /// </summary>
      private Dictionary<Cloud, NScalingTransform> _originalCloudTransforms;
      /// <summary>
      /// Same snapshot for instruments, built from each instrument's InstTrans.
      /// </summary>
      private Dictionary<Instrument, NScalingTransform> _originalInstrumentTransforms;

      public override Exception CanExecuteException
      {
         get
         {
            return null;
         }
      }

      public List<BestFitPoint> BestFitPoints { get; set; }
      public CloudToCloudAlignmentToy AlignmentToy { get; }

      public AlignCloudToCloudCommand(UI.Interfaces.Data.IFacade facade,
                                      CloudToCloudAlignmentToy alignmentToy,
                                      List<BestFitPoint> bestFitPoints)
         : base(facade)
      {
         AlignmentToy = alignmentToy;
         BestFitPoints = bestFitPoints;
      }

      public override UI.Interfaces.Dialogs.IProgressDialogBehavior ProgressDialogBehavior =>
         base.ProgressDialogBehavior.ShowsDialogImmediately();

      public override bool IsCancelable => true;

      public override void Do(CancellationToken cancelToken = default)
      {
         if (CanExecuteException != null)
            throw CanExecuteException;

         Cloud fixedCloud = AlignmentToy.GetFixedCloud();
         Cloud movingCloud = AlignmentToy.GetMovingCloud();
         // A missing cloud or a null or empty point list is not an error: the command only sets
         // LastResult to false and changes nothing.
         if (fixedCloud == null || movingCloud == null || BestFitPoints == null || !BestFitPoints.Any())
            LastResult = false;
         else
         {
            if (ProviderStubHub.Entitlement.IsBlockingCloudOperations)
               throw new CommandFailureException(BuildingStrings.License_does_not_include_cloud_operations);
            _originalBestFitPoints = AlignmentToy.TypedBehavior.TypedSettings.GuidePoints;
            // A non-null string is a message saying why alignment cannot go ahead and is thrown
            // before any state changes; otherwise the out lists name the clouds and instruments
            // whose transforms are recorded for Undo.
            string alignmentInfo = CloudToCloudAlignmentToy.GetAlignmentInfo(movingCloud, out var cloudsWithCloudTransformXform, out var instrumentSet);
            if (alignmentInfo != null)
               throw new CommandFailureException(alignmentInfo);
            if (cloudsWithCloudTransformXform.Any())
               _originalCloudTransforms = cloudsWithCloudTransformXform.ToDictionary((Cloud c) => c, (Cloud c) => new NScalingTransform(c.Transform));
            if (instrumentSet.Any())
               _originalInstrumentTransforms = instrumentSet.ToDictionary((Instrument inst) => inst, (Instrument inst) => new NScalingTransform(inst.InstTrans));
            // Activation runs as a nested command before the new guide points are applied and the
            // toy is marked dirty.
            SetAlignmentActiveCommand setActiveCommand = new SetAlignmentActiveCommand(Facade, AlignmentToy, true);
            DoNestedCommand(setActiveCommand, cancelToken);
            // The toy receives copies, so the caller's BestFitPoints list and the toy's points are
            // separate instances.
            AlignmentToy.SetGuidePoints(CopyGuidePoints(BestFitPoints));
            Building.ComputeEngine.MarkDirty(AlignmentToy);
            RequestDirtSweep();
         }
      }

      public override void Undo()
      {
         if (_originalCloudTransforms != null)
         {
            // Current transforms are captured before restoring and then stored back into the
            // field, so Undo swaps states: afterwards the dictionary holds the aligned transforms
            // instead of the originals.
            var currentTransforms = _originalCloudTransforms.ToDictionary((cld) => cld.Key, (e) => new NScalingTransform(e.Key.Transform));
            foreach (var item in _originalCloudTransforms)
            {
               Cloud cloud = item.Key;
               NScalingTransform originalTransform = item.Value;
               cloud.Transform = originalTransform;
               Building.ComputeEngine.MarkDirty(cloud);
            }
            _originalCloudTransforms = currentTransforms;
         }

         if (_originalInstrumentTransforms != null)
         {
            var currentTransforms = _originalInstrumentTransforms.ToDictionary((entry) => entry.Key, (entry) => new NScalingTransform(entry.Key.InstTrans));
            // Keys and Values of one unchanged Dictionary enumerate in matching order, so the two
            // lists pair each instrument with its saved transform for the single
            // SetInstrumentTransforms call.
            var instruments = _originalInstrumentTransforms.Keys.ToList();
            var transforms = _originalInstrumentTransforms.Values.ToList();
            Building.SetInstrumentTransforms(instruments, transforms);
            _originalInstrumentTransforms = currentTransforms;
         }

         // Guide points are set back to the saved list; unlike the transforms they are not
         // swapped.
         AlignmentToy.SetGuidePoints(_originalBestFitPoints);
         Building.ComputeEngine.MarkDirty(AlignmentToy);
         RequestDirtSweep();
      }

      public override string Description
      {
         get
         {
            return UI.Localization.CommandStrings.Align_Cloud_To_Cloud;
         }
         set
         {
            // cannot edit description
         }
      }

      /// <summary>
      /// Returns null for null input; otherwise a new list, in the same order, with a new
      /// BestFitPoint built from each item. An empty input gives an empty list.
      /// </summary>
      private List<BestFitPoint> CopyGuidePoints(List<BestFitPoint> pointsToCopy)
      {
         if (pointsToCopy == null)
         {
            return null;
         }
         var copies = new List<BestFitPoint>();
         foreach (BestFitPoint item in pointsToCopy)
         {
            copies.Add(new BestFitPoint(item));
         }
         return copies;
      }
   }

}
