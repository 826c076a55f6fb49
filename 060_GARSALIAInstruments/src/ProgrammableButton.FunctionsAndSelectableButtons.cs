/*
 * Two enums of button codes: ProgrammableButtonFunctions uses -1 for Nothing and values from 1 to
 * 10, while UserSelectableProgrammableButtons starts at 1000, so their numeric ranges never
 * overlap.
 */
namespace GARSALIA.Instruments;

public enum ProgrammableButtonFunctions
{
    Nothing = -1,
    MeasureStop = 1,
    IterateMeasProfile = 2,
    SendUpdate = 3,
    PlayToyFunction = 7,
    GuiHomeButtonFunction = 8,
    MakeObject = 9,
    CONTACT = 10
}

public enum UserSelectableProgrammableButtons
{
    NextConfirm  = 1000,
    DeleteLastMeasurement = 1001,
    DeleteLastFeature = 1002,
    PreviousFeature = 1003,
    ToggleCloudAndClippingPlane = 1004,
    FitAll = 1005,
    FitSelected = 1006,
    IterateSelectableTarget = 1007,
    IterateSelTargTooling = 1008,
    RunPlayAction = 1100,
    Remeasure = 1101
}
