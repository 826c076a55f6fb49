namespace GARSALIA.Audio;

internal partial class ToneGeneratorBaseImpl
{
	private CancellationTokenSource? _continuousTone;

	/// <summary>
	/// Beeps the default tone in short slices on a background task until StopContinuousTone.
	/// </summary>
	public void StartContinuousTone()
	{
		if (_continuousTone != null)
			return;

		var tone = new ToneDefinition();
		var cancellation = _continuousTone = new CancellationTokenSource();
		Task.Run(() =>
		{
			try
			{
				while (!cancellation.IsCancellationRequested)
					Console.Beep((int)Math.Round(tone.FrequencyHz), 100);
			}
			catch (Exception e)
			{
				logger.Error("exception while playing the continuous tone", e);
			}
		});
	}

	public void StopContinuousTone()
	{
		_continuousTone?.Cancel();
		_continuousTone = null;
	}
}
