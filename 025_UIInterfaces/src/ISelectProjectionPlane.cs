/*
 * A refreshable selector whose data context holds projection settings.
 */
using UI.Interfaces.Data;
using UI.Interfaces.Managers;

namespace UI.Interfaces;

public interface ISelectProjectionPlane : IRefreshable
{
	IHaveProjectionSettings DataContext { get; }
}
