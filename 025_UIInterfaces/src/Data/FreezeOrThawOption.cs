/*
 * A two-way choice between freezing and thawing; the default value zero is Freeze.
 */
namespace UI.Interfaces.Data;

public enum FreezeOrThawOption
{
	Freeze,
	Thaw
}
