/*
 * Pairs an instrument to jump from with an optional instrument to jump to. The static helper
 * builds one instruction per instrument, each with no destination.
 */
using System.Collections.Generic;
using GARSALIA.Data.Metrology;

namespace UI.BusinessLogic.Commands
{
   public class JumpInstrumentInstruction
   {
      public Instrument InstrumentFrom { get; }
      public Instrument InstrumentTo { get; }

      public JumpInstrumentInstruction(Instrument instrumentFrom, Instrument instrumentTo = null)
      {
         InstrumentFrom = instrumentFrom;

         InstrumentTo = instrumentTo;
      }
      /// <summary>
      /// Keeps the input order. An empty input list gives an empty instruction list.
      /// </summary>
      public static List<JumpInstrumentInstruction> GetJumpInstructionsToNewInstruments(List<Instrument> instruments)
      {
         var instructions = new List<JumpInstrumentInstruction>();
         foreach (var inst in instruments)
         {
            instructions.Add(new JumpInstrumentInstruction(inst));
         }
         return instructions;
      }
   }
}
