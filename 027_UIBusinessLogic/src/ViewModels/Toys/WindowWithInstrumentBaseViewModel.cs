/*
 * Abstract base for toys whose window is tied to an instrument. It saves and restores the window's
 * position, size and state. The user picks the instrument through a prompt workflow that applies
 * the choice as an undoable command. A Show button stays enabled once an instrument is linked. The
 * instrument lives in the ChildInstrument prescribed child slot, and choosing null removes that
 * slot from the building. Subclasses decide how the window is found and shown in GetAndShowWindow.
 */
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Prompting;
using UI.Interfaces.Commands.Base;
using UI.Localization;
using PropertyStrings = GARSALIA.Data.Metrology.Strings;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;
namespace UI.BusinessLogic.ViewModels.Toys
{
    [Blur("WindowWithInstrumentBaseViewModel", 0)]
    public abstract class WindowWithInstrumentBaseViewModel<T> 
        : ToyViewModel<T> where T : MetrologyBuildingToy
    {
        /// <summary>
        /// Window placement, stored as nullable values and written and read in a fixed order.
        /// </summary>
        public double? PositionTop;
        public double? PositionLeft;
        public double? Width;
        public double? Height;
        public Interfaces.UI.WindowState WindowState;
        public abstract void GetAndShowWindow();
        protected WindowWithInstrumentBaseViewModel(T toy, IFacade facade, VisibilityState visState) : base(toy, facade, visState)
        {
            
        }
        
        protected WindowWithInstrumentBaseViewModel(BlurSerializer s) : base(s)
        {
            // Geometry is skipped only for watch-window toys saved before WatchWindowToyViewModel
            // schema 1; those keep null sizes and the default state. Every other T always reads
            // the five values.
            if (s.GetSavedSchema(typeof(WatchWindowToyViewModel)) >= 1 ||
                typeof (T) != typeof (WatchWindowToy))
            {
                PositionTop = s.ReadNullable<double>();
                PositionLeft = s.ReadNullable<double>();
                Width = s.ReadNullable<double>();
                Height = s.ReadNullable<double>();
                WindowState = s.Read<Interfaces.UI.WindowState>();
            }
        }

        /// <summary>
        /// The order here must match the read order in the deserializing constructor.
        /// </summary>
        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(PositionTop);
            s.Write(PositionLeft);
            s.Write(Width);
            s.Write(Height);
            s.Write(WindowState);
        }

        /// <summary>
        /// A direct cast, so a child toy that is not an Instrument throws InvalidCastException.
        /// </summary>
        public Instrument GetAssociatedInstrument 
            => (Instrument)Toy.GetPrescribedChildsToy(PrescribedChild.ChildInstrument);

        private void SetInstrument(Instrument inst)
        {
            // Passing null clears the link by removing the whole slot instead of emptying it.
            if (inst == null)
            {
                RemoveInstrument();
                return;
            }

            // Gets the slot, or creates it if missing, swaps in the instrument and marks the slot
            // dirty.
            var ch = Toy.GetPrescribedChildOrAdd(PrescribedChild.ChildInstrument);
            ch?.ReplaceToy(inst);
            ch?.MarkDirty();
        }
        
        [Property(Order = 15, PreferedTemplate = "CapsuleLabelLeft")]
        public ButtonValue GetInstrumentPrompt => _getInstrumentPrompt ?? (_getInstrumentPrompt =
            new ButtonValue(() => PropertyStrings.Instrument,
                               () => GetAssociatedInstrument?.Name ?? Strings.Pick)
            {
                OnUserClicked = () =>
                {
                    var step = new SelectInstrumentCustomCommandStep(
                        Facade,
                        inst =>
                        {
                            // Captured when the command is built, so undo restores whatever was
                            // linked before the pick, including nothing, which removes the slot.
                            var current = GetAssociatedInstrument;
                            return new GenericCommand(Facade)
                            {
                                OnDo = async () =>
                                {
                                    // Refreshed after every change so the button caption and Show
                                    // state follow the new instrument.
                                    SetInstrument(inst);
                                    ProcessorRefresh();
                                },
                                OnUndo = async () =>
                                {
                                    SetInstrument(current);
                                    ProcessorRefresh();
                                }
                            };
                        });
                    Facade.PromptingManager.BeginPrompt(new PromptWorkflow(Facade, step, () => PromptingStrings.Select_the_Target_Instrument, null));
                    // The prompt runs on its own, so the click returns no command.
                    return null;
                },
                EnabledCheck = () => !Toy.Locked
            });

        private ButtonValue _getInstrumentPrompt;
        
        [Property(Order = 25, PreferedTemplate = "ButtonNoLabelIgnoreLock")]
        public ButtonValue ShowWindow => _showWindow ?? (_showWindow = new ButtonValue(null, () => Strings.Show,
                                              horizontalAlignment: HorizontalAlignment.Center)
        {
            OnUserClicked = () =>
            {
                GetAndShowWindow();
                return null;
            },
            
            EnabledCheck = () => GetAssociatedInstrument != null
        });

        private ButtonValue _showWindow;

        
        private void RemoveInstrument()
        {
            var cubby = Toy.GetPrescribedChild(PrescribedChild.ChildInstrument);
            // Nothing to remove if the slot was never created.
            if(cubby == null)
                return;
            Toy.GetBuilding()?.RemoveCubby(cubby);
        }
    }
}
