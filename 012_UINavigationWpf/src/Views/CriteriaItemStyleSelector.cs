/*
 * Picks a list item style by view model type: GDT pattern criteria get GDTPattern, other GDT
 * criteria get GDT, and anything else, including null, gets LengthOrAngle.
 */
using System.Windows;
using System.Windows.Controls;
using UI.BusinessLogic.ViewModels.Criteria;

namespace UI.Navigation.Wpf.Views;

public class CriteriaItemStyleSelector : StyleSelector
{
	public Style LengthOrAngle
	{
		get;
		set;
	}

	public Style GDT
	{
		get;
		set;
	}

	public Style GDTPattern
	{
		get;
		set;
	}

	public override Style SelectStyle(object item, DependencyObject container)
	{
		if (item is GDTCriteriaDetailViewModel)
		{
			if (item is GDTPatternCriteriaDetailViewModel)
			{
				return GDTPattern;
			}

			return GDT;
		}

		return LengthOrAngle;
	}
}
