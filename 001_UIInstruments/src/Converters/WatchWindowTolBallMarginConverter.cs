using System;
using System.Globalization;
using System.Windows.Data;
using GARSALIA.Core;
using UI.BusinessLogic.Bindables.Instruments;

namespace UI.Instruments.Converters
{
	/// <summary>
	/// Converter for turning the tolerance status of the managed reading into a margin
	/// for the border control in the resulting graphical tol display indicator
	/// </summary>
	public class WatchWindowTolBallMarginConverter : IMultiValueConverter
	{
		//converter is expecting the four inputs [0] = the value to convert, [1] = actual w (border width),
		//[2] = ball control width, and [3] = ball control height

		/// <summary>
		/// converts the bound value to a different bound value to be applied to the WPF control
		/// </summary>
		/// <param name="values">the values to convert</param>
		/// <param name="targetType">the type of the control property being set</param>
		/// <param name="parameter">the parameter passed to the converter</param>
		/// <param name="culture">culture info</param>
		/// <returns>the converted value</returns>
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			// Any missing pack or invalid pack, non-double size or zero ball height parks the ball
			// at the left edge (margin 0).
			var wwTol = values[0] as WWTolerancePack;
			double width, ballWidth, ballHeight;

			if (wwTol == null || !wwTol.Valid)
			{
				return 0.0;
			}

			var val = values[1];
			if (!(val is double)) { return 0.0; }
			width = (double)val;

			val = values[2];
			if (!(val is double)) { return 0.0; }
			ballWidth = (double)val;

			val = values[3];
			if (!(val is double)) { return 0.0; }
			ballHeight = (double)val;

			if (ballHeight.IsEqualWithinTolerance(0)) { return 0.0; }

			if (wwTol.ToleranceRange.IsZeroWithinTolerance())
			{
				//special handling is needed for zero tol ranges since the graphic will be showing only
				//the positive side of the tolerance band.  3 states of the ball: is off far negative,
				//is when ball is at the edge of the tol, width - ballWidth, and is off far positive
				var limit = wwTol.Tolerance.Lower;
				if (wwTol.Value < limit) { return 0.0; }
				else if (wwTol.Value > limit)
				{
					return width - ballWidth;
				}
				else
				{
					//on the tolerance limit
					return (width / 2.0) - (ballWidth / 2.0);
				}
			}
			// Value as a fraction of the band times the border width, e.g. value 5, min 0, range
			// 10, width 200 gives 100, returned as 100 - ballWidth/2.
			double margin = ((wwTol.Value - wwTol.MinValue) / wwTol.ToleranceRange) * width;
			//these 2 return the extremes when the value is off the ends of the display
			if (margin > (width - (ballWidth / 2.0))) { return width - ballWidth; }
			else if (margin < (ballWidth / 2.0)) { return 0.0; }
			//otherwise return the margin less half the width of the border control which places the ball at the position selected
			return margin - (ballWidth / 2.0);
		}

		/// <summary>
		/// converts the WPF property back to the bindable value, in this case not supported
		/// </summary>
		/// <returns>nothing, always throws</returns>
		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			// One-way converter; a TwoWay binding on the margin would throw here.
			throw new NotSupportedException();
		}
	}
}
