/*
 * Picks an axis-aligned world up direction for the camera and keeps a view direction and an up
 * vector from lining up. The first method takes its raw up vector from the first source that
 * yields a valid one: the Z axis of an aligned instrument, then the caller's fallback, then the
 * camera's current up vector. It then snaps that vector to its strongest axis, keeping the sign.
 * The second method replaces only the up vector when the two directions are nearly parallel.
 */
using System;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Managers
{
    public static class CameraHelper
    {
        // decide on the up vector that the camera uses based on instrument leveling status
        public static NVector3 GetBestGuessForWorldUpDirection(IFacade facade, NVector3 fallbackUpVector, Instrument optionalInstrument = null)
        {
            NVector3 upDirection = NVector3.Invalid;
            // An instrument that is passed in but not aligned skips the search over instrument
            // view models, so the result falls straight through to the fallback vector.
            if (optionalInstrument != null)
            {
                if(optionalInstrument.HasBeenAligned)
                {
                    upDirection = optionalInstrument.InstTrans.GetZAxis();
                }
            }
            else
            {
                // With no instrument given, the first aligned instrument among all instrument view
                // models is used.
                optionalInstrument = facade.ViewModelManager.AllToyViewModelsOfType<IInstrumentToyViewModel>().Select(vm => vm.Toy).FirstOrDefault(toy => toy.HasBeenAligned);
                if (optionalInstrument != null)
                {
                    upDirection = optionalInstrument.InstTrans.GetZAxis();
                }
            }
            
            if(!upDirection.IsValid())
            {
                if(fallbackUpVector.IsValid())
                {
                    upDirection = fallbackUpVector;
                }
                else
                {
                    upDirection = facade.MainGraphicsViewModel.GraphicsPaneViewModel.GraphicsPane.GetCameraState().UpVector;
                }
            }
            
            // Snaps to the dominant axis with its sign; for example (0.2, -0.1, 0.97) gives Z with
            // sign +1, so (0, 0, 1), and (-0.9, 0.3, 0.1) gives (-1, 0, 0). OutOfPlane is treated
            // as Z.
            var comp = upDirection.GetDominantComponent();
            if(comp == NVector3.Component.OutOfPlane)
            {
                comp = NVector3.Component.Z;
            }
            var sign = Math.Sign(upDirection.GetComponent(comp));

            var directionVector = new NVector3();
            directionVector = directionVector.SetComponent(comp, sign);

            return directionVector.Normalize();
        }

        public static void DeconflictViewAndUpDirections(ref NVector3 desiredViewDirection, ref NVector3 desiredUpVector)
        {
            // Directions more than the angular tolerance apart, in either sense, are returned
            // unchanged.
            if (desiredViewDirection.AngleBetweenIgnoreSign(ref desiredUpVector) > Globals.AngularToleranceDeg) { return; }

            var zAxis = NVector3.ZAxis;
            // An up vector near plus or minus Z becomes Y and any other becomes Z, so the new up
            // vector lies away from a view direction near the old one; the view direction is never
            // changed.
            if (desiredUpVector.AngleBetweenIgnoreSign(ref zAxis) < Globals.AngularToleranceDeg)
            {
                desiredUpVector = NVector3.YAxis;
            }
            else
            {
                desiredUpVector = NVector3.ZAxis;
            }
        }
    }
}
