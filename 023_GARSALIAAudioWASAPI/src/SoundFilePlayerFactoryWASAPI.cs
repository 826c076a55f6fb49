/*
 * Holds one SoundFilePlayerWASAPI, built by the static constructor on first use of the class, and
 * every GetInstance call returns that same object.
 */
namespace GARSALIA.Audio.WASAPI
{
    public static class SoundFilePlayerFactoryWASAPI
    {
        private static readonly ISoundFilePlayer _instance;

        public static ISoundFilePlayer GetInstance()
        {
            return _instance;
        }

        static SoundFilePlayerFactoryWASAPI()
        {
            _instance = new SoundFilePlayerWASAPI();
        }
    }
}
