using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using UI.BusinessLogic.Commands;
using UI.Interfaces.Data;
using UI.Interfaces.UI;

namespace UI.BusinessLogic.ViewModels.Dialogs.CustomColorizerStyles;

/// <summary>
/// Each stop has its own space in the gradiatation bar. That space has two regions: that stop's color
/// color (the color above it), and the region below it which is primarily a transition between the stop's color
/// and the next one's.
///
/// Stop colors aren't just colors, they are also commands to alter the stops.
///
/// Consider the case of a color bar with three stops: Stop A, B, and C. Assume A's color is red, B's is white,
/// and C's is blue. The things a user wants to be able to do when they are setting these up is:
/// A) Modify how red the red color is (they will click on it to get a color picker) - that will bring up the color
/// picker at an appropriate place
///
/// B) They may want to change the value on the bar that corresponds to red, white, or blue. To do that they need to
/// be able to click the red, white, or blue color and get a way to start typing values.
///
/// C) They may want to change the transitions - so as the bar tansitions from red to white to blue they may
/// want to modify the shape of the line - This might mean clicking on the red/white transition, though, we are
/// not currently doing this.
///
/// I can image wanting to click on the white / or If you click on any space on the bar and drag, it should show the
/// transition between the colors in a draggable line - open for discussion
///
/// D) we should be able te move the stops along the bar which would change how much teh material was sepearated by color.
///
/// So for any motions that aren't directly editing the values, maybe holding ctrl or something while you do that?
///
/// In any case, these gradiant bar contructs having user motions allows te user to visually define the resutls they
/// want across the materials shape.
///
/// Ok so now lets consider the end stops - they don't need to have stops above and below them - because there is a
/// transition above one, and below the other. So for the top stop, we would only want to allow: changing its value,
/// and its rgb color
///
/// what other rules might we want to follow to enforce user usecases,
/// for a low minimum stop, it should have the stop and color info for the color going down from it,
/// but not below it - variances below it would follow that of the low-given-stop on the property page,
/// which would change the mix associated with the measurement stop network... which comes from the view model,
///
/// One more consideration! Everything we determine we want to happen with the shape of this object is independent
/// of the view, but rather is mostly about how clicking on any of these things will trigger an update to the
/// underlying mathmatical model.
/// </summary>
public class ColorBarInstructionBuilder
{
    
    /// <summary>
    /// If the ends are infinite, we can't base their relative size on their values, so an infinite end is given
    /// this percent of the bar's value span.
    /// </summary>
    public static readonly double PercentOfBarReservedForAnInfiniteEndStop = 10;

    private readonly IColorizer _colorizer;
    private readonly IConvertDoubleToDisplayString _convertDoubleToDisplayString;
    private readonly IFacade _facade;

    public ColorBarInstructionBuilder(
        IColorizer colorizer,
        IConvertDoubleToDisplayString convertDoubleToDisplayString,
        IFacade facade)
    {
        _colorizer = colorizer;
        _convertDoubleToDisplayString = convertDoubleToDisplayString;
        _facade = facade;
    }

    /// <summary>
    /// Builds a colobar For the Custom Gradiant Bar Page.
    /// </summary>
    public ColorBarInstructionSet CreateInstruction()
    {
        FixedColorizerSettings? fixedSettings;
        return CreateInstruction(_facade, _convertDoubleToDisplayString, _colorizer.GetStops(),
            UsingFixedStops(_colorizer, out fixedSettings)
                ? fixedSettings
                : null);
    }

    /// <summary>
    /// Fixed stops apply only to a WorkingColorizer whose creation method is Fixed; any other
    /// colorizer yields false with null settings.
    /// </summary>
    private bool UsingFixedStops(IColorizer colorizer, out FixedColorizerSettings? fixedSettings)
    {
        fixedSettings = null;
        if (colorizer is not WorkingColorizer wc || wc.Settings.CreationMethod != StopCreationMethod.Fixed)
        {
            return false;
        }

        fixedSettings = wc.Settings.FixedColorizerSettings;
        return true;
    }
    
    public static ColorBarInstructionSet CreateInstruction(
        IFacade facade,
        IConvertDoubleToDisplayString convertDoubleToDisplayString,
        IHaveColorStops? workingStops,
        FixedColorizerSettings? fixedSettings = null
        )
    {
        // Missing or invalid stops produce an invalid instruction set instead of a bar.
        if (workingStops == null || workingStops is InvalidColorStops)
        {
            return new InvalidColorBarInstructionSet();
        }

        // Stops are reversed to descending order so the bar is laid out from the highest value at
        // the top down to the lowest.
        var stops =  workingStops.GetStopsAscendingOrder().ToList();
        stops.Reverse();
        double totalValueSpan = workingStops.GetValueRange();

        // An infinite end would make every fraction of the span zero or NaN, so the end value and
        // the span are replaced with finite ones first.
        var needsAdjustment =
            InfiniteEndStopsAdjustment.NeedsAdjustment(stops, totalValueSpan, out var adjustment);
        if (needsAdjustment)
        {
            totalValueSpan = adjustment.AdjustedTotalValueSpan;
        }

        var stopInstructions = new List<IColorBarStopInstruction>();
        var currentDecimalPercentOfBar = 0.0;
        // Each instruction starts where the previous one ended, so positions accumulate along the
        // bar; for example fractions 0.4 and 0.6 place the second stop at 0.4.
        void pushInstruction(StopInstructionViewModel instruction)
        {
            instruction.DecimalPercentageAlongBar = currentDecimalPercentOfBar;
            stopInstructions.Add(instruction);
            currentDecimalPercentOfBar += instruction.DecimalPercentOfBar;
        }

        for (var i = 0; i < stops.Count; i++)
        {
            var currentStop = stops[i];
            var tickMark = TickMark.CreateStandard(TickLabel.Create(currentStop, convertDoubleToDisplayString));

            // The lowest stop has no stop below it, so it gets only a tick mark and adds no
            // transition region.
            if (i == stops.Count - 1)
            {
                pushInstruction(StopInstructionViewModel.CreateJustATickMark(tickMark, currentStop));
                break;
            }

            var nextStop = stops[i + 1];

            var currentStopValue = currentStop.Value;
            var nextStopValue = nextStop.Value;
            if (needsAdjustment)
            {
                // Only the first and last stop values are swapped for the adjusted limits;
                // interior stop values are used as they are.
                if (i == 0)
                {
                    currentStopValue = adjustment.HighLimitValue;
                }

                if (i + 1 == stops.Count - 1)
                {
                    nextStopValue = adjustment.LowLimitValue;
                }
            }

            // The region's share of the bar is its value gap over the total span; for example
            // stops at 10 and 5 on a span of 20 give 0.25.
            ColorizedStopInstructionViewModel instruction = new(
                Math.Abs(currentStopValue - nextStopValue) / totalValueSpan,
                tickMark,
                StopColorPickerVm.CreateForBelowColor(currentStop,
                    info => SetColorizerStopColorCommand.ModifyBelowColor(facade, currentStop.StopColor,
                        info.initial,
                        info.result),
                    ColorPickerArrowDirection.Down),
                StopColorPickerVm.CreateForAboveColor(nextStop,
                    info => SetColorizerStopColorCommand.ModifyAboveColor(facade, nextStop.StopColor, info.initial,
                        info.result),
                    ColorPickerArrowDirection.Up),
                currentStop);
            pushInstruction(instruction);
        }

        if (fixedSettings != null)
        {
            return ColorBarInstructionSetWithFixedStops.Create(stopInstructions, facade, fixedSettings);
        }
        return new ColorBarInstructionSet(stopInstructions);
    }
}

/// <summary>
/// Finite replacement values for infinite bar ends and the enlarged value span they require.
/// </summary>
public record struct InfiniteEndStopsAdjustment
{
    public double HighLimitValue { readonly get; private set; }
    public double LowLimitValue { readonly get; private set; }


    public double AdjustedTotalValueSpan { readonly get; private set; }

    /// <summary>
    /// Each end that is NaN or infinite is replaced; when both are, the high end is replaced first
    /// and the low end after it.
    /// </summary>
    public static bool NeedsAdjustment(List<WorkingColorStop> stops, double totalValueSpan,
        out InfiniteEndStopsAdjustment adjustment)
    {
        var needsAdjustment = false;

        // Sketchy, Don't trust the passed in properties, because the stops may be the interior stops... ? not sure..
        // to be saffe, we'll get the end properties from stops list,
        var validStopValues = stops.Select(s => s.Value).Where(v => !v.IsNaNOrInfinity())
            .ToList();

        var highLimitValue = stops[0].Value;
        var lowLimitValue = stops.Last().Value;

        adjustment = new InfiniteEndStopsAdjustment
        {
            HighLimitValue = highLimitValue, LowLimitValue = lowLimitValue
        };
        
        // we need to use this value to define the values on the ends, so that the distance between them is only some
        // fixed portion of the total bar so they are not working with 100s of millimeters to make their small adjustments
        if (highLimitValue.IsNaNOrInfinity())
        {
           adjustment.HighLimitValue = ReplaceInfiniteWithPercentOfRange(ref totalValueSpan,
               valueToAdd => validStopValues.Max() + valueToAdd);
            needsAdjustment = true;
        }
        if (lowLimitValue.IsNaNOrInfinity())
        {
            adjustment.LowLimitValue = ReplaceInfiniteWithPercentOfRange(ref totalValueSpan,
                valueToRemove => validStopValues.Min() - valueToRemove);
            needsAdjustment = true;
        }

        adjustment.AdjustedTotalValueSpan = totalValueSpan;
        return needsAdjustment;
    }

    /// <summary>
    /// Grows the span by the reserved percentage and places the end that far beyond the finite
    /// values; for example a span of 50 becomes 55 and the end sits 5 past the nearest finite stop.
    /// </summary>
    private static double ReplaceInfiniteWithPercentOfRange(ref double totalValueSpan, Func<double, double> adjustValue)
    {
        var additionalBarValueForEndStops =
            ColorBarInstructionBuilder.PercentOfBarReservedForAnInfiniteEndStop / 100 * totalValueSpan;

        totalValueSpan += additionalBarValueForEndStops;
        return adjustValue.Invoke(additionalBarValueForEndStops);
    }
}
