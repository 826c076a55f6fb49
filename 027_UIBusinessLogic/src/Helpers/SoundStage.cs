/*
 * Queues sound commands as small packet objects and plays them through a tone generator and a
 * sound file player. Each public method only builds a packet and enqueues it, so callers return
 * without waiting for audio. The queue hands batches of packets to OnProcessData, which sends each
 * one to the matching device call in list order. The two devices are chosen once in the
 * constructor and shared by every packet handler, and Dispose disposes only the queue.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Audio;
using UI.Injection;

namespace UI.BusinessLogic.Helpers
{
    /// <summary>SoundStage holds a tone generator and a sound file player and serializes and sends
    /// commands down their pipe on a background thread.</summary>
    public class SoundStage : IDisposable
    {
        private readonly IToneGenerator _toneGenerator;
        private readonly ISoundFilePlayer _soundFilePlayer;
        private readonly NQueue<SoundStagePacketBase> _soundQueue;

        public SoundStage()
        {
            // Under unit tests the test doubles are used in place of the container's instances
            // registered under the name "WASAPI", so no real audio device is requested.
            if(!Globals.InUnitTest)
            {
                this._toneGenerator = IoC.Current.Container.GetInstance<IToneGenerator>("WASAPI");
                this._soundFilePlayer = IoC.Current.Container.GetInstance<ISoundFilePlayer>("WASAPI");
            }
            else
            {
                this._toneGenerator = ToneGeneratorFactoryTestDouble.GetInstance();
                this._soundFilePlayer = SoundFilePlayerFactoryTestDouble.GetInstance();
            }
            // The set names all five packet types defined below and is handed to the queue
            // together with OnProcessData as the batch handler.
            var dropPacketSet = new HashSet<Type>
            {
                typeof(SoundStagePacketPlayTones),
                typeof(SoundStagePacketPlaySoundFile),
                typeof(SoundStagePacketSetContinuousToneParameters),
                typeof(SoundStagePacketStartContinuousTone),
                typeof(SoundStagePacketStopContinuousTone)
            };
            this._soundQueue = new NQueueAdvanced<SoundStagePacketBase>(this.OnProcessData, "Sound Stage", dropPacketSet, false, ThreadPriority.Normal);
        }

        public void PlayTones(IEnumerable<ToneDefinition> tones, double portamentoTime = 0)
        {
            // The tones sequence is stored as given, not copied, so if it is lazy or changed after
            // this call, the tone generator sees its state at the time OnProcessData handles the
            // packet.
            this._soundQueue.Enqueue(new SoundStagePacketPlayTones
            {
                tones = tones,
                portamentoTime = portamentoTime
            });
        }

        public void SetContinuousToneParameters(double frequencyHz, double volume, double portamentoTime)
        {
            this._soundQueue.Enqueue(new SoundStagePacketSetContinuousToneParameters
            {
                frequencyHz = frequencyHz,
                volume = volume,
                portamentoTime = portamentoTime
            });
        }

        public void StartContinuousTone()
        {
            this._soundQueue.Enqueue(new SoundStagePacketStartContinuousTone());
        }

        public void StopContinuousTone()
        {
            this._soundQueue.Enqueue(new SoundStagePacketStopContinuousTone());
        }

        public void PlaySoundFile(string soundFile, double volume = 1.0)
        {
            this._soundQueue.Enqueue(new SoundStagePacketPlaySoundFile
                {soundFile = soundFile, volume = volume});
        }

        /// <summary>
        /// Handles one batch in order, so a set-parameters packet queued before a start packet is
        /// applied before the tone starts; a packet type with no case here is skipped without
        /// error.
        /// </summary>
        private void OnProcessData(List<SoundStagePacketBase> data)
        {
            foreach(var packetBase in data)
            {
                switch (packetBase)
                {
                    case SoundStagePacketPlayTones packet:
                        this._toneGenerator.PlayTones(packet.tones, packet.portamentoTime);
                        break;
                    case SoundStagePacketPlaySoundFile packet:
                        this._soundFilePlayer.PlaySoundFile(packet.soundFile, packet.volume);
                        break;
                    case SoundStagePacketSetContinuousToneParameters packet:
                        this._toneGenerator.SetContinuousToneParameters(packet.frequencyHz, packet.volume, packet.portamentoTime);
                        break;
                    case SoundStagePacketStartContinuousTone _:
                        this._toneGenerator.StartContinuousTone();
                        break;
                    case SoundStagePacketStopContinuousTone _:
                        this._toneGenerator.StopContinuousTone();
                        break;
                }
            }
        }

        /// <summary>
        /// Only the queue is disposed; the tone generator and sound file player are not disposed
        /// here.
        /// </summary>
        public void Dispose()
        {
            this._soundQueue.Dispose();
        }

    }

    /// <summary>
    /// A common base lets one queue carry every command, and each subclass holds just the arguments
    /// of one device call.
    /// </summary>
    abstract class SoundStagePacketBase
    {
        protected SoundStagePacketBase(){}
    }

    class SoundStagePacketPlayTones : SoundStagePacketBase
    {
        public IEnumerable<ToneDefinition> tones;
        public double portamentoTime;
    }

    class SoundStagePacketPlaySoundFile : SoundStagePacketBase
    {
        public string soundFile;
        public double volume;
    }

    class SoundStagePacketSetContinuousToneParameters : SoundStagePacketBase
    {
            public double frequencyHz;
            public double volume;
            public double portamentoTime;
    }

    class SoundStagePacketStartContinuousTone : SoundStagePacketBase { }
    class SoundStagePacketStopContinuousTone : SoundStagePacketBase { }


}
