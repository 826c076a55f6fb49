/*
 * Sound player that does nothing: play requests are ignored and no temporary path is reported.
 */
namespace GARSALIA.Audio;

internal class SoundFilePlayerTestDouble : ISoundFilePlayer
{
	public void PlaySoundFile(string soundFile, double volume)
	{
	}

	public string? GetTemporarySoundFilePath()
	{
		return null;
	}
}
