/*
 * Holds the curves from intersecting a plane with a model and saves them through the blur
 * serializer. Each curve writes its points, then its extracted geometry, and the reading
 * constructor reads them back in that same order. EdgePaths is not saved and comes back empty
 * after a read.
 */
using GARSALIA.Core;
using GARSALIA.Geometry;
using System.Collections.Generic;

namespace GARSALIA.CAD;

[BlurAttribute("PlaneModelIntersectBundle", 0)]
public class PlaneModelIntersectBundle : IBlurSerializable
{
	[BlurAttribute("Curve", 1)]
	public class Curve : IBlurSerializable
	{
		public List<NVector3> Points { get; set; }

		public GeometryBase ExtractedGeom { get; set; }

		/// <summary>
		/// The pieces of the curve keyed by the CAD entity path they lie on; not saved.
		/// </summary>
		public Dictionary<string, Curve> EdgePaths { get; set; }

		public void Serialize(BlurSerializer s)
		{
			s.Write(Points);
			s.Write(ExtractedGeom);
		}

		protected Curve(BlurSerializer s)
		{
			// Schema 0 data stored points as NVector objects, so they are read that way and copied
			// into NVector3 by x, y and z; a null list stays null.
			if (s.GetSavedSchema<Curve>(this) < 1)
			{
				List<NVector> list = s.ReadObjectList<NVector>();
				if (list == null)
				{
					Points = null;
				}
				else
				{
					Points = new List<NVector3>();
					foreach (NVector item in list)
					{
						Points.Add(new NVector3(item.x, item.y, item.z));
					}
				}
			}
			else
			{
				Points = s.ReadList<NVector3>();
			}
			ExtractedGeom = (GeometryBase)s.ReadObject();
			EdgePaths = new Dictionary<string, Curve>();
		}

		public Curve()
		{
			Points = new List<NVector3>();
			EdgePaths = new Dictionary<string, Curve>();
		}
	}

	public IList<Curve> Curves { get; set; }

	public void Serialize(BlurSerializer s)
	{
		s.WriteObjects(Curves);
	}

	protected PlaneModelIntersectBundle(BlurSerializer s)
	{
		Curves = s.ReadObjectList<Curve>();
	}

	public PlaneModelIntersectBundle()
	{
		Curves = new List<Curve>();
	}
}
