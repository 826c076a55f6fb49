/*
 * Lists the option categories, from interface and selection through units, tolerance, GD&T and
 * reporting.
 */
namespace UI.Interfaces.Settings;

public enum Options
{
    InterfaceOptions,
    SelectionOptions,
    GraphicsOptions,
    CADOptions,
    UnitsOptions,
    MeasurementOptions,
    ToleranceOptions,
    DefaultColorOptions,
    GDTOptions,
    ReportingOptions,
}
