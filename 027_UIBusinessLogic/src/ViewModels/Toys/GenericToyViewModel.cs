using System.Windows;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Data;
using UI.Localization;
using GARSALIA.Data.Metrology;
using GARSALIA.Core;
using GARSALIA.Data.Framework;

namespace UI.BusinessLogic.ViewModels.Toys
{
	/// <summary>
	/// Toy view model for toys that don't have any custom text
	/// </summary>
	[Blur("GenericToyViewModel", 0)]
	public class GenericToyViewModel : ToyViewModel<Toy>
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="genericToy"></param>
		/// <param name="facade"></param>
		public GenericToyViewModel(Toy genericToy, IFacade facade) : base(genericToy, facade, VisibilityState.AlwaysAvailable)
		{

		}

		/// <summary>
		/// Deserialization constructor used when a saved tree is loaded.
		/// </summary>
		protected GenericToyViewModel(BlurSerializer s) : base(s) { }

		/// <summary>
		/// Icon resource
		/// </summary>
		public override string IconResource
		{
			get
			{
				// Generic items carry no type-specific icon, so a blank resource keeps tree rows
				// aligned.
				return "Blank";
			}
		}
	}
}
