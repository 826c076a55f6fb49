/*
 * Seeds new offset planes from the working frame, which is the zero default, or from CAD.
 */
namespace UI.BusinessLogic.ViewModels;

public enum MakeNewOffsetPlanesSeedOptions
{
    FromWorkingFrame,
    FromCAD
}
