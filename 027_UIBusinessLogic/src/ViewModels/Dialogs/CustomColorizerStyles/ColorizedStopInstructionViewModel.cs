/*
 * Describes a colour-bar stop that carries optional pickers for its above and below colors on top
 * of the base stop data. The infinity factories build end stops with only one picker set, and each
 * places its tick at the top or the bottom of its row. CreateForInvalidStop pairs two such end
 * stops made from gray invalid limits, with picker editing turned off. Equality adds a picker
 * comparison to the base check. The hash is taken from the base alone. ProcessorRefresh passes
 * straight through to whichever pickers exist.
 */
using System.Drawing;
using GARSALIA.Core;
using GARSALIA.Core.Annotations;
using UI.BusinessLogic.Commands;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.ViewModels.Dialogs.CustomColorizerStyles
{
    public class ColorizedStopInstructionViewModel : StopInstructionViewModel, IRefreshable
    {
        /// <summary>
        /// For positive infinity, there is no color above...the color picker is shown below the stop position.
        /// For negative infinity, there is no color below...the color picker is shown above the stop position
        /// </summary>
        [CanBeNull]
        public StopColorPickerVm AboveColor { get; }

        /// <summary>
        /// For negative infinity, there is no color below...the color picker is shown above the stop position.
        /// For positive infinity, there is no color above...the color picker is shown below the stop position
        /// </summary>
        [CanBeNull]
        public StopColorPickerVm BelowColor { get; }

        public ColorizedStopInstructionViewModel(double decimalPercentOfBar, 
                                                 TickMark tickMark,
                                                 StopColorPickerVm abovePicker, 
                                                 StopColorPickerVm belowPicker, 
                                                 WorkingColorStop stop = null,
                                                 double? decimalPercentAlongBar = null)
           : base(decimalPercentOfBar, tickMark, stop, decimalPercentAlongBar)
        {
            AboveColor = abovePicker;
            BelowColor = belowPicker;
        }

        /// <summary>
        /// Copy constructor: makes new copies of the tick mark and both pickers, but passes the
        /// same working stop reference to the new object.
        /// </summary>
        protected ColorizedStopInstructionViewModel(ColorizedStopInstructionViewModel c)
           : this(c.DecimalPercentOfBar, c.TickMark.MakeCopy(), c.AboveColor.MakeCopy(), c.BelowColor.MakeCopy(), c.WorkingColorStop, c.DecimalPercentageAlongBar)
        {
        }

        /// <summary>
        /// Negative-infinity end: only BelowColor is set, AboveColor is null, and the tick is
        /// aligned to the top of its row.
        /// </summary>
        private static ColorizedStopInstructionViewModel CreateForNegativeInfinityStop(double decimalPercentOfBar, StopColorPickerVm belowPicker, WorkingColorStop stop)
        {
           var tickMark = TickMark.CreateStandard(TickLabel.CreateNegativeInfinity());
           tickMark.VerticalAlignment = TickMarkVerticalAlignment.Top;
           return new ColorizedStopInstructionViewModel(decimalPercentOfBar, 
                                                        tickMark, 
                                                        null, 
                                                        belowPicker, 
                                                        stop);
        }

        /// <summary>
        /// Positive-infinity end: only AboveColor is set, BelowColor is null, and the tick is
        /// aligned to the bottom of its row.
        /// </summary>
        private static ColorizedStopInstructionViewModel CreateForPositiveInfinityStop(double decimalPercentOfBar, StopColorPickerVm abovePicker, WorkingColorStop stop)
        {
           var tickMark = TickMark.CreateStandard(TickLabel.CreatePositiveInfinity());
           tickMark.VerticalAlignment = TickMarkVerticalAlignment.Bottom;
           return new ColorizedStopInstructionViewModel(decimalPercentOfBar, 
                                                        tickMark, 
                                                        abovePicker, 
                                                        null, 
                                                        stop);
        }

        public static (ColorizedStopInstructionViewModel above, ColorizedStopInstructionViewModel below) CreateForInvalidStop()
        {
           TickMark.CreateStandard(TickLabel.CreatePositiveInfinity()).VerticalAlignment = TickMarkVerticalAlignment.Bottom;
           // The color-change callbacks return null and CanChangeColor is switched off, so neither
           // gray picker offers a change.
           var aboveInvalidPicker = StopColorPickerVm.CreateForAboveColor(WorkingColorStop.CreateInvalidHighLimit(EndStopColor.CreateInvalidGrayEndStop),
                                                            _ => null,
                                                            ColorPickerArrowDirection.Up);
           aboveInvalidPicker.CanChangeColor = false;
           var belowInvalidPicker = StopColorPickerVm.CreateForBelowColor(WorkingColorStop.CreateInvalidLowLimit(EndStopColor.CreateInvalidGrayEndStop),
                                                                        _ => null,
                                                                        ColorPickerArrowDirection.Down);
           belowInvalidPicker.CanChangeColor = false;

           // Each half gets 0.5 of the bar and no working stop. The tuple is returned as (above =
           // positive infinity, below = negative infinity).
           var positiveInfinityStop = CreateForPositiveInfinityStop(0.5, aboveInvalidPicker, null);
           var negativeInfinityStop = CreateForNegativeInfinityStop(0.5, belowInvalidPicker, null);
           return (positiveInfinityStop, negativeInfinityStop);
        }

        public override IColorBarStopInstruction CloneWithNewDecimalPercentOfBar(double newDecimalPercentOfBar)
        {
            // Unlike the copy constructor, this reuses the same tick mark and picker instances and
            // changes only the bar share.
            return new ColorizedStopInstructionViewModel(newDecimalPercentOfBar, TickMark, AboveColor, BelowColor, WorkingColorStop, DecimalPercentageAlongBar);
        }

        public override bool Equals(object obj)
        {
           var other = obj as ColorizedStopInstructionViewModel;
           if (other == null)
              return false;
           // Two null pickers count as equal. A picker that is null on one side only makes the
           // objects unequal.
           var aboveColorsEqual = AboveColor?.Equals(other.AboveColor) ?? other.AboveColor == null;
           var belowColorsEqual = BelowColor?.Equals(other.BelowColor) ?? other.BelowColor == null;
           if (!aboveColorsEqual || !belowColorsEqual)
              return false;
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            // The pickers are left out here. Equals only adds conditions on top of base.Equals, so
            // equal objects still hash alike when the base pair agree.
            return base.GetHashCode();
        }

        public void ProcessorRefresh()
        {
            AboveColor?.ProcessorRefresh();
            BelowColor?.ProcessorRefresh();
        }

        public override string ToString()
        {
            // The doubled braces print literal braces. A 0.25 share with no below picker gives
            // "0.25, Above: {…}, Below: {}".
            return $"{DecimalPercentOfBar:0.00}, Above: {{{AboveColor?.Color}}}, Below: {{{BelowColor?.Color}}}";
        }
    }
}
