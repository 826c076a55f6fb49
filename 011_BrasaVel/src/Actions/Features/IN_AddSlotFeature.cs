/*
 * Scripting action that creates a slot construction with SlotBehavior and lets scripts choose the
 * slot type by its enum name. SlotType travels as a string: OnSetThisFromCommand reads it from the
 * construction's SlotBehaviorSettings, HarvestResults parses it back and writes it into those
 * settings, and AutoCompleteSource offers the enum for completion.
 */
using System.Collections.Generic;
using System.ComponentModel;
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Toys;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;

namespace BrasaVel.Actions.Features;

[Category("Features")]
[ExposeToScripting(Description = "Adds a slot feature.")]
public class IN_AddSlotFeature : IN_AddFeature
{
    public IN_AddSlotFeature()
    {
        this._behavior = new SlotBehavior();
    }

    /// <summary>
    /// The slotType default "Round" matches the property initializer, so both constructors start
    /// with the same slot type.
    /// </summary>
    public IN_AddSlotFeature(string parent = null, List<string> inputs = null, string customName = null, bool setMeasurementTarget = false, bool useProjectionPlane = true, string slotType = "Round")
        : base(new SlotBehavior(), parent, inputs, customName, setMeasurementTarget, useProjectionPlane)
    {
        this.SlotType = slotType;
    }

    protected override void OnSetThisFromCommand(CreateConstructionCommand cmd)
    {
        var slot = cmd.NewToy;
        if (slot is null) return;

        // Enum.GetName turns the stored TypeOfSlot value into its name, the form SlotType keeps.
        this.SlotType = System.Enum.GetName(typeof(GARSALIA.Geometry.Slot.TypeOfSlot), (slot.Behavior.Settings as SlotBehaviorSettings).SlotType);
    }

    protected override void HarvestResults()
    {
        base.HarvestResults();

        var slot = _command?.NewToy;
        if (slot is null) return;

        InputValidator.Parse<GARSALIA.Geometry.Slot.TypeOfSlot>(() => this.SlotType, out System.Enum mySlotType);

        var settings = slot.Behavior.Settings as SlotBehaviorSettings;

        if (settings != null)
        {
            // The settings are written only when the parsed type differs; for example, SlotType
            // "Round" on a construction already set to Round leaves the settings untouched. Null
            // settings skip the update, but Actual is still built.
            if (!settings.SlotType.Equals(mySlotType))
            {
                settings.SlotType = (GARSALIA.Geometry.Slot.TypeOfSlot)mySlotType;
            }
        }

        var slotToy = ((Construction)this.NewFeature.Object.GetToy()).GetActual();
        this.Actual = new IN_Slot(
            this._command.Facade.ViewModelManager.ViewModelForToy(slotToy)
            as UI.BusinessLogic.ViewModels.Toys.PhysicalToys.SlotToyViewModel);
    }

    /// <summary>
    /// Gets the measurement result of the input.
    /// </summary>
    /// <value>The actual.</value>
    [Output("Measurement result of the input")]
    public IN_Slot Actual { get; private set; }

    /// <summary>
    /// Gets the Nominal (if provided)
    /// </summary>
    /// <value>The nominal.</value>
    [Output("The Nominal")]
    [Deprecated(DeprecationReason.Superseded, "04/15/2024")]
    public IN_Slot Nominal { get; private set; }

    /// <summary>
    /// Gives the enum type for the SlotType property and (null, null) for any other property name.
    /// </summary>
    [AutoCompleteEnum]
    public static (System.Type, List<string>) AutoCompleteSource(UI.Interfaces.Data.IFacade facade, string propertyName)
    {
        if (propertyName == nameof(SlotType))
        {
            return (typeof(GARSALIA.Geometry.Slot.TypeOfSlot), null);
        }

        return (null, null);
    }

    /// <summary>
    /// Held as the enum member name, defaulting to the name of TypeOfSlot.Round.
    /// </summary>
    [EnumInput("Slot type", typeof(GARSALIA.Geometry.Slot.TypeOfSlot), 5, ExcludeFromValidation = true)]
    public string SlotType { get; set; } = System.Enum.GetName(typeof(GARSALIA.Geometry.Slot.TypeOfSlot), GARSALIA.Geometry.Slot.TypeOfSlot.Round);
}
