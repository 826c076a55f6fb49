/*
 * Copies a given set of cubbies into the direction-feature input bucket of every GDT check toy,
 * running one nested CopyCommand per bucket and refreshing the GDT bucket afterwards. Undo
 * reverses the recorded copy commands and refreshes again.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands.GDT
{
    public class AddGDTDirectionFeaturesCommand : GDTCommandBase
    {
        public List<Cubby> CubbiesToCopy { get; set; }
        /// <summary>
        /// Do fills this with each copy command it starts, and Undo empties it once all of them are
        /// undone.
        /// </summary>
        private readonly List<CopyCommand> _copyCmdsToUndo = new List<CopyCommand>();

        public AddGDTDirectionFeaturesCommand(IFacade facade, IList<GDTCheckToy> directionFeatureToys, List<Cubby> cubbiesToCopy) : base(facade, directionFeatureToys)
        {
            CubbiesToCopy = cubbiesToCopy;
        }

        public override string Description
        {
            get { return CommandStrings.DefineDirectionFeature; }
            set { }
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            if (CanExecuteException != null) throw CanExecuteException;

            // All buckets are resolved first so the lock check below can reject the whole command
            // before any copy runs.
            var inputs = CheckToys.Select(c => GetOrAddInputBucketSynchronously(c, PrescribedChild.DirectionFeature, cancelToken))
                .Select(i=>i.Item1.Data)
                .ToList();
            
            if (inputs.Any(t => t.Locked)) throw new CommandFailureException(CommandStrings.CommandPreventedToyLocked);

            foreach (var bucket in inputs)
            {
                var copyCmd = new CopyCommand(Facade, CubbiesToCopy, bucket, true){Runner = Facade.CommandRunner.ActiveRunner};

                // The command is recorded before it runs, so Undo still reverses a copy that fails
                // partway.
                _copyCmdsToUndo.Add(copyCmd);

                DoNestedCommand(copyCmd, cancelToken);
            }

            UpdateGDTBucket();
        }

        public override void Undo()
        {
            foreach (var copyCmd in _copyCmdsToUndo)
            {
                copyCmd.Undo();
            }
            _copyCmdsToUndo.Clear();
            
            UpdateGDTBucket();
        }
    }
}
