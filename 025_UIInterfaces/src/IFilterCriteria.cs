/*
 * Lists the criteria types that a view should hide.
 */
using GARSALIA.Data.Metrology;

namespace UI.Interfaces;

public interface IFilterCriteria
{
	List<Criteria> CriteriaTypesToHide();
}
