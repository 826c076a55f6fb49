/*
 * Builds an output action whose parameters carry a feature name, an "X of Y" text and an integer
 * tolerance state, and reads them back by name. CreateActionWithParameters adds all three through
 * UpdateOrAdd. The getters look them up with the same name constants and return "Not set" or -1
 * when a parameter is missing or has another type.
 */
using System.Diagnostics;
using GARSALIA.Core;

namespace GARSALIA.Instruments;

[DebuggerDisplay("{name}, featureName: {FeatureName}, xOfY: {XOfY}")]
[Blur("WriteToInstrumentAction")]
public class WriteToInstrumentAction : InstrumentAction, IUiDisplayUpdate
{
    /// <summary>
    /// These constants are the shared keys for writing and for reading parameters, so both sides
    /// must use them.
    /// </summary>
    public static readonly string ParamName_FeatureName = "Feature Name";
    public static readonly string ParamName_XOfY = "X of Y";
    public static readonly string ParamName_TolState = "InTol1OutTol0";

    /// <summary>
    /// Only this constructor sets the name. The reading and copy constructors leave it to the base.
    /// </summary>
    public WriteToInstrumentAction() : base(AcType.OUTPUT) => SetName();

    public void CreateStringLine(string nameOfLine, string? contentsOfLine = null)
    {
        var aNewActionParamString = new ActionParamString(nameOfLine, contentsOfLine, false);
        UpdateOrAdd(aNewActionParamString);
    }

    protected WriteToInstrumentAction(BlurSerializer s) : base(s)
    {
    }

    public WriteToInstrumentAction(WriteToInstrumentAction src) : base(src)
    {
    }

    private void SetName()
    {
        name = "WriteToInstrument";
    }

    public static WriteToInstrumentAction CreateActionWithParameters(string featureName, string xOfY, int inTol1outTol0)
    {
        var aNewDisplayUpdate = new WriteToInstrumentAction();
        aNewDisplayUpdate.CreateStringLine(ParamName_FeatureName, featureName);
        aNewDisplayUpdate.CreateStringLine(ParamName_XOfY, xOfY);
        // Example: calling this with ("Hole A", "2 of 5", 1) gives FeatureName "Hole A", XOfY "2
        // of 5" and ToleranceState 1.
        aNewDisplayUpdate.CreateToleranceState(inTol1outTol0);
        return aNewDisplayUpdate;
    }

    private void CreateToleranceState(int value)
    {
        var intActionParameter = new ActionParamInt(ParamName_TolState, value);
        UpdateOrAdd(intActionParameter);
    }


    private string GetParameterValue(string parameterName) =>
        (GetParameterByName(parameterName) as IActionParamString)?.value ?? "Not set";

    public string FeatureName => GetParameterValue(ParamName_FeatureName);
    public string XOfY => GetParameterValue(ParamName_XOfY);

    /// <summary>
    /// -1 is returned when no integer parameter has this name.
    /// </summary>
    public int ToleranceState => GetParameterByName(ParamName_TolState) is IActionParamInt param ? param.value : -1;
}
