/*
 * Extension methods that wrap toys, toy view models and construction behaviors into scripting data
 * objects through ObjectFactory. The toy overload first gets the toy's view model for the facade.
 * The behavior overload builds a line or slot behavior view model and casts it to the requested
 * settings view model interface. It then hands the result to the view-model overload.
 */
using BrasaVel.Actions;
using BrasaVel.Data.Base;
using UI.BusinessLogic.Bindables.Components;
using UI.BusinessLogic.ViewModels.Behaviors;
using UI.BusinessLogic.ViewModels.Behaviors.Settings;
using UI.Interfaces.Data;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using System;
using UI.BusinessLogic;

namespace BrasaVel
{
	internal static class Extensions
	{
		public static IN_Data Wrap(this IToyViewModel vm, string unitTestId = null)
		{
			return ObjectFactory.Wrap(vm);
		}

		public static IN_Data Wrap(this Toy toy, IFacade facade, string unitTestId = null)
		{
			return ObjectFactory.Wrap(toy.GetViewModel(facade));
		}

		public static IN_ConstructionBehavior<TConstructionBehaviorSettingsVm> Wrap<TConstructionBehaviorSettingsVm>(this IConstructionBehaviorViewModelBase<TConstructionBehaviorSettingsVm> beh) where TConstructionBehaviorSettingsVm : IConstructionBehaviorSettingsViewModel
		{
			return ObjectFactory.Wrap(beh);
		}

		public static IN_ConstructionBehavior<TConstructionBehaviorSettingsVm> Wrap<TConstructionBehaviorSettingsVm>(this ConstructionBehavior beh, IFacade facade) where TConstructionBehaviorSettingsVm : IConstructionBehaviorSettingsViewModel
		{
			// Only line and slot behaviors are handled, and any other type throws
			// InvalidOperationException. The cast throws InvalidCastException when the new view
			// model does not implement the interface for the chosen
			// TConstructionBehaviorSettingsVm.
			if (beh is LineBehavior lineBehavior)
				return Wrap<TConstructionBehaviorSettingsVm>((IConstructionBehaviorViewModelBase<TConstructionBehaviorSettingsVm>)new LineBehaviorViewModel(lineBehavior, facade));
			if (beh is SlotBehavior slotBehavior)
				return Wrap<TConstructionBehaviorSettingsVm>((IConstructionBehaviorViewModelBase<TConstructionBehaviorSettingsVm>)new SlotBehaviorViewModel(slotBehavior, facade));
			throw new InvalidOperationException("Not implemented for type: " + beh.GetType().Name);
		}
	}
}
