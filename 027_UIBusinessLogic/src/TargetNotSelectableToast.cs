/*
 * Shows a warning toast saying the chosen target is unavailable on the connected instrument, and
 * removes it on Dispose. Show publishes a ShowToastEvent whose ToastID is the new instance, and
 * Dispose publishes KillToastEvent with that same instance, so the instance is what identifies the
 * toast. A second Dispose publishes nothing.
 */
using System;
using Prism.Events;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Toasts;
using UI.Injection;
using UI.Interfaces;
using UI.Localization;
using GARSALIA.Instruments;

namespace UI.BusinessLogic
{
	public class TargetNotSelectableToast : IDisposable
	{
		private readonly ShowToastPayload _toast;
		private bool _disposed;

		private static IEventAggregator _aggregator;
		/// <summary>
		/// The aggregator is resolved from the container on first use and then cached for all
		/// instances.
		/// </summary>
		protected static IEventAggregator Aggregator => _aggregator ??= IoC.Current.Container.GetInstance<IEventAggregator>();
		private TargetNotSelectableToast(targetType selectedTarget)
		{
			var title = PropertyStrings.Target_Not_Available;
			var message = string.Format(PropertyStrings.Selected_target___0___is_not_available_on_the_connected_instrument__Please_select_a_different_target_, EnumHelper.GetLocalizationKey(selectedTarget).Translate());

			_toast = new ShowToastPayload(title, message, ToastSeverity.Warning)
			{
				ToastDuration = TimeSpan.Zero,
				ToastIcon = "InfoIcon",
				ToastID = this
			};

			Aggregator.GetEvent<ShowToastEvent>().Publish(_toast);
		}

		public static TargetNotSelectableToast Show(targetType selectedTarget)
		{
			return new TargetNotSelectableToast(selectedTarget);
		}

		public void Dispose()
		{
			if (!_disposed)
			{
				Aggregator.GetEvent<KillToastEvent>().Publish(this);
				_disposed = true;
			}
		}
	}
}
