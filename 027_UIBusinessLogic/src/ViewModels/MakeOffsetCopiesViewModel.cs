/*
 * Previews a set of offset copies of a prototype toy on a SketchPad and, on Apply, creates them
 * under a destination Cubby with MakeOffsetCopiesCommand. SetToy supplies the prototype,
 * converting some toy types first, and must be called before Apply can run. The copy count,
 * spacing and reverse flag are edited through lazily built display properties; each edit writes a
 * field and calls ProcessorRefresh, which rebuilds the preview through UpdateCopies.
 * OffsetSettings packs these fields into a fresh settings object on each read, so the preview and
 * the final command see the same values. Derived classes may set _originToy, _startingOffset and
 * _reverseDirection themselves.
 */
using System.Collections.Generic;
using System.Linq;
using Prism.Commands;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Interfaces.UI;
using UI.Localization;
using System.Windows.Input;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Physical_Toys;

namespace UI.BusinessLogic.ViewModels
{
    public class MakeOffsetCopiesViewModel : ViewBoss
    {
        /// <summary>
        /// Passed to OffsetCopies.Create and to the command to say that the prototype counts as the
        /// first copy.
        /// </summary>
        private readonly bool _prototypeIsTheFirstCopy;

        /// <summary>
        /// Toy the copies are made from. After SetToy's conversion its type may differ from
        /// _originToy, and a null value disables Apply and clears the preview.
        /// </summary>
        private PhysicalToy _prototypeToy;
        protected PhysicalToy _originToy;
        /// <summary>
        /// Defaults are three copies with a spacing of 0.25.
        /// </summary>
        private int _numCopies = 3;
        private double _zOffset = 0.25;
        private readonly Cubby _destinationParentCubby;

        protected bool _reverseDirection = false;
        protected double _startingOffset = 0;

        private readonly SketchPad SketchPad;

        public MakeOffsetCopiesViewModel(IFacade facade, Thing destinationParent, bool prototypeIsFirstCopy) : base(new WindowParameters(null, false), facade: facade)
        {
            // A Cubby parent is used directly, any other Thing resolves to the first holder of its
            // toy, and a null parent leaves the destination null.
            _destinationParentCubby = destinationParent as Cubby ?? destinationParent?.GetToy().GetFirstHolderOfMe();
            _prototypeIsTheFirstCopy = prototypeIsFirstCopy;
            // The preview sketch pad is bound to the main graphics pane and is disposed in
            // Closing.
            SketchPad = new SketchPad(Facade.MainGraphicsViewModel.GraphicsPaneViewModel.GraphicsPane);
        }

        /// <summary>
        /// Stores the argument unchanged as _originToy but may build a different prototype. A
        /// TargetToy is downgraded to a new point toy, a WorldFrameToy is wrapped in a FrameToy and
        /// a CloudWithInputs becomes a Cloud; anything else, null included, is used as is.
        /// </summary>
        public void SetToy(PhysicalToy prototypeToy)
        {
            _originToy = prototypeToy;
            switch (prototypeToy)
            {
                case TargetToy origTarget:
                    _prototypeToy = origTarget.DowngradeTargetToyToNewPointToy();
                    break;
                case WorldFrameToy origWorldFrame:
                    _prototypeToy = new FrameToy(origWorldFrame);
                    break;
                case CloudWithInputs origPointCloud:
                    _prototypeToy = new Cloud(origPointCloud);
                    break;
                default:
                    _prototypeToy = prototypeToy;
                    break;
            }
            // The preview and Apply's CanExecute are updated together, so the button follows
            // whether a prototype exists.
            UpdateCopies();
            Apply.RaiseCanExecuteChangedOnUi<object>();
        }

        [Refreshable]
        public IntIterator NumCopiesDisplay
        {
            get
            {
                // The IntIterator and its inner IntValue each have a change path, typed entry and
                // stepping, and both set _numCopies and refresh; MinValue 1 is set on the
                // IntValue.
                return _numCopiesDisplay ?? (_numCopiesDisplay = new IntIterator(
                           () => Facade,
                           new IntValue(
                               () => Facade, 
                               () => PropertyStrings.Copies,
                               DisplayPropertyTooltip.None,false)
                           {
                               DataSource = () => _numCopies,
                               CommandWhenChanged = value =>
                               {
                                   _numCopies = value;
                                   ProcessorRefresh();
                                   return null;
                               },
                               MinValue = 1
                           },
                           value =>
                           {
                               _numCopies = value;
                               ProcessorRefresh();
                           })
                );
            }
        }
        private IntIterator _numCopiesDisplay;

        [Refreshable]
        public LengthValue ZOffsetDisplay
        {
            get
            {
                // On edit, BuildingValue is copied back into _zOffset and the preview redraws with
                // the new spacing.
                return _zOffsetDisplay ?? (_zOffsetDisplay = new LengthValue(
                           () => Facade,
                           () => PropertyStrings.Spacing,
                           DisplayPropertyTooltip.None,
                           false)
                    {
                        DataSource = () => _zOffset,
                        OnUserChanged = () =>
                        {
                            _zOffset = _zOffsetDisplay.BuildingValue;
                            ProcessorRefresh();
                            return null;
                        }
                    });

            }
        }

        private LengthValue _zOffsetDisplay;
      
        [Refreshable]
        public BoolValue ReverseDirectionDisplay => _reverseDirectionDisplay ?? (_reverseDirectionDisplay = new BoolValue(
                                                         () => PropertyStrings.Reverse,
                                                         DisplayPropertyTooltip.None) {
                                                DataSource = () => _reverseDirection,
                                                OnUserChanged = () =>
                                                {
                                                    _reverseDirection = _reverseDirectionDisplay.BuildingValue;
                                                    ProcessorRefresh();
                                                    return null;
                                                }
                                            });


        private BoolValue _reverseDirectionDisplay;
        
        /// <summary>
        /// Rebuilds the whole preview on each call: the copies from OffsetCopies.Create get null
        /// CAD model info, are wrapped in toy view models and are handed to SketchPad. With no
        /// prototype, an empty list is sketched, which clears the preview.
        /// </summary>
        protected void UpdateCopies()
        {
            if (_prototypeToy == null)
            {
                SketchPad.SketchViewModels(new List<IToyViewModel>());
                return;
            }
            var copies = OffsetCopies.Create(_prototypeToy, OffsetSettings, _prototypeIsTheFirstCopy);

            foreach (var test in copies)
            {
                test.SetCadModelInfo(null);
            }
            var viewModelsForCopies = CreateViewModelsForToys(copies, Facade);

            SketchPad.SketchViewModels(viewModelsForCopies);
        }

        /// <summary>
        /// A new object on each read, so later field changes don't reach one already taken;
        /// StartingTransform is null when there is no prototype.
        /// </summary>
        public OffsetCopySettings OffsetSettings => new OffsetCopySettings
        {
            OriginToy = _originToy,
            NumberOfCopies= _numCopies,
            StartingTransform = _prototypeToy?.Transform,
            OffsetSpacing = _zOffset,
            ReverseTransform = _reverseDirection,
            StartingOffset = _startingOffset
        };


        private static List<IToyViewModel> CreateViewModelsForToys(IEnumerable<PhysicalToy> toys, IFacade facade)
        {
            return toys.Select(toy =>ToyViewModelFactory.CreateNewToyVm(toy, facade)).ToList();
        }

        public AsyncDelegateCommand Apply
        {
            get
            {
                // Built once, and CanExecute requires a prototype. The command takes the current
                // settings when it runs, and the dialog closes only after Run finishes.
                return _applyCommand ?? (_applyCommand = new AsyncDelegateCommand(async _ =>
                           {
                               var makeOffsetCopiesCommand = new MakeOffsetCopiesCommand(
                                   facade: Facade,
                                   toyToCopy: _prototypeToy,
                                   copySettings: OffsetSettings,
                                   treatToyAsFirstCopy: _prototypeIsTheFirstCopy,
                                   newgroupName: null,
                                   destinationCubby: _destinationParentCubby
                               );
                               await makeOffsetCopiesCommand.Run();
                               ForceClose();
                           }, 
                           (o) => _prototypeToy != null));
            }
        }
        private AsyncDelegateCommand _applyCommand;
        /// <summary>
        /// A new command on each read; it closes without creating any copies.
        /// </summary>
        public ICommand Cancel
        {
            get { return new DelegateCommand(Close); }
        }

        private void Close()
        {
            ForceClose();
        }

        /// <summary>
        /// Disposes the sketch pad before the base closing logic runs.
        /// </summary>
        public override bool Closing()
        {
            SketchPad?.Dispose();

            return base.Closing();
        }

        public override string Title => Strings.MakeOffsetCopies;
        /// <summary>
        /// Base refresh first, then the preview is rebuilt from the current fields.
        /// </summary>
        public override void ProcessorRefresh()
        {
            base.ProcessorRefresh();
            UpdateCopies();
        }

    }
}
