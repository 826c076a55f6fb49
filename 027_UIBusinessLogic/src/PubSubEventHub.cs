using Prism.Events;
using System;
using System.Collections.Generic;
using GARSALIA.Data.Framework;
using System.Linq;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.UI;
using UI.Interfaces;
using UI.Interfaces.Data;

namespace UI.BusinessLogic
{
    /// <summary>
    /// Events for publish/subscribe to use with the event hub. Other things subscribe to this, basically. So there's an heirarchy to this whole setup.
    /// </summary>
    public class ToyRenamedEvent : PubSubEvent<Toy> { }
    public class MainWindowActivatedEvent : PubSubEvent<bool> { }
    public class CloseSplashScreenEvent : PubSubEvent<object> { }

    /// <summary>
    /// Carries one instrument view model together with its connection state, so a single event
    /// covers both connect and disconnect.
    /// </summary>
    public class InstrumentConnectedPayload
    {
        public IInstrumentToyViewModel InstrumentToyVm { get; set; }
        public bool Connected { get; set; }
    }
    public class InstrumentConnectedEvent : PubSubEvent<InstrumentConnectedPayload> { }
    public class InstrumentAddedEvent : PubSubEvent<GARSALIA.Data.Metrology.Instrument> { }
    // Hide LMI from the instruments UI display.
    public class RemoveFromInstrumentsDisplayEvent : PubSubEvent<IInstrumentToyViewModel> { }

    /// <summary>
    /// Publishing this event hands over the instrument view model that is to act as the HUD model.
    /// </summary>
    public class BecomeHudModel : PubSubEvent<IInstrumentToyViewModel> { }

    // We want to do a little extra work only when geometry is imported, like setting cubby colors per feature type and supplier.
    public class ImportedGeometryCubbiesCreatedEvent : PubSubEvent<List<Cubby>> { }

    // Right click in the scripting batch list box open the scripting log.
    public class OpenScriptingLogEvent : PubSubEvent<IFacade> { }

    public class PaneVisibilityChangedEvent : PubSubEvent<object> { }

    /// <summary>
    /// Key-down and key-up are separate event types, so a subscriber must subscribe to each one it
    /// needs.
    /// </summary>
    public class PreviewKeyDown : PubSubEvent<Key> { }
    public class PreviewKeyUp : PubSubEvent<Key> { }
    // polyselect
    public class PolySelectMode : PubSubEvent<bool> { }
    public class PolySelectModeCancel: PubSubEvent<object> { }
    public class PolySelectPointAdded : PubSubEvent<object> { }
    public class PolySelectCompleted : PubSubEvent<object> { }
    // 3dball translate select mode on/off
    public class TranslateSelectMode : PubSubEvent<bool> { }
    // 3dball rotate select mode on/off
    public class RotateSelectMode : PubSubEvent<bool> { }
    // hoops toggle hud display when "translate" mode is active.
    public class HoopsToggleHudDisplay: PubSubEvent<bool> { }
    public class HoopsRequestForDump : PubSubEvent<object> { }

    /// <summary>
    /// Nothing enforces any rule between ClearAll and the lists; either list may be null unless the
    /// publisher sets it.
    /// </summary>
    public class FacadeSelectionPayload
    {
		public bool ClearAll { get; set; }
		public List<ICubbyViewModel> Added { get; set; }
        public List<ICubbyViewModel> Removed { get; set; }
    }

    public class OnAdvanceNextEvent : PubSubEvent<object> { }

    public class OnFacadeOpenReportErrorSet : PubSubEvent<IFitDetailsBindable> { }
    public class OnFacadeCloseReportErrorSet : PubSubEvent<IFitDetailsBindable> { }

    public class OnPasswordProtectionChanged : PubSubEvent<bool> { }

    public class WindowClosedEvent : PubSubEvent<ViewBoss> { }

    /// <summary>
    /// This carries no data, so only whether a member carries the attribute has any meaning.
    /// </summary>
    public class AdvancedPromptingAttribute : System.Attribute 
    {
        public AdvancedPromptingAttribute() { }
    }
}
