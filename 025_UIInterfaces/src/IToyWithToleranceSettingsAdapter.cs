/*
 * A toy tolerance adapter that also provides settings and creates a user-defined tolerance
 * adapter.
 */
using GARSALIA.Core;
using GARSALIA.Core.Tolerance;
using GARSALIA.Data.Framework;

namespace UI.Interfaces;

public interface IToyWithToleranceSettingsAdapter : IToyWithTolerance, IToleranceSettingsProvider
{
	IToyWithTolerance CreateToyWithUserDefinedToleranceAdapter();
}
