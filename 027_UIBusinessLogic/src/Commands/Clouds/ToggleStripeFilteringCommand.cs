using System.Collections.Generic;
using System.Linq;
using GARSALIA.Data.Metrology.Cloud_Stuff;
using GARSALIA.Core;
using GARSALIA.Logging;
using UI.BusinessLogic.Base;
using UI.Localization;

namespace UI.BusinessLogic.Commands.Clouds
{
  /// <summary>
  /// A command to toggle stripe filtering for a list of passes
  /// </summary>
  public class ToggleStripeFilteringCommand : CommandBase
  {
    #region Properties

    /// <summary>
    /// The Scanpasses that sources some of the points within a cloud.  DO NOT REMOVE or ADD ENTRIES to this.  Changes will not take.
    /// </summary>
    public List<ScanPassToy> Passes { get; }
    /// <summary>
    /// Whether we will enable scanline filtering for the passes
    /// </summary>
    public bool Enabled { get; }

    public override string Description { get; set; } = CommandStrings.ToggleScanlineFilter;

    #endregion

    #region Constructors

    #region Coalescing
    /// <summary>
    /// THIS IS NEEDED FOR USER ACTION.  Please leave it.  Constructor that takes all this commands friend in a list and combines them all (including this) into a single command
    /// </summary>
    /// <param name="cmds"></param>
    [CoalescingCostructor]
    public ToggleStripeFilteringCommand(List<ToggleStripeFilteringCommand> cmds)
      : this(cmds[0].Facade,
        cmds.SelectMany(cmd => cmd.Passes).ToList(),
        cmds[0].Enabled
        )
    { }

    #endregion

    /// <summary>
    /// constructor
    /// </summary>
    /// <param name="facade"> the Facade we have to use to interact with the rest of the application </param>
    /// <param name="passes">the passes that build the cloud</param>
    /// <param name="enabled">Whether we will enable scanline filtering for the passes</param>
    public ToggleStripeFilteringCommand(Interfaces.Data.IFacade facade, List<ScanPassToy> passes, bool enabled)
      : base(facade)
    {
      Passes = passes;
      Enabled = enabled;
    }

    #endregion


    #region API


    #region CanExecuteException

    /// <summary>
    /// Locked passes block the command; Do throws this before touching any pass, so a locked pass
    /// leaves the whole batch unchanged.
    /// </summary>
    public override System.Exception CanExecuteException => AreToysLockedException(Passes);

    #endregion





    /// <summary>
    /// Passes is pruned in place, so after Do it holds only the passes that were actually flipped,
    /// and Undo and Redo act on exactly those.
    /// </summary>
    public override void Do(System.Threading.CancellationToken cancelToken = new System.Threading.CancellationToken())
    {
      var e = CanExecuteException;
      if (e != null)
        throw e;

      /// Passes that already have the requested setting are left out.
      for (var i = Passes.Count - 1; i >= 0; --i)
      {
        // Iterating backwards keeps the remaining indices valid while FastRemove takes entries out
        // of the list.
        if (Passes[i].StripeFilterEnabled == Enabled)
          Passes.FastRemove(i);
      }

      /// If we didn't remove ALL passes
      if (Passes.Any())
        FlipSetting();
      else
        this.CanUndo = false;
    }

    public override void Undo()
    {
      FlipSetting();
    }

    public override void Redo()
    {
      FlipSetting();
    }

    #endregion

    /// <summary>
    /// Inverting each pass, rather than assigning Enabled, lets Do, Undo and Redo share one
    /// routine; this holds only because every remaining pass started opposite to Enabled.
    /// </summary>
    private void FlipSetting()
    {
      foreach (var pass in Passes)
      {
        pass.StripeFilterEnabled = !pass.StripeFilterEnabled;
      }
      // The passes are marked dirty before the sweep is requested so the sweep recomputes what
      // they feed.
      Building.ComputeEngine.MarkDirty(Passes, false);
      RequestDirtSweep();
    }
  }
}
