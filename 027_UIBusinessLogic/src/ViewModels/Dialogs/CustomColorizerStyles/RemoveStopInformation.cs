/*
 * Wraps a prepared remove-stop command that the caller reads with GetCommand. Create returns
 * Empty, which is null, for an end stop. Otherwise it returns a remove command built for
 * currentStop.
 */
using GARSALIA.Core;
using UI.BusinessLogic.Commands.Colorizer.FixedColorStops;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.ViewModels.Dialogs.CustomColorizerStyles
{
   public class RemoveStopInformation : RemoveStop
   {
      private readonly ICommandBase _command;
      public RemoveStopInformation(ICommandBase removeStopCommand)
      {
         _command = removeStopCommand;
      }
      public ICommandBase GetCommand()
      {
         return _command;
      }
      public static RemoveStop Create(IFacade facade, IColorBarStopInstruction c, FixedColorizerSettings settings, WorkingColorStop currentStop)
      {
         // Only an end-stop color returns Empty. A null working stop or stop color still produces
         // a command.
         if (c.WorkingColorStop?.StopColor is EndStopColor)
         {
            return RemoveStop.Empty;
         }
         return new RemoveStopInformation(new RemoveFixedStopCommand(facade, settings, currentStop));
      }
   }
}
