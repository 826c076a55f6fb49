/*
 * Lets the user repeatedly pick perimeters to add to a scan-points instruction inside a scan
 * instruction set. Selected toys are first reduced to the toy that is judged: a perimeter feature
 * to its actual, a geometry construction to its nominal or computed nominal. Circles and slots are
 * added through the geometry-perimeter command and other perimeter toys through the perimeter
 * command. If the set has no scan-points instruction yet, one is created on the first selection
 * and looked up again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Play_Toys;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Commands.Instruments;
using UI.BusinessLogic.Managers;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;


namespace UI.BusinessLogic.Prompting {
  public class AddPerimeterToInputBucketStep : SelectionStep {

    private readonly ToyHolder<ScanInstructionSetToy> _scanInstruction;
    /// <summary>
    /// Called on every check and selection; it returns null while the scan-points instruction does
    /// not exist.
    /// </summary>
    private readonly Func<ScanInstructionToy> _getScanPointsInstruction;
    public AddPerimeterToInputBucketStep(IFacade facade, ToyHolder<ScanInstructionSetToy> scanInstruction, Func<ScanInstructionToy> getScanPointsInstruction)
      : base(facade, () => PromptingStrings.Select_Perimeters) {
      _scanInstruction = scanInstruction;
      _getScanPointsInstruction = getScanPointsInstruction;
    }

    protected override IPromptStep OnMakeCopy() {
      return new AddPerimeterToInputBucketStep(Facade, _scanInstruction, _getScanPointsInstruction);
    }

    public override SelectionManager.SelectionModes AllowedSelectionModes => SelectionManager.SelectionModes.Object;

    protected override bool IsSelectable(Toy toy) {
      toy = BoilDownToSelectableToy(toy);

      // Physical toys are rejected when invalid or when their holder is tagged neither Nominal nor
      // ComputedNominal.
      if (toy is PhysicalToy && (!((PhysicalToy)toy).Valid || !IsNominal(((PhysicalToy)toy).GetFirstHolderOfMe())))
        return false;

      // Circles and slots skip the duplicate check applied to perimeter toys.
      if (toy is CircleToy || toy is SlotToy) //they can always be a perimeter
        return true;

      var eachToy = toy as PerimeterToy;
      if (eachToy == null) return false;
      return CanSelectPerimeter(eachToy);
    }


    bool IsNominal(Cubby cub) {
      return (cub.ChildTag == PrescribedChild.Nominal || cub.ChildTag == PrescribedChild.ComputedNominal);
    }

    /// <summary>
    /// Any other toy is returned unchanged; IsSelectable and OnSelected both call this so they
    /// judge the same toy.
    /// </summary>
    private Toy BoilDownToSelectableToy(Toy toy) {
      var cons = toy as PerimeterFeature;
      if (cons != null)
        return cons.GetActual();

      var geomFunc = toy as GeometryConstruction;
      if (geomFunc != null)
        return geomFunc.GetNominalOrComputedNominal();
      return toy;
    }

    private bool CanSelectPerimeter(PerimeterToy perimToy) {
      var scanInstruction = _getScanPointsInstruction();
      if (scanInstruction == null) //It will add it one.
        return true;

      // Rejects perimeters already in the instruction, so one perimeter is not added twice.
      return !scanInstruction.GetPerimeterToys().Contains(perimToy);
    }

    protected override bool RepeatAfterSelection => true;

    protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource) {
      var instruction = _getScanPointsInstruction();
      // The instruction is created on first selection and fetched again so the new one receives
      // the perimeter.
      if (instruction == null) {
        new AddScanPointsInstructionCommand(Facade, _scanInstruction.Toy, null).Run().Wait();
        instruction = _getScanPointsInstruction();
      }

      var selectedToy = ((IToyViewModel)selectedObjects.First()).GetToy();
      selectedToy = BoilDownToSelectableToy(selectedToy);

      // Circles and slots go through a separate command; past this branch the cast requires the
      // toy to be a PerimeterToy.
      if (selectedToy is CircleToy || selectedToy is SlotToy) {
        var feature = (PhysicalToy)selectedToy;
        new AddGeometryAsPerimeterToScanInstructionCommand(Facade, instruction, feature).Run().Wait();
        return null;
      }

      var perims = new List<PerimeterToy>() { (PerimeterToy)selectedToy };
      new AddPerimeterToScanInstructionCommand(Facade, instruction, perims).Run().Wait();
      return null;
    }




  }
}
