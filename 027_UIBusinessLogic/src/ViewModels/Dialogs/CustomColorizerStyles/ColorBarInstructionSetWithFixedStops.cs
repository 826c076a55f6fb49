using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.ViewModels.Dialogs.CustomColorizerStyles;

/// <summary>
/// This class adds additional UI Struture to color bar instruction sets, so the view models can utilize the
/// objects to ouput the instructions onto the page.
/// </summary>
public class ColorBarInstructionSetWithFixedStops : ColorBarInstructionSet
{
    /// <summary>
    /// Deferred factory so fresh fixed-stop editors are built from the instructions each time they
    /// are requested.
    /// </summary>
    private readonly Func<List<EditFixedStopViewModel>> _createFixedInstructions;
    
    
    private ColorBarInstructionSetWithFixedStops(
        Func<List<EditFixedStopViewModel>> createFixedInstructions,
        List<IColorBarStopInstruction> instructions)
        : base(instructions)
    {
        _createFixedInstructions = createFixedInstructions;
    }


    /// <summary>
    /// Every bar instruction gets a fixed-stop editor built from the same facade and fixed
    /// settings.
    /// </summary>
    public static ColorBarInstructionSet Create(List<IColorBarStopInstruction> instructions, IFacade facade, 
        FixedColorizerSettings settings)
        =>
            new ColorBarInstructionSetWithFixedStops(() => instructions
                .Select(i =>
                    EditFixedStopViewModel.Create(facade,
                        i,
                        settings))
                .ToList(),
                instructions);

    /// <summary>
    /// Copies share the source's factory and instruction list rather than copying instructions,
    /// unlike the base copy constructor.
    /// </summary>
    public ColorBarInstructionSetWithFixedStops(ColorBarInstructionSetWithFixedStops set):
        this(set._createFixedInstructions,
            set.Instructions)
    {
    }
    /// <summary>
    /// Creates all the fixed instruction items which will be outputed to the page to allow editing the fixed colors and values.
    ///
    /// Each stop yields its fixed stop instruction, followed by its add-new-stop instruction when it has one.
    /// </summary>
    public List<IFixedStopInstructionViewModel> CreateFixedInstructions()
    {
        var fixedInstructions = new List<IFixedStopInstructionViewModel>();
        var viewModelInstructions = _createFixedInstructions();
        foreach (var vmInstruction in viewModelInstructions)
        {
            fixedInstructions.Add(vmInstruction.FixedStopInstruction);
            if (vmInstruction.AddNewStopInstruction is not null)
            {
                fixedInstructions.Add(vmInstruction.AddNewStopInstruction);
            }
        }
        return fixedInstructions;
    }

    /// <summary>
    /// Fixed-stop sets compare only their instructions; the factory is not part of equality.
    /// </summary>
    private bool Equals(ColorBarInstructionSetWithFixedStops? other)
    {
        return other is not null && base.Equals(other);
    }

    public override bool Equals(object? obj)
    {
        if (obj is null)
        {
            return false;
        }

        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        if (obj.GetType() != GetType())
        {
            return false;
        }

        return Equals((ColorBarInstructionSetWithFixedStops)obj);
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }
}
