/*
 * Base class for view models that wrap one instrument action parameter. Label, read-only and
 * visibility flags are read from the wrapped parameter. Subclasses supply the exposed value and
 * the default, pending-change and validity logic. Replacing the parameter or cancelling changes
 * runs ProcessorRefresh. That refresh re-raises the change-state properties and passes down into
 * the exposed value when it is refreshable.
 */
using System;
using GARSALIA.Core;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.BusinessLogic.ViewModels.Base;
using UI.Localization;

namespace UI.BusinessLogic.Bindables.Instruments.ActionParameters
{
    public abstract class ActionParameterWrapper<TActionParam> : RefreshableVmBase, IActionParameterWrapper, IHaveUnitsLabel
        where TActionParam : IActionParameter
    {
        protected readonly IFacade _facade;
        private TActionParam _actionParameter;
        /// <summary>
        /// Assigned by the owning view model after construction; it is null until then.
        /// </summary>
        public System.Action UpdateParent { get; set; }

        public TActionParam ActionParameter
        {
            get => _actionParameter;
            set
            {
                _actionParameter = value;
                ProcessorRefresh();
            }
        }

        public abstract object ExposedParameterValue { get; }

        public abstract bool OtherThanDefault { get; }

        public abstract void SetToDefault();
        protected abstract void Cancel();
        public abstract bool PendingChanges { get; }

        public abstract bool IsValid { get; }

        public IActionParameter InstrumentActionParameter => ActionParameter;

        public string Label => ActionParameter.displayName.Translate();
        public bool IsReadOnly => InstrumentActionParameter.isReadOnly;
        public bool IsVisible => InstrumentActionParameter.showMe;

        protected ActionParameterWrapper(IFacade facade, TActionParam actionParameter)
        {
            _facade = facade;
            // Sets the field rather than the property, so construction does not run
            // ProcessorRefresh before the subclass has assigned its own fields.
            _actionParameter = actionParameter;
        }

        public void CancelChanges()
        {
            // Cancel runs first so the refresh that follows reports the restored state.
            Cancel();
            ProcessorRefresh();
        }

        public string UnitsLabel => GetUnitsLabel();

        protected virtual string GetUnitsLabel()
        {
            // An empty string means the parameter has no units unless a subclass overrides this.
            return "";
        }
        
        public override void ProcessorRefresh()
        {
            // The change-state properties are raised explicitly so bound views re-read them after
            // any refresh.
            base.ProcessorRefresh();
            RaisePropertyChanged(nameof(OtherThanDefault));
            RaisePropertyChanged(nameof(PendingChanges));

            (ExposedParameterValue as IRefreshable)?.ProcessorRefresh();
        }
    }
}
