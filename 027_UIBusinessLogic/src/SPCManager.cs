/*
 * Tracks SPC sample nodes, which are direct children of the building root, and the single control
 * node found there, and exposes commands to add, manage and synchronize them, gated by the license
 * and by whether any sample exists. Switching context through ActivateSPCNode or the SPCNodesValue
 * selector changes the building context, refreshes the selector and raises change notifications.
 * BuildSampleDetailsFromControl maps each sample's counterpart of a control toy to its active
 * criteria details, and CalculateCompositeCriteriaDetails turns that map into per-criterion
 * statistics across samples. Command enablement is re-evaluated after license changes, sample
 * additions and refreshes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Concurrent;
using Prism.Commands;
using UI.BusinessLogic.Commands.SPC;
using UI.BusinessLogic.Commands.UserActions;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Criteria;
using UI.BusinessLogic.ViewModels.Criteria.Factories;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Interfaces.UI;
using UI.Injection;
using UI.Localization;

namespace UI.BusinessLogic
{
    public class SPCManager : GarsaliaLightVmBase, ISPCManager, IRefreshable
    {
        private readonly IFacade _facade;
        /// <summary>
        /// Backs SPCNodesValue. It is built once in the constructor, and its options are re-read
        /// from GetSPCNodes(true) on each ProcessorRefresh.
        /// </summary>
        private readonly SelectableValue<ContextNode> _spcNodesValue;
        public const int MAXDATALENGTH = 50;
        /// <summary>
        /// Limit enforced by IsValidSampleName. The check counts the untrimmed length, so
        /// surrounding spaces count toward the 35 characters.
        /// </summary>
        private const int MAXSAMPLENAMELENGTH = 35;

        /// <summary>
        /// Builds the SPC commands and the sample selector; Ctrl+F10 adds a sample.
        /// </summary>
        public SPCManager(IFacade facade)
        {
            _facade = facade;
            _spcNodesValue = MakeSpcValues();
            // Add needs only a license. Manage also needs at least one sample node, because
            // SPCActive ignores the control node.
            AddCommand = new DelegateCommand(() => Injector.GetInstance<ISPCAddEditSampleViewModel>().ShowAndForget(), () => Inspire.IsLicensed);
            ManageCommand = new DelegateCommand(() => Injector.GetInstance<ISPCManageSamplesViewModel>().ShowAndForget(), () => SPCActive && Inspire.IsLicensed);
            SynchronizeCommand = new AsyncDelegateCommand(ExecuteSynchronize, CanExecuteSynchronize);
            // Unsubscribed in OnDispose so the disposed manager stops receiving license callbacks.
            Inspire.OnLicenseStateChanged += InspireOnOnLicenseStateChanged;
            // The shortcut goes through CanExecute, so Ctrl+F10 does nothing without a license.
            // OnDispose removes it by the same key and modifiers.
            KeyboardShortcuts.ApplicationShortcuts.Push(() =>
            {
                if (AddCommand.CanExecute())
                    AddCommand.Execute();
            }, UI.Interfaces.UI.Key.F10, UI.Interfaces.UI.ModifierKeys.Control);
        }

        /// <summary>
        /// Occurs when the license state changes
        /// </summary>
        /// <param name="islicensed">if set to <c>true</c> the license is valid for this session.</param>
        private void InspireOnOnLicenseStateChanged(bool islicensed)
        {
            // The three CanExecuteChanged notifications are posted through the Dispatcher rather
            // than raised on the thread that fired the license event.
            Dispatcher.BeginInvoke(new Action(() =>
                                                {
                                                    AddCommand.RaiseCanExecuteChanged();
                                                    ManageCommand.RaiseCanExecuteChanged();
                                                    SynchronizeCommand.RaiseCanExecuteChanged();
                                                }));
        }

        protected override void OnDispose()
        {
            Inspire.OnLicenseStateChanged -= InspireOnOnLicenseStateChanged;
            KeyboardShortcuts.ApplicationShortcuts.Remove(UI.Interfaces.UI.Key.F10, UI.Interfaces.UI.ModifierKeys.Control);
            base.OnDispose();
        }

        public bool SPCActive
        {
            get
            {
                // Re-scans the root's children on every read. Since only samples are counted, SPC
                // becomes active as soon as one sample exists, whether or not a control node is
                // present.
                return GetSPCNodes(false).Any();
            }
        }

        public SPCControlNode ControlNode
        {
            get
            {
                // Returns the first direct child of the root data that is an SPCControlNode, or
                // null when there is none.
                return _facade.Building.Root.Data.GetDirectChildToys().FirstOrDefault(t => t is SPCControlNode) as SPCControlNode;
            }
        }

        /// <summary>
        /// This will return the active SPC Context
        /// </summary>
        /// <value>The active node.</value>
        public ContextNode ActiveNode
        {
            get
            {
                return _facade.Building.Context;
            }
        }

        /// <summary>
        /// This will return the whether or not the ControlNode is currently active
        /// </summary>
        /// <value>The control node is active.</value>
        public bool ControlNodeIsActive
        {
            get
            {
                return this.ActiveNode == ControlNode;
            }
        }

        /// <summary>
        /// This command will create a new SPC sample and perform all the duplications
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="serial">The serial number.</param>
        /// <returns>async task</returns>
        public async Task<SPCSampleNode> AddSample(string name, string serial)
        {
            // After the command runs, a first sample can flip SPCActive from false to true. That
            // is why the property, both dependent commands and the selector options are refreshed
            // before the new node is returned.
            AddSPCSampleCommand cmd = new AddSPCSampleCommand(_facade, name, serial, false);
            await cmd.Run();
            RaisePropertyChanged("SPCActive");
            ManageCommand.RaiseCanExecuteChanged();
            SynchronizeCommand.RaiseCanExecuteChanged();
            _spcNodesValue.ProcessorRefresh();
            return cmd.NewSampleNode;
        }

        public event EventHandler SPCContextChanged;

        public void ActivateSPCNode(ContextNode spcNodeToActivate)
        {
            // The context is changed first so that the refresh and the
            // ActiveNode/ControlNodeIsActive notifications all read the new context.
            _facade.Building.ChangeContext(spcNodeToActivate);
            ProcessorRefresh();
            RaisePropertyChanged("ActiveNode");
            RaisePropertyChanged("ControlNodeIsActive");

            // Subscribers are notified only after the selector and property notifications already
            // reflect the new context.
            if (SPCContextChanged != null)
            {
                SPCContextChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// This returns a List of the sample nodes in the building
        /// </summary>
        /// <param name="includeControl">if set to <c>true</c> [include control].</param>
        /// <returns>A list of the found sample nodes</returns>
        public List<ContextNode> GetSPCNodes(bool includeControl)
        {
            var results = new List<ContextNode>();
            // When included, the control node is placed before the samples, so the selector lists
            // it first.
            if (includeControl)
            {
                results.Add(ControlNode);
            }

            // Only direct children of the root are searched. Sample nodes nested deeper are not
            // returned.
            results.AddRange(_facade.Building.Root.GetToy().GetDirectChildToys().OfType<SPCSampleNode>());
            return results;
        }

        public Dictionary<Toy, List<ICriteriaDetail>> BuildSampleDetailsFromControl(Toy controlToy, NTransform frameOfReference)
        {
            // For each sample toy equivalent to controlToy, the toy's view model is wrapped in a
            // provider with a fixed frame of reference and its active criteria. The map is keyed
            // by that toy and holds only the details marked Active. For example, with three
            // samples where only two contain the control toy's cubby, the map has two entries.
            return
                GetSampleToysForControlToy(controlToy)
                    .Select(t => _facade.ViewModelManager.ViewModelForToy(t.GetToy()) as ICriteria)
                    .ToList()
                    .Select(vm => new TolerancedCriteriaSetProvider(vm, () => frameOfReference, vm.ActiveCriteria))
                    .ToList()
                    .ToDictionary(provider => provider.Toy.GetToy(),
                                  provider => provider.TolerancedCriteriaSet
                                                      .Select(criteria =>
                                                              CriteriaDetailViewModelBuilder.Create(_facade, criteria.Criteria,
                                                                                                                provider))
                                                      .Where(detail => detail.Active)
                                                      .ToList());
        }

        /// <summary>
        /// The first map entry is the reference: its criteria decide which statistics are produced,
        /// and its context node anchors the id mapping. An empty map makes First throw, and so does
        /// a sample that lacks the mapped criterion.
        /// </summary>
        public List<(CriteriaId, SPCStatisticsDouble)> CalculateCompositeCriteriaDetails(Dictionary<Toy, List<ICriteriaDetail>> sampleDetails)
        {
            List<(CriteriaId, SPCStatisticsDouble)> cache = new List<(CriteriaId, SPCStatisticsDouble)>();
            var allCriteria = sampleDetails.First().Value.ToList();
            var referenceNode = sampleDetails.First().Key.GetFirstInstanceOfTypeInFirstPathToRoot<ContextNode>();
            // Computed once and reused for every criterion and sample passed to
            // GetCriteriaIdForContext.
            HashSet<Toy> descendantToys = referenceNode.GetDescendentToysOfType<Toy>();

            foreach (var detail in allCriteria)
            {
                var criteriaId = ((ICriteriaDisplaySingleFactory)detail.CriteriaDisplayFactory).Id;
                List<double> measurements = new List<double>();
                foreach (var sampleDetail in sampleDetails)
                {
                    // Translates the reference criterion id into the equivalent id in this
                    // sample's context node so that the matching detail can be located.
                    var sampleCriteriaId = criteriaId.GetCriteriaIdForContext(_facade.Building, referenceNode, descendantToys, sampleDetail.Key.GetFirstInstanceOfTypeInFirstPathToRoot<ContextNode>());
                    var sampleCriteriaDetail = sampleDetail.Value.First(d => ((ICriteriaDisplaySingleFactory)d.CriteriaDisplayFactory).Id.Equals(sampleCriteriaId));
                    // A missing value becomes NaN rather than being skipped, so each list holds
                    // exactly one entry per sample in map order. For example, values 1.2, none and
                    // 1.4 give [1.2, NaN, 1.4].
                    if (sampleCriteriaDetail.Actual.RawDisplayValue.HasValue)
                    {
                        measurements.Add(sampleCriteriaDetail.Actual.BuildingValue);
                    }
                    else
                    {
                        measurements.Add(double.NaN);
                    }
                }
                // The limits come from the reference sample's detail and are used for the
                // statistics of all samples.
                var (lsl, usl) = detail.GetSetLimits();
                cache.Add((criteriaId, new SPCStatisticsDouble(measurements, lsl, usl)));
            }
            return cache;
        }

        private List<Toy> GetSampleToysForControlToy(Toy controlToy)
        {
            var results = new List<Toy>();
            // Excludes the control node. Samples without an equivalent cubby are skipped, so the
            // result can be shorter than the sample count.
            foreach (ContextNode contextNode in _facade.SPCManager.GetSPCNodes(false))
            {
                // The lookup starts from the cubby that holds the control toy, not from the toy
                // itself. The toy in the equivalent cubby is what gets returned.
                var equivalentCubbyForContext = _facade.Building.GetEquivalentCubbyForContext(controlToy.GetToy().GetFirstHolderOfMe(), contextNode);
                if (equivalentCubbyForContext != null)
                {
                    results.Add(equivalentCubbyForContext.GetToy());
                }
            }
            return results;
        }

        #region Commands

        public DelegateCommand AddCommand { get; }

        public DelegateCommand ManageCommand { get; }

        public IAsyncCommand SynchronizeCommand { get; }
        #endregion

        #region Value Properties

        /// <summary>
        /// This is the SPC nodes that can be selected, this property is special in that it is used to determine if the SPC command is shown
        /// </summary>
        /// <value>The SPC nodes value.</value>
        public ISelectableValue<ContextNode> SPCNodesValue => _spcNodesValue;

        #endregion

        #region SPCNodesValue - this should only show if there is at least 1 SPC sample node in the tree

        private SelectableValue<ContextNode> MakeSpcValues()
        {
            // Options are the control node plus the samples, and the current value is the building
            // context. Each option is shown by its Name. Picking a new node issues a
            // ChangeSPCContextCommand, and the selector is visible only while SPCActive is true.
            return new SelectableValue<ContextNode>(true, () => GetSPCNodes(true), () => ActiveNode, () => "SPC", DisplayPropertyTooltip.None, null, selectedNode => selectedNode.Name, null, null)
            {
                CommandWhenChanged = newVal => new ChangeSPCContextCommand(_facade, newVal),
                VisibilityCheck = () => SPCActive
            };
        }

        #endregion
        #region Helper Methods

        /// <summary>
        /// This will return the appropriate title over and above what the normal tree would be.
        /// </summary>
        /// <returns>the string we should add to the end of the tree title</returns>
        public string ExtensionForTreeTitleContext()
        {
            // A UI context takes priority over the building context. Otherwise a suffix appears
            // only while SPC is active, so a context named Sample 1 yields " - Sample 1", and with
            // no samples the result is an empty string.
            if (_facade.UIContext != null)
            {
                return " - " + _facade.UIContext.Name.BindableText;
            }
            return SPCActive ? " - " + _facade.Building.Context.Name : "";
        }

        /// <summary>
        /// This will confirm whether the text is valid as a new sample name
        /// </summary>
        /// <param name="proposedName">Name of the proposed.</param>
        /// <returns>The error message or null if there is none</returns>
        public string IsValidSampleName(string proposedName)
        {
            // The checks run in a fixed order: general rename rules, then length, then blank, then
            // the reserved control name. Only the first failing check's message is returned.
            var result = RenameToyUserAction.IsValidName(proposedName);

            if (!string.IsNullOrEmpty(result))
            {
                return result;
            }

            if (proposedName.Length > MAXSAMPLENAMELENGTH)
            {
                return string.Format(UI.Localization.Strings.Length_of_value_cannot_exceed__0__characters_, MAXSAMPLENAMELENGTH);
            }

            if (string.IsNullOrWhiteSpace(proposedName))
            {
                return XamlStrings.Please_Enter_a_Name;
            }

            // The name is trimmed and lowercased before being compared with the lowercased
            // localized control name, so padded or differently cased forms of that name are also
            // rejected.
            if (proposedName.Trim().ToLower() == GARSALIA.Data.Metrology.Strings.Control.ToLower())
            {
                return XamlStrings.__Control__is_not_a_valid_name_;
            }
            // Null signals that the name passed every check.
            return null;
        }

        /// <summary>
        /// This will refresh all the filter options.
        /// </summary>
        public void ProcessorRefresh()
        {
            // The options are refreshed synchronously, while the Synchronize enablement update is
            // posted to the Dispatcher.
            _spcNodesValue.ProcessorRefresh();
            Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        SynchronizeCommand.RaiseCanExecuteChanged();
                                    }));
        }

        #endregion

        /// <summary>
        /// Awaits a full SynchronizeSPCCommand run, so the async command finishes only after that
        /// run completes.
        /// </summary>
        private async Task ExecuteSynchronize(object parameter) 
        { await new SynchronizeSPCCommand(_facade, null, true).Run();
        }


        /// <summary>
        /// Uses the same gate as ManageCommand: a license and at least one sample node.
        /// </summary>
        private bool CanExecuteSynchronize(object parameter) 
        { return SPCActive && Inspire.IsLicensed;
        }
    }
}
