using GARSALIA.Core;
using GARSALIA.Data.Metrology.Physical_Toys;

namespace UI.Interfaces.Data;
public interface ICloudSelection : IIndexBasedComponentSelection
{
	Cloud Cloud { get; }

	/// <summary>
	/// This method reduces the selected points to the best point if it has a DeviationPoint (will this fail if there are no deviation points in the set)
	/// </summary>
	void ReduceToBestPoint();

	/// <summary>
	/// The selected points, given in world coordinates.
	/// </summary>
	List<NVector3> SelectedPointsInWorld { get; }
}
