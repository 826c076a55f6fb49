/*
 * Defines a tone as frequency, duration and volume, defaulting to 440 Hz for 500 ms at full
 * volume, plus the tone generator contract.
 */
namespace GARSALIA.Audio;

public class ToneDefinition
{
	public double FrequencyHz = 440;
	public double DurationMs = 500;
	public double Volume = 1;
}

public interface IToneGenerator
{
	public void PlayTones(IEnumerable<ToneDefinition> tones, double portamentoTime);

	public void SetContinuousToneParameters(double frequencyHz, double volume, double portamentoTime);

	public void StartContinuousTone();

	public void StopContinuousTone();
}
