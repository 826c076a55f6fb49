/*
 * Applies one surface offset value to several toys as a single undoable step by running one nested
 * internal command per surface offset adapter. The outer command checks the locks of all adapters'
 * toys first. It then runs each inner command through DoNestedCommand and requests one dirt sweep
 * at the end. Undo and Redo are delegated to a NestedCommandsUndoRedoHelper, which is built on the
 * first Undo from the base class's nested command list. Each inner command saves its adapter's
 * current offset and refuses a value that is already set within tolerance. Otherwise it writes the
 * new value and marks its toy dirty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    public class SetSurfaceOffsetsCommand : CommandBase
    {
        private readonly double _newValue;
        private readonly List<ISurfaceOffsetAdapter> _surfaceOffsetAdapters;
        private NestedCommandsUndoRedoHelper _nestedCommandsUndoRedoHelper;

        public override Exception CanExecuteException
        {
            get
            {
                return _surfaceOffsetAdapters.Any(t => t.Toy.Locked) ? new CommandFailureException(CommandStrings.CommandPreventedToyLocked) : null;
            }
        }

        public SetSurfaceOffsetsCommand(IFacade facade, IEnumerable<ISurfaceOffsetAdapter> surfaceOffsetAdapters,
            double newValue)
            : base(facade)
        {
            _newValue = newValue;
            // Copied into a list, so the set of adapters is fixed at construction and the input
            // sequence is not enumerated again on each use.
            _surfaceOffsetAdapters = surfaceOffsetAdapters.ToList();
        }

        public override void Do(CancellationToken cancelToken = default(CancellationToken))
        {
            if (CanExecuteException != null)
                throw CanExecuteException;

            foreach (ISurfaceOffsetAdapter so in _surfaceOffsetAdapters)
            {
                var c = new SetSingleSurfaceOffsetInternalCommand(Facade, so, _newValue);
                // Each inner command runs through DoNestedCommand; Undo later hands the base
                // class's _nestedCommands to the helper.
                DoNestedCommand(c, cancelToken);
            }
            // The inner commands only mark toys dirty; the sweep that recomputes them is requested
            // once here, after the loop.
            RequestDirtSweep();
        }

        public override void Undo()
        {
            // The helper is created on the first Undo and then reused, with RequestDirtSweep
            // passed in as its callback.
            if (_nestedCommandsUndoRedoHelper == null)
                _nestedCommandsUndoRedoHelper = new NestedCommandsUndoRedoHelper(_nestedCommands, RequestDirtSweep);
            _nestedCommandsUndoRedoHelper.Undo();
        }

        public override void Redo()
        {
            _nestedCommandsUndoRedoHelper.Redo();
        }

        public override string Description
        {
            get { return CommandStrings.Set_Surface_Offset; }
            set { }
        }
    }

    internal class SetSingleSurfaceOffsetInternalCommand : CommandBase
    {
        private readonly ISurfaceOffsetAdapter _surfaceOffsetAdapter;
        private readonly double _newValue;
        /// <summary>
        /// Written in Do and read by Undo.
        /// </summary>
        private double _previousValue;

        public override Exception CanExecuteException
        {
            get { return _surfaceOffsetAdapter.Toy.Locked ? new CommandFailureException(CommandStrings.CommandPreventedToyLocked) : null; }
        }

        private double SurfaceOffset
        {
            get { return _surfaceOffsetAdapter.SurfaceOffset; }
            set { _surfaceOffsetAdapter.SurfaceOffset = value; }
        }

        private Toy Toy
        {
            get { return _surfaceOffsetAdapter.Toy; }
        }

        public SetSingleSurfaceOffsetInternalCommand(IFacade facade,
            ISurfaceOffsetAdapter surfaceOffsetAdapter, double newValue)
            : base(facade)
        {
            _surfaceOffsetAdapter = surfaceOffsetAdapter;
            _newValue = newValue;
        }

        public override void Do(CancellationToken cancelToken = default(CancellationToken))
        {
            if (CanExecuteException != null)
                throw CanExecuteException;

            _previousValue = SurfaceOffset;
            // Example: a current offset of 0.5 and a requested 0.5, equal within tolerance,
            // throws, so the adapter is not written and the toy is not marked dirty.
            if (_previousValue.IsEqualWithinTolerance(_newValue))
            {
                throw new CommandFailureException(CommandStrings.Value_already_set_);
            }
            SurfaceOffset = _newValue;
            // The toy is only flagged here; the recomputation waits for the sweep that the outer
            // command requests.
            Building.ComputeEngine.MarkDirty(Toy, false);
        }

        public override void Undo()
        {
            // Undo makes no lock check; it writes back the saved offset and flags the toy again.
            SurfaceOffset = _previousValue;
            Building.ComputeEngine.MarkDirty(Toy, false);
        }

        public override string Description
        {
            get { return InternalCommand; }
            set { }
        }
    }
}
