/*
 * Describes the expander containers for settings-profile sections. The view model is fetched
 * through a delegate on every read of MenuViewModel, and the header text comes from that model's
 * SettingsTypeName. The constructors pick a style key from the expander type. The checkbox variant
 * also holds a delegate to a BoolValue that can collapse the expander and supply the checkbox
 * tooltip.
 */
using System;
using UI.Interfaces.Data;
using UI.Interfaces.Settings;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.DisplayProperties;

namespace UI.BusinessLogic.Mapping
{
    public class SettingsProfileContainerDetail : ContainerDetail
    {
        private readonly Func<IManageSettingsProfilesViewModel> _getMenuViewModel;

        /// <summary>
        /// Sets only the delegate and the header. The checkbox subclass chains here, so it gets
        /// neither IsExpanded = true nor the plain style key.
        /// </summary>
        protected SettingsProfileContainerDetail(Func<IManageSettingsProfilesViewModel> getViewModel)
        {
            _getMenuViewModel = getViewModel;
            HeaderString = () => MenuViewModel?.SettingsTypeName;
        }

        public SettingsProfileContainerDetail(Func<IManageSettingsProfilesViewModel> getViewModel, SettingsProfileExpanderType expander = SettingsProfileExpanderType.Blue) : this(getViewModel)
        {
            IsExpanded = true;
            // GroupBox gets a fixed key, Blue gives "SettingsProfilesBlueExpanderStyle", and every
            // other value falls through to the Yellow key.
            if (expander == SettingsProfileExpanderType.GroupBox)
                PreferedStyle = "SettingsProfilesGroupBoxExpanderStyle";
            else
                PreferedStyle = "SettingsProfiles" + (expander == SettingsProfileExpanderType.Blue ? "Blue" : "Yellow") + "ExpanderStyle";
        }

        /// <summary>
        /// The delegate runs on each read; nothing is cached here.
        /// </summary>
        public IManageSettingsProfilesViewModel MenuViewModel => _getMenuViewModel();
    }

    public class SettingsProfileContainerDetailWithCheckBox : SettingsProfileContainerDetail
    {
        private bool _onlyShowWhenChecked = false;
        private readonly Func<BoolValue> _isChecked;
        private string _checkBoxToolTip = null;

        public SettingsProfileContainerDetailWithCheckBox(Func<BoolValue> isChecked, Func<IManageSettingsProfilesViewModel> getViewModel, SettingsProfileExpanderType expander = SettingsProfileExpanderType.Blue) : base(getViewModel)
        {
            _isChecked = isChecked ?? throw new ArgumentNullException(nameof(isChecked));
            // GroupBox throws NotSupportedException, Blue maps to the Blue checkbox style key, and
            // any other value maps to the Yellow one.
            if (expander == SettingsProfileExpanderType.GroupBox)
                throw new NotSupportedException("Haven't coded this style sheet yet! - SettingsProfilesWithCheckBoxGroupBoxExpanderStyle");
            else
                PreferedStyle = "SettingsProfilesWithCheckBox" + (expander == SettingsProfileExpanderType.Blue ? "Blue" : "Yellow") + "ExpanderStyle";
        }

        public bool OnlyShowContentWhenChecked
        {
            get => _onlyShowWhenChecked;
            set
            {
                // Setting true collapses the expander only when BuildingValue is false. A null
                // BoolValue or a true value leaves IsExpanded alone, and setting false never
                // re-expands it.
                _onlyShowWhenChecked = value;
                if (value)
                {
                    if (_isChecked()?.BuildingValue == false)
                        IsExpanded = false;
                }
            }
        }

        public string CheckBoxToolTip
        {
            // An explicitly set tooltip wins, otherwise the BoolValue's Label is used; the result
            // is null when both are missing.
            get => _checkBoxToolTip ?? _isChecked()?.Label;
            set => _checkBoxToolTip = value;
        }

        public BoolValue IsChecked => _isChecked();
    }
}
