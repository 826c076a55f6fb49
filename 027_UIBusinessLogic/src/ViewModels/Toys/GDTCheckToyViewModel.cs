using System;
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
	/// Gdt check toy view model
	/// </summary>
	[Obsolete, Blur("GDTCheckToyViewModel", 0)]
	public class GDTCheckToyViewModel : ToyViewModel<GDTCheckToy>
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="checkToy"></param>
		/// <param name="facade"></param>
		public GDTCheckToyViewModel(GDTCheckToy checkToy, IFacade facade) : base(checkToy, facade, VisibilityState.NeedsValidFrame)
		{

		}

		/// <summary>
		/// Deserialization constructor, kept so saved trees that still hold this legacy item can be
		/// loaded.
		/// </summary>
		protected GDTCheckToyViewModel(BlurSerializer s) : base(s) { }

		/// <inheritdoc/>
		public override void Serialize(BlurSerializer s) => throw new InvalidOperationException();

		/// <summary>
		/// Icon resource
		/// </summary>
		public override string IconResource
		{
			get
			{
				// The check item uses a blank template instead of a tree icon.
				return "BlankControlTemplate";
			}
		}
	}
}
