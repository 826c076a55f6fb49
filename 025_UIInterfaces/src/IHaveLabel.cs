using UI.Interfaces.Data;

namespace UI.Interfaces;

/// <summary>
/// An object that exposes a <see cref="Label"/> text display property.
/// </summary>
public interface IHaveLabel
{
	/// <summary>
	/// Read-only here; implementers decide how the text is produced.
	/// </summary>
	string Label { get; }
}
