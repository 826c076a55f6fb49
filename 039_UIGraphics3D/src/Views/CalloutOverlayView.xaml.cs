/*
 * Keeps a WPF overlay canvas of callout views in step with the callouts of the pane's graphic
 * settings. On each DataContext change it tears down the previous state through Dispose, adds
 * views for callouts already present, and registers for callouts-added, callouts-will-be-removed
 * and graphic-settings-will-change events. View changes run through the dispatcher, and each
 * callout view model carries visibility and data handlers only while it has a view. While loaded,
 * key and window events refresh the cursor, and resizing marks callouts dirty and requests a scene
 * update.
 */
using System;
using System.Collections.Generic;
using System.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GARSALIA.Core;
using UI.BusinessLogic;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Graphics3D.ViewModels;
using UI.Injection;
using UI.Interfaces.Graphics;
using UI.Interfaces.Managers;
using UI.Interfaces.UI;
using UI.WpfCore.Views;
using ModifierKeys = System.Windows.Input.ModifierKeys;

// ReSharper disable once CheckNamespace

namespace UI.Graphics3D.Views
{

	[Export]
	public partial class CalloutOverlayView : UserControl, IDisposable, IView
	{
		private GraphicsPaneViewModel _paneVm;
		private IDisposable _calloutsAddedToken;
		private IDisposable _calloutsRemovedToken;
		private IDisposable _settingsWillChangeToken;
		private ICursorManager _cursorManager;

		protected ICursorManager CursorManager
		{
			// Resolved from the container on first use and cached in the field afterwards.
			get { return _cursorManager ?? (_cursorManager = IoC.Current.Container.GetInstance<ICursorManager>()); }
		}

		public CalloutOverlayView()
		{
			InitializeComponent();
			DataContextChanged += CalloutOverlayView_DataContextChanged;
			Loaded += OnLoaded;
			MouseEnter += OnMouseEnter;
		}

		private void CalloutOverlayView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// Removes views and handlers for the old pane's callouts and drops its registrations
			// first, so switching DataContext does not leave the old subscriptions alive.
			Dispose();
			// A null DataContext leaves the overlay empty with no subscriptions; any type other
			// than GraphicsPaneViewModel throws here.
			_paneVm = (GraphicsPaneViewModel)DataContext;
			if (_paneVm == null)
			{
				return;
			}

			GraphicSettings gfxSettings = (GraphicSettings)_paneVm.GraphicSettings;
			InitCalloutsAndSubscribeToEventsOnGfxSettings(gfxSettings);
		}

		private void InitCalloutsAndSubscribeToEventsOnGfxSettings(GraphicSettings gfxSettings)
		{
			var callouts = gfxSettings.Callouts;
			// Callouts that exist before registration would raise no CalloutsAdded event, so their
			// views are built here.
			if (callouts.Any())
			{
				OnCalloutsAdded(callouts);
			}
			_calloutsAddedToken = gfxSettings.EventManager.Register(CalloutEvents.CalloutsAdded, OnCalloutsAdded);
			_calloutsRemovedToken = gfxSettings.EventManager.Register(CalloutEvents.CalloutsWillBeRemoved, OnWillRemoveCallouts);
			_settingsWillChangeToken = _paneVm.EventManager.Register(GraphicsPaneEvent.GraphicSettingsWillChange, OnGraphicSettingsWillChange);
		}

		private void OnCalloutsAdded(object payload)
		{
			// Copied to a list so the payload is enumerated once and the dispatcher lambda below
			// works on a fixed snapshot.
			var addedCallouts = ((IEnumerable<CalloutToyViewModelBase>)payload).ToList();

			if (_paneVm.FilteredPane)
			{
				_paneVm.GraphicsPane.AddToObjectFilter(addedCallouts);
			}
			else
			{
				_paneVm.GraphicsPane.AddGraphicsForObjects(addedCallouts);
			}

			IoC.Current.Container.GetInstance<IDispatcher>().Invoke(() =>
			{
				foreach (CalloutToyViewModelBase calloutVm in addedCallouts)
				{
					// A callout that already has a view is skipped, so a repeated add neither
					// duplicates the view nor attaches its handlers twice.
					if (Overlay.Children.OfType<CalloutViewBase>().Any(view => view.DataContext == calloutVm))
					{
						continue;
					}
					calloutVm.CalloutVisibilityChangedEvent += OnCalloutVisibilityChanged;
					calloutVm.CalloutDataChangedEvent += OnCalloutDataChanged;
					CreateAndAddViewForCallout(calloutVm);
				}
			});
		}

		private void CreateAndAddViewForCallout(CalloutToyViewModelBase calloutVm)
		{
			CalloutViewBase calloutView;
			// Regional value callouts get the slim view; every other callout type gets the full
			// CalloutView.
			if (calloutVm is CalloutRegionalValueToyViewModel)
			{
				calloutView = new CalloutSlimView(calloutVm, _paneVm);
			}
			else
			{
				calloutView = new CalloutView(calloutVm, _paneVm);
			}

			Overlay.Children.Add(calloutView);
		}

		private void OnCalloutDataChanged(CalloutToyViewModelBase changedcalloutvm)
		{
			IoC.Current.Container.GetInstance<IDispatcher>().Invoke(() =>
			{
				// The view is rebuilt rather than updated, and its handlers stay attached; the new
				// view is appended at the end of the overlay's children.
				RemoveViewForCallout(changedcalloutvm);
				CreateAndAddViewForCallout(changedcalloutvm);
			});
		}

		private void OnWillRemoveCallouts(object payload)
		{
			// The list is taken before Invoke, so a lazy query over Overlay.Children, as passed
			// from Dispose, is not enumerated while views are being removed from that collection.
			var removedCallouts = ((IEnumerable<CalloutToyViewModelBase>)payload).ToList();

			IoC.Current.Container.GetInstance<IDispatcher>().Invoke(() =>
			{
				foreach (CalloutToyViewModelBase calloutVm in removedCallouts)
				{
					calloutVm.CalloutVisibilityChangedEvent -= OnCalloutVisibilityChanged;
					calloutVm.CalloutDataChangedEvent -= OnCalloutDataChanged;
					RemoveViewForCallout(calloutVm);
				}
			});
		}

		private void RemoveViewForCallout(CalloutToyViewModelBase calloutToyVmBase)
		{
			// Views are matched to view models by DataContext reference; only the first match is
			// removed, and a callout with no view is ignored.
			CalloutViewBase callout = Overlay.Children.OfType<CalloutViewBase>().FirstOrDefault(view => view.DataContext == calloutToyVmBase);
			if (callout == null) 
			{ 
				return; 
			}
			Overlay.Children.Remove(callout);
		}
		private void OnGraphicSettingsWillChange(object payload)
		{
			IEnumerable<CalloutToyViewModelBase> existingCallouts = Overlay.Children.OfType<CalloutViewBase>().Select(cvb => (CalloutToyViewModelBase)cvb.DataContext);
			OnWillRemoveCallouts(existingCallouts);
			GraphicSettings gfxSettings = (GraphicSettings)payload;
			// All three registrations are dropped and then re-created against the new settings,
			// including the pane-level one.
			_calloutsAddedToken?.Dispose();
			_calloutsRemovedToken?.Dispose();
			_settingsWillChangeToken?.Dispose();
			InitCalloutsAndSubscribeToEventsOnGfxSettings(gfxSettings);
		}

		private void OnCalloutVisibilityChanged(CalloutToyViewModelBase changedCalloutVm)
		{
			changedCalloutVm.Dirty = true;
			_paneVm.GraphicsPane.RequestSceneUpdate(false);
		}

		private void OnMouseEnter(object sender, MouseEventArgs e)
		{
			UpdateCursor();
		}

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			// Loaded unhooks itself and OnUnloaded re-hooks it, so the cursor subscriptions are
			// made once per load and released on unload.
			Loaded -= OnLoaded;
			Unloaded += OnUnloaded;
			SizeChanged += OverlayCanvas_OnSizeChanged;

			var eventAggregator = IoC.Current.Container.GetInstance<Prism.Events.IEventAggregator>();

			var token = eventAggregator.GetEvent<PreviewKeyUp>().Subscribe((UI.Interfaces.UI.Key k) =>
			{
				UpdateCursor();
			}, Prism.Events.ThreadOption.UIThread, true);
			_cursorTokens.Add(token);

			token = eventAggregator.GetEvent<PreviewKeyDown>().Subscribe((UI.Interfaces.UI.Key k) =>
			{
				UpdateCursor();
			}, Prism.Events.ThreadOption.UIThread, true);
			_cursorTokens.Add(token);

			token = eventAggregator.GetEvent<MainWindowActivatedEvent>().Subscribe((bool _) =>
			{
				UpdateCursor();
			}, Prism.Events.ThreadOption.UIThread, true);
			_cursorTokens.Add(token);
			
			_cursorTokens.Add(eventAggregator.GetEvent<OverridePromptChanged>().Subscribe((object _) =>
			{
				UpdateCursor();
			}));

			UpdateCursor();
		}

		readonly System.Collections.Generic.List<IDisposable> _cursorTokens = new System.Collections.Generic.List<IDisposable>();

		private void OnUnloaded(object sender, RoutedEventArgs e)
		{ 
			Unloaded -= OnUnloaded;
			Loaded += OnLoaded;
			_cursorTokens.ForEach(t => t.Dispose());
			_cursorTokens.Clear();
		}

		private void UpdateCursor()
		{
			// The cursor is only changed while the pointer is over the overlay; OnMouseEnter
			// catches key changes that happened outside it.
			if (!this.IsMouseOver)
			{
				return;
			}

			// Queued on the view's own dispatcher instead of being applied directly.
			this.Dispatcher.BeginInvoke(ApplyCursorForModifiers);
		}

		void ApplyCursorForModifiers()
		{
			ModifierKeys mods = System.Windows.Input.Keyboard.Modifiers;
			// The modifier name is parsed back into the WPF enum and cast to the interface enum;
			// Control+Shift gives "Control, Shift", which is not Control alone, so the arrow is
			// shown.
			var modKeys = (UI.Interfaces.UI.ModifierKeys)Enum.Parse(typeof(ModifierKeys), mods.ToString());
			this.Cursor = (System.Windows.Input.Cursor)CursorManager.GetCursor(modKeys == UI.Interfaces.UI.ModifierKeys.Control ? SaCursors.PointingHand : SaCursors.Arrow);
		}


		public double OverlayWidth { get { return ActualWidth; } }
		public double OverlayHeight { get { return ActualHeight; } }

		private void OverlayCanvas_OnSizeChanged(object sender, SizeChangedEventArgs e)
		{
			// With no children there is nothing to reposition, so no scene update is requested.
			if (Overlay.Children.Count == 0)
			{
				return;
			}

			Overlay.Children.OfType<CalloutViewBase>().ForEach(cvb =>
			{
				var vm = (CalloutToyViewModelBase)cvb.DataContext;
				vm.Dirty = true;
				// With auto-arrange off, raising these two properties makes bindings read the
				// callout positions again for the new size.
				if (Settings.Base.OverwriteSettingsProfile<Settings.ApplicationSettings>.Instance.CalloutAutoArrangeMode == CalloutAutoArrangeMode.Off)
				{
					vm.RaisePropertyChanged(nameof(vm.ViewRelativeTop));
					vm.RaisePropertyChanged(nameof(vm.ViewRelativeLeft));
				}
			});

			_paneVm.GraphicsPane.RequestSceneUpdate(false);
		}

		#region IView

		object IView.DataContext
		{
			get => DataContext;
			set => DataContext = value;
		}

		/// <summary>
		/// Removes views and handlers for every current callout and drops the three event
		/// registrations; the cursor subscriptions are released by OnUnloaded instead.
		/// </summary>
		public void Dispose()
		{
			IEnumerable<CalloutToyViewModelBase> existingCallouts = Overlay.Children.OfType<CalloutViewBase>().Select(cvb => (CalloutToyViewModelBase)cvb.DataContext);
			OnWillRemoveCallouts(existingCallouts);
			_calloutsAddedToken?.Dispose();
			_calloutsRemovedToken?.Dispose();
			_settingsWillChangeToken?.Dispose();
		}

		#endregion
	}
}
