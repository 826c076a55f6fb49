/*
 * Base for alignment reports: exposes the reported toy as an Alignment, plus its behavior settings
 * and tolerance, all re-read from the toy on each access.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.ViewModels.Toys.Alignments;
using AlignmentToy = GARSALIA.Data.Metrology.Alignment;


namespace UI.Reporting.Wpf.Reports.AlignmentReports
{

  public abstract class AlignmentReport : TableReport
  {

    /// <summary>
    /// The as-cast yields null for a toy that is not an Alignment; Settings and Tolerance then
    /// throw when they dereference it.
    /// </summary>
    protected AlignmentToy Alignment => ToyVmToReport.GetToy() as AlignmentToy;
    protected AlignmentSettingsBase Settings => Alignment.Behavior.Settings;
    protected IToleranceDeviation Tolerance => Alignment.GetTolerance();

  }

}
