/*
 * View model for a table placed on a drawing. It wraps a report item toy whose data and report
 * options drive the table. RegisterForDataRefresh subscribes to refresh cascades from the data and
 * options view models; each cascade marks the table for redraw and refreshes the parent drawing.
 * UnregisterForDataRefresh disposes those subscriptions, and the two calls pair up. The class also
 * offers a button that restores the item's original size, and it keeps the aspect ratio locked at
 * all times.
 */
using System;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.Localization;
using UI.BusinessLogic.ViewModels.Toys.ReportOptions;

namespace UI.BusinessLogic.ViewModels.Toys.Drawings
{
    [Blur]
    public class DrawingTableToyViewModel : DrawingItemWithToyViewModel
    {
        private ButtonValue? _restoreOriginalSize;
        private IDisposable? _dataRefreshToken;
        private IDisposable? _optionsRefreshToken;

        /// <summary>
        /// Constructor Reqired for Serialization.
        /// </summary>
        public DrawingTableToyViewModel(DrawingTable toy, IFacade facade)
            : base(toy, facade)
        {
            // Default size for a newly created table. The copy and serialization constructors do
            // not set it.
            Width = 300;
            Height = 200;
        }

        /// <summary>
        /// Copy Constructor.
        /// </summary>
        public DrawingTableToyViewModel(DrawingTableToyViewModel source)
            : base(source)
        { }

        protected DrawingTableToyViewModel(BlurSerializer s)
            : base(s)
        { }

        public override string IconResource { get { return "DrawingIcon"; } }

        public bool NeedsRedraw { get; set; }

        public DrawingTable? TypedToy { get { return this.Toy as DrawingTable; } }

        /// <summary>
        /// Goes from the items toy, treated as a ReportItemToy, to its report options and then to
        /// their view model. The result is null when TypedToy is null or the options view model is
        /// some other type.
        /// </summary>
        [Drillable()]
        public ReportItemOptionsToyViewModel ReportItemOptionsVm { get { return (Facade.ViewModelManager.ViewModelForToy((((ReportItemToy)TypedToy?.GetItemsToy())?.GetReportOptions())) as ReportItemOptionsToyViewModel)!; } }

        [Property(PreferedTemplate = "ButtonNoLabel", AvailableForSelection = true, Order = 100)]
        public ButtonValue RestoreOriginalSize
        {
            get
            {
                // Created on first read and reused afterwards.
                if (_restoreOriginalSize == null)
                {
                    _restoreOriginalSize = new ButtonValue(() => PropertyStrings.Restore_Original_Size, () => PropertyStrings.Restore_Original_Size, DisplayPropertyTooltip.None, HorizontalAlignment.Center)
                    {
                        OnUserClicked = () =>
                        {
                            // A click yields a command that sets the size back to AspectWidth and
                            // AspectHeight. The button is disabled while the toy is locked.
                            return new SetDrawingItemSizeCommand(Facade, Toy, AspectWidth, AspectHeight);
                        },

                        EnabledCheck = () => { return !Toy.Locked; }
                    };
                }

                return _restoreOriginalSize;
            }
        }

        public void RegisterForDataRefresh()
        {
            // Returns early if either token is already held, so repeated calls do not stack
            // duplicate subscriptions. UnregisterForDataRefresh must run before registering again.
            if (_dataRefreshToken != null || _optionsRefreshToken != null)
            {//sanity check, make sure unregister is called after registered
                return;
            }

            // Captured once at registration and used by both callbacks.
            var drawingVM = GetDrawingToyViewModel();

            var dataVm = Facade.ViewModelManager.ViewModelForToy((((ReportItemToy)TypedToy.GetItemsToy()).GetItemToReport()));
            // When a view model is missing, its subscription is skipped and its token stays null.
            // If the other token was set, later calls still return early at the check above.
            if (dataVm != null)
            {
                //Register for data refresh
                _dataRefreshToken = dataVm.EventManager.Register(ToyVmEvent.RefreshCascade, () => { this.NeedsRedraw = true; Facade.RequestRefresh(drawingVM); });
            }

            var optionsVm = Facade.ViewModelManager.ViewModelForToy(((ReportItemToy)TypedToy.GetItemsToy()).GetReportOptions());
            if (optionsVm != null)
            {
                //Register for options refresh
                _optionsRefreshToken = optionsVm!.EventManager.Register(ToyVmEvent.RefreshCascade, () => 
                { 
                    // Unlike data changes, option changes also refresh this view model itself, so
                    // its detail properties update.
                    this.NeedsRedraw = true;
                    Facade.RequestRefresh(drawingVM);
                    Facade.RequestRefresh(this);  //need to refresh the details properties
                });
            }
        }

        public void UnregisterForDataRefresh()
        {
            // Works when either token is null. Clearing both fields afterwards lets
            // RegisterForDataRefresh subscribe again.
            _dataRefreshToken?.Dispose();
            _optionsRefreshToken?.Dispose();

            _dataRefreshToken = null;
            _optionsRefreshToken = null;
        }

        /// <summary>
        /// Same as the base copy, but with a new DrawingTable, and DataToy is set to the item being
        /// reported rather than the items toy. DataToy is null when the items toy is not a
        /// ReportItemToy.
        /// </summary>
        public override DrawingItemCopyContainer MakeCopyContainerForPaste()
        {
            var newToy = new DrawingTable() { Name = Toy.Name };
            return new DrawingItemWithToyCopyContainer()
            {
                ViewModel = new DrawingTableToyViewModel(this) { Toy = newToy },
                Toy = newToy,
                DataToy = ((TypedToy.GetItemsToy() as ReportItemToy)?.GetItemToReport())
            };
        }

        /// <summary>
        /// Always true; assignments are ignored.
        /// </summary>
        public override bool LockAspectRatio
        {
            get { return true; }
            set { }
        }
    }
}
