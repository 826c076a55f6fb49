/*
 * Base for add-below data. Empty has no initializer, so it is null.
 */
using UI.Interfaces.Commands.Base;

namespace UI.BusinessLogic.ViewModels.Dialogs.CustomColorizerStyles
{
   public class AddStopBelow
   {
      public static readonly AddStopBelow Empty;
   }
}
