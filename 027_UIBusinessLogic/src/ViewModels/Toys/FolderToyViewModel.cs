/*
 * View model for a folder Node whose graphic reach covers its descendants. GraphicItemsIAffect
 * merges the base result with what each direct child's view model affects, recursing through
 * RecursionSafety to stop on cycles. A write-only setter rewires rename so the rename command
 * carries a chosen ForceSkipUndo flag.
 */
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.ViewModels.Toys
{
    [Blur]
    public class FolderToyViewModel : ToyViewModel<Node>
    {
        #region Construct
		
		protected FolderToyViewModel(BlurSerializer s) : base(s) { }

        /// <summary>
        /// The replaced handler stays in place for every later rename until this property is set
        /// again.
        /// </summary>
        public bool SkipNextRenameUndo 
        {
            set => Name.OnUserChanged = () => 
                new RenameToyCommand(Facade, Toy, _name.BuildingValue, true, false) { ForceSkipUndo = value };
        }

        public FolderToyViewModel(Node toy, IFacade facade) : base(toy, facade, VisibilityState.PartiallyShown)
        {

        }
        #endregion

        #region GraphicsItemsIAffect override

        /// <summary>
        /// The first caller gets a new guard. A view model that the guard reports as seen before
        /// returns an empty set, and Push before recursing with Pop after keeps the guard to the
        /// current branch.
        /// </summary>
        public override HashSet<IToyViewModel> GraphicItemsIAffect(RecursionSafety safety = null)
        {
            if (safety == null)
            {
                safety = new RecursionSafety();
            }
            else if (safety.HaveBeenHereBefore(this))
            {
                return new HashSet<IToyViewModel>();
            }
            safety.Push(this);

            HashSet<IToyViewModel> viewModels = base.GraphicItemsIAffect(safety);
            // If the node has no child list, targets stays null and only the base result is
            // returned.
            var targets = Toy.GetDirectChildToys()?.Select(Facade.ViewModelManager.ViewModelForToy)
                                                  .Where(vm => vm != null)
                                                  .SelectMany(vm => vm.GraphicItemsIAffect(safety));

            if (targets != null)
            {
                viewModels.UnionWith(targets);
            }

            safety.Pop();

            return viewModels;
        }

        #endregion

        #region Overrides

        public override string IconResource => "FolderIcon";

        #endregion
    }
}
