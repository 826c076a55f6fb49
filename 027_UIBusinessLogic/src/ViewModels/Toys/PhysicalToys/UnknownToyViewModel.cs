/*
 * A minimal view model for an UnknownToy that adds only the two constructors and its icon resource
 * name to PhysicalToyViewModel.
 */
#region

using GARSALIA.Core;
using GARSALIA.Data.Metrology;

#endregion

namespace UI.BusinessLogic.ViewModels.Toys.PhysicalToys;

[Blur("UnknownToyViewModel")]
public class UnknownToyViewModel : PhysicalToyViewModel<UnknownToy>
{
  public UnknownToyViewModel(UnknownToy toy, UI.Interfaces.Data.IFacade facade) : base(toy, facade)
  {
  }

  protected UnknownToyViewModel(BlurSerializer s) : base(s)
  {
  }

  #region Properties

  public override string IconResource => "UnknownFeatureTreeIcon";

  #endregion
}
