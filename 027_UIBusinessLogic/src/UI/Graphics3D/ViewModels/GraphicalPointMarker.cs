/*
 * Holds one settable 3D point for a graphical marker.
 */
using GARSALIA.Core;

namespace UI.Graphics3D.ViewModels
{
	public class GraphicalPointMarker
	{
		public NVector3 Point { get; set; }
	}
}
