/*
 * Non-undoable, cancelable command that marks a set of computable items dirty, runs a sweep to
 * recompute them, then publishes an Ok toast naming what was recomputed. Without an explicit list,
 * every wrapped item whose model is IComputable is used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Data.Framework;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toasts;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    public class RecomputeCommand : CommandBase
    {
        public override Exception CanExecuteException => null;

        public List<IComputable> ComputableToys { get; }

        protected override bool Undoable => false;

        public override bool IsCancelable => true;

        public RecomputeCommand(IFacade facade, List<IComputable> computableToys) : base(facade)
        {
            ComputableToys = computableToys;
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            HashSet<GARSALIA.Data.Framework.Thing> thingsToRecompute;
            // Only null means "recompute everything"; an empty list stays an empty set.
            if (ComputableToys == null)
            {
                // The HashSet drops duplicates if several view models wrap the same item.
                thingsToRecompute = new HashSet<GARSALIA.Data.Framework.Thing>(Facade.ViewModelManager.AllToyViewModels.Select(tvm => tvm.GetToy()).Where(t => t is IComputable));
            }
            else { thingsToRecompute = new HashSet<GARSALIA.Data.Framework.Thing>(ComputableToys.Cast<GARSALIA.Data.Framework.Thing>()); }

            Building.ComputeEngine.MarkDirty(thingsToRecompute, false);
            // The caller's token is passed on so the sweep can observe cancellation.
            Facade.DemandSweep(cancelToken);

            // More than ten items collapse to one summary string; otherwise names are joined with
            // the culture's list separator plus a space, e.g. "A, B" where the separator is a
            // comma.
            string recomputedString = thingsToRecompute.Count > 10 ? CommandStrings.MoreThanTen : string.Join(System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator + " ", thingsToRecompute.Select(comp => ((Toy)comp).Name));
            var payload = new ShowToastPayload(CommandStrings.ItemsRecomputed, string.Format(CommandStrings.RecomputedItemsList, recomputedString), ToastSeverity.Ok);
            GarsaliaLightVmBase.Aggregator.GetEvent<ShowToastEvent>().Publish(payload);
        }

        public override string Description
        {
            get { return CommandStrings.RecomputeSelectedItemsMenuTitle; }
            set { }
        }
    }
}
