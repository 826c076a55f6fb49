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
	/// Non-Treeable toy parent for the GDT Bucket
	/// </summary>
	[Blur("GeometryConstructionGDTBucketViewModel", 0), Obsolete("Obsolete")]
	public class GeometryConstructionGDTBucketViewModel : ToyViewModel<GeometryConstructionGDTBucket>
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="toy"></param>
		/// <param name="facade"></param>
		public GeometryConstructionGDTBucketViewModel(GeometryConstructionGDTBucket toy, IFacade facade) : base(toy, facade, VisibilityState.AlwaysAvailable)
		{

		}

		/// <summary>
		/// Deserialization constructor, kept so saved trees that still hold this legacy bucket can
		/// be loaded.
		/// </summary>
		protected GeometryConstructionGDTBucketViewModel(BlurSerializer s) : base(s) { }

		/// <summary>
		/// Icon resource
		/// </summary>
		public override string IconResource
		{
			get
			{
				// The bucket reuses the input bucket tree icon, and it stays visible whether or
				// not a valid frame exists.
				return "InputBucketTreeIcon";
			}
		}
	}
}
