using NAudio.Wave;

namespace GARSALIA.Tests.Instruments
{
    /// <summary>
    /// 027's InstrumentSoundManager plays these sounds by name (WPF-side, so its names are repeated
    /// here); 006 and 023 read them from the engine assembly as "&lt;assembly&gt;.SoundFiles.&lt;name&gt;.wav"
    /// and 006 opens them with a WaveFileReader.
    /// </summary>
    public class SoundResourceTests
    {
        [Theory]
        [InlineData("cantDoThat")]
        [InlineData("scannerOn")]
        [InlineData("scannerOff")]
        [InlineData("computer-error")]
        [InlineData("instrumentConnected")]
        [InlineData("instrumentDisconnected")]
        public void SoundTheSoundManagerPlaysIsAnEmbeddedWave(string soundFile)
        {
            var engine = typeof(GARSALIA.Audio.ISoundFilePlayer).Assembly;
            using var stream = engine.GetManifestResourceStream(engine.GetName().Name + ".SoundFiles." + soundFile + ".wav");
            Assert.NotNull(stream);

            using var reader = new WaveFileReader(stream);
            Assert.Equal(WaveFormatEncoding.Pcm, reader.WaveFormat.Encoding);
        }
    }
}
