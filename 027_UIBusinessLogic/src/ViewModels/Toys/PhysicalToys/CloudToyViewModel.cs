/*
 * Obsolete cloud toy view model that keeps only a point size. The serializer constructor reads
 * CloudPointSize after the base state. Serialize throws, so an instance can be loaded from a
 * stream but never written back.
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
using GARSALIA.Data.Framework;
using UI.Injection;

namespace UI.BusinessLogic.ViewModels.Toys.PhysicalToys
{
	[Serializable, Blur("CloudToyViewModel", 0)]
	[Obsolete]
	public class CloudToyViewModel : PhysicalToyViewModel<CloudToy>
	{
		public CloudToyViewModel(CloudToy toy, IFacade facade)
			: base(toy, facade)
		{
		}

		protected CloudToyViewModel(BlurSerializer s)
			: base(s)
		{
			CloudPointSize = s.ReadDouble();
		}

		public override void Serialize(BlurSerializer s)
		{
			// Any attempt to save this view model stops here with InvalidOperationException.
			throw new InvalidOperationException();
		}

		public double CloudPointSize { get; set; }

		public override string IconResource
		{
			get
			{
				return "CloudIcon";
			}
		}
	}
}
