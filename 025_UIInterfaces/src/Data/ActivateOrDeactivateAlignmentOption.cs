/*
 * A two-way choice between activating and deactivating an alignment.
 */
namespace UI.Interfaces.Data;

public enum ActivateOrDeactivateAlignmentOption
{
	Activate,
	Deactivate
}
