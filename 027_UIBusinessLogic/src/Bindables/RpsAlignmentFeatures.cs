/*
 * Backs the inputs panel of an RPS alignment. It keeps a thread-safe list of input wrappers
 * matched to the Construction children of the alignment's actual bucket that carry a vector
 * weight. Around that list it offers Add and Remove-all buttons and four statistics views of the
 * last fit (X, Y, Z and magnitude). GetInputs re-syncs the list on every call, so the collection's
 * items, current item and visibility each trigger a sync. Editing is blocked while the view model
 * is locked by the user; the buttons are also blocked when the toy is frozen.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using System;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.DisplayProperties.Base;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toys.Alignments;
using UI.Interfaces.Attributes;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.Bindables
{
    public class RpsAlignmentFeatures : RefreshableVmBase
    {
        private GarsaliaThreadSafeList<RpsAlignmentInput> _inputList = null;
        private CollectionValue<RpsAlignmentInput> _inputs;
        private ButtonValue _selectInputs;
        private ButtonValue _removeAllFeatures;


        public RpsAlignmentViewModel RpsAlignVm { get; set; }

        private StatisticsBindable _statisticsBindableX;
        private StatisticsBindable _statisticsBindableY;
        private StatisticsBindable _statisticsBindableZ;
        private StatisticsBindable _statisticsBindableMag;

        public RpsAlignmentFeatures(RpsAlignmentViewModel rpsAlignVm, IFacade facade)
        {
            RpsAlignVm = rpsAlignVm;
            Facade = facade;
        }

        public IFacade Facade { get; set; }

        /// <summary>
        /// Only the first read syncs, through SetInputList creating the list; later reads return
        /// the cached list without syncing.
        /// </summary>
        public GarsaliaThreadSafeList<RpsAlignmentInput> InputList
        {
            get
            {
                if (_inputList == null)
                    SetInputList();
                return _inputList;
            }
        }

        /// <summary>
        /// Syncs in two passes so existing wrappers keep their identity. First it drops wrappers
        /// whose bucket child is gone, then it adds wrappers for new Construction children. For
        /// example, a list holding A and D against weighted children A, B and C loses D and gains B
        /// and C. When there is no bucket, the list is created if needed and otherwise left as it
        /// is.
        /// </summary>
        private void SetInputList()
        {
            if (_inputList == null)
                _inputList = new GarsaliaThreadSafeList<RpsAlignmentInput>();
            var toy = RpsAlignVm?.ActualBucket;
            var newChildren = toy?.Children.Where(c => c.GetWeightToy<WeightToyVector>() != null).
                ToList();
            if (newChildren == null) return;
            // Iterates a snapshot, since entries are removed from the list inside the loop.
            foreach (var c in _inputList.ToList())
            {
                if (!newChildren.Contains(c.CubbyWithWeight))
                    _inputList.Remove(c);
            }

            // Taken after the removals, so only surviving wrappers count as already present.
            var cubbys = _inputList.Select(c => c.CubbyWithWeight).ToList();
            foreach (var c in newChildren)
            {
                if (c?.GetToy() is Construction &&
                    !cubbys.Contains(c))
                    _inputList.Add(new RpsAlignmentInput(c, RpsAlignVm));
            }
        }

        /// <summary>
        /// The current item is always the first input, or null when there are none. The collection
        /// is visible only when at least one input exists.
        /// </summary>
        [Refreshable]
        public CollectionValue<RpsAlignmentInput> Inputs => _inputs ??= new CollectionValue<RpsAlignmentInput>(
            listDataSource: GetInputs,
            currentItemDataSource: () =>
                {
                    return GetInputs().FirstOrDefault();
                }, () => !RpsAlignVm.LockedByUser, PropertyStrings.Inputs) {
                VisibilityCheck = () => GetInputs().Any(),
            };

        public GarsaliaThreadSafeList<RpsAlignmentInput> GetInputs()
        {
            SetInputList();
            return InputList;
        }

        /// <summary>
        /// Casts each bucket child's toy to Construction, so children of other types yield null.
        /// Unlike SetInputList, no weight filter is applied here.
        /// </summary>
        public static IEnumerable<Construction> GetToyInputs(Alignment alignment)
        {
            return alignment.
                GetActualInputBucket(false).
                Children.Select(c => c.GetToy() as Construction);
        }

        /// <summary>
        /// The click starts a prompt workflow built from steps that GetInputPrompts fills through
        /// the ref list. It returns null, so no command results from the click itself.
        /// </summary>
        [Refreshable]
        public ButtonValue SelectInputs => _selectInputs ??= new ButtonValue(labelFunc: () => Strings.Add,
                buttonLabelFunc: () => Strings.Add, horizontalAlignment: DisplayProperties.HorizontalAlignment.Left) {
                OnUserClicked = () =>
                {
                    var steps = new List<IPromptStep>();
                    Commands.AlignmentUserActions.AddRpsAlignUserAction.GetInputPrompts(Facade, () => RpsAlignVm.Toy, ref steps);
                    Facade.PromptingManager.BeginPrompt(new PromptWorkflow(Facade, steps,
                    () => Localization.PromptingStrings.Add_Inputs));
                    return null;
                },
                EnabledCheck = () => !RpsAlignVm.LockedByUser && !RpsAlignVm.Toy.IsFrozen
            };

        /// <summary>
        /// Built fresh on each read. It is null when there is no bucket, the bucket is empty or the
        /// user lock is set; otherwise it deletes every bucket child, weighted or not.
        /// </summary>
        public ICommandBase RemoveAllInputs
        {
            get
            {
                var inputs = RpsAlignVm?.ActualBucket?.Children;
                if (inputs == null || !inputs.Any() || RpsAlignVm.LockedByUser) return null;
                return new DeleteCommand(Facade, inputs, DeletionMode.Default);
            }
        }

        [Refreshable]
        public ButtonValue RemoveAllFeatures => _removeAllFeatures ??= new ButtonValue(labelFunc: null,
                buttonLabelFunc: () => Strings.Remove_All, horizontalAlignment: DisplayProperties.HorizontalAlignment.Stretch) {
                OnUserClicked = () => RemoveAllInputs,
                EnabledCheck = () => !RpsAlignVm.LockedByUser && RpsAlignVm.ActualBucket.Children.Any() && !RpsAlignVm.Toy.IsFrozen
            };

        /// <summary>
        /// Each statistics view is created once. It reads its fit statistics through a delegate, so
        /// it reflects later fits. Values are flagged against the toy's current tolerance.
        /// </summary>
        [Refreshable]
        public StatisticsBindable StatisticsBindableX
        {
            get
            {
                return _statisticsBindableX ??= new StatisticsBindable(Facade, () => RpsAlignVm.Behavior.LastFitStatsX, val => RpsAlignVm.Toy.GetTolerance().IsOutsideTolerance(val));
            }
        }

        [Refreshable]
        public StatisticsBindable StatisticsBindableY
        {
            get
            {
                return _statisticsBindableY ??= new StatisticsBindable(Facade, () => RpsAlignVm.Behavior.LastFitStatsY, val => RpsAlignVm.Toy.GetTolerance().IsOutsideTolerance(val));
            }
        }

        [Refreshable]
        public StatisticsBindable StatisticsBindableZ
        {
            get
            {
                return _statisticsBindableZ ??= new StatisticsBindable(Facade, () => RpsAlignVm.Behavior.LastFitStatsZ, val => RpsAlignVm.Toy.GetTolerance().IsOutsideTolerance(val));
            }
        }

        [Refreshable]
        public StatisticsBindable StatisticsBindableMag
        {
            get
            {
                return _statisticsBindableMag ??= new StatisticsBindable(Facade, () => RpsAlignVm.Behavior.LastFitStatsMag, val => RpsAlignVm.Toy.GetTolerance().IsOutsideTolerance(val));
            }
        }
    }
}
