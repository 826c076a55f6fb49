/*
 * Creates an automeasure for an instrument through a scripting command, then configures the new
 * automeasure. OnGetCommandFromThis turns the Instrument path into an Instrument toy and builds an
 * AddAutoMeasureCommand on the current facade. Once that command has run, HarvestResults takes the
 * first new cubby it created. It writes the pass count and delay onto the AutoMeasurePoints toy,
 * wraps the toy in IN_AutoMeasurePoints and attaches the reference points. It can then start a
 * MultiPass run. The creation command itself receives only the instrument, so every other input
 * takes effect after creation.
 */
using System.Collections.Generic;
using System.ComponentModel;
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using GARSALIA.Core;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using PrescribedChild = GARSALIA.Data.Framework.PrescribedChild;

namespace BrasaVel.Actions.Instruments
{
    [Category("Instruments")]
    [ExposeToScripting("Add an automeasure for an instrument.  Optionally immediately " +
                       "start a MultiPass run after creation.")]
    public class IN_AddAutoMeasure : ScriptingCommandWithFacade<AddAutoMeasureCommand>
    {
        /// <summary>
        /// Written onto the new toy in HarvestResults and also handed to StartAutomeasure when the
        /// run starts immediately; the default of 2 here matches the attribute's default text.
        /// </summary>
        [Input("Number of passes for MultiPass mode", order: 2, false, "2")]
        public int NumberOfPasses { get; set; } = 2;
        
        /// <summary>
        /// Reaches the automeasure only through the toy's DelayBetweenPasses property, because
        /// StartAutomeasure is called with the pass count alone.
        /// </summary>
        [Input("Delay between passes in MultiPass mode (seconds)", order: 3, false, "1.0")]
        public double DelayBetweenPasses { get; set; } = 1.0;

        public IN_AddAutoMeasure() : base()
        {
             
        }

        /// <summary>
        /// Constructor for calling from code; its defaults repeat the scripting defaults, so both
        /// paths start from the same settings.
        /// </summary>
        public IN_AddAutoMeasure(string instrument, 
                                List<string> referencePoints = null, 
                                int numberOfPasses = 2, double delayBetweenPasses = 1.0, 
                                bool startMultiPassAfterCreation = false) : base()
        {
            Instrument = instrument;
            ReferencePoints = referencePoints;
            NumberOfPasses = numberOfPasses;
            DelayBetweenPasses = delayBetweenPasses;
            StartMultiPassCycleImmediately = startMultiPassAfterCreation;
        }

        [ToyInput(description: "Instrument for automeasure.", toyType: typeof(Instrument), 
            requiredChildType: null, order: 0, mustNotBeNullOrEmpty: true, 
            MappedArgument = "InstrumentToy")]
        public string Instrument { get; set; }
        
        [CanBeNull]
        [BucketInput("Reference points for automeasure", requiredChildType: PrescribedChild.ReferencePoint, 
            order: 1, defaultValuesSeparatedByComma : "None")]
        public List<string> ReferencePoints { get; set; }
        
        /// <summary>
        /// Excluded from validation and marked as a switch, so leaving it out simply means no run
        /// is started.
        /// </summary>
        [Input("Start MultiPass immediately after creation.", order: 4, false, "False", isSwitch: true, ExcludeFromValidation = true)]
        public bool StartMultiPassCycleImmediately { get; set; }
        
        /// <summary>
        /// Set only by HarvestResults and only when the created cubby holds an AutoMeasurePoints
        /// toy; otherwise it stays null.
        /// </summary>
        [Output("Newly created AutoMeasure.")]
        public IN_AutoMeasurePoints NewAutoMeasure { get; private set; }

        protected override AddAutoMeasureCommand OnGetCommandFromThis()
        {
            InputValidator.Parse(() => Instrument, out Instrument instrument);
            return new AddAutoMeasureCommand(CurrentFacade, instrument);
        }

        protected override void HarvestResults()
        {
            // The pattern fails when there is no command, no new cubby, or a toy of another type;
            // it then returns with NewAutoMeasure unset and no settings applied.
            if (_command?.FirstNewCubbyCreated?.GetToy() is not AutoMeasurePoints newAmp)
            {
                return;
            }

            // Pass count and delay go onto the toy before the wrapper is built, so a run started
            // below already sees them.
            newAmp.NumberOfPasses = NumberOfPasses;
            newAmp.DelayBetweenPasses = DelayBetweenPasses;
            
            NewAutoMeasure = new IN_AutoMeasurePoints(_command.Facade, newAmp.GetPath());
            NewAutoMeasure.AddReferencePoints(ReferencePoints);

            // The run starts only after the reference points are attached, so it uses them.
            if (StartMultiPassCycleImmediately)
            {
                NewAutoMeasure.StartAutomeasure(NumberOfPasses);
            }
        }
    }
}
