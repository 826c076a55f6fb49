using GARSALIA.Core;
using GARSALIA.Data.Framework;

namespace UI.Interfaces.Data;

public interface IClipboardBucket
{
	/// <summary>
	/// Cubbies that can be pasted
	/// </summary>
	GarsaliaThreadSafeList<Cubby> Contents { get; }

	/// <summary>
	/// If there is data in the clip.
	/// </summary>
	bool HasData { get; }

	/// <summary>
	/// Mirrors the fromCut flag from SetContent; ClearClipboard resets it to false.
	/// </summary>
	bool FromCut { get; }

	/// <summary>
	/// When something is cut, the set to move should be included here.
	/// </summary>
	void SetContent(IEnumerable<Cubby> cubbies, bool fromCut);

	/// <summary>
	/// This is called to ensure that the IClipboardBucket can remove items.
	/// </summary>
	void OnCubbiesRemoved(IEnumerable<Cubby> cubbies);

	/// <summary>
	/// Removes clip contents and sets FromCut to false.
	/// </summary>
	void ClearClipboard();

	/// <summary>
	/// Separate from ClearClipboard, which also empties the contents.
	/// </summary>
	void RemoveCutMarkers();
}
