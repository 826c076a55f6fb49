/*
 * Undoable commands that each change one GD&T property across a list of check toys. Each Do checks
 * CanExecuteException, records the old value per toy in a dictionary, applies the new value, then
 * calls UpdateGDTBucket. Undo writes the recorded values back and updates again, so it relies on a
 * prior Do. The two criteria-tolerance commands also store any non-null value they apply as the
 * default in the GDT settings profile.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Bindables.Components;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;
using UI.BusinessLogic.Bindables.Components.GDT;

namespace UI.BusinessLogic.Commands
{
    public class SetGDTCheckMaterialModifierCommand : GDTCommandBase
    {
        public GARSALIA.GDT.GDTMatMod NewMatMod { get; }
        /// <summary>
        /// Selects whether the lower-tier modifier of composite true position checks is read and
        /// written instead of the main one.
        /// </summary>
        private readonly bool _usedForLowerTier;
        private Dictionary<GDTCheckToy, GARSALIA.GDT.GDTMatMod> _previousValues;

        public SetGDTCheckMaterialModifierCommand(IFacade facade, GARSALIA.GDT.GDTMatMod newMatMod, List<GDTCheckToy> checkToys, bool usedForLowerTier)
            : base(facade, checkToys)
        {
            NewMatMod = newMatMod;
            _usedForLowerTier = usedForLowerTier;
        }

        /// <summary>
        /// Only two toy kinds take a modifier; any other check toy is left unchanged, though Do
        /// still records a value for it.
        /// </summary>
        private void SetMatMod(GDTCheckToy checkToy, GARSALIA.GDT.GDTMatMod value)
        {
            if (checkToy is GDTCheckBasicTolWithMatModToy basic)
                basic.Mod = value;

            if (checkToy is GDTCheckCompositeTruePositionToy comp)
            {
                if(_usedForLowerTier)
                    comp.ModLowerTier = value;
                else
                    comp.Mod = value;
            }
        }
        public override void Do(CancellationToken cancelToken = default)
        {
            if (CanExecuteException != null)
                throw CanExecuteException;

            // ToDictionary throws on a duplicate toy in CheckToys, before any toy has been
            // changed.
            _previousValues = CheckToys.ToDictionary(c => c, c => MaterialModifierWrapper.GetMatModToy(c, _usedForLowerTier));
            CheckToys.ForEach(c => SetMatMod(c, NewMatMod));
            UpdateGDTBucket();
        }

        public override void Undo()
        {
            // Restores each toy's recorded modifier through SetMatMod, so the same tier selection
            // as Do applies.
            _previousValues.ForEach(c => SetMatMod(c.Key, c.Value));
            UpdateGDTBucket();
        }

        public override string Description { get; set; }
    }

    public class SetGDTCrossSectionCriteriaToleranceCommand : GDTCommandBase
    {
        private readonly double _newValue;
        private Dictionary<GDTCheckToy, double?> _previousValues;

        public SetGDTCrossSectionCriteriaToleranceCommand(IFacade facade, IList<GDTCheckToy> checkToys, double newValue)
            : base(facade, checkToys)
        {
            _newValue = newValue;
        }

        /// <summary>
        /// Besides the toy, a non-null value is also saved as the default cross-section tolerance;
        /// this happens on Undo too, so undoing to a non-null previous value rewrites the setting,
        /// while a null previous value leaves the setting untouched.
        /// </summary>
        private void SetValue(GDTCheckToy checkToy, double? newValue)
        {
            if (checkToy is GARSALIA.Data.Metrology.GDT.IHaveGDTCrossSectionCriteria a)
                a.CrossSectionCriteria = newValue;

            if (newValue.HasValue)
            {
                UI.Settings.Base.OverwriteSettingsProfile<UI.Settings.GDTSettings>.Instance.CrossSectionCriteriaTolerance = newValue.Value;
                UI.Settings.Base.OverwriteSettingsProfile<UI.Settings.GDTSettings>.Save();
            }
        }
        public override void Do(CancellationToken cancelToken = default)
        {
            if (CanExecuteException != null)
                throw CanExecuteException;

            // Toys without cross-section criteria record null, and SetValue skips them for the toy
            // itself.
            _previousValues = CheckToys.ToDictionary(c => c, toy => (toy as GARSALIA.Data.Metrology.GDT.IHaveGDTCrossSectionCriteria)?.CrossSectionCriteria);
            CheckToys.ForEach(c => SetValue(c, _newValue));
            UpdateGDTBucket();
        }

        public override void Undo()
        {
            _previousValues.ForEach(c => SetValue(c.Key, c.Value));
            UpdateGDTBucket();
        }

        public override string Description { get; set; }
    }

    public class SetGDTOpposedPointsCriteriaToleranceCommand : GDTCommandBase
    {
        private readonly double _newValue;
        private Dictionary<GDTCheckToy, double?> _previousValues;

        public SetGDTOpposedPointsCriteriaToleranceCommand(IFacade facade, IList<GDTCheckToy> checkToys, double newValue)
            : base(facade, checkToys)
        {
            _newValue = newValue;
        }

        /// <summary>
        /// Same as the cross-section command, but for the opposed-points criterion and its own
        /// settings entry.
        /// </summary>
        private void SetValue(GDTCheckToy checkToy, double? newValue)
        {
            if (checkToy is GARSALIA.Data.Metrology.GDT.IHaveGDTOpposedPointsCriteria a)
                a.OpposedPointsCriteria = newValue;

            if (newValue.HasValue)
            {
                UI.Settings.Base.OverwriteSettingsProfile<UI.Settings.GDTSettings>.Instance.OpposedPointsCriteriaTolerance = newValue.Value;
                UI.Settings.Base.OverwriteSettingsProfile<UI.Settings.GDTSettings>.Save();
            }
        }
        public override void Do(CancellationToken cancelToken = default)
        {
            if (CanExecuteException != null)
                throw CanExecuteException;

            _previousValues = CheckToys.ToDictionary(c => c, toy => (toy as GARSALIA.Data.Metrology.GDT.IHaveGDTOpposedPointsCriteria)?.OpposedPointsCriteria);
            CheckToys.ForEach(c => SetValue(c, _newValue));
            UpdateGDTBucket();
        }

        public override void Undo()
        {
            _previousValues.ForEach(c => SetValue(c.Key, c.Value));
            UpdateGDTBucket();
        }

        public override string Description { get; set; }
    }

    public class SetGDTZoneTypeCommand : GDTCommandBase
    {
        private readonly GARSALIA.GDT.GDTZoneType _newZoneType;
        private Dictionary<GDTCheckToy, GARSALIA.GDT.GDTZoneType> _previousZoneTypes;

        public SetGDTZoneTypeCommand(IFacade facade, List<GDTCheckToy> checkToys, GARSALIA.GDT.GDTZoneType newZoneType)
            : base(facade, checkToys)
        {
            _newZoneType = newZoneType;
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            if (CanExecuteException != null)
                throw CanExecuteException;

            // Every toy must implement IHaveGDTZoneType; the casts throw InvalidCastException
            // otherwise, during recording and so before any toy is changed.
            _previousZoneTypes = CheckToys.ToDictionary(c => c, c => ((GARSALIA.GDT.IHaveGDTZoneType)c).GDTZoneType);
            CheckToys.ForEach(c => ((GARSALIA.GDT.IHaveGDTZoneType)c).GDTZoneType = _newZoneType);
            UpdateGDTBucket();
        }

        public override void Undo()
        {
            _previousZoneTypes.ForEach(c => ((GARSALIA.GDT.IHaveGDTZoneType)c.Key).GDTZoneType = c.Value);
            UpdateGDTBucket();
        }

        public override string Description { get; set; }
    }

    public class SetUseLowerTierDatumForCompositeChecksCommand : GDTCommandBase
    {
        private readonly bool _useDatum;
        private readonly GARSALIA.GDT.GDTDatumOrder _datumOrder;

        private Dictionary<GDTCheckCompositeToy, (bool primary, bool secondary, bool tertiary)> _previousResults;

        /// <summary>
        /// Recomputed on each access; toys that are not composite checks are skipped, though the
        /// constructor accepts only composite toys.
        /// </summary>
        private List<GDTCheckCompositeToy> CompositeToys => CheckToys.OfType<GDTCheckCompositeToy>().ToList();

        /// <summary>
        /// The composite list is copied into a new list of the base check type for GDTCommandBase.
        /// </summary>
        public SetUseLowerTierDatumForCompositeChecksCommand(IFacade facade, IList<GDTCheckCompositeToy> compositeToys, bool useDatum, GARSALIA.GDT.GDTDatumOrder datumOrder)
            : base(facade, new List<GDTCheckToy>(compositeToys))
        {
            _useDatum = useDatum;
            _datumOrder = datumOrder;
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            if (CanExecuteException != null)
                throw CanExecuteException;

            _previousResults = CompositeToys.ToDictionary(c => c, c => (c.PrimaryDatums, c.SecondaryDatums, c.TertiaryDatums));

            foreach (var toy in CompositeToys)
            {
                // Turning a tier off also turns off the tiers below it: clearing Primary clears
                // Secondary and Tertiary, and clearing Secondary clears Tertiary. Turning a tier
                // on leaves the lower tiers as they were. Example: flags (true, true, true) with
                // Secondary turned off become (true, false, false).
                switch (_datumOrder)
                {
                    case GARSALIA.GDT.GDTDatumOrder.Primary:
                    {
                        toy.PrimaryDatums = _useDatum;
                        if (!toy.PrimaryDatums)
                        {
                            toy.SecondaryDatums = false;
                            toy.TertiaryDatums = false;
                        }
                        break;
                    }
                    case GARSALIA.GDT.GDTDatumOrder.Secondary:
                    {
                        toy.SecondaryDatums = _useDatum;
                        if (!toy.SecondaryDatums)
                            toy.TertiaryDatums = false;
                        break;
                    }
                    case GARSALIA.GDT.GDTDatumOrder.Tertiary:
                        toy.TertiaryDatums = _useDatum;
                        break;
                }
            }

            UpdateGDTBucket();
        }

        /// <summary>
        /// All three flags are restored per toy, which also undoes any cascade that Do applied.
        /// </summary>
        public override void Undo()
        {
            _previousResults.ForEach(c =>
            {
                var toy = c.Key;
                toy.PrimaryDatums = c.Value.primary;
                toy.SecondaryDatums = c.Value.secondary;
                toy.TertiaryDatums = c.Value.tertiary;
            });

            UpdateGDTBucket();
        }

        public override string Description { get; set; }
    }
}
