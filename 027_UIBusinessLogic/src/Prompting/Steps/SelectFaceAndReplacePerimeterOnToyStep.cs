/*
 * Prompt step for picking a single CAD face for a perimeter. It keeps a callback returning a
 * perimeter toy and passes it unchanged to copies, and its new-perimeter hook does nothing.
 */
using System;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Graphics;
using GARSALIA.Instruments;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.Prompting.Steps;

public class SelectFaceAndReplacePerimeterOnToyStep : SelectFacesForPerimetersStepBase
{
    private readonly Func<PerimeterToy> _perimeterToyHolder;
    public SelectFaceAndReplacePerimeterOnToyStep(IFacade facade, Func<PerimeterToy> perimeterToyHolder) : base(facade, () => PromptingStrings.SelectFaceForPerimeterPrompt)
    {
        _perimeterToyHolder = perimeterToyHolder;
    }

    public override bool AllowMultipleSelection => false;

    protected override void DoSomethingWithNewPerimeter(Perimeter perimeter)
    {
    }

    protected override IPromptStep OnMakeCopy()
    {
        // Copies share the same facade and perimeter-toy callback.
        return new SelectFaceAndReplacePerimeterOnToyStep(Facade, _perimeterToyHolder);
    }
}
