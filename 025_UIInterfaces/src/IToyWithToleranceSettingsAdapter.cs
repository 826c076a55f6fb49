using GARSALIA.Core;
using GARSALIA.Data.Framework;

namespace UI.Interfaces;

public interface IToyWithToleranceSettingsAdapter : IToyWithTolerance
{
	/// <summary>
	/// Returns a separate adapter for user-defined tolerance over this toy.
	/// </summary>
	IToyWithTolerance CreateToyWithUserDefinedToleranceAdapter();
}
