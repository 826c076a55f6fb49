using System.ComponentModel;

using UI.BusinessLogic.Commands.SPC;
using UI.BusinessLogic.Scripting;
using BrasaVel.Data;

namespace BrasaVel.Actions.SPC
{
    [Category("SPC")]
    [ExposeToScripting(Description = "Create new sample.")]
    public class IN_AddSPCSample : Base.ScriptingCommandWithFacade<AddSPCSampleCommand>
    {
        public IN_AddSPCSample() { }
        public IN_AddSPCSample(string sampleName, string sampleSerialNumber = "")
        {
            SampleName = sampleName;
            SampleSerialNumber = sampleSerialNumber;
        }

        /// <summary>
        /// Mapped to the command's "SampleSerial" argument. The serial number is at position 1 and
        /// defaults to empty.
        /// </summary>
        [Input("Sample name", 1, true, "", "SampleSerial")]
        public string SampleSerialNumber { get; set; } = string.Empty;

        [Input("Sample name", 0, true, "", "SampleName")]
        public string SampleName { get; set; } = null!;

        [Output("Newly created sample node.")]
        public Data.IN_SPCSample NewSampleNode { get; private set; } = null!;

        protected override AddSPCSampleCommand OnGetCommandFromThis()
        {
            // The last argument is passed as a fixed false.
            return new AddSPCSampleCommand(CurrentFacade, SampleName, SampleSerialNumber, false);
        }

        /// <summary>
        /// Harvest results after the command is run. Should set any properties of this class that are
        /// to be output from the script command.
        /// </summary>
        /// <returns></returns>
        protected override void HarvestResults()
        {
            // No output is set when the command created no node, so NewSampleNode stays null.
            if (_command.NewSampleNode == null) return;

            // The output is rebuilt from the command's facade and sample name rather than wrapping
            // the node itself.
            NewSampleNode = new Data.IN_SPCSample(_command.Facade, _command.SampleName);
        }
    }
}
