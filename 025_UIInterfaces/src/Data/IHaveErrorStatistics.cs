/*
 * An object that exposes a toy and also provides bindable error statistics.
 */
namespace UI.Interfaces.Data;

using GARSALIA.Data.Framework;

public interface IHaveErrorStatistics : IExposeToy, IExposeToy<Toy>
{
    IStatisticsBindable Statistics { get; }
}
