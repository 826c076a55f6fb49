/*
 * Ribbon view models for the instrument history, the reporting actions, and a shared base that
 * tracks license state and the Facade's SPC context. InstrumentRibbonViewModel reacts to
 * instrument connect and add events: it moves that instrument to the front of the persisted recent
 * list in InstrumentAppDefaultSettings, saves, and rebuilds its bound collection of up to nine
 * InstrumentItem entries. Changes to the default-instrument or auto-connect settings make it ask
 * the Facade to refresh each displayed item. Each InstrumentItem wraps one PluginAndInst, builds
 * its header text from plugin availability, and reads and writes the default-instrument setting.
 * RibbonViewModelBase moves its SPC-context handler from the old Facade to the new one whenever
 * the Facade changes.
 */
using System;
using System.Collections.Generic;
using System.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Windows.Input;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Instruments.PluginSupport;
using Prism.Commands;
using UI.BusinessLogic;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Commands.Spreadsheet;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Data;
using UI.Localization;
using UI.Settings;
using UI.Settings.Base;

namespace UI.Navigation.ViewModels.Ribbon
{
   [Export]
   [Shared]
   public class InstrumentRibbonViewModel : RibbonViewModelBase
   {
      public InstrumentRibbonViewModel()
      {
         // This is set on the settings singleton each time the constructor runs; the [Shared]
         // export lets the container reuse one instance.
         InstrumentAppDefaultSettings.Instance.ProcessIsolation = true;
         RecentInstrumentList = new SafeObservableCollection<InstrumentItem> { NeverOnUiThread = false };

         //
         // Events
         //
         Aggregator
            .GetEvent<InstrumentConnectedEvent>()
            .Subscribe(i =>
            {
               // Only connect notifications update the history; disconnects are ignored.
               if (i.Connected)
               {
                  UpdateInstrumentList(i.InstrumentToyVm);
               }
            }, Prism.Events.ThreadOption.BackgroundThread, true);

         Aggregator
            .GetEvent<InstrumentAddedEvent>()
            .Subscribe(i =>
            {
               // The Facade's queued building changes are processed before the view model is
               // resolved through it.
               Facade?.WaitForBuildingChangeQueueToCatchUp();
               UpdateInstrumentList(i.GetViewModel<IInstrumentToyViewModel>(Facade));
            }, true);

         _observeInstDefaultSettingsToken = InstrumentAppDefaultSettings.Instance.ObservePropertyChanged()
            .Subscribe(p =>
            {
               // Only these two settings affect what the items display, so other property changes
               // cause no refresh.
               if (p.EventArgs.PropertyName is nameof(InstrumentAppDefaultSettings.DefaultPluginAndInst) or 
                   nameof(InstrumentAppDefaultSettings.InstrumentAutoConnect))
               {
                  RecentInstrumentList.ForEach(i => Facade.RequestRefresh(i));
               }
            });

         // Each execution creates and shows a new AddInstrumentViewModel.
         PopGeneralConnect = new DelegateCommand(() => new AddInstrumentViewModel().ShowAndForget());
      }

      private readonly IDisposable _observeInstDefaultSettingsToken;

      protected override void OnDispose()
      {
         _observeInstDefaultSettingsToken.Dispose();
         base.OnDispose();
      }

      // Commands //
      public bool ClearHistoryEnabled => RecentInstrumentList.Count > 0;
      public InstrumentAppDefaultSettings InstrumentDefaults => InstrumentAppDefaultSettings.Instance;

      public ICommand PopGeneralConnect { get; }

      [SuppressMessage("ReSharper", "DelegateSubtraction")]
      public ICommand ClearInstrumentHistory => new DelegateCommand(ClearInstHistory);
      
      /// <summary>
      /// Clears the persisted history and the default instrument, then disposes the displayed
      /// items, so ClearHistoryEnabled becomes false.
      /// </summary>
      private void ClearInstHistory()
      {
         InstrumentAppDefaultSettings.Instance.RecentInstruments.Clear();
         InstrumentAppDefaultSettings.Instance.DefaultPluginAndInst = PluginAndInst.Undefined;
         InstrumentAppDefaultSettings.Save();
         ClearRecentItems();
         RaisePropertyChanged(nameof(ClearHistoryEnabled));
      }

      #region History Handler(s)

      /// <summary>
      /// Example: the persisted list is [B, A, C] and A connects. A is removed and reinserted at
      /// index 0, giving [A, B, C], which is saved. If A is already first, nothing is saved, but
      /// the displayed list is still rebuilt.
      /// </summary>
      private void UpdateInstrumentList(IInstrumentToyViewModel vm)
      {
         // A null view model or the Imported pseudo-instrument never enters the history.
         if (vm == null || (vm.Toy.PluginId == PluginAndInst.Imported.PluginId && vm.Toy.InstId == PluginAndInst.Imported.InstId))
         {
            return;
         }
         var recentInstruments = InstrumentAppDefaultSettings.Instance.RecentInstruments;
         // True when the list is empty or its first entry is a different instrument.
         if ((recentInstruments.Count > 0 && (recentInstruments[0].PluginId != vm.Toy.PluginId || recentInstruments[0].InstId != vm.Toy.InstId)) || recentInstruments.Count == 0)
         {
            var instrument = new PluginAndInst(vm.Toy.PluginId, vm.Toy.InstId);
            // This removal relies on PluginAndInst equality, so the same plugin and instrument
            // pair appears in the list at most once.
            if (recentInstruments.Contains(instrument))
            {
               recentInstruments.Remove(instrument);
            }
            recentInstruments.Insert(0, instrument);
            InstrumentAppDefaultSettings.Save();
         }
         // The flag stays set for the whole clear-and-refill and is reset afterwards.
         RecentInstrumentList.ShutOffCollectionChangedEventsOnUiThread = true;
         ClearRecentItems();
         // The display is capped at the first nine entries, while the persisted list keeps all of
         // them.
         var recentItems = recentInstruments.Take(9).Select(r => new InstrumentItem(r)).ToList();
         RecentInstrumentList.AddRange(recentItems);
         RecentInstrumentList.ShutOffCollectionChangedEventsOnUiThread = false;
         RaisePropertyChanged(nameof(ClearHistoryEnabled));
      }

      private void ClearRecentItems()
      {
         // Items are disposed before removal because each one is a view model with its own
         // resources.
         RecentInstrumentList.ForEach(r => r.Dispose());
         RecentInstrumentList.Clear();
      }

      public SafeObservableCollection<InstrumentItem> RecentInstrumentList
      {
         get;
         private set; // internal binding only
      }
      
      #endregion

      //
      // Commands
      //
      public ICommand OnShowRecentInstruments =>
         new AsyncDelegateCommand(async _ =>
         {
            // This reloads the same nine-entry window from the persisted settings that
            // UpdateInstrumentList uses.
            var recentItems = InstrumentDefaults.RecentInstruments.Take(9).Select(r => new InstrumentItem(r));
            RecentInstrumentList.Clear();
            RecentInstrumentList.AddRange(recentItems);
         });
   }

   /// <summary>
   /// Ribbon entry for one recent instrument; both of its displayed properties are computed on each
   /// read from the settings and the plugin manager.
   /// </summary>
   public class InstrumentItem : ViewModelBase
   {
      public InstrumentItem(PluginAndInst pAndI) : base()
      {
         _pluginAndInst = pAndI;
      }
      private readonly PluginAndInst _pluginAndInst;

      public string InstrumentHeaderName
      {
         get {
            // The name is null when the plugin is not available, which selects the bad-name text
            // below.
            var instInfo = InstrumentPluginManager.IsAvailable(_pluginAndInst) ? InstrumentPluginManager.GetInstInfo(_pluginAndInst).Name : null;
            return GetRecentInstrumentHeaderName(instInfo);
         }
      }

      public ICommand LoadInstrument => 
         new DelegateCommand(() =>
         {
            new AddInstrumentUserAction(Facade) { PluginAndInstrument = _pluginAndInst }.Execute(null);
         });

      public bool IsDefaultInstrument
      {
         get => InstrumentAppDefaultSettings.Instance.DefaultPluginAndInst.Equals(_pluginAndInst);
         set
         {
            // Clearing the flag sets the default to Undefined. Setting it replaces any other
            // instrument that was the default.
            InstrumentAppDefaultSettings.Instance.DefaultPluginAndInst = value ? _pluginAndInst : PluginAndInst.Undefined;
            RaisePropertyChanged(nameof(InstrumentHeaderName));
            RaisePropertyChanged(nameof(IsDefaultInstrument));
         }
      }

      /// <summary>
      /// A null name gives Strings.Bad_Instrument_Name. Otherwise the translated name is inserted
      /// into the Strings.Add__0_ format.
      /// </summary>
      private string GetRecentInstrumentHeaderName(string instrumentName) => instrumentName == null ? Strings.Bad_Instrument_Name : string.Format(Strings.Add__0_, instrumentName.Translate());
      /// <summary>
      /// Re-raises both computed properties so bindings read the current settings again.
      /// </summary>
      public override void ProcessorRefresh()
      {
         RaisePropertyChanged(nameof(InstrumentHeaderName));
         RaisePropertyChanged(nameof(IsDefaultInstrument));
      }
   }

   [Export]
   [Shared]
   public class ReportingRibbonViewModel : RibbonViewModelBase
   {
      /// <summary>
      /// Each property read builds a new command object.
      /// </summary>
      public ICommand AddScreenShotToTreeCommand => new DelegateCommand(() => new AddScreenShotCommand(Facade).Run());

      /// <summary>
      /// The command runs the async lambda without awaiting it, so execution returns before the
      /// drawing is added.
      /// </summary>
      public ICommand AddDefaultPageTemplateCommand => new DelegateCommand(async () => await new GetOrAddDefaultDrawingCommand(Facade, Interfaces.Reports.DrawingType.ReportPage).Run());

      public ICommand AddDefaultTitlePageCommand => new DelegateCommand(async () => await new GetOrAddDefaultDrawingCommand(Facade, Interfaces.Reports.DrawingType.ReportCover).Run());

      public ICommand AddSpreadsheetCommand => new DelegateCommand(() => new AddSpreadsheetCommand(Facade).Run());
   }

   /// <summary>
   /// Base for the ribbon view models; it subscribes to license-state changes on construction.
   /// </summary>
   public abstract class RibbonViewModelBase : ViewModelBase
   {
      protected RibbonViewModelBase() : base()
      {
         // used to update IsLicensed
         Inspire.OnLicenseStateChanged += InspireOnOnLicenseStateChanged;
      }
      /// <summary>
      /// Detaches from the Facade that is about to be replaced.
      /// </summary>
      protected override void OnFacadeWillChange()
      {
         if (Facade != null) Facade.SPCManager.SPCContextChanged -= OnSpcContextChanged;
         base.OnFacadeWillChange();
      }

      protected override void OnFacadeDidChange()
      {
         // Attaches to the new Facade, balancing the detach in OnFacadeWillChange.
         if (Facade != null) Facade.SPCManager.SPCContextChanged += OnSpcContextChanged;
         base.OnFacadeDidChange();
      }

      // Virtual because the individual classes may want to handle this event too.
      protected virtual void OnSpcContextChanged(object sender, EventArgs e) { }

      protected override void OnDispose()
      {
         // Removes both subscriptions on dispose.
         Inspire.OnLicenseStateChanged -= InspireOnOnLicenseStateChanged;
         if (Facade != null) Facade.SPCManager.SPCContextChanged -= OnSpcContextChanged;
         base.OnDispose();
      }

      // Virtual because the individual classes may want to handle this event too.
      protected virtual void InspireOnOnLicenseStateChanged(bool islicensed)
      {
         // IsLicensed reads Inspire.IsLicensed directly, so this notification is all that bindings
         // need to update.
         RaisePropertyChanged(nameof(IsLicensed));
      }

      public bool IsLicensed => Inspire.IsLicensed;
   }
}
