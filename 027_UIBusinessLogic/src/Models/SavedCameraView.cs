/*
 * Immutable named camera state that can be written to and read back from the Blur serializer, with
 * the camera state first and the name second.
 */
using GARSALIA.Graphics;
using UI.Interfaces.Graphics;
using GARSALIA.Core;

namespace UI.BusinessLogic.Models
{
    [Blur("SavedCameraView", 0)]
    public class SavedCameraView : ISavedCameraView, IBlurSerializable
    {
        private readonly string _name;
        private readonly CameraState _camState;

        public void Serialize(BlurSerializer s)
        {
            s.Write(_camState);
            s.Write(_name);
        }


        /// <summary>
        /// The read order must match Serialize, or the name and camera state would be read from
        /// each other's positions.
        /// </summary>
        protected SavedCameraView(BlurSerializer s)
        {
            _camState = (CameraState)s.ReadObject();
            _name = s.ReadString();
        }

        public SavedCameraView(string name, CameraState camState)
        {
            _name = name;
            _camState = camState;
        }

        public string Name
        {
            get { return _name; }
        }


        public CameraState CamState
        {
            get { return _camState; }
        }
    }
}
