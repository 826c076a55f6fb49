/*
 * Edits the per unit area settings of the flatness checks in the selection. A toggle switches the
 * per unit area type on or off, and length and width fields appear only while it is on. Each value
 * is built lazily on first access, reads merged values from all flatness checks, and emits a GD&T
 * command applied to CheckToys when the user changes it.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.GDT;
using System;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Commands.GDT;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Mapping;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Bindables.Components.GDT
{
    public class PerUnitAreaFeaturesGDTWrapper : RefreshableGDTBase<GDTCheckToy>
    {
        private BoolValue? _perUnitAreaTypeEnabled;
        private LengthValue? _perUnitAreaLength;
        private LengthValue? _perUnitAreaWidth;
        public PerUnitAreaFeaturesGDTWrapper(IFacade facade, Func<IList<GDTCheckToy>> getChecks) : base(facade, getChecks)
        {
        }
        /// <summary>
        /// Limits the checks this wrapper handles to flatness checks.
        /// </summary>
        protected override Predicate<GDTCheckToy> FilterCheckToysOfType { get { return (check) => check is GDTCheckFlatnessToy; } }

        [Refreshable]
        public BoolValue PerUnitAreaTypeEnabled
        {
            get
            {
                if (_perUnitAreaTypeEnabled is null)
                {
                    _perUnitAreaTypeEnabled = new BoolValue(() => PropertyStrings.Per_Unit_Area, DisplayPropertyTooltip.None)
                    {
                        DataSource = () =>
                        {
                            var checkToys = GetCheckToys();
                            if (checkToys is null)
                                return null;
                            // Reads true only when every flatness check uses the per unit area
                            // type; a single check without it makes the toggle read false, and
                            // with no flatness checks All yields true.
                            return checkToys.All(ct => ct.PerUnitAreaType == GDTFlatnessPerUnitAreaType.True);
                        },
                        VisibilityCheck = () => CheckToys.All(t => t is GDTCheckFlatnessToy),
                        OnUserChanged = () => new SetGDTPerUnitAreaTypeCommand(this.Facade, this.CheckToys, _perUnitAreaTypeEnabled.BuildingValue == true ? GDTFlatnessPerUnitAreaType.True : GDTFlatnessPerUnitAreaType.False)
                    };
                }
                return _perUnitAreaTypeEnabled;
            }
        }

        [Refreshable]
        public LengthValue PerUnitAreaLength
        {
            get
            {
                if (_perUnitAreaLength is null)
                {
                    _perUnitAreaLength = new LengthValue(() => this.Facade, () => Strings.Area_Length, DisplayPropertyTooltip.None, false);
                    // Merged across all flatness checks; see
                    // GetDataSourceAndCheckDiffValuesWithNullValid for how unset and differing
                    // values are handled.
                    _perUnitAreaLength.DataSource = () => GetDataSourceAndCheckDiffValuesWithNullValid(GetCheckToys().Select(t => t.PerUnitAreaLength), _perUnitAreaLength);
                    // Follows the toggle's edited value, so the length field appears or hides as
                    // soon as per unit area is switched.
                    _perUnitAreaLength.VisibilityCheck = () => PerUnitAreaTypeEnabled.BuildingValue == true;
                    _perUnitAreaLength.OnUserChanged = () => new SetGDTPerUnitAreaLengthCommand(this.Facade, this.CheckToys,
                        _perUnitAreaLength.BuildingValue);
                    _perUnitAreaLength.MinValue = 0;
                }
                return _perUnitAreaLength;
            }
        }

        [Refreshable]
        public LengthValue PerUnitAreaWidth
        {
            get
            {
                if (_perUnitAreaWidth is null)
                {
                    _perUnitAreaWidth = new LengthValue(() => this.Facade, () => PropertyStrings.Area_Width, DisplayPropertyTooltip.None, false);
                    _perUnitAreaWidth.DataSource = () => GetDataSourceAndCheckDiffValuesWithNullValid(GetCheckToys().Select(t => t.PerUnitAreaWidth), _perUnitAreaWidth);
                    // Uses the same condition as the length, so the two fields appear and hide
                    // together.
                    _perUnitAreaWidth.VisibilityCheck = () => PerUnitAreaTypeEnabled.BuildingValue == true;
                    _perUnitAreaWidth.OnUserChanged = () => new SetGDTPerUnitAreaWidthCommand(this.Facade, this.CheckToys,
                        _perUnitAreaWidth.BuildingValue);
                    _perUnitAreaWidth.MinValue = 0;
                }
                return _perUnitAreaWidth;
            }
        }

        /// <summary>
        /// When no check has a value this returns null directly instead of merging; otherwise it
        /// defers to the base merge, which also receives the display value. For example, [null,
        /// null] gives null, while [2.0, 2.0] goes to the base merge.
        /// </summary>
        private double? GetDataSourceAndCheckDiffValuesWithNullValid(IEnumerable<double?> values, LengthValue lengthValue)
        {
            return values.All(v => v is null) ? null : GetDataSourceAndCheckDiffValues(values, lengthValue);
        }

        private List<GDTCheckFlatnessToy> GetCheckToys()
        {
            // Takes flatness checks straight from the source list by type rather than from the
            // filtered CheckToys.
            return _getChecks().OfType<GDTCheckFlatnessToy>().ToList();
        }
    }
}
