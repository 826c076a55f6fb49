/*
 * Holds one ToneGeneratorWASAPI, built by the static constructor on first use of the class, and
 * every GetInstance call returns that same object.
 */
namespace GARSALIA.Audio.WASAPI
{
    public static class ToneGeneratorFactoryWASAPI
    {
        private static readonly IToneGenerator _instance;

        public static IToneGenerator GetInstance()
        {
            return _instance;
        }

        static ToneGeneratorFactoryWASAPI()
        {
            _instance = new ToneGeneratorWASAPI();
        }
    }
}
