/*
 * A display value read through a replaceable DataSource function; it is refreshable and checked
 * for enablement.
 */
using UI.Interfaces.Data;

namespace UI.Interfaces;

public interface IHaveDataSource<TBldgNullable> : IDisplayProperty, IRefreshable, IHaveEnabledCheck
{
	Func<TBldgNullable> DataSource { get; set; }
}
