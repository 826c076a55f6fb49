using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using CommonServiceLocator;
using UI.Injection;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.DisplayProperties
{
    /// <summary>
    /// Base of all display properties: label, tooltip, enabled and visible checks, and refresh.
    /// </summary>
    public class DisplayProperty : INotifyPropertyChanged, IDisplayProperty, IHaveLabel, IHaveEnabledCheck, IHaveVisibilityCheck, ICultureChanged, IDisposable
    {
        public static readonly string MultipleWatermark = DisplayPropertyConstants.MultipleWatermark;
        public static readonly char MultipleWatermarkChar = DisplayPropertyConstants.MultipleWatermarkChar;

        // Names of the data templates a property can ask for.
        public const string TextEntryLabelLeft = nameof(TextEntryLabelLeft);
        public const string TextReadOnlyLabelLeft = nameof(TextReadOnlyLabelLeft);
        public const string CapsuleLabelLeft = nameof(CapsuleLabelLeft);
        public const string ButtonNoLabel = nameof(ButtonNoLabel);

        protected Func<string> _labelFunc;
        private bool _disposed;
        private bool? _enabledOverride;

        protected static IServiceLocator Injector => IoC.Current?.Container;

        protected static IDispatcher Dispatcher => Injector?.GetInstance<IDispatcher>();

        public DisplayProperty(Func<string> label, DisplayPropertyTooltip tooltip)
        {
            _labelFunc = label;
            Tooltip = tooltip;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Read from the label function each time; setting it fixes the text.
        /// </summary>
        public string Label
        {
            get => _labelFunc?.Invoke();
            set => _labelFunc = () => value;
        }

        public DisplayPropertyTooltip Tooltip { get; set; }

        public Func<bool> EnabledCheck { get; set; }

        public Func<bool> VisibilityCheck { get; set; }

        /// <summary>
        /// From EnabledCheck; a value set here holds until the next refresh.
        /// </summary>
        public bool IsEnabled
        {
            get => _enabledOverride ?? EnabledCheck?.Invoke() ?? true;
            set
            {
                _enabledOverride = value;
                RaisePropertyChanged(nameof(IsEnabled));
            }
        }

        public bool IsVisible => VisibilityCheck?.Invoke() ?? true;

        /// <summary>
        /// True while values are read back from the data, so setters run no commands.
        /// </summary>
        public bool InRefresh { get; set; }

        public void RaisePropertyChanged([CallerMemberName] string propName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propName));
        }

        public virtual void ProcessorRefresh()
        {
            InRefresh = true;
            try
            {
                OnRefresh();
            }
            finally
            {
                InRefresh = false;
            }
        }

        protected virtual void OnRefresh()
        {
            _enabledOverride = null;
            RaisePropertyChanged(nameof(IsEnabled));
            RaisePropertyChanged(nameof(IsVisible));
        }

        public virtual void OnCultureChanged()
        {
            RaisePropertyChanged(nameof(Label));
        }

        /// <summary>
        /// Gives a command without a description one named after this property.
        /// </summary>
        public virtual void UpdateCommandDescriptionIfNeeded(ICommandBase cmd)
        {
            if (cmd is { Description: null })
                cmd.Description = string.Format(Strings.Set__0_, Label);
        }

        public void Dispose()
        {
            if (_disposed) return;
            _disposed = true;
            OnDispose();
        }

        protected virtual void OnDispose()
        {
            PropertyChanged = null;
        }
    }
}
