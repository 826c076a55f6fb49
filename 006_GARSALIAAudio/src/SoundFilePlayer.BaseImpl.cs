/*
 * Plays WAV sounds embedded in the assembly through NAudio, one at a time. PlaySoundFile finds the
 * resource stream and stops and disposes the output held in _previous. It then plays the new
 * stream and disposes that stream's reader and the stream once playback stops. Failures are
 * logged, not thrown.
 */
using NAudio.Wave;

using GARSALIA.Logging;

namespace GARSALIA.Audio;

internal class SoundFilePlayerBaseImpl : ISoundFilePlayer, IDisposable
{
	private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("SoundFilePlayerBaseImpl");

	private WaveOutEvent? _previous;

	public string? GetTemporarySoundFilePath()
	{
		return null;
	}

	/// <summary>
	/// Clamps to 0..1, scales to 0..65535 and copies the result into both 16-bit halves; 0.5 gives
	/// 32768, packed as 0x80008000.
	/// </summary>
	private uint GetWaveOutVolumeFromNormalizedVolume(double volume)
	{
		if (volume < 0)
			volume = 0;
		if (volume > 1)
			volume = 1;

		var leftAndRightVolume = (uint)Math.Round(volume * ushort.MaxValue);
		return (leftAndRightVolume << 16) | leftAndRightVolume;
	}

	private Stream? GetSoundFileStream(string soundFile)
	{
		var executingAssembly = System.Reflection.Assembly.GetExecutingAssembly();
		// The resource name is the assembly name, then .SoundFiles., the given name and .wav; a
		// missing resource yields null and nothing plays.
		return executingAssembly.GetManifestResourceStream(executingAssembly.GetName().Name + ".SoundFiles." + soundFile + ".wav");
	}

	public void PlaySoundFile(string soundFile, double volume)
	{
		try
		{
			logger.Trace($"playing {soundFile} at volume={volume}");
			var waveVolume = GetWaveOutVolumeFromNormalizedVolume(volume);

			var soundFileStream = GetSoundFileStream(soundFile);

			if (_previous != null)
			{
				_previous.Stop();
				_previous.Dispose();
			}

			if (soundFileStream != null)
			{
				var audioFileReader = new WaveChannel32(new WaveFileReader(soundFileStream));

				_previous = new WaveOutEvent { Volume = (float)volume };
				_previous.PlaybackStopped += (sender, args) =>
				{
					audioFileReader.Dispose();
					soundFileStream.Dispose();
				};
				_previous.Init(audioFileReader);
				_previous.Play();
			}
		}
		catch (Exception e)
		{
			logger.Error("exception while playing sound file", e);
		}
	}

	public void Dispose()
	{
		_previous?.Dispose();
	}
}
