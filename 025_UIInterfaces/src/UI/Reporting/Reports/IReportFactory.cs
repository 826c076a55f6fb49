/*
 * Creates a report for a reportable toy and a facade; SPCComposite defaults to false.
 */
using GARSALIA.Data.Framework;
using UI.Interfaces.Data;

namespace UI.Reporting.Reports;

public interface IReportFactory
{
    IReport GetNewReportFromObjectType(Toy reportableToy, IFacade facade, bool SPCComposite = false);
}
