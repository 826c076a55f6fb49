/*
 * Hands out a single shared SoundFilePlayerTestDouble, created once when the class is first used.
 */
namespace GARSALIA.Audio;

public static class SoundFilePlayerFactoryTestDouble
{
	private static readonly ISoundFilePlayer _instance;

	public static ISoundFilePlayer GetInstance()
	{
		return _instance;
	}

	static SoundFilePlayerFactoryTestDouble()
	{
		_instance = new SoundFilePlayerTestDouble();
	}
}
