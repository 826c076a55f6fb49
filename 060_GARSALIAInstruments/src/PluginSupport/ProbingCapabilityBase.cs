/*
 * Abstract contract for a probing instrument: probe and target selection, programmable buttons,
 * acquisition profiles, measure and stop commands, trigger mode, position queries and a graphic
 * view camera. Its one concrete method, UpdateProbingProfile, merges an incoming InstrumentAction
 * into the matching stored acquisition profile. It then calls OnProbingProfileUpdated, which
 * subclasses may override. The protected fields hold the profile set and approach geometry for
 * subclasses.
 */
using GARSALIA.Core;
using System.Linq;

namespace GARSALIA.Instruments.PluginSupport
{
    // Probing Capabilities
    public abstract class ProbingCapabilityBase
    {
        /// <summary>
        /// Returns false when no stored profile matches by name, action type and parameter types,
        /// when unit types differ, or when copying the parameters fails; the hook runs only on
        /// success.
        /// </summary>
        public bool UpdateProbingProfile(InstrumentAction instrumentAction)
        {
            // try to find a probing profile by the same name AND action parameters types as the supplied instrument action
            var profileToUpdate = GetAcquisitionProfiles().acs.FirstOrDefault(profile => InstrumentAction.UsingSameNameAcTypeAndParameterTypes.Equals(profile, instrumentAction));
            if (profileToUpdate is null)
            {
                return false;
            }
            // verify unit types match first
            if (!profileToUpdate.UnitTypesMatch(instrumentAction))
            {
                return false;
            }
            // handle reference initial conditions
            if (ReferenceEquals(profileToUpdate, instrumentAction))
            {
                // The caller passed the stored profile object itself, so there is nothing to copy
                // and the hook fires directly.
                OnProbingProfileUpdated(profileToUpdate);
                return true;
            }
            else
            {
                // The stored profile, not the incoming action, receives the values and is what the
                // hook is given.
                var success = profileToUpdate.SetParametersEqualTo(instrumentAction);
                if (success)
                {
                    OnProbingProfileUpdated(profileToUpdate);
                }
                return success;
            }
        }

        // If acquisition profile updates are pushed back from instruments,
        // the plugin can handle this asynchronous event by overriding.
        public virtual void OnProbingProfileUpdated(InstrumentAction updatedProfile) {}

        public abstract string GetProbeName();

        public abstract double GetTipRad();
        public abstract bool GetCurrentTarget(out double radiusMM, out string name, out bool isTargetSelectable, out TargetAttributes targAtt);
        public abstract bool GetLastSelectedSelectableTarget(out double radiusMM, out string name, out TargetAttributes targAtt);

        // Panorama Target Selection
        public abstract SelectableTargets GetSelectableTargets();
        public abstract bool SelectTarget(string name);

        // Programmable Buttons
        public abstract bool CanAcceptMeasureStopMeasureCommands();

        public abstract ProgrammableButtonSet GetProgrammableButtonSet();
        public abstract bool SetProgrammableButtonSet(ProgrammableButtonSet programmableButtonSet);
        public abstract bool ProgrammableButtonsAreActive();

        // Programmable Remote Buttons
        public abstract ProgrammableButtonSet GetProgrammableRemoteButtonSet();
        public abstract bool SetRemoteProgrammableButtonSet(ProgrammableButtonSet programmableButtonSet);

        // Probing Profiles
        public abstract ActionProfiles GetAcquisitionProfiles();
        public abstract bool SetAcquisitionProfiles(ActionProfiles acquisitionProfiles);

        public abstract string GetCurrentAcquisitionProfile();
        public abstract bool SetCurrentAcquisitionProfile(string acProfileName);

        public abstract bool InstrumentActionButtonPress(InstrumentAction profile, out InstrumentAction updatedProfile);

        // Data Acquisition
        public abstract bool Measure(string acquisition);
        public abstract bool StopMeasure(string acquisition);

        // Trigger mode for API Trackers
        public abstract bool BeginMeasurementTriggerMode();
        public abstract bool EndMeasurementTriggerMode();

        public abstract bool QueryPosition(out InstrumentAction pos);

        // Graphic View
        public abstract bool HasGraphicViewCameraTransform();
        public abstract NTransform GetGraphicViewCameraTransform();

        // Event Handler Registration
        public abstract void RegisterProbeEventHandler(IProbeEventHandler handler);

        /// <summary>
        /// Starts as an empty set rather than null.
        /// </summary>
        protected ActionProfiles acProfiles = new ActionProfiles();
        protected NVector3 approachPoint;
        protected double minimumApproachVectorLength;
        protected NVector3 approachVector;
    }
}
