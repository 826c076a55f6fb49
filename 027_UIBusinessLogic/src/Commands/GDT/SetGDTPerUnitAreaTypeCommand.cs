/*
 * Four GDT commands each set one property on a set of check toys and restore it on Undo, calling
 * UpdateGDTBucket after both. The per-unit-area type, length and width commands snapshot original
 * values in their constructors, and only for toys that are GDTCheckFlatnessToy. Undo therefore
 * restores the values present at construction, and other toy types are ignored. The projected-zone
 * command instead takes its snapshot at Do time and touches only toys that implement
 * IHaveProjectedZone.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Data.Metrology;
using GARSALIA.GDT;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands.GDT
{
    public class SetGDTPerUnitAreaTypeCommand : GDTCommandBase
    {
        public override string Description { get; set; } = CommandStrings.Set_Per_Unit_Area_Type;

        private readonly GDTFlatnessPerUnitAreaType _newType;
        /// <summary>
        /// The keys are the flatness toys found at construction, and a toy listed twice in
        /// checkToys makes Add throw an ArgumentException.
        /// </summary>
        private readonly Dictionary<GDTCheckFlatnessToy, GDTFlatnessPerUnitAreaType> _origValues = new Dictionary<GDTCheckFlatnessToy, GDTFlatnessPerUnitAreaType>();

        /// <summary>
        /// The constructor only records newVal and the original values; no toy changes until Do
        /// runs.
        /// </summary>
        public SetGDTPerUnitAreaTypeCommand(IFacade facade, IList<GDTCheckToy> checkToys, GDTFlatnessPerUnitAreaType newVal) : base(facade, checkToys)
        {
            _newType = newVal;
            foreach (var toy in checkToys.OfType<GDTCheckFlatnessToy>())
            {
                _origValues.Add(toy, toy.PerUnitAreaType);
            }
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            if (CanExecuteException != null) throw CanExecuteException;

            // Do iterates the snapshot rather than CheckToys, so only flatness toys change.
            foreach (var kv in _origValues)
            {
                kv.Key.PerUnitAreaType = _newType;
            }

            UpdateGDTBucket();
        }

        public override void Undo()
        {
            foreach (var kv in _origValues)
            {
                kv.Key.PerUnitAreaType = kv.Value;
            }

            UpdateGDTBucket();
        }
    }

    public class SetGDTPerUnitAreaLengthCommand : GDTCommandBase
    {
        public override string Description { get; set; } = CommandStrings.Set_Per_Unit_Area_Length;

        private readonly double _newValue;
        /// <summary>
        /// The originals are nullable, so a toy with no length set goes back to null on Undo even
        /// though Do always writes a number.
        /// </summary>
        private readonly Dictionary<GDTCheckFlatnessToy, double?> _origValues = new Dictionary<GDTCheckFlatnessToy, double?>();

        public SetGDTPerUnitAreaLengthCommand(IFacade facade, IList<GDTCheckToy> checkToys, double newLength) : base(facade, checkToys)
        {
            _newValue = newLength;
            foreach (var toy in checkToys.OfType<GDTCheckFlatnessToy>())
            {
                _origValues.Add(toy, toy.PerUnitAreaLength);
            }
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            if (CanExecuteException != null) throw CanExecuteException;

            foreach (var kv in _origValues)
            {
                kv.Key.PerUnitAreaLength = _newValue;
            }

            UpdateGDTBucket();
        }

        public override void Undo()
        {
            foreach (var kv in _origValues)
            {
                kv.Key.PerUnitAreaLength = kv.Value;
            }

            UpdateGDTBucket();
        }
    }

    public class SetGDTPerUnitAreaWidthCommand : GDTCommandBase
    {
        public override string Description { get; set; } = CommandStrings.Set_Per_Unit_Area_Width;

        private readonly double _newValue;
        /// <summary>
        /// This uses the same nullable snapshot as the length command, keyed by flatness toy, and
        /// duplicates in checkToys also throw here.
        /// </summary>
        private readonly Dictionary<GDTCheckFlatnessToy, double?> _origValues = new Dictionary<GDTCheckFlatnessToy, double?>();

        public SetGDTPerUnitAreaWidthCommand(IFacade facade, IList<GDTCheckToy> checkToys, double newLength) : base(facade, checkToys)
        {
            _newValue = newLength;
            foreach (var toy in checkToys.OfType<GDTCheckFlatnessToy>())
            {
                _origValues.Add(toy, toy.PerUnitAreaWidth);
            }
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            if (CanExecuteException != null) throw CanExecuteException;

            foreach (var kv in _origValues)
            {
                kv.Key.PerUnitAreaWidth = _newValue;
            }

            UpdateGDTBucket();
        }

        public override void Undo()
        {
            foreach (var kv in _origValues)
            {
                kv.Key.PerUnitAreaWidth = kv.Value;
            }

            UpdateGDTBucket();
        }
    }

    public class SetGDTProjectedZoneCommand : GDTCommandBase
    {
        public SetGDTProjectedZoneCommand(IFacade facade, IList<GDTCheckToy> checkToys, double? projectedZone) : base(facade, checkToys)
        {
            ProjectedZone = projectedZone;
        }

        public override string Description { get; set; } = CommandStrings.Set_Projected_Zone;

        /// <summary>
        /// Null is a valid new value and is written unchanged to each projected-zone toy.
        /// </summary>
        public double? ProjectedZone { get; set; }

        /// <summary>
        /// This stays null until a Do finds at least one IHaveProjectedZone toy, and Undo treats
        /// null as nothing to restore.
        /// </summary>
        private Dictionary<IHaveProjectedZone, double?> _previousProjectedZoneValues;

        public override void Do(CancellationToken cancelToken = default)
        {
            if (CanExecuteException != null) throw CanExecuteException;

            var projectedTolToys = CheckToys.OfType<IHaveProjectedZone>().ToList();
            // With no projected-zone toys, Do returns before taking a snapshot or calling
            // UpdateGDTBucket.
            if (!projectedTolToys.Any()) return;
            // ToDictionary throws if the same toy appears twice in CheckToys.
            _previousProjectedZoneValues = projectedTolToys.ToDictionary(c => c, c => c.ProjectedZone);
            foreach (var c in CheckToys)
            {
                if (c is IHaveProjectedZone projectedTol)
                {
                    projectedTol.ProjectedZone = ProjectedZone;
                }
            }
            UpdateGDTBucket();
        }

        public override void Undo()
        {
            if (_previousProjectedZoneValues == null) return;
            // Each toy gets back its own earlier value: for example, toys at 5.0 and null that
            // were set to 2.0 return to 5.0 and null.
            _previousProjectedZoneValues.ForEach(c => c.Key.ProjectedZone = c.Value);
            UpdateGDTBucket();
        }
    }
}
