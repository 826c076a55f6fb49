/*
 * Tone generator that ignores every call, so calling code can run without producing any sound.
 */
namespace GARSALIA.Audio;

internal class ToneGeneratorTestDouble : IToneGenerator
{
	public void PlayTones(IEnumerable<ToneDefinition> tones, double portamentoTime)
	{
	}

	public void SetContinuousToneParameters(double frequencyHz, double volume, double portamentoTime)
	{
	}

	public void StartContinuousTone()
	{
	}

	public void StopContinuousTone()
	{
	}
}
