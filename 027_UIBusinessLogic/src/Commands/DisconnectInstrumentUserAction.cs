/*
 * Adds a Disconnect menu action when a single cubby is selected and its instrument has a live
 * instrument view model. CanExecute stores the context's instrument view models and checks that
 * none is connecting or disconnecting and that each is live. OnExecute then runs
 * DisconnectInstrumentCommand on their instrument toys, so it depends on CanExecute having run
 * first.
 */
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
   public class DisconnectInstrumentUserAction: UserAction
   {
      public static void AddUserActionsForContext(IFacade facade,
         List<IUserAction> actionList,
         List<ICubbyViewModel> cubbyVMs,
         List<IToyViewModel> __,
         List<Toy> ____)
      {
         // Exactly one cubby must be selected. Its ToyViewModel is cast directly, so any view
         // model that is not an InstrumentToyViewModel throws InvalidCastException.
         if (cubbyVMs.Count == 1)
         {
            bool connected = ((InstrumentToyViewModel)cubbyVMs[0].ToyViewModel).LiveInstrumentVM != null;
            if (connected)
            {
               actionList.Add(new DisconnectInstrumentUserAction(facade));
            }
         }
      }

      public DisconnectInstrumentUserAction(IFacade facade) : base(facade)
      {

      }

      protected override async Task OnExecute()
      {
         // Uses the list captured by CanExecute. Each view model's toy is cast to Instrument.
         var cmd = new DisconnectInstrumentCommand(Facade,
            _selectedInsts.Select(instVm => instVm.GetToy()).Cast<Instrument>().ToList());

         await cmd.Run();
      }

      protected override bool IsSupportedInSpcSampleContext => true;

      protected override bool CanExecute()
      {
         // Every context view model must be an InstrumentToyViewModel, or Cast throws when the
         // list is built.
         _selectedInsts = ContextToyViewModels.Cast<InstrumentToyViewModel>().ToList();
         return CanDisconnect(_selectedInsts);
      }

      private static bool CanDisconnect(IEnumerable<InstrumentToyViewModel> insts)
      {
         // A busy instrument, either connecting or disconnecting, blocks the action. `All` returns
         // true for an empty selection.
         return insts.All(instVm => !(instVm.DisconnectInProgress || instVm.ConnectionInProgress) &&
                                    instVm.LiveInstrumentVM != null);
      }
      public override string MenuTitle => Strings.Disconnect;

      public override int Priority => 920;

      private List<InstrumentToyViewModel> _selectedInsts;
   }
}
