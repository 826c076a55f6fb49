/*
 * Wraps an NTransform for scripting and converts between script values and the building's units
 * and working frame. Values come in through the constructors, SetPosition and SetRotation, which
 * convert their inputs into building units before storing them. Values go out through
 * ConvertedString, which converts the stored transform back into display units and renders it as
 * text. Every conversion reads the current facade, whose building supplies the working frame.
 */
using BrasaVel.Data.Base;
using GARSALIA.Core;
using UI.BusinessLogic.Scripting;
using UI.Injection;
using UI.Interfaces.Data;

namespace BrasaVel.Data
{
    [ExposeToScripting(Description = "NTransform Data Object.")]
    public class IN_NTransform : IN_Data
    {
        public IN_NTransform() : base()
        {
            Transform = new NTransform();
        }
        public IN_NTransform(NTransform transform) : base()
        {
            Transform = transform;
        }
        /// <summary>
        /// The direction is length-converted, normalized and then rotated into the working frame,
        /// so only its direction matters: (0, 0, 2) and (0, 0, 1) give the same Z axis. The origin
        /// components pass only through the length conversion.
        /// </summary>
        public IN_NTransform(double x, double y, double z, double dirX, double dirY, double dirZ)
        {
            Initialize();

            NTransform nTransform = new NTransform();
            NVector3 tempVector =
                CurrentFacade.Building.Converter.WorkingFrame.MultiplyRot(new NVector3(ConvertToBuildingLength(dirX),
                    ConvertToBuildingLength(dirY),
                    ConvertToBuildingLength(dirZ)).Normalize());

            nTransform.SetOriginAndZAxis(new NVector3(ConvertToBuildingLength(x),
                ConvertToBuildingLength(y),
                ConvertToBuildingLength(z)), tempVector);
            Transform = nTransform;
        }
        public NTransform GetTransform()
            => Transform;

        [ScriptableMethod("Set Position on NTransform")]
        public void SetPosition(double x, double y, double z)
        {
            // The conversion also maps the position through the working frame.
            NVector3 position =
                ConvertToBuildingCoordinate(new NVector3(x, y, z));
            Transform.SetTranslation(ref position);
        }
        [ScriptableMethod("Set Rotation on NTransform")]
        public void SetRotation(double rX, double rY, double rZ)
        {
            //Transform Rotation into Radians prior to generating rotation matrix
            NAngleVector angleVector =
                ConvertToBuildingAngleVector(new NAngleVector(rX, rY, rZ));

            NTransform intermediateTransform = new NTransform(angleVector.rX, angleVector.rY, angleVector.rZ);

            //Ensure we are in the working frame
            NTransform workingTransformRotation = new NTransform();
            workingTransformRotation.MultiplyRot(CurrentFacade.Building.Converter.WorkingFrame, intermediateTransform);

            // Only the rotation part is replaced, so a translation set earlier by SetPosition or a
            // constructor is kept.
            Transform.SetRotation(workingTransformRotation.GetRotation());
        }
        private NTransform Transform { get; set; }


        /// <summary>
        /// First points the scripting context at the given facade and at its display length and
        /// angle units, so the conversion uses them. These settings stay on the object afterwards.
        /// Each number is written with G15, which gives up to 15 significant digits.
        /// </summary>
        public virtual string ConvertedString(IFacade facade)
        {
            ((IScriptingDataContext)this).SetFacade(facade);
            ((IScriptingDataContext)this).SetLengthUnits(facade.Building.Converter.DisplayFormatter.LengthUnits);
            ((IScriptingDataContext)this).SetAngleUnits(facade.Building.Converter.DisplayFormatter.AngleUnits);
            NTransform converterTransform = this.ConvertFromBuildingToDisplayTransform(Transform);
            return $"IN_NTransform({converterTransform.GetTranslationX().ToString("G15")}, {converterTransform.GetTranslationY().ToString("G15")}, {converterTransform.GetTranslationZ().ToString("G15")}, Rotation: {converterTransform.GetRotation().rX.ToString("G15")}, {converterTransform.GetRotation().rY.ToString("G15")}, {converterTransform.GetRotation().rZ.ToString("G15")})";
        }
    }
}
