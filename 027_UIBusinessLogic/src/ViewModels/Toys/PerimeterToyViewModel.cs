/*
 * Builds the view model for a perimeter toy. It adds a validity warning adornment, a color
 * property with a use-default option, and one extra menu action. The _usingSpecialColor flag
 * starts true; Serialize writes it after the base data, and the deserializing constructor reads it
 * back in that same position. The copy constructor carries the flag over from the source view
 * model.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Toys
{
	[Blur("PerimeterToyViewModel")]
	public class PerimeterToyViewModel : ToyViewModel<PerimeterToy>, IAppearInGraphics, IColorableToyViewModel, IToyViewModel, INotifyPropertyChanged, IHaveToyVmEventManager, IExposeToy, IExposeToy<Toy>, IRefreshable, IBlurSerializable
	{
		private ColorBindable _colorBindable;

		private bool _usingSpecialColor = true;

		public PerimeterToyViewModel(PerimeterToy toy, IFacade facade) : base(toy, facade)
		{
		}

		protected PerimeterToyViewModel(BlurSerializer s) : base(s)
		{
			_usingSpecialColor = s.ReadBool();
		}

		public override void Serialize(BlurSerializer s)
		{
			base.Serialize(s);
			s.Write(_usingSpecialColor);
		}

		public PerimeterToyViewModel(PerimeterToyViewModel source) : base(source)
		{
			_usingSpecialColor = source._usingSpecialColor;
		}

		public override string IconResource => "PerimeterIcon";

		public override AdornmentIcon AdornmentIcon
		{
			get
			{
				// An adornment from the base wins. Otherwise an invalid toy shows a warning, and a
				// valid one clears the tooltip so an earlier warning message does not remain.
				AdornmentIcon adornmentIcon = base.AdornmentIcon;
				if (adornmentIcon != AdornmentIcon.None)
				{
					return adornmentIcon;
				}
				if (!Toy.Valid)
				{
					AdornmentToolTip = PropertyStrings.Entity_is_not_currently_valid_;
					return AdornmentIcon.Warning;
				}
				AdornmentToolTip = null;
				return AdornmentIcon.None;
			}
		}

		public bool UsingSpecialColor
		{
			get
			{
				return _usingSpecialColor;
			}
			set
			{
				_usingSpecialColor = value;
			}
		}

		[Mapping.Property(Mapping.Group.None, true, 1000, null, Mapping.CompositeGroup.None, false, false, Order = 10, Intersectable = true, PreferedTemplate = "ToyColorTemplate")]
		public ColorBindable ColorBindable
		{
			get
			{
				// Built once. The use-default lambda reads _usingSpecialColor at call time, so
				// later UsingSpecialColor sets are seen without rebuilding.
				if (_colorBindable == null)
				{
					_colorBindable = GetColorDisplayProperty(true, () => true, () => PropertyStrings.Use_Default, () => _usingSpecialColor, DisplayProperties.DisplayPropertyTooltip.UseDefaultColorTooltip);
				}
				return _colorBindable;
			}
		}

		public override HashSet<Type> GetMenuItems()
		{
			// Adds the measure-perimeters action to the base menu items.
			HashSet<Type> hashSet = base.GetMenuItems();
			hashSet.Add(typeof(AddPlayMeasurePerimetersFromPerimetersUserAction));
			return hashSet;
		}
	}
}
