/*
 * Builds a new play toy of a chosen type and fills it with copies of the selected toys, all in one
 * command. Do first rejects the call if any input toy is locked. It then runs a nested
 * AddPlayToyCommand, which creates an empty TPlayToy under the given parent at the given index.
 * Finally it runs a nested CopyCommand, which copies every input toy into the toy that the
 * getParentForInputs delegate returns for the new play toy. The order is fixed because the copy
 * target only exists once the add step has produced NewToy. The input-bucket subclass supplies the
 * delegate, and each concrete command only supplies the display name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Play_Toys;

namespace UI.BusinessLogic.Commands
{
    /// <summary>
    /// This Command allows you to make a new PlayToyWithData exactly like the one you generate on drag and drop.
    /// The first Input is the data you are basing the PlayToy on, all other input Toys are Copied and added to the PlayToy.
    /// This makes it easier to undo/redo the Command as a single unit.
    /// </summary>
    public abstract class AddInputsToNewPlayToyCommand<TPlayToy> : CommandWithToyResult<TPlayToy> where TPlayToy : PlayToy, new()
    {
        /// <summary>
        /// Maps the freshly created play toy to the toy the copies are placed under; it is called
        /// once in Do, after the add step.
        /// </summary>
        private readonly Func<TPlayToy, Toy> _getParentForInputs;
        /// <summary>
        /// Container the new play toy goes into; it is handed to AddPlayToyCommand, which
        /// substitutes the active play list when this is null.
        /// </summary>
        private readonly Toy _parent;
        /// <summary>
        /// Position inside the parent, handed through to AddPlayToyCommand; -1 reaches AddToy
        /// unchanged.
        /// </summary>
        private readonly int _index;

        /// <summary>
        /// Used as the new play toy's name, in Description, and in the undo text of the nested add
        /// step.
        /// </summary>
        protected abstract string NewPlayToyName { get; }

        /// <summary>
        /// Static form of the lock check, so callers can test a selection before building a
        /// command; an empty sequence passes.
        /// </summary>
        public static bool CanExecute(IEnumerable<Toy> toys)
        {
            return InnerCanExecuteException(toys) == null;
        }

        /// <summary>
        /// Returns null when the command may run, otherwise the exception that Do throws.
        /// </summary>
        private static Exception InnerCanExecuteException(IEnumerable<Toy> toys)
        {
            if (toys.Any(t => t.Locked))
            {
                return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);
            }
            return null;
        }

        /// <summary>
        /// Rebuilt on every read, so the lock state at the moment Do runs decides the outcome, not
        /// the state at construction.
        /// </summary>
        public override Exception CanExecuteException => InnerCanExecuteException(InputToys);

        public AddInputsToNewPlayToyCommand(IFacade facade, List<Toy> inputToys, Func<TPlayToy, Toy> getParentForInputs, Toy parent, int idx) : base(facade)
        {
            InputToys = inputToys;
            _getParentForInputs = getParentForInputs;
            _parent = parent;
            _index = idx;
        }

        public List<Toy> InputToys { get; }

        public override string Description
        {
            get { return string.Format(Strings.Add_0_Action, NewPlayToyName); }
            // The setter discards its value, so the description always follows NewPlayToyName.
            set { }
        }

        public override void Do(CancellationToken cancelToken = default(CancellationToken))
        {
            // The property is read twice here, so the thrown exception is a fresh instance from
            // the second read.
            if (CanExecuteException != null)
            {
                throw CanExecuteException;
            }

            // Add a new PlayToy which has no Inputs
            var addPlayToyCmd = new AddPlayToyCommand<TPlayToy>(Facade, NewPlayToyName, _parent, string.Format(Strings.Add_0_Action, NewPlayToyName), _index, true);
            // The final true keeps the name uniqueness check on when AddToy places the new toy.
            DoNestedCommand(addPlayToyCmd, cancelToken);

            // Copy all inputs, place the Copies as InputCubbies 
            var copyCommand = new CopyCommand(Facade, InputToys, _getParentForInputs(addPlayToyCmd.NewToy)); // Copy the Inputs as children of the new play toy's input bucket
            // NewToy is read from the finished add step, so this copy must come after the add and
            // not before it.
            DoNestedCommand(copyCommand, cancelToken);

            RequestDirtSweep();
        }
    }

    /// <summary>
    /// <see cref="AddInputsToNewPlayToyCommand{TPlayToy}"/> that expects the Play Toy inherit <see cref="PlayToyInputBucket"/> and thus places 
    /// all of its children in an InputBucket.
    /// </summary>
    public abstract class AddInputsToNewPlayToyInputBucketCommand<TPlayToyInputBucket> : AddInputsToNewPlayToyCommand<TPlayToyInputBucket>
        where TPlayToyInputBucket : PlayToyInputBucket, new()
    {

        /// <summary>
        /// Fixes the delegate to GetParentForInputs, so the subclasses only pass the facade,
        /// inputs, parent and index.
        /// </summary>
        public AddInputsToNewPlayToyInputBucketCommand(IFacade facade, List<Toy> inputToys, Toy parent, int idx) 
            : base(facade, inputToys, GetParentForInputs, parent, idx)
        {
        }

        /// <summary>
        /// The copies land in the toy that the bucket's GetData returns, not directly under the
        /// play toy.
        /// </summary>
        public static Toy GetParentForInputs(PlayToyInputBucket playToyInputBucket)
        {
            return playToyInputBucket.GetData();
        }
    }

    /// <summary>
    /// This is the Command to make <see cref="PlayClearMeasurements"/>.
    /// </summary>
    public class AddInputsToNewPlayClearMeasurementsToyComand : AddInputsToNewPlayToyInputBucketCommand<PlayClearMeasurements>
    {
        public AddInputsToNewPlayClearMeasurementsToyComand(IFacade facade, List<Toy> inputToys, Toy parent, int idx) : base(facade, inputToys, parent, idx)
        {
        }

        /// <summary>
        /// This localized text names the new toy and also appears in the command's add description.
        /// </summary>
        protected override string NewPlayToyName
        {
            get { return Strings.Clear_Measurements; }
        }
    }

    public class AddInputsToNewPlayRecomputeToyCommand : AddInputsToNewPlayToyInputBucketCommand<PlayRecompute>
    {
        public AddInputsToNewPlayRecomputeToyCommand(IFacade facade, List<Toy> inputToys, Toy parent, int idx) : base(facade, inputToys, parent, idx)
        {
        }

        protected override string NewPlayToyName
        {
            get { return Strings.RecomputeObjects; }
        }
    }

    public class AddInputsToNewPlaySetVisibilityToyCommand : AddInputsToNewPlayToyInputBucketCommand<PlaySetVisibility>
    {
        public AddInputsToNewPlaySetVisibilityToyCommand(IFacade facade, List<Toy> inputToys, Toy parent, int idx) : base(facade, inputToys, parent, idx)
        {
        }

        protected override string NewPlayToyName
        {
            get { return Strings.Set_Visibility; }
        }
    }

    public class AddInputsToNewPlayExportQDASToyCommand : AddInputsToNewPlayToyInputBucketCommand<PlayExportQDAS>
    {
        public AddInputsToNewPlayExportQDASToyCommand(IFacade facade, List<Toy> inputToys, Toy parent, int idx) : base(facade, inputToys, parent, idx)
        {
        }

        protected override string NewPlayToyName
        {
            get { return Strings.Export_to_QDAS; }
        }
    }

    public class AddInputsToNewPlayExportPointsToyCommand : AddInputsToNewPlayToyInputBucketCommand<PlayExportPoints>
    {
        public AddInputsToNewPlayExportPointsToyCommand(IFacade facade, List<Toy> inputToys, Toy parent, int idx) : base(facade, inputToys, parent, idx)
        {
        }

        protected override string NewPlayToyName
        {
            get { return Strings.Export_Points_To_Csv; }
        }
    }

    public class AddInputsToNewPlayExportCriteriaToyCommand : AddInputsToNewPlayToyInputBucketCommand<PlayExportCriteria>
    {
        public AddInputsToNewPlayExportCriteriaToyCommand(IFacade facade, List<Toy> inputToys, Toy parent, int idx) : base(facade, inputToys, parent, idx)
        {
        }

        protected override string NewPlayToyName
        {
            get { return Strings.Export_Criteria_To_Csv; }
        }
    }

    public class AddInputsToNewPlayFrozenStateToyCommand : AddInputsToNewPlayToyInputBucketCommand<PlayFrozenStateWithInputBucket>
    {
        public AddInputsToNewPlayFrozenStateToyCommand(IFacade facade, List<Toy> inputToys, Toy parent, int idx) : base(facade, inputToys, parent, idx)
        {
        }

        protected override string NewPlayToyName
        {
            // Taken from PropertyStrings, while the sibling commands take their names from
            // Strings.
            get { return PropertyStrings.Freeze_Thaw; }
        }
    }
}
