/*
 * Holds the shared plumbing for the parameter factories. Create filters out hidden parameters and
 * casts to the factory's parameter type before calling the subclass. GetLabel, GetCommand and
 * SetMinMax give subclasses the translated label, the set-value command and the range copy.
 */
using System;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Bindables.Instruments
{
	/// <summary>
	/// Base class for all instrument parameter factories
	/// </summary>
	/// <typeparam name="TActionParameter">Type of action parameter</typeparam>
	/// <typeparam name="TDisplayProperty">Type of display property that will be created</typeparam>
	public abstract class ParameterDisplayPropFactoryBase<TActionParameter, TDisplayProperty> : IDisplayPropFactory, IRequireStartup
			where TActionParameter : IActionParameter
			where TDisplayProperty : IDisplayProperty
	{
		/// <summary>
		/// The setter is public so the builder can inject the facade. Subclasses read it inside
		/// lambdas, so a facade set after creation is still seen.
		/// </summary>
		public IFacade Facade { protected get; set; }
		public Toy ToUpdateWhenChange { protected get; set; }

		protected abstract TDisplayProperty CreateDisplayProperty(TActionParameter parameter);

		protected string GetLabel(IActionParameter parameter) => parameter.displayName.Translate();

		public IDisplayProperty Create(IActionParameter parameter)
		{
			if (!parameter.showMe)
			{
				return null;
			}
			// A parameter that is not a TActionParameter throws InvalidCastException here, so the
			// caller must pick the factory that matches.
			return CreateDisplayProperty((TActionParameter)parameter);
		}

		protected ICommandBase GetCommand<TActionParam, TValueType>(TActionParam parameter, TValueType newVal) where TActionParam : IActionParameter<TValueType>
		{
			// The command targets the member named "value" on the parameter, with the facade and
			// ToUpdateWhenChange current at the moment the command is built.
			return new UI.BusinessLogic.Commands.SetPropertyOrFieldCommand(
				this.Facade,
				parameter,
				nameof(parameter.value),
				newVal,
				this.ToUpdateWhenChange);
		}

		protected void SetMinMax(IDoubleDisplayValue doubleDisplayValue, IRangedDouble ranges)
		{
			doubleDisplayValue.MinValue = ranges.MinRange;
			doubleDisplayValue.MaxValue = ranges.MaxRange;
		}
	}
}
