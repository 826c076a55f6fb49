namespace GarveTo {

/// <summary>
/// Pressure unit of the generated output; the values are the native SDK's.
/// </summary>
public enum UnitPressureT {
}

}
