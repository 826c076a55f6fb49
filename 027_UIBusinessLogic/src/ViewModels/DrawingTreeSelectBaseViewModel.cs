/*
 * Base for dialogs that show a copy of a toy tree for selection, parented to the first open
 * drawing window. The constructor deep-copies the given tree and wraps each node's toy view model,
 * so each node's selectable flag comes from the subclass. Subclasses handle the chosen nodes in
 * ProcessSelectedItemsAndClose.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using UI.Injection;
using UI.Interfaces;
using UI.Interfaces.Reports;
using UI.Interfaces.Data;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.Models;

namespace UI.BusinessLogic.ViewModels
{
    public abstract class DrawingTreeSelectBaseViewModel : ViewBoss
    {
        public CubbyViewModel RootClone { get; set; }

        public virtual string WindowName
        {
            get;
        }

        public virtual bool SelectMany => true;

        public DrawingTreeSelectBaseViewModel(IFacade facade, ICubbyViewModel rootCubbyViewModel)
            : base(new WindowParameters(parent: IoC.GetInstance<IApplicationHelper>().FirstWindowOfType<IDrawingWindow>()), facade: facade)
        {
            // IsSelectable is called here, from the base constructor, before any subclass
            // constructor body runs, so overrides must not depend on fields the subclass sets.
            RootClone = CloneCubbyViewModel(rootCubbyViewModel);
        }

        protected abstract bool IsSelectable(ToyViewModelWrapper tvm);

        private CubbyViewModel CloneCubbyViewModel(ICubbyViewModel cubbyVmToClone)
        {
            var wrapper = new ToyViewModelWrapper(cubbyVmToClone.ToyViewModel);
            // The flag is computed once per node at clone time, so later changes to the source
            // tree are not reflected.
            wrapper.IsSelectable = IsSelectable(wrapper);
            var newCubbyVm = new CubbyViewModel(cubbyVmToClone)
            {
                ToyViewModel = wrapper
            };
            var clonedChildren = new List<ICubbyViewModel>(cubbyVmToClone.Children.Count);
            foreach (var childCubbyVm in cubbyVmToClone.Children)
            {
                clonedChildren.Add(CloneCubbyViewModel(childCubbyVm));
            }
            newCubbyVm.AddChildren(clonedChildren);
            return newCubbyVm;
        }

        /// <summary>
        /// Does nothing and does not close the window unless overridden.
        /// </summary>
        public virtual async Task ProcessSelectedItemsAndClose(List<ICubbyViewModel> selectedCubbyVms) { }
    }
}
