/*
 * Two prompt steps share one `ToyHolder<Alignment>`. The realignment step runs a drift-check
 * jump-and-align command on the current cycle and stores the resulting alignment in the holder.
 * The reference-inputs step reads that alignment from the holder and copies the point group
 * measurement's measured targets into its reference-coordinate-system bucket. The reference step
 * therefore needs the holder to be filled first, by the realignment step or by other means. Each
 * cycle is obtained through a delegate when a step begins, not when the step is built.
 */
using System.Linq;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Bindables.Instruments;
using UI.BusinessLogic.Prompting;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;

namespace UI.BusinessLogic.Commands
{
   public class AddBestFitRealignmentStep : PromptStepBase
   {
      /// <summary>
      /// Invoked in OnBegin, so the step works on the cycle that is current when it starts.
      /// </summary>
      private readonly System.Func<PointGroupMeasurementCycle> cycle;
      private readonly bool _scaleFree;
      private readonly ToyHolder<Alignment> _holder;

      public AddBestFitRealignmentStep(IFacade facade,
         System.Func<PointGroupMeasurementCycle> cycleToy,
         bool scaleFree,
         ToyHolder<Alignment> holder)
         : base(facade)
      {
         cycle = cycleToy;
         _scaleFree = scaleFree;
         _holder = holder;
      }

      protected override IPromptStep OnMakeCopy()
      {
         // The copy reuses the same delegate and holder, so the original and its copies read and
         // write one shared alignment slot.
         return new AddBestFitRealignmentStep(Facade, cycle, _scaleFree, _holder);
      }

      protected override void OnBegin()
      {
         PointGroupMeasurementCycle currentCycle = cycle.Invoke();
         // The drift check is taken two parent levels above the cycle. If that toy is not a
         // DriftCheck, `as` yields null, the command's Do returns at once, and the holder receives
         // null.
         DriftCheckJumpAndAlignCommand cmd =
            new DriftCheckJumpAndAlignCommand(Facade, currentCycle, currentCycle.GetParent().GetParent() as DriftCheck, _scaleFree);

         // Blocks until the command finishes, so NewAlignment is set before it is read on the next
         // line.
         cmd.Run().Wait();

         _holder.Toy = cmd.NewAlignment;
      }
   }

   public class AddDriftCheckReferenceInputsStep : PromptStepBase
   {
      private readonly System.Func<PointGroupMeasurementCycle> cycle;
      private readonly ToyHolder<Alignment> _holder;

      public AddDriftCheckReferenceInputsStep(IFacade facade,
         System.Func<PointGroupMeasurementCycle> cycleToy,
         ToyHolder<Alignment> holder)
         : base(facade)
      {
         _holder = holder;
         cycle = cycleToy;
      }

      protected override IPromptStep OnMakeCopy()
      {
         return new AddDriftCheckReferenceInputsStep(Facade, cycle, _holder);
      }

      protected override void OnBegin()
      {
         // add input data
         var refInputData = _holder.Toy.GetPrescribedChildsToyOrAdd(PrescribedChild.AssociationToReferenceCoordinateSystem);
         // If the bucket already has children, the step copies nothing, so running the step again
         // does not add duplicate inputs.
         if (refInputData.Children.Any())
            return;

         var currentInProgressMeasurement = cycle.Invoke();
         var pointGroupMeasurement =
            currentInProgressMeasurement.GetFirstInstanceOfTypeInPathsToRoot<PointGroupMeasurement>();

         // The measured targets are the direct children of the point group measurement's
         // touchstone bucket. They are listed eagerly before the copy runs.
         var pgmMeasuredTargets = pointGroupMeasurement.GetTouchstoneBucket().GetDirectChildToys().ToList();

         if (pgmMeasuredTargets.Any())
         {
            var copyCommand = new CopyCommand(Facade, pgmMeasuredTargets, refInputData);
            copyCommand.Run().Wait();
         }
      }
   }
}
