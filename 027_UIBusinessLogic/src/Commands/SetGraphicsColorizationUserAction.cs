/*
 * Lets the user pick a colorization mode for regional-value toys and applies it through an
 * undoable command. The user action marks a mode as selected when every unlocked regional toy
 * already uses it. On choice it builds SetColorizationForToysOnGraphicsPaneCommand with the
 * unlocked toys, sharing its IGraphicSettings. Do records both the new and the prior mode per toy,
 * and Undo and Redo replay those maps through SetValues. SetValues writes each mode and then asks
 * the graphics pane manager to redraw those toys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Graphics;
using GARSALIA.GraphicsPanes;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Helpers;
using UI.Data.Data;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using UI.Interfaces.Managers;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    public class SetGraphicsColorizationUserAction : EnumUserAction<ColorizationMode>
    {
        private readonly IGraphicSettings _graphicSettings;

        public static void AddUserActionsForContext(IFacade facade, List<IUserAction> actionList, List<ICubbyViewModel> _, List<IToyViewModel> __, List<Toy> toys)
        {
            // Offered only when every toy can carry regional values; an empty toy list passes All,
            // so the action also appears with nothing selected.
            if (toys.All(t => t is IRegionalValues rv && rv.CanHaveRegionalValues()))
            {
                actionList.Add(new SetGraphicsColorizationUserAction(facade));
            }
        }

        public SetGraphicsColorizationUserAction(IFacade facade, IGraphicSettings graphicSettings = null) : base(facade)
        {
            // Settings come from the argument, else the active workspace view that has graphics,
            // else the main graphics pane. The chosen instance is shared with every command this
            // action creates.
            _graphicSettings = graphicSettings ??
                               Injector.GetInstance<IWorkspaceManager>().GetActiveViewWithGraphics()?.GetGraphicsPaneViewModel?.GraphicSettings ??
                               facade.MainGraphicsViewModel.GraphicsPaneViewModel.GraphicSettings;
        }

        protected override Func<ColorizationMode, List<IToyViewModel>, bool> IsEnumSelected =>
            (mode, selected) =>
            {
                // User-locked toy view models are ignored, and if no unlocked regional toy remains
                // the mode shows as not selected rather than vacuously selected.
                var toyVms = selected
                            .Where(t => t?.LockedByUser != true)
                            .Select(s => s.GetToy())
                            .OfType<IRegionalValues>()
                            .ToList();

                if (!toyVms.Any())
                {
                    return false;
                }

                return toyVms.All(r => _graphicSettings.CurrentColorizationMode(r) == mode);
            };

        /// <summary>
        /// Toys locked by the user are left out when building the command, so it changes unlocked
        /// ones only.
        /// </summary>
        protected override Func<ColorizationMode, List<IToyViewModel>, ICommandBase> OnSelected =>
            (mode, toyVms) => new SetColorizationForToysOnGraphicsPaneCommand(
                Facade,
                toyVms.Where(tvm => !tvm.LockedByUser).Select(tvm => tvm.GetToy()).OfType<IRegionalValues>().ToList(),
                mode,
                _graphicSettings);

        protected override Func<ColorizationMode, string> GetLocalizedName => mode => EnumHelper.GetLocalizationKey(mode);

        protected override Func<IToyViewModel, bool> IsToyVmSelectable => toyVm => toyVm.GetToy() is IRegionalValues && !toyVm.LockedByUser;

        public override string MenuTitle => Localization.Strings.Colorization;

        public override int Priority => 500;

        protected override async Task OnExecute()
        {
        }
    }

    public class SetColorizationForToysOnGraphicsPaneCommand : CommandBase
    {
        private readonly List<IRegionalValues> _colorizableToys;
        private readonly ColorizationMode _mode;
        private readonly IGraphicSettings _graphicSettings;

        private Dictionary<IRegionalValues, ColorizationMode> _previousValues;
        private Dictionary<IRegionalValues, ColorizationMode> _newValues;

        public override Exception CanExecuteException
        {
            get
            {
                // Only items that are Toy instances can block the command; any other
                // IRegionalValues counts as unlocked. Locked here is the toy's own flag, separate
                // from the LockedByUser filter applied in the action.
                if (!_colorizableToys.Any(t => (t as Toy)?.Locked ?? false))
                {
                    return null;
                }

                return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);
            }
        }

        public SetColorizationForToysOnGraphicsPaneCommand(IFacade facade, List<IRegionalValues> colorizableToys, ColorizationMode mode, IGraphicSettings graphicSettings) : base(facade)
        {
            _colorizableToys = colorizableToys;
            _mode = mode;
            _graphicSettings = graphicSettings;
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            if (CanExecuteException != null)
            {
                throw CanExecuteException;
            }

            // ToDictionary throws on a repeated toy, so the list must hold each toy once.
            _newValues = _colorizableToys.ToDictionary(c => c, c => _mode);

            // Previous modes are read before SetValues runs; otherwise they would capture the new
            // mode and Undo would restore nothing.
            _previousValues = _colorizableToys.ToDictionary(
                regionalValueToy => regionalValueToy,
                regionalValueToy =>
                {
                    // Items with no stored entry are recorded as Colored, the default, so undo
                    // removes their entry again.
                    if (!_graphicSettings.ToyColorizationSettings.TryGetValue(regionalValueToy, out var mode))
                    {
                        return ColorizationMode.Colored;
                    }

                    return mode;
                });
            SetValues(_newValues);
        }

        public override void Undo() => SetValues(_previousValues);

        public override void Redo() => SetValues(_newValues);

        public override string Description
        {
            get { return CommandStrings.Set_Colorization_Mode; }
            set
            {
#pragma warning disable S1186 // Methods should not be empty
#pragma warning restore S1186 // Methods should not be empty
            }
        }

        private void SetValues(Dictionary<IRegionalValues, ColorizationMode> colorizationSettings)
        {
            // Each toy's mode is written first, and the redraw is requested once afterwards for
            // all the keys.
            foreach (var kvp in colorizationSettings)
            {
                _graphicSettings.SetColorizationMode(kvp.Key, kvp.Value);
            }

            // Every key is cast to Toy to look up its view model, so a non-Toy IRegionalValues
            // would throw here.
            Facade.GraphicsPaneMgr.UpdateGraphicsForObjects(
                colorizationSettings.Keys.Select(regionalValue => Facade.ViewModelManager.ViewModelForToy((Toy)regionalValue)),
                GraphicsPaneUpdateLevels.UPDATELEVEL_NOT_SPECIFIED,
                false);
        }
    }
}
