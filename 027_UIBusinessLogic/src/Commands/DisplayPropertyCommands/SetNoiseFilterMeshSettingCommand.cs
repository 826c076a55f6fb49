/*
 * Four undoable commands that each change one mesh extraction setting on a group of geometry
 * constructions. Each constructor reads the current value from every construction's behavior
 * settings view model and keeps it by construction. Do rejects the change if any construction is
 * locked, then writes the new value to every construction and posts the change to it; Undo writes
 * the kept values back. The first three commands also request a dirt sweep after Do and Undo,
 * while the tolerance command only posts the changes.
 */
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands.DisplayPropertyCommands
{
    public class SetNoiseFilterMeshSettingCommand : CommandBase
    {
        readonly bool _newValue;
        /// <summary>
        /// Filled once in the constructor, so Undo restores the values as they were when the
        /// command was built, not when Do ran.
        /// </summary>
        private Dictionary<GeometryConstruction, bool> _previousValues;

        /// <summary>
        /// Re-evaluated on each read, so the lock check sees the constructions' current state; Do
        /// reads it twice, once to test and once to throw.
        /// </summary>
        public override Exception CanExecuteException => Constructions.Any(t => t.Locked) ? new CommandFailureException(CommandStrings.CommandPreventedToyLocked) : null;

        public IEnumerable<GeometryConstruction> Constructions { get; }

        public override string Description { get; set; } = CommandStrings.Set_Mesh_Extraction_Noise_Filter;

        public SetNoiseFilterMeshSettingCommand(IFacade facade, IEnumerable<GeometryConstruction> constructions, bool newValue) : base(facade)
        {
            _newValue = newValue;
            Constructions = constructions;

            // Constructions is enumerated here and again in Do and in the lock check. A
            // construction listed twice makes ToDictionary throw ArgumentException.
            _previousValues = Constructions.ToDictionary(c => c, c => c.GetConstructionBehaviorSettingsViewModel(Facade).MeshExtractionSettings.NoiseFilter);
        }

        /// <summary>
        /// Shared by Do and Undo, so both paths write the value and post the change in the same
        /// way.
        /// </summary>
        private void SetValue(GeometryConstruction construction, bool value)
        {
            construction.GetConstructionBehaviorSettingsViewModel(Facade).MeshExtractionSettings.NoiseFilter = value;
            PostChangesToToy(construction, true, true);
        }


        public override void Do(CancellationToken cancelToken = default)
        {
            if (CanExecuteException != null)
            {
                throw CanExecuteException;
            }

            // The lock check above runs before any value is written, so a locked construction
            // leaves every construction unchanged.
            Constructions.ForEach(c => SetValue(c, _newValue));

            // One sweep runs after all constructions are updated, rather than one per
            // construction.
            RequestDirtSweep();
        }

        public override void Undo()
        {
            // Restores from the dictionary rather than from Constructions, so each construction
            // gets back its own earlier value even when the values differed.
            _previousValues.ForEach(c => SetValue(c.Key, c.Value));

            RequestDirtSweep();
        }
    }

    /// <summary>
    /// Same pattern as the noise filter command, applied to the radial offset value.
    /// </summary>
    public class SetRadialOffsetMeshSettingCommand : CommandBase
    {
        readonly double _newValue;
        private Dictionary<GeometryConstruction, double> _previousValues;

        public override Exception CanExecuteException => Constructions.Any(t => t.Locked) ? new CommandFailureException(CommandStrings.CommandPreventedToyLocked) : null;

        public IEnumerable<GeometryConstruction> Constructions { get; }

        public override string Description { get; set; } = CommandStrings.Set_Cloud_Extraction_Radial_Offset;

        public SetRadialOffsetMeshSettingCommand(IFacade facade, IEnumerable<GeometryConstruction> constructions, double newValue) : base(facade)
        {
            _newValue = newValue;
            Constructions = constructions;

            // Snapshot of each construction's radial offset, taken when the command is built, for
            // Undo.
            _previousValues = Constructions.ToDictionary(c => c, c => c.GetConstructionBehaviorSettingsViewModel(Facade).MeshExtractionSettings.RadialOffset);
        }

        private void SetValue(GeometryConstruction construction, double value)
        {
            construction.GetConstructionBehaviorSettingsViewModel(Facade).MeshExtractionSettings.RadialOffset = value;
            PostChangesToToy(construction, true, true);
        }


        public override void Do(CancellationToken cancelToken = default)
        {
            if (CanExecuteException != null)
            {
                throw CanExecuteException;
            }

            Constructions.ForEach(c => SetValue(c, _newValue));

            RequestDirtSweep();
        }

        public override void Undo()
        {
            _previousValues.ForEach(c => SetValue(c.Key, c.Value));

            RequestDirtSweep();
        }
    }

    /// <summary>
    /// Same pattern again, applied to the radial bandwidth setting.
    /// </summary>
    public class SetRadialBandwidthMeshSettingCommand : CommandBase
    {
        readonly double _newValue;
        private Dictionary<GeometryConstruction, double> _previousValues;

        public override Exception CanExecuteException => Constructions.Any(t => t.Locked) ? new CommandFailureException(CommandStrings.CommandPreventedToyLocked) : null;

        public IEnumerable<GeometryConstruction> Constructions { get; }

        public override string Description { get; set; } = CommandStrings.Set_Cloud_Extraction_Radial_Bandwidth;

        public SetRadialBandwidthMeshSettingCommand(IFacade facade, IEnumerable<GeometryConstruction> constructions, double newValue) : base(facade)
        {
            _newValue = newValue;
            Constructions = constructions;

            _previousValues = Constructions.ToDictionary(c => c, c => c.GetConstructionBehaviorSettingsViewModel(Facade).MeshExtractionSettings.RadialBandwith);
        }

        private void SetValue(GeometryConstruction construction, double value)
        {
            construction.GetConstructionBehaviorSettingsViewModel(Facade).MeshExtractionSettings.RadialBandwith = value;
            PostChangesToToy(construction, true, true);
        }


        public override void Do(CancellationToken cancelToken = default)
        {
            if (CanExecuteException != null)
            {
                throw CanExecuteException;
            }

            Constructions.ForEach(c => SetValue(c, _newValue));

            RequestDirtSweep();
        }

        public override void Undo()
        {
            _previousValues.ForEach(c => SetValue(c.Key, c.Value));

            RequestDirtSweep();
        }
    }

    /// <summary>
    /// Same capture, lock check and restore as the other commands, applied to the tolerance
    /// setting, but Do and Undo request no dirt sweep and Description has no default value.
    /// </summary>
    public class SetMeshExtractionToleranceCommand : CommandBase
    {
        readonly double _newValue;
        private Dictionary<GeometryConstruction, double> _previousValues;

        public override Exception CanExecuteException => Constructions.Any(t => t.Locked) ? new CommandFailureException(CommandStrings.CommandPreventedToyLocked) : null;

        public IEnumerable<GeometryConstruction> Constructions { get; }

        public SetMeshExtractionToleranceCommand(IFacade facade, IEnumerable<GeometryConstruction> constructions, double newValue) : base(facade)
        {
            _newValue = newValue;
            Constructions = constructions;

            _previousValues = Constructions.ToDictionary(c => c, c => c.GetConstructionBehaviorSettingsViewModel(Facade).MeshExtractionSettings.Tolerance);
        }

        /// <summary>
        /// Named SetMode, but like SetValue in the other commands it writes the tolerance and posts
        /// the change.
        /// </summary>
        private void SetMode(GeometryConstruction construction, double value)
        {
            construction.GetConstructionBehaviorSettingsViewModel(Facade).MeshExtractionSettings.Tolerance = value;
            PostChangesToToy(construction, true, true);
        }


        public override void Do(CancellationToken cancelToken = default)
        {
            if (CanExecuteException != null)
            {
                throw CanExecuteException;
            }

            Constructions.ForEach(c => SetMode(c, _newValue));
        }

        public override void Undo()
        {
            _previousValues.ForEach(c => SetMode(c.Key, c.Value));
        }

        /// <summary>
        /// Starts null; unlike the other three commands, no text is assigned here.
        /// </summary>
        public override string Description { get; set; }
    }
}
