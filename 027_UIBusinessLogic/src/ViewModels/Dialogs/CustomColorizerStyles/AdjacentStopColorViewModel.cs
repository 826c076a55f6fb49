/*
 * Offers a neighbouring stop's touching color as a one-click choice for the current stop's above
 * or below color. Both factories copy the ascending stop list and find the current stop by index.
 * When a neighbour exists, they build a view model whose SetColor runs a prepared color-change
 * command.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Input;
using GARSALIA.Core;
using Prism.Commands;
using UI.BusinessLogic.Commands;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.ViewModels.Dialogs.CustomColorizerStyles
{
   public class AdjacentStopColorViewModel : IAdjacentStopColorViewModel
   {
      public Color Color { get; }
      public ICommand SetColor { get; }
      public AdjacentStopColorViewModel(Color color, Interfaces.Commands.Base.ICommandBase cmd)
      {
         Color = color;
         // The same command instance is run on every execution of SetColor.
         SetColor = new DelegateCommand(() =>
         {
            cmd.Run();
         });
      }

      public static bool HasAboveStop(IFacade facade, List<WorkingColorStop> stopsAscendingOrder, WorkingColorStop currentStop, out AdjacentStopColorViewModel adjacentStopColorViewModel)
      {
         var stops = stopsAscendingOrder.ToList();
         var stopIndex = stops.IndexOf(currentStop);
         adjacentStopColorViewModel = null;
         // Index -1 (not found) and the highest stop have no stop above. With 3 stops, only
         // indices 0 and 1 pass.
         if (stopIndex >= 0 && stopIndex < stops.Count - 1)
         {
            // Uses the next higher stop's below color, and passes the current above color and this
            // color to ModifyAboveColor.
            var aboveColor = stops[stopIndex + 1].StopColor.Below;
            adjacentStopColorViewModel = new AdjacentStopColorViewModel(aboveColor, SetColorizerStopColorCommand.ModifyAboveColor(facade, currentStop.StopColor, currentStop.StopColor.Above, aboveColor));
            return true;
         }
         return false;
      }

      public static bool HasBelowStop(IFacade facade, List<WorkingColorStop> stopsAscendingOrder, WorkingColorStop currentStop, out AdjacentStopColorViewModel adjacentStopColorViewModel)
      {
         var stops = stopsAscendingOrder.ToList();
         var stopIndex = stops.IndexOf(currentStop);
         adjacentStopColorViewModel = null;
         // Index -1 and the lowest stop (index 0) have no stop below.
         if (stopIndex > 0)
         {
            // Uses the next lower stop's above color as the choice offered for the current stop's
            // below color.
            var belowColor = stops[stopIndex - 1].StopColor.Above;
            adjacentStopColorViewModel = new AdjacentStopColorViewModel(belowColor, SetColorizerStopColorCommand.ModifyBelowColor(facade, currentStop.StopColor, currentStop.StopColor.Below, belowColor));
            return true;
         }
         return false;
      }
   }
}
