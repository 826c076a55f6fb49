/*
 * Keeps the facade, the fixed colorizer settings and one working stop, so that the add-stop
 * command is built only when it is asked for.
 */
using UI.BusinessLogic.Commands.Colorizer.FixedColorStops;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.ViewModels.Dialogs.CustomColorizerStyles
{
   public class AddStopBelowInformation : AddStopBelow{
      private readonly IFacade _facade;
      private readonly GARSALIA.Core.FixedColorizerSettings _settings;
      private readonly GARSALIA.Core.WorkingColorStop _workingColorStop;

      public AddStopBelowInformation(IFacade facade, GARSALIA.Core.FixedColorizerSettings settings, GARSALIA.Core.WorkingColorStop workingColorStop)
      {
         _facade = facade;
         _settings = settings;
         _workingColorStop = workingColorStop;
      }
      public ICommandBase GetCommand()
      {
         // Asks the settings again at call time which stop is at or below the working stop. The
         // bool result and both limits are ignored, and that stop goes to a new add command.
         _settings.CanCreateStopBelow(_workingColorStop, out var stopAtOrBelow, out _, out _);
         return new AddNewFixedStopCommand(_facade, _settings, stopAtOrBelow);
      }
   }
}
