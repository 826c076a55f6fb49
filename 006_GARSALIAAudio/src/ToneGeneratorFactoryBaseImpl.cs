/*
 * Hands out a single shared ToneGeneratorBaseImpl, created once when the class is first used.
 */
namespace GARSALIA.Audio;

public static class ToneGeneratorFactoryBaseImpl
{
	private static readonly IToneGenerator _instance;

	public static IToneGenerator GetInstance()
	{
		return _instance;
	}

	static ToneGeneratorFactoryBaseImpl()
	{
		_instance = new ToneGeneratorBaseImpl();
	}
}
