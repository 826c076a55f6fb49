using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.ViewModels.Base;
using System.Collections.Generic;
using System.Linq;
using Dt=GARSALIA.Core.HighPerfDateTime;
using UI.Localization;
namespace UI.BusinessLogic.ViewModels.Toys
{ 
[Blur("InputBucketViewModel", 0)]
public class InputBucketViewModel : MeasurementTargetViewModel<GARSALIA.Data.Metrology.InputBucket>
{
      public InputBucketViewModel(GARSALIA.Data.Metrology.InputBucket toy, UI.Interfaces.Data.IFacade facade)
      : base(toy, facade) {
       }
      protected InputBucketViewModel(BlurSerializer s)
      : base(s) 
      { 
      }
      public override string IconResource { get { return "InputBucketTreeIcon"; } }
      public override HashSet<IToyViewModel> GraphicItemsIAffect(RecursionSafety safety = null)  {
        // A null safety marks the outermost call and starts a fresh tracker; a node already
        // visited adds nothing, which stops cycles in the tree.
        if (safety == null) safety = new RecursionSafety(); else if (safety.HaveBeenHereBefore(this)) return new HashSet<IToyViewModel>();
        var s = base.GraphicItemsIAffect(safety);
        // This node is pushed only after the base call and popped once the children are gathered,
        // so it is marked as visited only while its own subtree is walked.
        safety.Push(this);
        // Children with no view model are skipped; a null child list leaves only the base result.
        var children = Toy.GetDirectChildToys()?.Select(toy => Facade.ViewModelManager.ViewModelForToy(toy)).Where(vm => vm != null).SelectMany(vm => vm.GraphicItemsIAffect(safety));
        if (children != null)
        {
          // A HashSet keeps an item once even when several children affect it.
          s.UnionWith(children);
        }
	    safety.Pop();
        return s; }
      
      /// <summary>
      /// Returns the parent MeasurementTarget/Vm of this tool.  This is used to determine the measurement limit (from the parent).
      /// </summary>
      private IMeasurementTargetViewModel GetParentTarget()
      {
            var parent = Toy.GetParent() as GARSALIA.Data.Framework.Toy;
            return Facade.ViewModelManager.ViewModelForToy(parent) as IMeasurementTargetViewModel;
      }
      
      
      
      
      /// <summary>
	  /// View Models that do not support this return null, but this should return the node that defines the "PlaneInput" of a toy.
	  /// May return null.
	  /// </summary>
      public override IToyViewModel ProjectionPlaneVm
      {
       get {
       	// Only a parent Construction with a single input plane gives a plane; any other case
       	// yields null.
       	var construc = Toy.GetParent() as Construction;
		if(construc == null) return null;
		var single = construc.GetSingleInputPlaneToy();
		if(single == null) return null;
		return single.GetViewModel(Facade);
	}}

      /// <summary>
      /// The number of children this target supports for measurement, taken from the parent target.
      /// </summary>
      public override int MeasurementLimit { get {
      		var target = GetParentTarget();
      		// With no parent target, the limit is 0.
      		return target?.MeasurementLimit ?? 0;
      }}

}
}
