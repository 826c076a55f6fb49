/*
 * Base view model for one weight entry of an alignment. It holds the facade, alignment and weight
 * toy for subclasses and exposes two visibility flags taken from caller-supplied delegates. Weight
 * is cached on first read and cleared on each refresh so the next read rebuilds it from the toy.
 * The component flag, component value and new-value command are virtual and yield null here.
 */
using GARSALIA.Data.Metrology;
using System;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Bindables
{
    public class WeightWrapperBase : RefreshableVmBase
    {
        protected readonly IFacade _facade;
        protected readonly Alignment _alignment;
        protected readonly WeightToyVector _weightToy;
        private readonly Func<bool> _componentValueVisible;
        private readonly Func<bool> _checkBoxVisible;

        private WeightVectorValue _weightVectorValue;
        public WeightVectorValue Weight => _weightVectorValue ??= GetWeightValue();

        /// <summary>
        /// Always asks the weight toy afresh for this alignment, bypassing the Weight cache.
        /// </summary>
        protected WeightVectorValue GetWeightValue()
        {
            return _weightToy.GetWeightValueOrDefault(_alignment);
        }

        public WeightWrapperBase(IFacade facade, Alignment alignment, WeightToyVector weightToy,
            Func<bool> componentValueVisible, Func<bool> checkBoxVisible)
        {
            _facade = facade;
            _alignment = alignment;
            _weightToy = weightToy;
            _componentValueVisible = componentValueVisible;
            _checkBoxVisible = checkBoxVisible;
        }

        /// <summary>
        /// Evaluated on every read rather than cached, which is why ProcessorRefresh raises change
        /// notices for both flags.
        /// </summary>
        public bool ComponentValueVisible => _componentValueVisible();
        public bool IsCheckBoxVisible => _checkBoxVisible();

        public virtual BoolValue UsingComponent { get; }

        public virtual UnitlessValue ComponentValue { get; }

        /// <summary>
        /// No command by default, so a new value has no effect unless a subclass overrides this.
        /// </summary>
        public virtual ICommandBase GetCommandForNewValue(double newValue) => null;

        public override void ProcessorRefresh()
        {
            // Clearing the cache makes the next Weight read fetch the value again from the weight
            // toy.
            _weightVectorValue = null;
            base.ProcessorRefresh();
            RaisePropertyChanged(nameof(ComponentValueVisible));
            RaisePropertyChanged(nameof(IsCheckBoxVisible));
        }
    }
}
