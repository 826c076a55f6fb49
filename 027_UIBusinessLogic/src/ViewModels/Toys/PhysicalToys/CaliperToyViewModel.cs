/*
 * Caliper toy view model that keeps all the behaviour of LinearDimensionToyViewModel and changes
 * only the icon resource. It has no state of its own, so both constructors just pass through to
 * the base.
 */
using System;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.DisplayProperties.Base;
using UI.BusinessLogic.DisplayProperties;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Mapping;
using UI.Localization;
using GARSALIA.Geometry;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;

namespace UI.BusinessLogic.ViewModels.Toys.PhysicalToys
{
	[Serializable, Blur("CaliperToyViewModel", 0)]
	public class CaliperToyViewModel : LinearDimensionToyViewModel
	{
		protected CaliperToyViewModel(BlurSerializer s) : base(s)
		{
		}

		public CaliperToyViewModel(CaliperToy toy, IFacade facade) : base(toy, facade)
		{ }

		public override string IconResource
		{
			get
			{
				return "CaliperIcon";
			}
		}
	}
}
