/*
 * Exposes two dropdowns for a construction's radial settings: the measured side, held as an offset
 * mode, and the radial surface direction. Both are built on first read and list every value of
 * their enum with translated labels. Each shows the current setting, or a fixed default when there
 * are no settings. A user change becomes a command that writes the chosen value back onto the
 * settings object. The dropdowns appear only for constructions that ConstructionHelper.IsGeomFit
 * accepts, and are disabled while the construction is locked.
 */
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;
using UI.Settings;
using System;
using System.Collections.Generic;
using System.Linq;

namespace UI.BusinessLogic.Bindables
{
    public class RadialSettingsBindable : RefreshableVmBase
    {
        private Construction Toy;
        private Func<GeometryRadialSettings> _settings;
        private SelectableValue<GeometryRadialSettings.OffsetMode> _offsetModes;
        private SelectableValue<GeometryRadialSettings.SurfaceDirection> _surfaceDirections;
        protected readonly IFacade _facade;

        public RadialSettingsBindable(IFacade facade, Construction toy, Func<GeometryRadialSettings> settings)
        {
            _facade = facade;
            // The delegate is stored without a null fallback and is invoked on every read of
            // RadialSettings, so it must not be null. The settings object it returns may be null,
            // and every reader handles that.
            _settings = settings;
            Toy = toy;
        }

        public bool IsVisible => ConstructionHelper.IsGeomFit(Toy);

        private GeometryRadialSettings RadialSettings => _settings();

        [Property(UI.BusinessLogic.Mapping.Group.None, true, 30, null, CompositeGroup.RadialSettings, false, false)]
        public SelectableValue<GeometryRadialSettings.OffsetMode> OffsetModes
        {
            get
            {
                if (_offsetModes == null)
                {
                    // This source enumerates the enum afresh on each call, whereas surface
                    // directions use the cached static list.
                    Func<IEnumerable<GeometryRadialSettings.OffsetMode>> dataSource =
                        () => Enum.GetValues(typeof(GeometryRadialSettings.OffsetMode))
                            .OfType<GeometryRadialSettings.OffsetMode>();
                    // Outside is shown when there are no settings, and each label comes from the
                    // value's translated localization key.
                    _offsetModes =
                        new SelectableValue<GeometryRadialSettings.OffsetMode>(
                            false,
                            dataSource,
                            () => RadialSettings?.RadialOffsetMode ?? GeometryRadialSettings.OffsetMode.Outside,
                            () => Strings.MeasuredSide,
                            DisplayPropertyTooltip.None,
                            null,
                            (v) => EnumHelper.GetLocalizationKey(v).Translate());
                    // The command writes CurrentSelection, read at the moment the handler runs, to
                    // RadialOffsetMode. Without settings it returns null and nothing is written.
                    _offsetModes.OnUserChanged = () => RadialSettings is { } set
                                  ? new SetPropertyOrFieldCommand(_facade, set,
                                        nameof(GeometryRadialSettings.RadialOffsetMode),
                                        _offsetModes.CurrentSelection, Toy)
                                : null;
                    _offsetModes.VisibilityCheck = () => IsVisible;
                    _offsetModes.EnabledCheck = () => !Toy.Locked;

                }

                return _offsetModes;
            }
        }

        [Property(UI.BusinessLogic.Mapping.Group.None, true, 30, null, CompositeGroup.RadialSettings, false, false)]
        public SelectableValue<GeometryRadialSettings.SurfaceDirection> SurfaceDirections
        {
            get
            {
                if (_surfaceDirections == null)
                {
                    // Follows the same pattern as the offset modes, with Outward as the fallback
                    // and RadialSurfaceDirection as the field that is written.
                    _surfaceDirections = new SelectableValue<GeometryRadialSettings.SurfaceDirection>(
                        false,
                        () => ListDataSource,
                        () => RadialSettings?.RadialSurfaceDirection ?? GeometryRadialSettings.SurfaceDirection.Outward,
                        () => PropertyStrings.RadialDirectionText,
                        DisplayPropertyTooltip.None,
                        null,
                        (v) => EnumHelper.GetLocalizationKey(v).Translate());
                    _surfaceDirections.OnUserChanged = () => RadialSettings is { } set
                                  ? new SetPropertyOrFieldCommand(_facade, set,
                                        nameof(GeometryRadialSettings.RadialSurfaceDirection),
                                        _surfaceDirections.CurrentSelection, Toy)
                                : null;
                    _surfaceDirections.VisibilityCheck = () => IsVisible;
                    _surfaceDirections.EnabledCheck = () => !Toy.Locked;
                }

                return _surfaceDirections;
            }
        }

        /// <summary>
        /// Static and built at type initialization, so every instance shares one list of all
        /// SurfaceDirection values.
        /// </summary>
        private static readonly List<GeometryRadialSettings.SurfaceDirection> ListDataSource = Enum.GetValues(typeof(GeometryRadialSettings.SurfaceDirection))
            .OfType<GeometryRadialSettings.SurfaceDirection>()
            .ToList();
    }

}
