/*
 * Plays WAV sounds that are embedded as assembly resources, through a native player handle that
 * the constructor creates and Dispose frees. The first time PlaySoundFile sees a name, it copies
 * that resource into a folder under local application data, caches the file path and then hands
 * the path to the native play call. A missing resource or a directory or write error is cached as
 * null, so later calls for that name return at once without trying again. After Dispose the handle
 * is zero and play calls do nothing.
 */
using System;
using System.Collections.Generic;
using System.Composition;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using GARSALIA.Logging;

namespace GARSALIA.Audio.WASAPI
{
    [Export("WASAPI", typeof(ISoundFilePlayer))]
    [Shared]
    internal class SoundFilePlayerWASAPI : ISoundFilePlayer, IDisposable
    {
        /// <summary>
        /// Handle to the native player; zero means creation returned nothing or Dispose has run,
        /// and each public method checks it first.
        /// </summary>
        private nint _soundFilePlayerInstance;
        /// <summary>
        /// Maps a sound name to its extracted file path, or to null when extraction failed, so each
        /// name is looked up and extracted at most once per instance.
        /// </summary>
        private readonly Dictionary<string, string?> _fileToPathLookup;

        /// <summary>
        /// Shared by all instances; it resolves to the local application data folder followed by
        /// Inspire\SoundFiles.
        /// </summary>
        private static readonly string _tempPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Inspire", "SoundFiles");

        public string GetTemporarySoundFilePath()
        {
            return _tempPath;
        }

        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger(nameof(SoundFilePlayerWASAPI));

        public SoundFilePlayerWASAPI()
        {
            _soundFilePlayerInstance = PInvoke.SoundFilePlayer_Create();
            _fileToPathLookup = [];
        }

        public void Dispose()
        {
            // A second Dispose call returns here, so the native release happens only once.
            if (_soundFilePlayerInstance == IntPtr.Zero)
            {
                return;
            }

            PInvoke.SoundFilePlayer_Release(_soundFilePlayerInstance);
            _soundFilePlayerInstance = IntPtr.Zero;

            GC.SuppressFinalize(this);
        }

        public void PlaySoundFile(string soundFile, double volume)
        {
            if (_soundFilePlayerInstance == IntPtr.Zero)
            {
                return;
            }

            // A cache hit, including a cached null, skips extraction and goes straight to the null
            // check below.
            if (!_fileToPathLookup.TryGetValue(soundFile, out var soundFilePath))
            {
                var assembly = Assembly.GetExecutingAssembly();
                // For soundFile "Beep" in an assembly named A, the resource name is
                // "A.SoundFiles.Beep.wav", so the argument is a base name without an extension.
                var stream = assembly.GetManifestResourceStream($"{assembly.GetName().Name}.SoundFiles.{soundFile}.wav");

                if (stream == null)
                {
                    // Caching null makes later calls for this name stop at the null check instead
                    // of searching the resources again.
                    _fileToPathLookup.Add(soundFile, null);
                    return;
                }

                try
                {
                    // CreateDirectory does nothing when the folder already exists, so running it
                    // on each first-time name is harmless.
                    Directory.CreateDirectory(GetTemporarySoundFilePath());
                }
                catch (Exception e)
                {
                    logger.Error($"Unable to create the temporary sound file path for the sound stage! Exception: {e.Message}");
                    _fileToPathLookup.Add(soundFile, null);
                    return;
                }

                var outputFile = Path.Combine(GetTemporarySoundFilePath(), $"{soundFile}.wav");

                try
                {
                    // File.Create overwrites any existing file with this name, so a file left from
                    // an earlier run is replaced with the embedded content.
                    using (var outputStream = File.Create(outputFile))
                    {
                        stream.CopyTo(outputStream);
                        outputStream.Flush();
                        outputStream.Close();
                    }
                }
                catch (Exception e)
                {
                    logger.Error($"Unable to write a temporary sound file for {outputFile}! Exception: {e.Message}");
                    _fileToPathLookup.Add(soundFile, null);
                    return;
                }

                // The path is cached only after the copy finished without an exception.
                _fileToPathLookup.Add(soundFile, outputFile);
                soundFilePath = outputFile;
            }

            if (soundFilePath is null)
            {
                return;
            }

            // CharSet.Unicode on the import passes the path to native code as a UTF-16 string.
            PInvoke.SoundFilePlayer_PlaySoundFile(_soundFilePlayerInstance, soundFilePath);
        }

        /// <summary>
        /// Provides the managed equivalents of the <see cref="GARSALIA.Audio.WASAPIProvider"/> library functions.
        /// </summary>
        private static class PInvoke
        {
            //Need to use a constant for the DLL name in the DllImport statements.
            private const string _providerDLLName = "GARSALIA.Audio.WASAPIProvider.dll";
            private const CallingConvention _providerCallingConvention = CallingConvention.Cdecl;

            /// <summary>
            /// Cdecl must match the calling convention the native library exports, or the stack is
            /// corrupted on return.
            /// </summary>
            [DllImport(_providerDLLName, CallingConvention = _providerCallingConvention)]
            public static extern nint SoundFilePlayer_Create();

            [DllImport(_providerDLLName, CallingConvention = _providerCallingConvention, CharSet = CharSet.Unicode)]
            public static extern nint SoundFilePlayer_PlaySoundFile(nint soundFilePlayerInstance, string soundFile);

            [DllImport(_providerDLLName, CallingConvention = _providerCallingConvention)]
            public static extern void SoundFilePlayer_Release(nint soundFilePlayerInstance);
        }
    }
}
