/*
 * Removes the fit (adjustment) transforms from scan passes, both passes picked directly and the
 * input passes of picked clouds. The user action collects the eligible passes in CanExecute and
 * keeps them for OnExecute, so CanExecute must run first. The command maps each pass to a stored
 * transform that starts as null. Do drops the passes that no longer have a transform, then swaps
 * each pass's transform with its stored slot, so one swap serves Do, Undo and Redo. A coalescing
 * constructor merges several commands into one that covers all of their passes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GARSALIA.Core;
using GARSALIA.Data.Metrology.Cloud_Stuff;
using GARSALIA.Data.Metrology.Physical_Toys;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    /// <summary>
    /// Remove Scan Pass Fits
    /// </summary>
    public class RemoveScanPassFitsUserAction : UserAction
    {
        private List<ScanPassToy> _passes;

        public RemoveScanPassFitsUserAction(IFacade facade) : base(facade)
        {
        }

        protected override bool CanExecute()
        {
            // The result is cached in _passes, and OnExecute uses that cached list.
            _passes = RemoveScanPassFitsCommand.GetValidPassesToOperateOn(ContextToys.OfType<CloudWithInputs>(),
                ContextToys.OfType<ScanPassToy>());
            return _passes.Any();
        }

        protected override bool IsSupportedInSpcSampleContext => true;

        protected override async Task OnExecute()
        {
            var cmd = new RemoveScanPassFitsCommand(Facade, _passes);
            await cmd.Run();
        }

        public override string MenuTitle => CommandStrings.Remove_Pass_Fits;
        public override int Priority => int.MaxValue - 10;
    }

    public class RemoveScanPassFitsCommand : CommandBase
    {
        /// <summary>
        /// All relevant scanpasses to remove the adjustment from.
        /// </summary>
        private readonly Dictionary<ScanPassToy, NScalingTransform> _otherAdjustmentTransforms;

        public List<ScanPassToy> Passes => _otherAdjustmentTransforms.Keys.ToList();

        public static List<ScanPassToy> GetValidPassesToOperateOn(IEnumerable<CloudWithInputs> clouds, IEnumerable<ScanPassToy> passes)
        {
            // A set, so a pass that is both picked and an input of a picked cloud is counted once.
            var allPasses = new HashSet<ScanPassToy>();
            foreach (var cloud in clouds)
            {
                allPasses.UnionWith(cloud.GetInputScanPasses());
            }

            allPasses.UnionWith(passes);
            var goodPasses = new List<ScanPassToy>();
            foreach (var allPass in allPasses)
            {
                // Only passes that currently carry an adjustment transform qualify.
                if (allPass.AdjustmentTransform is {})
                {
                    goodPasses.Add(allPass);
                }
            }

            return goodPasses;
        }

        /// <summary>
        /// Joins the passes of all merged commands under the first command's facade; ToDictionary
        /// in the other constructor throws if the same pass appears in two of them.
        /// </summary>
        [CoalescingCostructor]
        public RemoveScanPassFitsCommand(List<RemoveScanPassFitsCommand> cmds)
            : this(cmds[0].Facade, cmds.SelectMany(cmd => cmd.Passes).ToList())
        {
        }

        public override string Description { get; set; } = CommandStrings.Remove_Pass_Fits;

        public RemoveScanPassFitsCommand(IFacade facade, List<ScanPassToy> scanPasses) : base(facade)
        {
            // Each slot starts as null; the first swap moves the pass's transform into the slot
            // and leaves null on the pass.
            _otherAdjustmentTransforms = scanPasses.ToDictionary(pass => pass, _ => (NScalingTransform)null);
        }

        public override System.Exception CanExecuteException => AreToysLockedException(_otherAdjustmentTransforms.Keys);

        public override void Do(CancellationToken cancelToken = default)
        {
            if (CanExecuteException is {} exception)
            {
                throw exception;
            }

            // Iterates a copy so entries can be removed; passes that lost their transform since
            // the command was built are dropped and left untouched.
            foreach (var pass in _otherAdjustmentTransforms.Keys.ToList())
            {
                if (pass.AdjustmentTransform is null)
                {
                    _otherAdjustmentTransforms.Remove(pass);
                }
            }

            if (!_otherAdjustmentTransforms.Any())
            {
                // With no passes left nothing changes, so there is nothing to undo.
                CanUndo = false;
                return;
            }
            SwapTransforms();
        }

        public override void Undo()
        {
            SwapTransforms();
        }

        public override void Redo()
        {
            SwapTransforms();
        }

        private void SwapTransforms()
        {
            // Be a list so we eval first, we don't want the tranny (query!) to change during swaping.
            var passes = _otherAdjustmentTransforms.Keys.ToList(); 
            // Example: a pass with transform T and slot null ends with null and T; Undo swaps
            // again to T and null, and Redo repeats the first swap.
            foreach (var pass in passes)
            {
                (pass.AdjustmentTransform, _otherAdjustmentTransforms[pass]) = (_otherAdjustmentTransforms[pass], pass.AdjustmentTransform);
            }

            // All swapped passes are marked dirty together before a single sweep is requested.
            Building.ComputeEngine.MarkDirty(passes, false);
            RequestDirtSweep();
        }
    }
}
