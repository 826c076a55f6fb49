/*
 * Shows a FindExceptions run in a window. On construction it closes any earlier instance and
 * re-registers itself as the singleton; on closing it sets Running to false.
 */
using System.Composition;
using DryIoc;
using UI.BusinessLogic.ViewModels.Base;
using UI.Injection;

namespace UI.WpfCore.ViewModels {
  [Export, Shared]
  public class FindExceptionsViewModel : ViewBoss {
    public FindExceptions FindExceptions { get; }

    /// <inheritdoc />
    public FindExceptionsViewModel(FindExceptions findExceptions) : base(new WindowParameters(null, false, null, true, false)) {
      FindExceptions = findExceptions;
      
      // The earlier instance must be resolved before re-registration; afterwards the container
      // would return this one.
      var findExceptionsViewModel = GarsaliaLightVmBase.Injector.GetInstance<FindExceptionsViewModel>();
      findExceptionsViewModel?.ForceClose();
      
      // Removing the old registration first leaves only the delegate returning this instance.
      DryCannoli.DryContainer.Unregister<FindExceptionsViewModel>(); 
      DryCannoli.DryContainer.RegisterDelegate<FindExceptionsViewModel>(_ => this, Reuse.Singleton);  // needed by FindExceptions to rerun if called mulitple times
    }

    public override bool Closing() {
      FindExceptions.Running = false;
      return base.Closing();
    }

    public override string Title => "Loop through files and do operations per file..";
  }
}
