/*
 * Hands out a single shared SoundFilePlayerBaseImpl, created once when the class is first used.
 */
namespace GARSALIA.Audio;

public static class SoundFilePlayerFactoryBaseImpl
{
	private static readonly ISoundFilePlayer _instance;

	public static ISoundFilePlayer GetInstance()
	{
		return _instance;
	}

	static SoundFilePlayerFactoryBaseImpl()
	{
		_instance = new SoundFilePlayerBaseImpl();
	}
}
