/*
 * Drives a native tone generator handle, created in the constructor and released by Dispose, to
 * play either a timed sequence of tones or a continuous tone. PlayTones blocks its caller while it
 * steps through the tones, then mutes the output and arms a one-shot timer that stops the native
 * player after a second. PlayTones and StartContinuousTone both clear the pending stop under
 * _playerStopLock before using the generator, so quick repeated calls keep the running player
 * instead of stopping and restarting it. The continuous tone's frequency and volume live in
 * fields, so they can be set before StartContinuousTone runs and are applied live while the player
 * is playing.
 */
using System;
using System.Collections.Generic;
using System.Composition;
using System.Runtime.InteropServices;
using System.Timers;
using GARSALIA.Core;

namespace GARSALIA.Audio.WASAPI
{
    [Export("WASAPI", typeof(IToneGenerator))]
    [Shared]
    internal class ToneGeneratorWASAPI : IToneGenerator
    {
        /// <summary>
        /// Sleep is called with each tone's duration in milliseconds, between parameter changes.
        /// </summary>
        private readonly ThreadSleeper _threadSleeper = new();
        private System.Timers.Timer? _playerStopTimer;
        /// <summary>
        /// Delay, in milliseconds, between the end of a tone sequence and the stop of the native
        /// player.
        /// </summary>
        private readonly double PLAYER_STOP_TIMER_INTERVAL_MS = 1000.0;
        /// <summary>
        /// Guards _playerStopPending and the timer, which are touched both by callers and by the
        /// timer's Elapsed handler on another thread.
        /// </summary>
        private readonly object _playerStopLock = new object();
        /// <summary>
        /// True only while a delayed stop is armed; Elapsed stops the player only if this is still
        /// true, so a cancel that takes the lock first wins.
        /// </summary>
        private bool _playerStopPending;
        private nint _toneGenInstance = IntPtr.Zero;
        /// <summary>
        /// Last values given to SetContinuousToneParameters, zero until the first call;
        /// StartContinuousTone uses them.
        /// </summary>
        private double _continuousToneFrequency;
        private double _continuousToneVolume;
        private bool _isDisposed = false;

        public void PlayTones(IEnumerable<ToneDefinition> tones, double portamentoTime)
        {
            if (_toneGenInstance == IntPtr.Zero)
            {
                return;
            }

            // With an empty sequence nothing changes, not even a pending stop.
            if (!tones.HasElements())
            {
                return;
            }

            // The pending stop is cancelled before the generator is touched, so the timer cannot
            // stop the player in the middle of this sequence.
            lock(_playerStopLock)
            {
                _playerStopPending = false;
                _playerStopTimer?.Stop();
            }

            int index = 0;
            foreach (var tone in tones)
            {
                // Only the first tone starts the player; each later tone just changes frequency
                // and volume on the running player.
                if(index == 0)
                {
                    PInvoke.ToneGen_Start(_toneGenInstance, tone.FrequencyHz, tone.Volume);
                }
                else
                {
                    PInvoke.ToneGen_SetFrequency(_toneGenInstance, tone.FrequencyHz);
                    PInvoke.ToneGen_SetVolume(_toneGenInstance, tone.Volume);
                }

                // Math.Round rounds halves to even, so 12.5 ms gives 12 and 13.5 ms gives 14.
                _threadSleeper.Sleep((int)Math.Round(tone.DurationMs));
                ++index;
            }

            //Silence the output before delaying stop
            PInvoke.ToneGen_SetVolume(_toneGenInstance, 0.0);

            //Delay stopping the tone player. If it's just going to be immediately starting again then there's no need to restart the player.
            lock (_playerStopLock)
            {
                if (_playerStopTimer == null)
                {
                    // Created on first use and reused; AutoReset false makes each Start fire
                    // Elapsed only once.
                    _playerStopTimer = new System.Timers.Timer();
                    _playerStopTimer.AutoReset = false;
                    _playerStopTimer.Interval = PLAYER_STOP_TIMER_INTERVAL_MS;
                    _playerStopTimer.Elapsed += (sender, e) =>
                    {
                        lock (_playerStopLock)
                        {
                            if (_playerStopPending)
                            {
                                PInvoke.ToneGen_Stop(_toneGenInstance);
                                _playerStopPending = false;
                            }
                        }
                    };
                }
                // The flag is set and the timer started under the same lock the cancels use, so
                // they never see one without the other.
                _playerStopPending = true;
                _playerStopTimer.Start();
            }
        }

        public void SetContinuousToneParameters(double frequencyHz, double volume, double portamentoTime)
        {
            // Stored even when there is no handle or nothing is playing, so a later
            // StartContinuousTone uses them.
            _continuousToneFrequency = frequencyHz;
            _continuousToneVolume = volume;

            if (_toneGenInstance == IntPtr.Zero)
            {
                return;
            }

            // When the player is not running the values are only stored.
            if(PInvoke.ToneGen_IsPlaying(_toneGenInstance))
            {
                PInvoke.ToneGen_SetFrequency(_toneGenInstance, _continuousToneFrequency);
                PInvoke.ToneGen_SetVolume(_toneGenInstance, _continuousToneVolume);
            }
        }

        public void StartContinuousTone()
        {
            if (_toneGenInstance == IntPtr.Zero)
            {
                return;
            }

            lock (_playerStopLock)
            {
                _playerStopPending = false;
                _playerStopTimer?.Stop();
            }

            // If the player is still running, for example muted after PlayTones with a cancelled
            // stop, it is reused and the stored volume replaces the 0.0 volume.
            if (!PInvoke.ToneGen_IsPlaying(_toneGenInstance))
            {
                PInvoke.ToneGen_Start(_toneGenInstance, _continuousToneFrequency, _continuousToneVolume);
            }
            else
            {
                PInvoke.ToneGen_SetFrequency(_toneGenInstance, _continuousToneFrequency);
                PInvoke.ToneGen_SetVolume(_toneGenInstance, _continuousToneVolume);
            }
        }

        public void StopContinuousTone()
        {
            if (_toneGenInstance == IntPtr.Zero)
            {
                return;
            }

            // Stops at once, without the delay PlayTones uses.
            if(PInvoke.ToneGen_IsPlaying(_toneGenInstance))
            {
                PInvoke.ToneGen_Stop(_toneGenInstance);
            }
        }

        /// <summary>
        /// Provides the managed equivalents of the <see cref="GARSALIA.Audio.WASAPIProvider"/> library functions.
        /// </summary>
        private static class PInvoke
        {
            //Need to use a constant for the DLL name in the DllImport statements.
            private const string _providerDLLName = "GARSALIA.Audio.WASAPIProvider.dll";

            private const CallingConvention _providerCallingConvention = CallingConvention.Cdecl;

            [DllImport(_providerDLLName, CallingConvention = _providerCallingConvention)]
            public static extern nint ToneGen_Create();

            /// <summary>
            /// Without a MarshalAs attribute, the bool return is marshalled as a 4-byte Win32 BOOL.
            /// </summary>
            [DllImport(_providerDLLName, CallingConvention = _providerCallingConvention)]
            public static extern bool ToneGen_Start(nint toneGenInstance, double frequencyHz, double volume);

            [DllImport(_providerDLLName, CallingConvention = _providerCallingConvention)]
            public static extern void ToneGen_SetFrequency(nint toneGenInstance, double frequencyHz);

            [DllImport(_providerDLLName, CallingConvention = _providerCallingConvention)]
            public static extern void ToneGen_SetVolume(nint toneGenInstance, double volume);

            [DllImport(_providerDLLName, CallingConvention = _providerCallingConvention)]
            public static extern void ToneGen_Stop(nint toneGenInstance);

            [DllImport(_providerDLLName, CallingConvention = _providerCallingConvention)]
            public static extern bool ToneGen_IsPlaying(nint toneGenInstance);

            [DllImport(_providerDLLName, CallingConvention = _providerCallingConvention)]
            public static extern void ToneGen_Release(nint toneGenInstance);
        }

        public ToneGeneratorWASAPI()
        {
            // If this returns zero, every public method returns early and Dispose has nothing to
            // release.
            _toneGenInstance = PInvoke.ToneGen_Create();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Repeat calls return here, so the native release runs only once; it runs whatever the
            // value of disposing.
            if (_isDisposed)
            {
                return;
            }

            if (_toneGenInstance != IntPtr.Zero)
            {
                PInvoke.ToneGen_Release(_toneGenInstance);
                _toneGenInstance = IntPtr.Zero;
            }

            _isDisposed = true;
        }
    }
}
