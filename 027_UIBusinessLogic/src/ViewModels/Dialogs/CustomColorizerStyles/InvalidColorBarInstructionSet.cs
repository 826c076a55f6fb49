/*
 * A bar holding the two gray invalid end stops from CreateForInvalidStop, each with half of the
 * bar. Equality depends on type alone, so any two instances are equal. The constant hash keeps
 * that consistent.
 */
using System.Collections.Generic;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.ViewModels.Dialogs.CustomColorizerStyles
{
   public class InvalidColorBarInstructionSet : ColorBarInstructionSet
   {
      public InvalidColorBarInstructionSet() : base(CreateInvalidInstructions())
      {
      }

      private static List<IColorBarStopInstruction> CreateInvalidInstructions()
      {
         var (above, below) = ColorizedStopInstructionViewModel.CreateForInvalidStop();
         return new List<IColorBarStopInstruction> { above, below };
      }

      public override bool Equals(object obj)
      {
         return obj is InvalidColorBarInstructionSet;
      }

      public override int GetHashCode()
      {
         return "InvalidColorBarInstructionSet".GetHashCode();
      }
   }
}
