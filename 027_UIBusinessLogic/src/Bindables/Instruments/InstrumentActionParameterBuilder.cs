/*
 * Turns a list of instrument action parameters into display properties for a view model. Each
 * parameter's runtime interfaces are matched against a table of singleton factories, and the first
 * time a new facade arrives it is pushed into every factory. Hidden parameters, and parameters
 * whose type matches no table entry, produce nothing. Each created property is refreshed whenever
 * its parameter raises a property change, and those subscriptions are handed to the view model
 * with the properties.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Linq;
using GARSALIA.Core;
using UI.Interfaces;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Bindables.Instruments
{
	public static class InstrumentActionParameterBuilder
	{
		/// <summary>
		/// Keys are interfaces, not concrete types, because lookup walks the interfaces the
		/// parameter implements. Both int interfaces share one factory instance.
		/// </summary>
		private static readonly Dictionary<Type, IDisplayPropFactory> Factories = new Dictionary<Type, IDisplayPropFactory>
		{
			{ typeof(IActionParamBool), BoolParameterDisplayPropFactory.Instance },
			{ typeof(IActionParamInt), IntParameterDisplayPropFactory.Instance },
			{ typeof(IActionParamIntWithRange), IntParameterDisplayPropFactory.Instance },
			{ typeof(IActionParamString), StringParameterDisplayPropFactory.Instance },
			{ typeof(IActionParamStringList), StringListParameterDisplayPropFactory.Instance },
			{ typeof(IActionParamButton), ButtonParameterDisplayPropFactory.Instance },
			{ typeof(ILengthRangedDouble), LengthParameterDisplayPropFactory.Instance },
			{ typeof(IAngleRangedDouble), AngleParameterDisplayPropFactory.Instance },
			{ typeof(IPressureRangedDouble), PressureParameterDisplayPropFactory.Instance },
			{ typeof(ITimeRangedDouble), TimeParameterDisplayPropFactory.Instance },
			{ typeof(ITemperatureRangedDouble), TemperatureParameterDisplayPropFactory.Instance },
			{ typeof(IUnitlessParamDoubleWithRange), UnitlessParameterDisplayPropFactory.Instance },
			{ typeof(IFrequencyParamDoubleWithRange), FrequencyParameterDisplayPropFactory.Instance },
			{ typeof(IPercentageParamDoubleWithRange), PercentageParameterDisplayPropFactory.Instance },
			{ typeof(IActionParamDateTime), DateTimeParameterDisplayPropFactory.Instance }
		};

		private static IFacade _previousFacade = null;

		/// <summary>
		/// The comparison is by reference, so the same facade passed again leaves the factories
		/// alone. Because the field starts as null, a null facade passed before any other returns
		/// at once and sets nothing.
		/// </summary>
		private static void StartupFactories(IFacade facade, IEnumerable<IRequireStartup> requireStartup)
		{
			if (_previousFacade == facade)
			{
				return; //We dont want to reset the binding if the primary facade is not changing
			}
			_previousFacade = facade;
			foreach(var item in requireStartup)
			{
				item.Facade = facade;
			}
		}
		public static ActionParametersViewModel CreateDisplayProperties(IFacade facade, List<IActionParameter> actionParameters)
		{
			StartupFactories(facade, Factories.Values);
			//Create display properties
			var displayProps = new List<IDisplayProperty>();
			var subscriptions = new List<IDisposable>();
			// Output keeps input order. A skipped parameter leaves no gap and gets no
			// subscription.
			foreach (var actionParam in actionParameters)
			{
				var newDisplayProp = CreateDisplayProp(actionParam);
				if (newDisplayProp != null)
				{
					displayProps.Add(newDisplayProp);
					//This will update the values of new display properties as needed
					var sub = actionParam.ObservePropertyChanged().Subscribe(t => newDisplayProp.ProcessorRefresh());
					subscriptions.Add(sub);
				}
			}
			return new ActionParametersViewModel(displayProps, subscriptions);
		}

		private static IDisplayProperty CreateDisplayProp(IActionParameter actionParam)
		{
			if (!actionParam.showMe)
			{
				return null;
			}
			return GetDisplayFactory(actionParam)?.Create(actionParam);
		}

		/// <summary>
		/// Every interface is checked. When a type implements more than one mapped interface, the
		/// match enumerated last is kept. Returns null when none match.
		/// </summary>
		private static IDisplayPropFactory GetDisplayFactory(IActionParameter actionParam)
		{
			var interfaces = actionParam.GetType().GetInterfaces();
			IDisplayPropFactory returnValue = null;
			foreach (var potentialInterfaceType in interfaces)
			{
				if (Factories.TryGetValue(potentialInterfaceType, out var factory))
				{
					returnValue = factory;
				}
			}

			return returnValue;
		}
		
	}
}
