/*
 * Script command that maps between a SetInstrumentTransformCommand and six scalar inputs, three
 * positions and three rotations, applied to a list of instrument paths. OnSetThisFromCommand reads
 * a recorded command back into the properties through the building converter's ToDisplay.
 * OnGetCommandFromThis goes the other way: it parses the paths into Instrument toys, passes each
 * scalar through ConvertToBuildingLength or ConvertToBuildingAngle, and packs the results into one
 * NTransform. The properties therefore hold the displayed form of the values, and the converted
 * form exists only inside the command.
 */
using UI.BusinessLogic.Commands;
using GARSALIA.Core;
using GARSALIA.Core.Annotations;
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Scripting;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace BrasaVel.Actions.Instruments
{
    [Category("Instruments")]
    [ExposeToScripting(Description = "Set Instrument Transform.")]
    public class IN_SetInstrumentTransform : ScriptingCommandWithFacade<SetInstrumentTransformCommand>
    {
        public IN_SetInstrumentTransform() { }

        public IN_SetInstrumentTransform(List<string> instruments, double posX, double posY, double posZ,
            double rotationX, double rotationY, double rotationZ)
        {
            Instruments = instruments;
            PosX = posX;
            PosY = posY;
            PosZ = posZ;
            RotationX = rotationX;
            RotationY = rotationY;
            RotationZ = rotationZ;
        }

        [ListInput("The instrument.", typeof(string), typeof(Instrument),
            position: 0)]
        public List<string> Instruments { get; set; }


        [Input("Instrument transform X position.", 1)]
        public double PosX { get; set; }

        [Input("Instrument transform Y position.", 2)]
        public double PosY { get; set; }

        [Input("Instrument transform Z position.", 3)]
        public double PosZ { get; set; }

        [Input("Instrument transform X rotation.", 4)]
        public double RotationX { get; set; }

        [Input("Instrument transform Y rotation.", 5)]
        public double RotationY { get; set; }

        [Input("Instrument transform Z rotation.", 6)]
        public double RotationZ { get; set; }

        protected override void OnSetThisFromCommand(SetInstrumentTransformCommand cmd)
        {
            // Each instrument is stored as its path string, so the script can name it and
            // OnGetCommandFromThis can parse it back into a toy.
            Instruments = cmd.Instruments.Select(i => i.GetPath()).ToList();

            var pos = cmd.Building.Converter.ToDisplay(cmd.NewTransform);
            // The rotation is converted on its own. Positions come from the translation part of
            // the converted transform, and angles come from rX, rY and rZ of the converted
            // rotation.
            var rot = cmd.Building.Converter.ToDisplay(cmd.NewTransform.GetRotation());

            PosX = pos.Value.GetTranslationX();
            PosY = pos.Value.GetTranslationY();
            PosZ = pos.Value.GetTranslationZ();

            RotationX = rot.Value.rX;
            RotationY = rot.Value.rY;
            RotationZ = rot.Value.rZ;
        }

        protected override SetInstrumentTransformCommand OnGetCommandFromThis()
        {
            // Parse fills itoys from the Instruments paths before any geometry is built.
            InputValidator.Parse(() => Instruments,
                out List<Instrument> itoys);

            // The pose starts as a fresh NTransform and receives the rotation, then the
            // translation. All six values go through the Convert helpers, which undo the ToDisplay
            // step used when the properties were filled from a command.
            NTransform targetPose = new NTransform();
            NAngleVector rotation = new NAngleVector(
                ConvertToBuildingAngle(RotationX),
                ConvertToBuildingAngle(RotationY),
                ConvertToBuildingAngle(RotationZ)
            );
            targetPose.SetRotation(rotation);
            NVector3 translation = new NVector3(
                    value1: ConvertToBuildingLength(PosX),
                    value2: ConvertToBuildingLength(PosY),
                    value3: ConvertToBuildingLength(PosZ)
                );
            // SetTranslation takes its vector by ref, and a ref argument must be a variable, which
            // is why the translation is held in a local.
            targetPose.SetTranslation(ref translation);

            // The command refuses a move that would break a rigid body.
            return new SetInstrumentTransformCommand(
                facade: CurrentFacade,
                instruments: itoys,
                newTransform: targetPose
            );
        }
    }
}
