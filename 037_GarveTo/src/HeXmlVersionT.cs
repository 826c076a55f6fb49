namespace GarveTo {

/// <summary>
/// Version of the HeXML file written by GenerateHeXML; the values are the native SDK's.
/// </summary>
public enum HeXmlVersionT {
}

}
