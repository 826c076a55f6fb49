/*
 * Drives a modal dialog where the user picks an instrument manufacturer and model, can edit the
 * model's connection settings, and adds the instrument, with or without connecting it. The
 * constructor restores the last saved plugin-and-instrument choice. When that choice is no longer
 * available, it puts a "None" entry first and selects it. A manufacturer change runs
 * OnNewManufacturerSelected, which reloads the model list, picks a model and then calls
 * OnNewInstrumentSelected to resync image, plugin id, logo and connection attributes. Both save
 * commands store the choice in the settings, pass it with the connection attributes to
 * AddInstrumentUserAction, and then close the window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Prism.Commands;
using GARSALIA.Instruments;
using GARSALIA.Instruments.Interface;
using GARSALIA.Instruments.PluginSupport;
using UI.BusinessLogic.Bindables.Instruments;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Localization;
using UI.Settings;
using UI.Settings.Base;

using StringsExtensions = UI.Localization.StringsExtensions;

namespace UI.BusinessLogic.ViewModels
{
    public class AddInstrumentViewModel : ViewBoss
    {
        private AsyncDelegateCommand<object> _onOk;
        private AsyncDelegateCommand<object> _onOkAndConnect;
        private AsyncDelegateCommand<object> _onConfigure;
        /// <summary>
        /// Filled from the plugin manager for the selected model and replaced by the result of the
        /// configure dialog; it is this value that goes to AddInstrument. It is null when nothing
        /// is selected, which disables Configure.
        /// </summary>
        private ConnectionAttributes _connectionAttributes;

        public AddInstrumentViewModel() : base(new WindowParameters(modal: true) { AllowOutOfBoundsMoves = true, IsResizable = true })
        {
            var lastSelectedPluginAndInst = InstrumentAppDefaultSettings.Instance.LastSelectedPluginAndInst;

            _manufacturers = InstrumentPluginManager.GetAllPluginManufacturers();

            // An unavailable saved choice gets the "None" placeholder at the front. That entry
            // stays in the list until OnNewManufacturerSelected sees a real manufacturer and
            // removes it.
            if (!InstrumentPluginManager.IsAvailable(lastSelectedPluginAndInst))
            {
                _manufacturers.Insert(0, "None");
                _selectedManufacturer = "None";
            }
            else
            {
                _selectedManufacturer = InstrumentPluginManager.GetManufacturerKeyForPluginId(lastSelectedPluginAndInst.PluginId);
            }

            // Passing the saved choice lets the exact saved model be restored rather than the
            // first in the list. This call also creates both selection displays, because
            // OnNewManufacturerSelected refreshes them.
            OnNewManufacturerSelected(lastSelectedPluginAndInst);
            OnNewInstrumentSelected();
        }

        public InstInfo SelectedInstInfo { get; private set; }
        private readonly List<string> _manufacturers;
        private string _selectedManufacturer;
        private Guid _selectedPluginId;
        private List<InstInfo> _instInfosForManufacturer;

        /// <summary>
        /// Follows _selectedPluginId, which is Guid.Empty while no model is selected.
        /// </summary>
        public string SelectedInstrumentLogo => InstrumentPluginManager.GetLogoKeyForPluginId(_selectedPluginId);

        [Refreshable]
        public SelectableValue<string> ManufacturersDisplay
        {
            get
            {
                if (_manufacturersDisplay == null) {
                    // The list and selection lambdas read the fields on every refresh, so removing
                    // "None" from _manufacturers shows after ProcessorRefresh without rebuilding
                    // this object.
                    _manufacturersDisplay = new SelectableValue<string>(true, () => _manufacturers, () => _selectedManufacturer, () => PropertyStrings.Manufacturer, namer: mfrName => mfrName.Translate()) {
                        OnUserChanged = () => {
                            _selectedManufacturer = _manufacturersDisplay.CurrentSelection;
                            // PluginAndInst.Undefined replaces the saved choice, so unless it
                            // reports IsValid the model becomes the first one of the newly chosen
                            // manufacturer.
                            OnNewManufacturerSelected(lastSelectedPluginAndInst: PluginAndInst.Undefined);
                            return null;
                        }
                    };
                }

                return _manufacturersDisplay;
            }
        }

        /// <summary>
        /// Gates both save commands and the model list's enabled state.
        /// </summary>
        public bool IsSelectionValid => SelectedInstInfo != null;

        [Refreshable]
        public SelectableValue<InstInfo> InstrumentsDisplay
        {
            get
            {
                if (_instrumentsDisplay == null) {
                    // enabledFunc and EnabledCheck both use IsSelectionValid, so the model list
                    // turns off when a manufacturer yields no models and SelectedInstInfo stays
                    // null.
                    _instrumentsDisplay =
                        new SelectableValue<InstInfo>(true, () => _instInfosForManufacturer, () => SelectedInstInfo, () => Strings.Instrument, enabledFunc: () => IsSelectionValid, namer: instInfo => instInfo?.Name.Translate()) {
                            CommandWhenChanged = newValue => {
                                SelectedInstInfo = newValue;
                                OnNewInstrumentSelected();
                                return null;
                            },
                            EnabledCheck = () => IsSelectionValid,
                        };
                }

                return _instrumentsDisplay;
            }
        }

        /// <summary>
        /// Reloads the models for _selectedManufacturer and selects the saved model when given a
        /// valid choice, or else the first in the list (null when the list is empty).
        /// </summary>
        private void OnNewManufacturerSelected(PluginAndInst lastSelectedPluginAndInst)
        {
            // get a list of all the instruments from this manufacturer
            _instInfosForManufacturer = InstrumentPluginManager.GetInstInfosForManufacturer(_selectedManufacturer);

            if (lastSelectedPluginAndInst.IsValid) {
                SelectedInstInfo = InstrumentPluginManager.GetInstInfo(lastSelectedPluginAndInst);
            }
            else {
                SelectedInstInfo = _instInfosForManufacturer.FirstOrDefault();
            }

            // handle the possibility that the instrument list is empty
            if (!_instInfosForManufacturer.Any()) {
                // The placeholder is added only after the selection was taken, so SelectedInstInfo
                // stays null. For example, with zero models FirstOrDefault gives null, the list
                // shows one empty entry, and IsSelectionValid is false, so Save stays disabled.
                _instInfosForManufacturer = new List<InstInfo>() { new InstInfo(null, InstType.CMM, null, null, null, null, null) };
            }

            // remove none as soon as a manufacturer and instrument is chosen
            if (_selectedManufacturer != "None" && _manufacturers.Remove("None")) {
                ManufacturersDisplay.ProcessorRefresh();
                RaisePropertyChanged(nameof(IsSelectionValid));
                _onOk?.RaiseCanExecuteChangedOnUi();
                _onOkAndConnect?.RaiseCanExecuteChangedOnUi();
                RaisePropertyChanged(nameof(MakeDefault));
            }

            // Redisplays the rebuilt model list before the selected model is resynced.
            InstrumentsDisplay.ProcessorRefresh();
            OnNewInstrumentSelected();
        }

        /// <summary>
        /// Syncs image, plugin id, logo and connection parameters with the selected instrument;
        /// with no selection the plugin id and connection parameters are cleared and the rest keep
        /// their previous values.
        /// </summary>
        private void OnNewInstrumentSelected()
        {
            if (SelectedInstInfo == null) {
                _selectedPluginId = Guid.Empty;
                _connectionAttributes = null;
                // Null attributes fail Configure's can-execute check, so that check is raised
                // again here.
                _onConfigure?.RaiseCanExecuteChangedOnUi();
                return;
            }

            _instImage = GetInstrumentImageFromBytes(SelectedInstInfo.Image);
            RaisePropertyChanged(nameof(InstImage));

            // The plugin id is resolved from the manufacturer key and model id instead of being
            // read from InstInfo.
            var pluginAndInst = InstrumentPluginManager.GetPluginAndInst(_selectedManufacturer, SelectedInstInfo.ModelId);
            _selectedPluginId = pluginAndInst.PluginId;
            RaisePropertyChanged(nameof(SelectedInstInfo));
            RaisePropertyChanged(nameof(SelectedInstrumentLogo));

            InstrumentsDisplay.ProcessorRefresh();

            // update connection params
            _connectionAttributes = InstrumentPluginManager.GetConnectionParameters(pluginAndInst);
            _onConfigure?.RaiseCanExecuteChangedOnUi();
        }

        private bool _makeDefault;

        public bool MakeDefault
        {
            get => _makeDefault;
            set
            {
                if (value == _makeDefault)
                    return;
                _makeDefault = value;
                RaisePropertyChanged(nameof(MakeDefault));
            }
        }

        /// <summary>
        /// Decodes image bytes into a BitmapImage.
        /// </summary>
        public static System.Windows.Media.Imaging.BitmapImage GetInstrumentImageFromBytes(byte[] imageBytes)
        {
            using (var mem = new System.IO.MemoryStream(imageBytes)) {
                var bimg = new System.Windows.Media.Imaging.BitmapImage();
                bimg.BeginInit();
                // OnLoad makes EndInit read the whole stream at once, so the image stays usable
                // after the using block disposes the MemoryStream.
                bimg.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                bimg.StreamSource = mem;
                bimg.EndInit();
                return bimg;
            }
        }

        private System.Windows.Media.Imaging.BitmapImage _instImage;
        public System.Windows.Media.Imaging.BitmapImage InstImage => _instImage;

        #region IDialogStateValidator

        public InstrumentAppDefaultSettings InstrumentDefaults => InstrumentAppDefaultSettings.Instance;

        /// <summary>
        /// Stores the choice as last selected, which the constructor restores next time, and also
        /// as the default when MakeDefault is set. Does nothing with no selection.
        /// </summary>
        public void SaveInstrumentSettings()
        {
            if (SelectedInstInfo == null) {
                return;
            }

            var pluginAndInst = InstrumentPluginManager.GetPluginAndInst(_selectedManufacturer, SelectedInstInfo.ModelId);

            InstrumentAppDefaultSettings.Instance.LastSelectedPluginAndInst = pluginAndInst;
            if (MakeDefault)
                InstrumentAppDefaultSettings.Instance.DefaultPluginAndInst = pluginAndInst;
        }

        /// <summary>
        /// Settings are saved before the instrument is added. If AddInstrument throws, ForceClose
        /// is skipped and the dialog stays open.
        /// </summary>
        private async System.Threading.Tasks.Task FinishAddInstrumentDialog(bool connect)
        {
            SaveInstrumentSettings();

            // SelectedInstInfo is non-null here because both calling commands can run only while
            // IsSelectionValid is true.
            var pluginAndInst = InstrumentPluginManager.GetPluginAndInst(_selectedManufacturer, SelectedInstInfo.ModelId);

            await AddInstrumentUserAction.AddInstrument(Facade, pluginAndInst, connect, _connectionAttributes);
            ForceClose();
        }

        public ICommand OnSave
        {
            get
            {
                // Created once and cached, so the RaiseCanExecuteChangedOnUi calls in this class
                // reach the instance the view is bound to.
                if (_onOk == null) {
                    _onOk = new AsyncDelegateCommand<object>(async _ => {
                                                                 await FinishAddInstrumentDialog( /* done */ false);
                                                             }, _ => IsSelectionValid);
                }

                return _onOk;
            }
        }

        public ICommand OnSaveAndConnect
        {
            get
            {
                if (_onOkAndConnect == null) {
                    _onOkAndConnect = new AsyncDelegateCommand<object>(async _ => {
                                                                           await FinishAddInstrumentDialog( /* connect selection */ true);
                                                                       }, _ => IsSelectionValid);
                }

                return _onOkAndConnect;
            }
        }

        public ICommand OnConfigureInstrument
        {
            get
            {
                if (_onConfigure == null) {
                    // Enabled only while connection attributes exist and report connection
                    // parameters. An unavailable plugin makes the command return without opening
                    // anything.
                    _onConfigure = new AsyncDelegateCommand<object>(async _ => {
                        var selectedPluginAndInst = InstrumentPluginManager.GetPluginAndInst(_selectedManufacturer, SelectedInstInfo.ModelId);
                        if (!InstrumentPluginManager.IsAvailable(selectedPluginAndInst)) {
                            return;
                        }

                        // The dialog opens with the current attributes, and afterwards its
                        // ConnectionAttributes replace them, so edits carry through to the save
                        // commands.
                        var vm = new InstrumentConnectionViewModel(_connectionAttributes, selectedPluginAndInst, false);
                        await vm.Show();

                        _connectionAttributes = vm.ConnectionAttributes;
                    }, _ => _connectionAttributes != null && _connectionAttributes.HasConnectionParameters);
                }

                return _onConfigure;
            }
        }

        /// <summary>
        /// Closes the window without saving settings or adding anything.
        /// </summary>
        public ICommand OnCancel => new DelegateCommand(ForceClose);

        #endregion

        public override string Title => UI.Localization.PropertyStrings.Add_New_Instrument;

        #region Bindables

        private SelectableValue<string> _manufacturersDisplay;
        private SelectableValue<InstInfo> _instrumentsDisplay;

        #endregion
    }
}
