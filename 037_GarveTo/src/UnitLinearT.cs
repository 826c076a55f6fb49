namespace GarveTo {

/// <summary>
/// Linear unit of the generated output; the values are the native SDK's.
/// </summary>
public enum UnitLinearT {
}

}
