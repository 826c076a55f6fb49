/*
 * Turns instrument events into short audible feedback, playing either synthesized tones or named
 * sound files through one SoundStage owned by the instance. Each handler first checks the
 * application's PlayInstrumentSounds setting and returns without sound when it is off. Single
 * events use one brief tone, while button presses and target changes play two-tone pairs joined by
 * a glide time. Scan measurements map their fill percentage onto a pitch, so the tone rises as the
 * point count grows. Dispose releases the stage.
 */
using System.Collections.Generic;
using GARSALIA.Audio;
using GARSALIA.Backplane;
using GARSALIA.Core;
using UI.BusinessLogic.Helpers;
using UI.Interfaces;
using UI.Settings;
using UI.Settings.Base;

namespace UI.BusinessLogic.Managers;

public class InstrumentSoundManager : IInstrumentSoundManager
{
    private readonly SoundStage _stage;
    
    private const double _volume = 1.0;

    /// <summary>
    /// Read from the settings singleton on every call, so toggling the setting affects the next
    /// event without recreating this manager.
    /// </summary>
    private bool PlaySounds => OverwriteSettingsProfile<ApplicationSettings>.Instance.PlayInstrumentSounds;

    /// <summary>
    /// 80 / 1000.0 is 0.08; passed as the second PlayTones argument for the button-press chimes.
    /// </summary>
    private const double _portamentoTime = 80 / 1000.0; // in seconds

    public InstrumentSoundManager()
    {
        this._stage = new(); // Don't actually initialize anything until PlaySounds is true
    }

    public void OnProbeMeasurement()
    {
        if (!this.PlaySounds)
            return;
        
        // Yield wraps the single tone as a sequence so it fits the same PlayTones call used for
        // multi-tone lists.
        var t = new ToneDefinition() {FrequencyHz = 550f, DurationMs = 20, Volume = _volume};
        this._stage.PlayTones(t.Yield());
    }

    public void OnCannotTakeMeasurement()
    {
        if (!this.PlaySounds)
            return;
        
        this._stage.PlaySoundFile("cantDoThat");
    }

    public void OnScanMeasurement(double percentMaxPoints, double idealRangeFactor)
    {
        if (!this.PlaySounds)
            return;
        
        // Clamping keeps the mapped pitch inside the 100 to 440 Hz band whatever percentage
        // arrives.
        if(percentMaxPoints < 0)
            percentMaxPoints = 0;

        if (percentMaxPoints > 100)
            percentMaxPoints = 100;

        // Linear mapping: 0 gives 100 Hz, 50 gives 100 + 0.5 * 340 = 270 Hz, 100 gives 440 Hz.
        var frequency = 100 + (percentMaxPoints / 100.0f) * (440 - 100); // Map to frequency range from 100 to 440
        // The int cast truncates, e.g. 37.5 percent gives 227.5 and then 227 Hz; 5 ms at volume
        // 0.4 keeps each scan tick shorter and quieter than the other tones.
        var t = new ToneDefinition() {FrequencyHz = (int)frequency, DurationMs = 5, Volume = 0.4};
        this._stage.PlayTones(t.Yield());
    }

    public void OnScannerStatusChanged(InstPakScanSignal.Signal signal)
    {
        if (!this.PlaySounds)
            return;
        
        // Signal values other than On and Off fall out of the switch and play nothing.
        switch (signal)
        {
            case InstPakScanSignal.Signal.On:
                this._stage.PlaySoundFile("scannerOn");
                break;
            case InstPakScanSignal.Signal.Off:    
                this._stage.PlaySoundFile("scannerOff");
                break;
        }
    }

    public void OnInstrumentButtonPress(int function)
    {
        if (!this.PlaySounds)
            return;

        // Function numbers without a case below play no sound.
        switch (function)
        {
            case 1002:
                this._stage.PlaySoundFile("computer-error");                
                break;
            
            // Does not include alignme, scanme, clearme - they have their own sounds
            
            // Function numbers from CPQM_usercode_guide_1_1
            case 2: // Cycle Laser On/Off
            case 1007: // Turn Tips On/Off
                // Two 80 ms tones an octave apart, 440 then 880 Hz, joined with the 0.08 s glide.
                this._stage.PlayTones(
                    new List<ToneDefinition>()
                    {
                        new() {FrequencyHz = 440f, DurationMs = 80, Volume = _volume},
                        new() {FrequencyHz = 880f, DurationMs = 80, Volume = _volume}
                    }, _portamentoTime);
                break;
            case 1008: // Toggle Target Search mode
                // Same rising-octave shape as the laser and tips chime but starting higher, 493.88
                // then 987.77 Hz, so the two chimes are distinguishable.
                this._stage.PlayTones(
                    new List<ToneDefinition>()
                    {
                        new() {FrequencyHz = 493.88, DurationMs = 80, Volume = _volume},
                        new() {FrequencyHz = 987.77, DurationMs = 80, Volume = _volume}
                    }, _portamentoTime);
                break;
        }
    }

    public void OnInstrumentTipChange()
    {
        if (!this.PlaySounds)
            return;
    }

    public void OnWentToPreviousTarget()
    {
        if (!this.PlaySounds)
            return;
        
        // Moving to the previous target sounds higher (800 Hz) than moving to the next one (300
        // Hz), so the direction can be told by ear.
        var t = new ToneDefinition() {FrequencyHz = 800f, DurationMs = 20, Volume = _volume};
        this._stage.PlayTones(t.Yield());
    }

    public void OnWentToNextTarget()
    {
        if (!this.PlaySounds)
            return;
        
        var t = new ToneDefinition() {FrequencyHz = 300f, DurationMs = 20, Volume = _volume};
        this._stage.PlayTones(t.Yield());
    }

    public void OnLastMeasurementDeleted()
    {
        if (!this.PlaySounds)
            return;
        
        var t = new ToneDefinition() {FrequencyHz = 350f, DurationMs = 40, Volume = _volume};
        this._stage.PlayTones(t.Yield());
    }

    public void OnCannotDeleteLastMeasurement()
    {
        if (!this.PlaySounds)
            return;
        
        this._stage.PlaySoundFile("cantDoThat");
    }

    public void OnMeasurementTargetChanged(){
        if (!this.PlaySounds)
            return;

        // A falling pair, 350 then 200 Hz, each 25 ms, with a shorter 0.02 s glide than the button
        // chimes.
        this._stage.PlayTones(new List<ToneDefinition>()
        {
            new() {FrequencyHz = 350f, DurationMs = 25, Volume = _volume},
            new() {FrequencyHz = 200f, DurationMs = 25, Volume = _volume}
        }, 0.02);
    }

    public void OnInstrumentConnected()
    {
        if(!this.PlaySounds)
            return;
        
        this._stage.PlaySoundFile("instrumentConnected");
    }

    public void OnInstrumentDisconnected()
    {
        if (!this.PlaySounds)
            return;
        
        this._stage.PlaySoundFile("instrumentDisconnected");
    }

    public void OnInstrumentRemovedLastProjectionPlane()
    {
        if (!this.PlaySounds) return;
            
        // At 1300 Hz this is the highest tone this class plays.
        var t = new ToneDefinition() {FrequencyHz = 1300, DurationMs = 50, Volume = _volume};
        this._stage.PlayTones(t.Yield());
    }

    /// <summary>
    /// Dispose of unmanaged resources.
    /// </summary>
    public void Dispose()
    {
        // Releases the SoundStage created in the constructor.
        this._stage.Dispose();
    }
}
