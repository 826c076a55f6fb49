/*
 * Removes every material-modifier toy found under one prescribed datum bucket of each given GD&T
 * check toy, and records for each check toy the first modifier it had. Undo does not re-add the
 * removed toys. It runs a nested SetDatumsMaterialModifierCommand for each recorded pair, so
 * restoring goes through the same path that sets a modifier.
 * SetSingleDatumsMaterialModifierCommand in turn uses this command to clear a bucket before it
 * writes a new modifier.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.GDT;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    public class RemoveMaterialModifiersFromDatumBucketCommand : CommandBase
    {
        private readonly PrescribedChild _datumBucket;

        public override Exception CanExecuteException
        {
            get
            {
                // DatumBuckets has one entry per check toy, so this fails only when CheckToys is
                // empty. A single locked check toy blocks the whole command.
                if (!DatumBuckets.Any())
                    return new CommandFailureException(CommandStrings.Invalid_Inputs_);
                if (!CheckToys.Any(t => t.Locked))
                    return null;
                return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);
            }
        }

        public List<GDTCheckToy> CheckToys { get; }

        private List<Cubby> DatumBuckets => CheckToys.Select(c => c.GetPrescribedChildOrAdd(_datumBucket)).ToList();
        public GDTMatMod CachedModifier { get; private set; }

        /// <summary>
        /// Do fills this with one entry per check toy. A check toy listed twice in CheckToys makes
        /// Dictionary.Add throw.
        /// </summary>
        private Dictionary<GDTCheckToy, GDTMatMod> _previousMatMods = new Dictionary<GDTCheckToy, GDTMatMod>();

        public RemoveMaterialModifiersFromDatumBucketCommand(IFacade facade,
            PrescribedChild datumBucket, List<GDTCheckToy> checkToys)
            : base(facade)
        {
            CheckToys = checkToys;
            _datumBucket = datumBucket;
        }

        public override void Do(CancellationToken cancelToken = default(CancellationToken))
        {
            // Cleared first so that a repeated Do records only the current state for Undo.
            _previousMatMods.Clear();
            if (CanExecuteException != null)
            {
                throw CanExecuteException;
            }
            CheckToys.ForEach(checkToy =>
            {
                var originalMatMods = GetMaterialModifiersFromThing(checkToy.GetPrescribedChildOrAdd(_datumBucket));
                var matModToy = originalMatMods.FirstOrDefault();
                // Only the first modifier per check toy is kept. When none is present
                // GDTMatMod.None is recorded, and Undo then applies None through
                // SetDatumsMaterialModifierCommand.
                _previousMatMods.Add(checkToy, matModToy?.Mod ?? GDTMatMod.None);
                // Overwritten on each iteration, so after Do it holds the first modifier of the
                // last check toy in the list.
                CachedModifier = originalMatMods.FirstOrDefault()?.Mod ?? GDTMatMod.None;


                foreach (var matModConstraint in originalMatMods)
                    Facade.Building.RemoveToy(matModConstraint);
            });
        }

        public override void Undo()
        {
            foreach(var match in _previousMatMods)
            {
                SetDatumsMaterialModifierCommand cmd =
                     new SetDatumsMaterialModifierCommand(Facade, match.Value, _datumBucket, match.Key.YieldList());
                DoNestedCommand(cmd, CancellationToken.None);
            }
            RequestDirtSweep();
        }

        public override string Description { get; set; }

        public static List<GDTMatModToy> GetMaterialModifiersFromThing(GARSALIA.Data.Framework.Thing thing)
        {
            if (thing == null)
                return null;

            // Looks two levels down: first each child cubby of the thing's toy, then that cubby's
            // own child cubbies, keeping the toys that are GDTMatModToy. A null thing yields null
            // rather than an empty list.
            return thing.GetToy()
                .Children
                .SelectMany(cub => cub.GetChildCubbies())
                .Select(cub => cub.GetToy())
                .OfType<GDTMatModToy>().ToList();
        }
    }
}
