/*
 * Presents a CAD curve toy with its icon, its callout and a single editable choice of how offsets
 * are compensated. The choice is offered from a static two-item list that every instance shares.
 * The selectable value is created on first read and cached. A change does not write to the toy
 * directly: it goes through a SetPropertyOrFieldCommand aimed at the toy's
 * OffsetCompensationMethod.
 */
using System;
using System.Collections.Generic;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using System.Windows.Media;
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
using UI.Injection;
using UI.BusinessLogic.Models;

namespace UI.BusinessLogic.ViewModels.Toys.PhysicalToys
{
	[Serializable, Blur("CADCurveToyViewModel", 0)]
	public class CADCurveToyViewModel : PhysicalToyViewModel<CADCurveToy>
	{
		/// <summary>
		/// Only these two OffsetHandling values are offered, and every view model uses this same
		/// list instance.
		/// </summary>
		private static readonly List<OffsetHandling> _offsetHandlingOptions = new List<OffsetHandling>()
		{OffsetHandling.AutoLineElimination, OffsetHandling.AreaCompensation};

		public CADCurveToyViewModel(CADCurveToy toy, IFacade facade)
			: base(toy, facade)
		{
			Init();
		}

		protected CADCurveToyViewModel(BlurSerializer s)
			: base(s)
		{
			Init();
		}

		private void Init()
		{
		}

		public override string IconResource
		{
			get
			{
				return "CADCurveIcon";
			}
		}

		public override ICalloutInformation CalloutInfo
		{
			get { return _calloutInfo ?? (_calloutInfo = new CadCurveToyCalloutInformation(this)); }
		}

		private SelectableValue<OffsetHandling> _offsetCompensationMethodDisplay;

		[Property(Group.Geometry, sortIndex: 50, preferedTemplate: "SelectableValueLabelLeft")]
		public SelectableValue<OffsetHandling> OffsetCompensationMethodDisplay
		{
			get
			{
				if (_offsetCompensationMethodDisplay == null)
				{
					// The current value is read from the toy each time it is needed.
					// OffsetHandlingNamer is passed as the namer for the options.
					_offsetCompensationMethodDisplay = new SelectableValue<OffsetHandling>(false, () => _offsetHandlingOptions,
						() => Toy.OffsetCompensationMethod,
						() => PropertyStrings.OffsetHandling, DisplayPropertyTooltip.OffsetHandlingMethodTooltip,
						null,
						OffsetHandlingNamer,
						null,
						null);
					// The command names the toy member by the string "OffsetCompensationMethod",
					// so renaming that member means changing this string too.
					_offsetCompensationMethodDisplay.CommandWhenChanged = val => new SetPropertyOrFieldCommand(Facade,
						new[] {Toy}, "OffsetCompensationMethod", val, new[] {Toy});
					// The selector is disabled while the toy is locked.
					_offsetCompensationMethodDisplay.EnabledCheck = () => !Toy.Locked;
				}
				return _offsetCompensationMethodDisplay;
			}
		}
	}
}
