/*
 * Holds the options for creating offset points: mode, feature destination, distance, reverse flag,
 * direction and highlighted toy name. Mode, direction and distance are saved to
 * ApplicationSettings on every change and restored when the dialog opens. Destination and the
 * reverse flag last only as long as this instance. SignedOffsetDistanceInBuilding combines
 * distance and reverse for the consumer. DataFieldsBindable keeps an observable list of view
 * models for the DataFieldToy children of a DataFieldsToy, resyncs it on the dispatcher at each
 * ProcessorRefresh, and offers commands to delete a field or open the add-field dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using Prism.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;
using UI.Settings;

namespace UI.BusinessLogic.ViewModels
{
    public class CreateOffsetPointsViewModel : ViewBoss
    {
        public enum OffsetPointModes
        {
            Points,
            PointFeatures
        }

        public enum OffsetPointFeatureDestination
        {
            Nominal,
            Actual
        }

        public enum OffsetDirectionModes
        {
            FromSelection,
            AlongX,
            AlongY,
            AlongZ
        }

        public CreateOffsetPointsViewModel() : base(new WindowParameters(modal: true) { AllowOutOfBoundsMoves = false, IsResizable = true })
        {
            // A missing or unparseable stored string falls back to Points or FromSelection. Fields
            // are set directly, so loading does not write settings back.
            _offsetPointMode = Enum.TryParse(ApplicationSettings.Instance.OffsetPointCreationMode, out OffsetPointModes pointMode) ? pointMode : OffsetPointModes.Points;
            _offsetDirectionMode = Enum.TryParse(ApplicationSettings.Instance.OffsetPointDirectionMode, out OffsetDirectionModes directionMode) ? directionMode : OffsetDirectionModes.FromSelection;
        }

        private OffsetPointModes _offsetPointMode;
        public OffsetPointModes OffsetPointMode
        {
            get => _offsetPointMode;
            set
            {
                if (value == _offsetPointMode)
                    return;
                _offsetPointMode = value;
                // Each change is written and saved at once, so the next dialog opens in this mode.
                ApplicationSettings.Instance.OffsetPointCreationMode = _offsetPointMode.ToString();
                ApplicationSettings.Save();

                RaisePropertyChanged(nameof(OffsetPointMode));
            }
        }

        /// <summary>
        /// Not set in the constructor, so each dialog starts at Nominal, the enum's zero member.
        /// </summary>
        private OffsetPointFeatureDestination _offsetFeatureDestination;
        public OffsetPointFeatureDestination OffsetFeatureDestination
        {
            get => _offsetFeatureDestination;
            set
            {
                if (value == _offsetFeatureDestination)
                    return;
                _offsetFeatureDestination = value;
                RaisePropertyChanged(nameof(OffsetFeatureDestination));
            }
        }

        private LengthValue _offsetPointDistance;
        private bool _reversed = false;
        private BoolValue _reverseOffset;

        [Refreshable]
        public LengthValue OffsetPointDistance
        {
            get
            {
                if (_offsetPointDistance == null) {
                    // Reads and writes the distance straight in the settings, so user edits
                    // persist. MinValue 0 keeps it non-negative, and the direction comes from
                    // ReverseOffset.
                    _offsetPointDistance = new LengthValue(() => Facade, () => PropertyStrings.Offset) {
                        DataSource = () => ApplicationSettings.Instance.OffsetPointDistance,
                        OnUserChanged = () => {
                            ApplicationSettings.Instance.OffsetPointDistance = _offsetPointDistance.BuildingValue;
                            ApplicationSettings.Save();
                            return null;
                        },
                        MinValue = 0,
                    };
                }

                return _offsetPointDistance;
            }
        }

        public BoolValue ReverseOffset
        {
            get
            {
                if (_reverseOffset == null) {
                    _reverseOffset = new BoolValue(() => PropertyStrings.Reverse) {
                        DataSource = () => _reversed,
                        OnUserChanged = () => {
                            // Each user change flips _reversed instead of copying the edited
                            // value.
                            _reversed = !_reversed;
                            return null;
                        },
                    };
                }

                return _reverseOffset;
            }
        }

        private OffsetDirectionModes _offsetDirectionMode;

        public OffsetDirectionModes OffsetDirectionMode
        {
            get => _offsetDirectionMode;
            set
            {
                if (value == _offsetDirectionMode)
                    return;

                _offsetDirectionMode = value;

                ApplicationSettings.Instance.OffsetPointDirectionMode = _offsetDirectionMode.ToString();
                ApplicationSettings.Save();

                // Items offered for selection are checked again under the new direction before the
                // view is notified.
                Facade.PromptingManager.RevalidateSelectableItems();

                RaisePropertyChanged(nameof(OffsetDirectionMode));
            }
        }

        /// <summary>
        /// The sign comes from the reverse flag. For example, a distance of 5 with Reverse on gives
        /// 5 × -1 = -5, and with it off gives 5.
        /// </summary>
        public double SignedOffsetDistanceInBuilding => OffsetPointDistance.BuildingValue * (ReverseOffset.BuildingValue ? -1 : 1);

        private string _highlightedToyName = string.Empty;
        public string HighlightedToyName
        {
            get => _highlightedToyName;
            set
            {
                if (_highlightedToyName.Equals(value)) {
                    return;
                }

                _highlightedToyName = value;
                RaisePropertyChanged(nameof(HighlightedToyName));
            }
        }

        public override string Title => Strings.Make_Offset_Points;
    }

    /// <summary>
    /// Keeps a live list of data-field view models for one DataFieldsToy. The list is rebuilt from
    /// the toy's children on every ProcessorRefresh.
    /// </summary>
    public class DataFieldsBindable : RefreshableVmBase
    {
        private readonly IFacade _facade;
        private readonly DataFieldsToy _dataFieldsToy;

        private SafeObservableCollection<Toys.DataFieldToyViewModel> _dataFields;

        public DataFieldsBindable(IFacade facade, DataFieldsToy dataFieldsToy)
        {
            _facade = facade;
            _dataFieldsToy = dataFieldsToy;
        }

        /// <summary>
        /// Filled on first read from the current children; later updates arrive through
        /// Synchronize.
        /// </summary>
        public SafeObservableCollection<Toys.DataFieldToyViewModel> DataFields => _dataFields ?? (_dataFields = new SafeObservableCollection<Toys.DataFieldToyViewModel>(DataFieldToyVms) { NeverOnUiThread = false });

        private void UpdateDataFields()
        {
            // The view models are built on the calling thread, and only the Synchronize call is
            // queued to the dispatcher.
            var dataFieldToyVms = DataFieldToyVms;
            Dispatcher.BeginInvoke(new Action(() => {
                DataFields.Synchronize(dataFieldToyVms);
            }));
        }

        /// <summary>
        /// Collects DataFieldToy children, including those inside drill containers, and keeps only
        /// the view models that are DataFieldToyViewModel.
        /// </summary>
        private List<Toys.DataFieldToyViewModel> DataFieldToyVms => _dataFieldsToy.GetChildToysOfTypeAndDrillContainers<DataFieldToy>().Select(d => d.GetViewModel(_facade)).OfType<Toys.DataFieldToyViewModel>().ToList() ?? new List<Toys.DataFieldToyViewModel>();

        public ICommand RemoveField => new AsyncDelegateCommand<Toys.DataFieldToyViewModel>(async thingToRemove => {
            // Deletes the first holder of the field's toy, wrapped by Yield as a one-item
            // sequence.
            await new Commands.DeleteCommand(_facade, thingToRemove.Toy.GetFirstHolderOfMe().Yield()).Run();
        });

        public ICommand AddField => new AsyncDelegateCommand(async _ => {
                                                                 var dlg = new AddCustomFieldViewModel(_facade);
                                                                 await dlg.Show();
                                                             });

        public override void ProcessorRefresh()
        {
            base.ProcessorRefresh();
            // The base refresh runs first, and then the field list is resynced with the toy's
            // current children.
            UpdateDataFields();
        }
    }
}
