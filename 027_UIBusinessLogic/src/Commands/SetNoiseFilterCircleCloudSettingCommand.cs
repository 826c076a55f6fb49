/*
 * Nine undoable commands each write one cloud-extraction setting, either a bool or a double, on
 * every construction they are given. Each command reaches the setting through
 * GetConstructionBehaviorSettingsViewModel(Facade).CloudExtractionSettings and casts it to the
 * circle or the slot settings type. Each constructor saves the current value of every construction
 * in a dictionary, so Undo restores the values seen when the command was built, not when Do ran.
 * Do refuses the whole batch if any construction is locked. Otherwise it writes the new value and
 * posts the change one construction at a time, then requests a single dirt sweep. Undo replays the
 * saved values through the same write-and-post step and also ends with one sweep.
 */
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Constructions;
using GARSALIA.Geometry;
using UI.Localization;
using UI.Settings;
using System;
using System.Collections.Generic;
using System.Linq;

namespace UI.BusinessLogic.Commands
{
    /// <summary>
    /// Sets NoiseFilter on circle cloud-extraction settings. The other eight classes follow the
    /// same order of steps: save the old values, check locks, write and post each construction,
    /// then sweep once. They differ only in the property and in the settings type they cast to.
    /// </summary>
    public class SetNoiseFilterCircleCloudSettingCommand : CommandBase
    {
        private readonly bool _newValue;
        /// <summary>
        /// Holds each construction's value from the time the constructor ran. ToDictionary throws
        /// ArgumentException when the same construction appears twice, so the input must list each
        /// construction once.
        /// </summary>
        private Dictionary<GeometryConstruction, bool> _previousValues;

        /// <summary>
        /// One locked construction blocks the whole command, so no construction is left partly
        /// updated. An empty collection yields null, and Do then writes nothing but still requests
        /// a sweep. Each read of this property builds a new exception object.
        /// </summary>
        public override Exception CanExecuteException
        {
            get
            {
                if (!Constructions.Any(t => t.Locked))
                    return null;
                return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);
            }
        }

        /// <summary>
        /// Stored as given. Do enumerates this sequence again, while Undo walks the keys of the
        /// saved dictionary.
        /// </summary>
        public IEnumerable<GeometryConstruction> Constructions { get; }

        /// <summary>
        /// Defaults to the localized noise-filter text, which the slot noise-filter command also
        /// uses. The setter lets a caller replace it.
        /// </summary>
        public override string Description
        {
            get; set;
        } = CommandStrings.Set_Cloud_Extraction_Noise_Filter;

        public SetNoiseFilterCircleCloudSettingCommand(IFacade facade, IEnumerable<GeometryConstruction> constructions, bool newValue)
            : base(facade)
        {
            _newValue = newValue;
            Constructions = constructions;
            // Worked example: A has NoiseFilter true, B has false, and newValue is true. The saved
            // values are {A: true, B: false}. Do sets both to true, and Undo sets A back to true
            // and B back to false.
            _previousValues = Constructions.ToDictionary(c => c, c => (c.GetConstructionBehaviorSettingsViewModel(Facade).CloudExtractionSettings as CircleCloudExtractionSettings).NoiseFilter);
        }

        /// <summary>
        /// Writes along the same view-model path the constructor read from. It posts the change for
        /// this one construction straight after the write, so a batch of N constructions produces N
        /// posts.
        /// </summary>
        private void SetValue(GeometryConstruction construction, bool value)
        {
            (construction.GetConstructionBehaviorSettingsViewModel(Facade).CloudExtractionSettings as CircleCloudExtractionSettings).NoiseFilter = value;
            PostChangesToToy(construction, true, true);
        }

        public override void Do(System.Threading.CancellationToken cancelToken = default)
        {
            // The check runs before the loop, so a locked construction leaves every setting
            // untouched rather than failing partway through.
            if (CanExecuteException != null)
                throw CanExecuteException;

            Constructions.ForEach(c => SetValue(c, _newValue));
            // One sweep runs after all writes rather than one per construction.
            RequestDirtSweep();
        }

        public override void Undo()
        {
            // Restores from the saved dictionary, not from the new value, so each construction
            // gets back the value it had when this command was created.
            _previousValues.ForEach(c => SetValue(c.Key, c.Value));
            RequestDirtSweep();
        }

    }

    /// <summary>
    /// Same flow as the circle noise-filter command, applied to UseBoundaryPoints on circle
    /// settings.
    /// </summary>
    public class SetUseBoundaryPointsCircleCloudSettingCommand : CommandBase
    {
        private readonly bool _newValue;
        private Dictionary<GeometryConstruction, bool> _previousValues;

        public override Exception CanExecuteException
        {
            get
            {
                if (!Constructions.Any(t => t.Locked))
                    return null;
                return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);
            }
        }

        public IEnumerable<GeometryConstruction> Constructions { get; }

        public override string Description
        {
            get; set;
        } = CommandStrings.Set_Cloud_Extraction_Use_Boundary_Points;

        public SetUseBoundaryPointsCircleCloudSettingCommand(IFacade facade, IEnumerable<GeometryConstruction> constructions, bool newValue)
            : base(facade)
        {
            _newValue = newValue;
            Constructions = constructions;
            // Saves UseBoundaryPoints per construction when the command is built. Any change made
            // between construction and Do is therefore what Undo overwrites.
            _previousValues = Constructions.ToDictionary(c => c, c => (c.GetConstructionBehaviorSettingsViewModel(Facade).CloudExtractionSettings as CircleCloudExtractionSettings).UseBoundaryPoints);
        }

        /// <summary>
        /// Writes UseBoundaryPoints through the circle cast and posts the change for this
        /// construction only.
        /// </summary>
        private void SetValue(GeometryConstruction construction, bool value)
        {
            (construction.GetConstructionBehaviorSettingsViewModel(Facade).CloudExtractionSettings as CircleCloudExtractionSettings).UseBoundaryPoints = value;
            PostChangesToToy(construction, true, true);
        }

        public override void Do(System.Threading.CancellationToken cancelToken = default)
        {
            if (CanExecuteException != null)
                throw CanExecuteException;

            // Every construction receives the same value, whatever value each one held before.
            Constructions.ForEach(c => SetValue(c, _newValue));
            RequestDirtSweep();
        }

        public override void Undo()
        {
            // Each construction gets its own saved flag back, so a mixed selection returns to
            // mixed values.
            _previousValues.ForEach(c => SetValue(c.Key, c.Value));
            RequestDirtSweep();
        }

    }

    /// <summary>
    /// Noise-filter command for slot settings. It shares its Description text with the circle
    /// noise-filter command.
    /// </summary>
    public class SetNoiseFilterSlotCloudSettingCommand : CommandBase
    {
        private readonly bool _newValue;
        private Dictionary<GeometryConstruction, bool> _previousValues;

        public override Exception CanExecuteException
        {
            get
            {
                if (!Constructions.Any(t => t.Locked))
                    return null;
                return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);
            }
        }

        public IEnumerable<GeometryConstruction> Constructions { get; }

        public override string Description
        {
            get; set;
        } = CommandStrings.Set_Cloud_Extraction_Noise_Filter;

        public SetNoiseFilterSlotCloudSettingCommand(IFacade facade, IEnumerable<GeometryConstruction> constructions, bool newValue)
            : base(facade)
        {
            _newValue = newValue;
            Constructions = constructions;
            // The saved value and the later writes both use the SlotCloudExtractionSettings cast,
            // so they read and write the same property.
            _previousValues = Constructions.ToDictionary(c => c, c => (c.GetConstructionBehaviorSettingsViewModel(Facade).CloudExtractionSettings as SlotCloudExtractionSettings).NoiseFilter);
        }

        /// <summary>
        /// Slot counterpart of the circle SetValue: it assigns NoiseFilter and then posts this
        /// construction.
        /// </summary>
        private void SetValue(GeometryConstruction construction, bool value)
        {
            (construction.GetConstructionBehaviorSettingsViewModel(Facade).CloudExtractionSettings as SlotCloudExtractionSettings).NoiseFilter = value;
            PostChangesToToy(construction, true, true);
        }

        public override void Do(System.Threading.CancellationToken cancelToken = default)
        {
            if (CanExecuteException != null)
                throw CanExecuteException;

            Constructions.ForEach(c => SetValue(c, _newValue));
            RequestDirtSweep();
        }

        public override void Undo()
        {
            // Restores slot noise-filter values from the saved dictionary and then requests one
            // sweep.
            _previousValues.ForEach(c => SetValue(c.Key, c.Value));
            RequestDirtSweep();
        }

    }

    /// <summary>
    /// UseBoundaryPoints command for slot settings. It keeps the same lock, save, write and sweep
    /// order as the circle version.
    /// </summary>
    public class SetUseBoundaryPointsSlotCloudSettingCommand : CommandBase
    {
        private readonly bool _newValue;
        private Dictionary<GeometryConstruction, bool> _previousValues;

        public override Exception CanExecuteException
        {
            get
            {
                if (!Constructions.Any(t => t.Locked))
                    return null;
                return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);
            }
        }

        public IEnumerable<GeometryConstruction> Constructions { get; }

        public override string Description
        {
            get; set;
        } = CommandStrings.Set_Cloud_Extraction_Use_Boundary_Points;

        public SetUseBoundaryPointsSlotCloudSettingCommand(IFacade facade, IEnumerable<GeometryConstruction> constructions, bool newValue)
            : base(facade)
        {
            _newValue = newValue;
            Constructions = constructions;
            // Saves UseBoundaryPoints from the slot settings of each construction.
            _previousValues = Constructions.ToDictionary(c => c, c => (c.GetConstructionBehaviorSettingsViewModel(Facade).CloudExtractionSettings as SlotCloudExtractionSettings).UseBoundaryPoints);
        }

        private void SetValue(GeometryConstruction construction, bool value)
        {
            (construction.GetConstructionBehaviorSettingsViewModel(Facade).CloudExtractionSettings as SlotCloudExtractionSettings).UseBoundaryPoints = value;
            PostChangesToToy(construction, true, true);
        }

        public override void Do(System.Threading.CancellationToken cancelToken = default)
        {
            // The whole batch is rejected when any construction is locked.
            if (CanExecuteException != null)
                throw CanExecuteException;

            Constructions.ForEach(c => SetValue(c, _newValue));
            RequestDirtSweep();
        }

        public override void Undo()
        {
            // Saved slot flags are written back one construction at a time, each followed by its
            // own post.
            _previousValues.ForEach(c => SetValue(c.Key, c.Value));
            RequestDirtSweep();
        }

    }

    /// <summary>
    /// Double-valued command for RadialOffset on circle settings. The value is stored exactly as
    /// passed, with no range check here.
    /// </summary>
    public class SetRadialOffsetCloudSettingCommand : CommandBase
    {
        private readonly double _newValue;
        private Dictionary<GeometryConstruction, double> _previousValues;

        public override Exception CanExecuteException
        {
            get
            {
                if (!Constructions.Any(t => t.Locked))
                    return null;
                return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);
            }
        }

        public IEnumerable<GeometryConstruction> Constructions { get; }

        public override string Description
        {
            get; set;
        } = CommandStrings.Set_Cloud_Extraction_Radial_Offset;

        public SetRadialOffsetCloudSettingCommand(IFacade facade, IEnumerable<GeometryConstruction> constructions, double newValue)
            : base(facade)
        {
            _newValue = newValue;
            Constructions = constructions;
            // Worked example: offsets of 0.5 and 0.8 are saved. Do with 1.2 sets both to 1.2, and
            // Undo restores 0.5 and 0.8 respectively.
            _previousValues = Constructions.ToDictionary(c => c, c => (c.GetConstructionBehaviorSettingsViewModel(Facade).CloudExtractionSettings as CircleCloudExtractionSettings).RadialOffset);
        }

        /// <summary>
        /// Assigns the circle RadialOffset and posts the change for this construction.
        /// </summary>
        private void SetValue(GeometryConstruction construction, double value)
        {
            (construction.GetConstructionBehaviorSettingsViewModel(Facade).CloudExtractionSettings as CircleCloudExtractionSettings).RadialOffset = value;
            PostChangesToToy(construction, true, true);
        }

        public override void Do(System.Threading.CancellationToken cancelToken = default)
        {
            if (CanExecuteException != null)
                throw CanExecuteException;

            Constructions.ForEach(c => SetValue(c, _newValue));
            RequestDirtSweep();
        }

        public override void Undo()
        {
            // Each construction gets its own saved offset, not a shared value.
            _previousValues.ForEach(c => SetValue(c.Key, c.Value));
            RequestDirtSweep();
        }

    }

    /// <summary>
    /// Sets RadialBandwidth on circle settings, following the same flow as the radial offset
    /// command.
    /// </summary>
    public class SetRadialBandwidthCloudSettingCommand : CommandBase
    {
        private readonly double _newValue;
        private Dictionary<GeometryConstruction, double> _previousValues;

        public override Exception CanExecuteException
        {
            get
            {
                if (!Constructions.Any(t => t.Locked))
                    return null;
                return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);
            }
        }

        public IEnumerable<GeometryConstruction> Constructions { get; }

        public override string Description
        {
            get; set;
        } = CommandStrings.Set_Cloud_Extraction_Radial_Bandwidth;

        public SetRadialBandwidthCloudSettingCommand(IFacade facade, IEnumerable<GeometryConstruction> constructions, double newValue)
            : base(facade)
        {
            _newValue = newValue;
            Constructions = constructions;
            // Saves RadialBandwidth per construction for Undo.
            _previousValues = Constructions.ToDictionary(c => c, c => (c.GetConstructionBehaviorSettingsViewModel(Facade).CloudExtractionSettings as CircleCloudExtractionSettings).RadialBandwidth);
        }

        private void SetValue(GeometryConstruction construction, double value)
        {
            (construction.GetConstructionBehaviorSettingsViewModel(Facade).CloudExtractionSettings as CircleCloudExtractionSettings).RadialBandwidth = value;
            PostChangesToToy(construction, true, true);
        }

        public override void Do(System.Threading.CancellationToken cancelToken = default)
        {
            if (CanExecuteException != null)
                throw CanExecuteException;

            // Applies one bandwidth value to every construction, then requests a single sweep.
            Constructions.ForEach(c => SetValue(c, _newValue));
            RequestDirtSweep();
        }

        public override void Undo()
        {
            // Puts back each construction's saved bandwidth.
            _previousValues.ForEach(c => SetValue(c.Key, c.Value));
            RequestDirtSweep();
        }

    }

    /// <summary>
    /// Sets DepthOffset on circle settings. The lock rule and the save-before-Do rule are the same
    /// as in the other commands.
    /// </summary>
    public class SetDepthOffsetCloudSettingsCommand : CommandBase
    {
        private readonly double _newValue;
        private Dictionary<GeometryConstruction, double> _previousValues;

        public override Exception CanExecuteException
        {
            get
            {
                if (!Constructions.Any(t => t.Locked))
                    return null;
                return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);
            }
        }

        public IEnumerable<GeometryConstruction> Constructions { get; }

        public override string Description
        {
            get; set;
        } = CommandStrings.Set_Cloud_Extraction_Depth_Offset;

        public SetDepthOffsetCloudSettingsCommand(IFacade facade, IEnumerable<GeometryConstruction> constructions, double newValue)
            : base(facade)
        {
            _newValue = newValue;
            Constructions = constructions;
            // Saves DepthOffset from the circle settings of each construction.
            _previousValues = Constructions.ToDictionary(c => c, c => (c.GetConstructionBehaviorSettingsViewModel(Facade).CloudExtractionSettings as CircleCloudExtractionSettings).DepthOffset);
        }

        /// <summary>
        /// Writes DepthOffset and posts the change for this construction before the next one is
        /// handled.
        /// </summary>
        private void SetValue(GeometryConstruction construction, double value)
        {
            (construction.GetConstructionBehaviorSettingsViewModel(Facade).CloudExtractionSettings as CircleCloudExtractionSettings).DepthOffset = value;
            PostChangesToToy(construction, true, true);
        }

        public override void Do(System.Threading.CancellationToken cancelToken = default)
        {
            if (CanExecuteException != null)
                throw CanExecuteException;

            Constructions.ForEach(c => SetValue(c, _newValue));
            RequestDirtSweep();
        }

        public override void Undo()
        {
            // Restores the saved depth offsets and then requests one sweep.
            _previousValues.ForEach(c => SetValue(c.Key, c.Value));
            RequestDirtSweep();
        }

    }

    /// <summary>
    /// Sets DepthBandwidth on circle settings, with the same lock, save, write and sweep order.
    /// </summary>
    public class SetDepthBandwidthCloudSettingsCommand : CommandBase
    {
        private readonly double _newValue;
        private Dictionary<GeometryConstruction, double> _previousValues;

        public override Exception CanExecuteException
        {
            get
            {
                if (!Constructions.Any(t => t.Locked))
                    return null;
                return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);
            }
        }

        public IEnumerable<GeometryConstruction> Constructions { get; }

        public override string Description
        {
            get; set;
        } = CommandStrings.Set_Cloud_Extraction_Depth_Bandwidth;

        public SetDepthBandwidthCloudSettingsCommand(IFacade facade, IEnumerable<GeometryConstruction> constructions, double newValue)
            : base(facade)
        {
            _newValue = newValue;
            Constructions = constructions;
            // Saves DepthBandwidth per construction when the command is created.
            _previousValues = Constructions.ToDictionary(c => c, c => (c.GetConstructionBehaviorSettingsViewModel(Facade).CloudExtractionSettings as CircleCloudExtractionSettings).DepthBandwidth);
        }

        private void SetValue(GeometryConstruction construction, double value)
        {
            (construction.GetConstructionBehaviorSettingsViewModel(Facade).CloudExtractionSettings as CircleCloudExtractionSettings).DepthBandwidth = value;
            PostChangesToToy(construction, true, true);
        }

        public override void Do(System.Threading.CancellationToken cancelToken = default)
        {
            if (CanExecuteException != null)
                throw CanExecuteException;

            // Every listed construction receives the same depth bandwidth.
            Constructions.ForEach(c => SetValue(c, _newValue));
            RequestDirtSweep();
        }

        public override void Undo()
        {
            // Each construction's own saved depth bandwidth is written back.
            _previousValues.ForEach(c => SetValue(c.Key, c.Value));
            RequestDirtSweep();
        }

    }

    /// <summary>
    /// Slot counterpart of the radial offset command. It casts to SlotCloudExtractionSettings and
    /// shares its Description text with the circle radial offset command.
    /// </summary>
    public class SetSlotRadialOffsetCloudSettingCommand : CommandBase
    {
        private readonly double _newValue;
        private Dictionary<GeometryConstruction, double> _previousValues;

        public override Exception CanExecuteException
        {
            get
            {
                if (!Constructions.Any(t => t.Locked))
                    return null;
                return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);
            }
        }

        public IEnumerable<GeometryConstruction> Constructions { get; }

        public override string Description
        {
            get; set;
        } = CommandStrings.Set_Cloud_Extraction_Radial_Offset;

        public SetSlotRadialOffsetCloudSettingCommand(IFacade facade, IEnumerable<GeometryConstruction> constructions, double newValue)
            : base(facade)
        {
            _newValue = newValue;
            Constructions = constructions;
            // Saves the slot RadialOffset for each construction.
            _previousValues = Constructions.ToDictionary(c => c, c => (c.GetConstructionBehaviorSettingsViewModel(Facade).CloudExtractionSettings as SlotCloudExtractionSettings).RadialOffset);
        }

        /// <summary>
        /// Assigns the slot RadialOffset and posts the change for this construction.
        /// </summary>
        private void SetValue(GeometryConstruction construction, double value)
        {
            (construction.GetConstructionBehaviorSettingsViewModel(Facade).CloudExtractionSettings as SlotCloudExtractionSettings).RadialOffset = value;
            PostChangesToToy(construction, true, true);
        }

        public override void Do(System.Threading.CancellationToken cancelToken = default)
        {
            if (CanExecuteException != null)
                throw CanExecuteException;

            // Writes the new offset to every construction, then requests one sweep.
            Constructions.ForEach(c => SetValue(c, _newValue));
            RequestDirtSweep();
        }

        public override void Undo()
        {
            // Restores the saved slot offsets through the same write-and-post step that Do uses.
            _previousValues.ForEach(c => SetValue(c.Key, c.Value));
            RequestDirtSweep();
        }

    }
}
