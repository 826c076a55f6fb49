/*
 * Plays tone sequences by beeping each tone in order, with frequency and duration rounded to whole
 * numbers; null or empty input returns at once, and errors are logged.
 */
using GARSALIA.Logging;

namespace GARSALIA.Audio;

internal partial class ToneGeneratorBaseImpl : IToneGenerator
{
	private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("ToneGeneratorBaseImpl");

	public void PlayTones(IEnumerable<ToneDefinition> tones, double portamentoTime)
	{
		if (tones == null || !tones.Any())
			return;

		try
		{
			// Console.Beep blocks for each duration, so the call returns only after the whole
			// sequence has played.
			foreach (var tone in tones)
				Console.Beep((int)Math.Round(tone.FrequencyHz), (int)Math.Round(tone.DurationMs));
		}
		catch (Exception e)
		{
			logger.Error("exception while playing tones", e);
		}
	}

	public void SetContinuousToneParameters(double frequencyHz, double volume, double portamentoTime)
	{
	}
}
