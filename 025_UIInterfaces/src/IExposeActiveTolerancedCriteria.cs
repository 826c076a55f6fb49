/*
 * A toy view model whose active state is read and set through a pair of methods.
 */
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;

namespace UI.Interfaces;

public interface IExposeActiveTolerancedCriteria : IToyViewModel<IToyWithTolerancedCriteriaSet>
{
	bool GetIsActive();
	void SetIsActive(bool isActive);
}
