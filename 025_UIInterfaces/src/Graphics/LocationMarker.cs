/*
 * Settable data for one marker: a point, a point index that starts at -1, a normal, a component
 * selection and a marker type. It also carries a mouse-over flag that starts as true.
 */
using GARSALIA.Core;
using UI.Interfaces.Data;

namespace UI.Interfaces.Graphics
{
    public class LocationMarker
    {
        public LocationMarker() { }

        public NVector3 Pt { get; set; }
        public int PtIndex { get; set; } = -1;
        public NVector3 Normal { get; set; }        
        public IComponentSelection ComponentSelection { get; set; }
        public LocationMarkerType MarkerType { get; set; }
        public bool ShowOnMouseOver { get; set; } = true;
    }
}
