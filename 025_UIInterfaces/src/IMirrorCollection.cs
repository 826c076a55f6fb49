/*
 * Keeps mirror objects for originals, maps each mirror back to its original, and updates through
 * lists of items to mirror and items to remove.
 */
namespace UI.Interfaces;

public interface IMirrorCollection<TObj, TMirrorObj>
{
	IList<TMirrorObj> MirroredObjects { get; }

	TObj GetOriginal(TMirrorObj mirrorObj);

	void UpdateMirrored(List<TObj> toMirror, IEnumerable<TMirrorObj> toRemove);
}
