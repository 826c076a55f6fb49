/*
 * Contract for playing a named sound at a volume and reporting an optional temporary path.
 */
namespace GARSALIA.Audio;

public interface ISoundFilePlayer
{
	void PlaySoundFile(string soundFile, double volume);

	string? GetTemporarySoundFilePath();
}
