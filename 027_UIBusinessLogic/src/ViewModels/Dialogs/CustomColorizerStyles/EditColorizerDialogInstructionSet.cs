using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.ViewModels.Dialogs.CustomColorizerStyles;

/// <summary>
/// Wraps an instruction set and adds the control height the edit dialog needs to give each row a
/// minimum height.
/// </summary>
public class EditColorizerDialogInstructionSet : IColorBarInstructionSet, IEditColorizerDialogInstructionSet
{
    private readonly IColorBarInstructionSet _instructionSet;
    private readonly double _desiredMinimumControlHeight;
    private readonly double _desiredMinimumInstructionRowHeight;

    public EditColorizerDialogInstructionSet(IColorBarInstructionSet instructionSet,
        double desiredMinimumControlHeight, double desiredMinimumInstructionRowHeight)
    {
        _instructionSet = instructionSet;
        _desiredMinimumControlHeight = desiredMinimumControlHeight;
        _desiredMinimumInstructionRowHeight = desiredMinimumInstructionRowHeight;
    }

   
    /// <summary>
    /// The NonScrollableEditColorizerDialog needs feedback on how tall to make the colorizer bar in order to allow
    /// the instruction rows below it to have a minumim height of desiredInstructionRowHeight
    /// </summary>
    public double GetDesiredControlHeight()
    {
        var instructionHeights = Instructions.Select(i => i.DecimalPercentOfBar).ToList();

        return GetControlSizeThatAllowsRowsToHaveMinimumHeight(instructionHeights,
            _desiredMinimumControlHeight,
            _desiredMinimumInstructionRowHeight);
    }

    /// <summary>
    /// Scales the control up so the thinnest nonzero finite row reaches the desired row height; for
    /// example a smallest share 0.05 of a 200 control gives 10, so a wanted row of 20 returns 400.
    /// </summary>
    public static double GetControlSizeThatAllowsRowsToHaveMinimumHeight(
        List<double> rowHeights,
        double desiredMinimumControlHeight,
        double desiredInstructionRowHeight)
    {
        var lowestPercent = double.MaxValue;

        foreach (var iHeight in rowHeights)
        {
            // Zero-height rows, such as the final tick-mark-only stop, are skipped because they
            // would demand an infinite control height.
            if (iHeight.IsZeroWithinTolerance())
            {
                continue;
            }

            if (iHeight.IsNaNOrInfinity())
            {
                continue;
            }

            if (iHeight < lowestPercent)
            {
                lowestPercent = iHeight;
            }
        }

        // With no usable rows the lowest share stays at double.MaxValue, so the desired minimum
        // control height is returned unchanged.
        var possibleRowHeight = lowestPercent * desiredMinimumControlHeight;

        if (possibleRowHeight < desiredInstructionRowHeight)
        {
            var ratio = desiredInstructionRowHeight / possibleRowHeight;

            return desiredMinimumControlHeight * ratio;
        }

        return desiredMinimumControlHeight;
    }

    #region Pass-throughs
    /**
     * While this is odd implemented this way, this allows the view model to consider what to do with the bar ui
     * on wide or small monitors. The colorizer is what needs to decide how the UI for it should be constructed,
     * while the UI is what tells the view model how much space it wants.
     */
    
    public double DesiredControlHeight => GetDesiredControlHeight();
    public List<IColorBarStopInstruction> Instructions => _instructionSet.Instructions;

    #endregion Pass-throughs
}
