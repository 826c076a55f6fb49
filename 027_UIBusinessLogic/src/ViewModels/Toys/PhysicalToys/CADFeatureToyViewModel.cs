/*
 * Minimal view model for a CAD feature toy that adds no state of its own. It shows the
 * "SurfaceIcon" resource. It supplies a CadFeatureToyCalloutInformation, created on the first read
 * of CalloutInfo and kept in the inherited _calloutInfo field.
 */
using System;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.DisplayProperties.Base;
using UI.BusinessLogic.DisplayProperties;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Mapping;
using UI.Interfaces;
using UI.Localization;
using GARSALIA.Geometry;
using UI.Interfaces.Commands.Base;
using GARSALIA.Data.Metrology.Dimensions;
using GARSALIA.Data.Framework;
using UI.BusinessLogic.Models;

namespace UI.BusinessLogic.ViewModels.Toys.PhysicalToys
{
	[Serializable, Blur("CADFeatureToyViewModel", 0)]
	public class CADFeatureToyViewModel : PhysicalToyViewModel<CADFeatureToy>
	{
		public CADFeatureToyViewModel(CADFeatureToy toy, IFacade facade)
			: base(toy, facade)
		{
		}

		/// <summary>
		/// Reads nothing beyond the base state, because this class adds no fields.
		/// </summary>
		protected CADFeatureToyViewModel(BlurSerializer s)
			: base(s)
		{
		}


		public override string IconResource
		{
			get
			{
				return "SurfaceIcon";
			}
		}

		public override ICalloutInformation CalloutInfo
		{
			get { return _calloutInfo ?? (_calloutInfo = new CadFeatureToyCalloutInformation(this)); }
		}
	}
}
