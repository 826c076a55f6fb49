/*
 * Base for remove-stop data. Empty has no initializer, so it is null.
 */
namespace UI.BusinessLogic.ViewModels.Dialogs.CustomColorizerStyles
{
   public class RemoveStop{
      public static readonly RemoveStop Empty;
   }
}
