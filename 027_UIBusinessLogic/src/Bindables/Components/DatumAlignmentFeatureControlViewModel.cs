/*
 * Shows the GDT check tied to a datum alignment when there is exactly one, and lets the user jump
 * to that check in the criteria panel. The check is looked up afresh from the alignment's input
 * bucket whenever a bound property is read. The GDT view model getter caches one child view model
 * and rebuilds it only when the check it finds changes. Processor refresh re-raises the three
 * derived properties, and disposal releases the cached child.
 */
using System.Linq;
using System.Windows.Input;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using Prism.Commands;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;

namespace UI.BusinessLogic.Bindables.Components
{
    public class DatumAlignmentFeatureControlViewModel : RefreshableVmBase
    {
        private readonly IFacade _facade;

        private readonly Alignment _alignment;
        private GDTViewModel _gdtViewModel;
        /// <summary>
        /// Records which check the cached GDT view model was built for, so the getter can detect
        /// when the check changes.
        /// </summary>
        private GDTCheckToy _lastCheck;

        public DatumAlignmentFeatureControlViewModel(IFacade facade, Alignment alignment) : base()
        {
            _facade = facade;
            _alignment = alignment;
            OpenInCriteria = new DelegateCommand(ExecuteOpenInCriteria);
        }

        private GDTCheckToy GetAssociatedCheck()
        {
            if (!(_alignment?.Behavior is AlignmentDatum))
            {
                return null;
            }

            var ib = _alignment.GetInputBucket();
            if (ib == null)
            {
                return null;
            }

            var checks = ib.GetChildToysOfTypeAndDrillContainers<GDTCheckToy>();
            // Both zero and several checks count as having no association, which makes IsVisible
            // false and GDTViewModel null.
            if (checks.Count != 1)
            {
                return null;
            }

            return checks.First();
        }

        [Refreshable]
        public GDTViewModel GDTViewModel
        {
            get
            {
                var check = GetAssociatedCheck();

                if (check == null)
                {
                    _gdtViewModel?.Dispose();
                    _gdtViewModel = null;
                    _lastCheck = null;

                    return null;
                }

                // The check is compared by reference, and the old child is disposed before it is
                // replaced, so at most one child is kept alive.
                if (_gdtViewModel == null || _lastCheck != check)
                {
                    _gdtViewModel?.Dispose();

                    // Builds a single-entry map from the check to its first GDT bucket holder.
                    var input = new System.Collections.Generic.Dictionary<GDTCheckToy, IGDTBucket>() { { check, check.GetFirstGDTBucketHolder() } };
                    _gdtViewModel = new GDTViewModel(_facade, input);
                    _lastCheck = check;
                }

                return _gdtViewModel;
            }
        }

        public bool IsVisible => GetAssociatedCheck() != null;

        public string NameOfFeatureOwningCheck => (GetFeatureThatOwnsCheck() as Toy)?.Name;

        private IComputable GetFeatureThatOwnsCheck()
        {
            // A direct cast, where a null check passes straight through and gives a null owner.
            return ((GeometryConstructionGDTCheck)GetAssociatedCheck())?.GetOwningFeature();
        }

        public ICommand OpenInCriteria { get; }

        private void ExecuteOpenInCriteria()
        {
            var check = GetAssociatedCheck();
            if (check == null)
            {
                return;
            }

            var owningFeature = GetFeatureThatOwnsCheck() as Toy;
            var cubbyVm = owningFeature?.GetFirstHolderOfMe()?.GetViewModel(_facade);
            var toyVm = owningFeature?.GetViewModel(_facade);
            // Selection needs both the owning feature's holder cubby view model and the feature's
            // own view model; if the feature is not a Toy or either lookup fails, the command does
            // nothing.
            if (cubbyVm == null || toyVm == null)
            { return; }

            // The steps run in order: the owning cubby is selected, the feature is pushed into the
            // criteria panel, and then the check is selected inside that panel.
            _facade.SelectionManager.SetSelection(cubbyVm, SelectionSource.Program);
            new PushToCriteriaPanelUserAction(_facade).PushToCriteriaPanel(toyVm.Yield(), true);
            _facade.CriteriaPanelViewModel.SelectCheckAsync(check);
        }

        public override void ProcessorRefresh()
        {
            base.ProcessorRefresh();
            RaisePropertyChanged("GDTViewModel");
            RaisePropertyChanged("IsVisible");
            RaisePropertyChanged("NameOfFeatureOwningCheck");
        }

        protected override void OnDispose()
        {
            // Releases the cached child, which the getter would otherwise dispose only when it
            // replaces that child.
            _gdtViewModel?.Dispose();

            base.OnDispose();
        }
    }
}
