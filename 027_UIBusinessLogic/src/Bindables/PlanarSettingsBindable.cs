/*
 * Exposes a construction's planar settings as display properties: a reverse-normal checkbox, which
 * is also exposed to scripting, plus helpers that read and set the planar offset mode. The
 * settings object is fetched through a delegate on every access, so each read and each new command
 * sees whatever settings exist at that moment. Every path returns null or a default when there are
 * no settings.
 */
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.DisplayProperties.Base;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;
using System;
using ButtonValue = UI.BusinessLogic.DisplayProperties.ButtonValue;
using HorizontalAlignment = UI.BusinessLogic.DisplayProperties.HorizontalAlignment;
using PreferedTemplateValueKeys = UI.BusinessLogic.Mapping.PreferedTemplates;

namespace UI.BusinessLogic.Bindables
{
    public class PlanarSettingsBindable : RefreshableVmBase
    {
        private readonly Construction Toy;
        private readonly Func<GeometryPlanarSettings> _settings;
        private SelectableValue<GeometryPlanarSettings.Mode> _modes;
        private BoolValue _reverseDirection;
        private readonly IFacade _facade;

        public PlanarSettingsBindable(IFacade facade, Construction toy, Func<GeometryPlanarSettings> settings)
        {
            _facade = facade;
            // A null delegate is replaced by one that returns null, so PlanarSettings never throws
            // and callers only have to handle missing settings.
            _settings = settings ?? (() => null);
            Toy = toy;
        }

        private GeometryPlanarSettings PlanarSettings => _settings();

        /// <summary>
        /// Changing the checkbox yields a command that sets ReverseDirection on the current
        /// settings object, with the construction attached. When there are no settings it yields no
        /// command, and editing is blocked while the construction is locked.
        /// </summary>
        [ExposeFieldToScripting("ReverseDirection", "Reverse Normal", "Reverse normal on output geometry", "PlanarSettings", typeof(GeometryPlanarSettings), typeof(GeometryConstructionToyViewModel))]
        [Property(UI.BusinessLogic.Mapping.Group.Output, true, 1000, null, CompositeGroup.None, false, false, PreferedTemplate = PreferedTemplateValueKeys.BoolEntryLabelLeft, Order = 1)]
        public BoolValue ReverseDirection => _reverseDirection ??= new BoolValue(() => Strings.Reverse_Normal,
          DisplayPropertyTooltip.None)
        {
            DataSource = () => PlanarSettings?.ReverseDirection,
            CommandWhenChanged = val => PlanarSettings is { } planarSets ? new SetPropertyOrFieldCommand(_facade, planarSets, nameof(GeometryPlanarSettings.ReverseDirection), val,
                 Toy) : null,
            EnabledCheck = () => !Toy.Locked,
        };

        /// <summary>
        /// Every value of the mode enum, captured once for the whole type.
        /// </summary>
        private static readonly List<GeometryPlanarSettings.Mode> AvailableModes = Enum.GetValues(typeof(GeometryPlanarSettings.Mode))
            .OfType<GeometryPlanarSettings.Mode>()
            .ToList();

        GeometryPlanarSettings.Mode GetCurrentMode()
        {
            var currentMode = PlanarSettings?.PlanarOffsetMode;

            // With no settings the current mode is null and nothing matches, so the default enum
            // value is returned.
            return AvailableModes.FirstOrDefault(mode => mode == currentMode);
        }

        ICommandBase CreateSetModeCommand(GeometryPlanarSettings.Mode val)
        {
            if (PlanarSettings is not { } planarSets)
            {
                return null;
            }

            return new SetPropertyOrFieldCommand(_facade, planarSets,
                 nameof(GeometryPlanarSettings.PlanarOffsetMode), val,
                 Toy);
        }

        bool IsModeEnabled()
        {
            return !Toy.Locked;
        }
    }
}
