/*
 * Hands out a single shared ToneGeneratorTestDouble, created once when the class is first used.
 */
namespace GARSALIA.Audio;

public static class ToneGeneratorFactoryTestDouble
{
	private static readonly IToneGenerator _instance;

	public static IToneGenerator GetInstance()
	{
		return _instance;
	}

	static ToneGeneratorFactoryTestDouble()
	{
		_instance = new ToneGeneratorTestDouble();
	}
}
