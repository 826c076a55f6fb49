namespace GarveTo {

/// <summary>
/// Result code of the SDK calls; the values are the native SDK's.
/// </summary>
public enum RcT {
}

}
