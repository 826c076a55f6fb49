using System.Xml.Serialization;

namespace GARSALIA.Data.Metrology.Instruments;

/// <summary>
/// Choose to have on per point outputs for boundary and surface
/// or to merge all results together, or to sort and merge based on
/// output settings
/// </summary>
public enum MeasurementTriggerOutputMode
{
    /// <summary>
    /// AllTogether merges the results; SortedByTrigger splits them by trigger.
    /// </summary>
    AllTogether,
    SortedByTrigger
}
