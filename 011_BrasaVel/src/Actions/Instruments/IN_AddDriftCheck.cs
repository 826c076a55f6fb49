/*
 * Adds a drift check for an instrument through a scripting command and optionally runs it once.
 * OnGetCommandFromThis turns the Instrument path into an Instrument toy and builds an
 * AddDriftCheckCommand on the current facade. After that command runs, HarvestResults treats the
 * first new cubby as a PointGroupMeasurement and wraps it in IN_DriftCheck. It then attaches the
 * reference points and, when asked, triggers the first check.
 */
using System.Collections.Generic;
using System.ComponentModel;
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using GARSALIA.Core;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using PrescribedChild = GARSALIA.Data.Framework.PrescribedChild;

namespace BrasaVel.Actions.Instruments
{
    [Category("Instruments")]
    [ExposeToScripting("Add a drift check for an instrument.  Optionally immediately run the drift " +
                       "check after creation.")]
    public class IN_AddDriftCheck : ScriptingCommandWithFacade<AddDriftCheckCommand>
    {
        

        public IN_AddDriftCheck() : base()
        {
        }

        /// <summary>
        /// Constructor for calling from code; its defaults match the scripting defaults: no
        /// reference points and no immediate check.
        /// </summary>
        public IN_AddDriftCheck(string instrument, 
                                List<string> referencePoints = null, 
                                bool runCheckAfterCreation = false) : base()
        {
            Instrument = instrument;
            ReferencePoints = referencePoints;
            RunCheckImmediately = runCheckAfterCreation;
        }

        [ToyInput(description: "Instrument for drift check.", toyType: typeof(Instrument), 
            requiredChildType: null, order: 0, mustNotBeNullOrEmpty: true, 
            MappedArgument = "InstrumentToy")]
        public string Instrument { get; set; }
        
        [CanBeNull]
        [BucketInput("Reference points for drift check", requiredChildType: PrescribedChild.ReferencePoint, 
            order: 1, defaultValuesSeparatedByComma : "None")]
        public List<string> ReferencePoints { get; set; }
        
        /// <summary>
        /// Excluded from validation and marked as a switch; when it is false, the drift check is
        /// created but never run here.
        /// </summary>
        [Input("Run first check immediately after creation.", order: 2, false, "False", isSwitch: true, ExcludeFromValidation = true)]
        public bool RunCheckImmediately { get; set; }
        
        /// <summary>
        /// Assigned only when the created cubby holds a PointGroupMeasurement; otherwise it stays
        /// null.
        /// </summary>
        [Output("Newly created drift check.")]
        public IN_DriftCheck NewDriftCheck { get; private set; }

        protected override AddDriftCheckCommand OnGetCommandFromThis()
        {
            InputValidator.Parse(() => Instrument, out Instrument instrument);
            return new AddDriftCheckCommand(CurrentFacade, instrument);
        }

        protected override void HarvestResults()
        {
            // Returns early, with nothing attached and no output set, when there is no command, no
            // new cubby, or a toy of another type.
            if (_command?.FirstNewCubbyCreated?.GetToy() is not PointGroupMeasurement newDriftCheck)
            {
                return;
            }

            NewDriftCheck = new IN_DriftCheck(_command.Facade, newDriftCheck.GetPath());
            NewDriftCheck.AddReferencePoints(ReferencePoints);

            // The check is triggered only after the reference points are attached, so the first
            // run includes them.
            if (RunCheckImmediately)
            {
                NewDriftCheck.RunDriftCheck("");
            }
        }
    }
}
