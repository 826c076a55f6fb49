/*
 * Keeps an obsolete cloud view model loadable: both constructors only pass through to
 * CloudToyViewModel.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.ViewModels.Toys.PhysicalToys
{
	/// <summary>
	/// View model for a MeasuredCloudToy
	/// </summary>
	[System.Obsolete]
	[Blur(nameof(MeasuredCloudToyViewModel), 0)]
	// ReSharper disable once InconsistentNaming
	public class MeasuredCloudToyViewModel : CloudToyViewModel
	{
		public MeasuredCloudToyViewModel(MeasuredCloudToy toy, IFacade facade) : base(toy, facade)
		{
		}

		protected MeasuredCloudToyViewModel(BlurSerializer s) : base(s)
		{
		}

		public override void Serialize(BlurSerializer s)
		{
			// Writing is refused outright, so instances can be read but never saved again.
			throw new System.InvalidOperationException();
		}
	}
}
