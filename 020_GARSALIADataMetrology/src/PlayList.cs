/*
 * A playlist container whose play steps are found by recursively walking its children. Each
 * PlayToy is collected, while drillable containers are entered. FindPlayToyFromData uses that walk
 * to locate the cubby holding the play step whose data is a given toy.
 */
using System.Collections.Generic;
using GARSALIA.Core;
using GARSALIA.Data.Framework;

namespace GARSALIA.Data.Metrology
{
	[Blur("PlayList")]
	public class PlayList : MetrologyBuildingToy, IDrillableContainer
	{
		public override string DescriptiveName
		{
			get { return Strings.Playlist; }
		}

		public PlayList() { }
		protected PlayList(BlurSerializer s) : base(s) { }

		public IList<PlayToy> GetPlayToys()
		{
			var ret = new List<PlayToy>();
			DrillForPlayToys(this, ret);
			return ret;
		}

		void DrillForPlayToys(Toy toDrill, List<PlayToy> runningList)
		{
			// The PlayToy check comes first, so a PlayToy that is also drillable is collected
			// without its children being visited.
			if (toDrill is PlayToy pt)
			{
				runningList.Add(pt);
			}
			else if (toDrill is IDrillableContainer)
			{
				foreach (var cubby in toDrill.Children)
				{
					DrillForPlayToys(cubby.GetToy(), runningList);
				}
			}
		}

		public Cubby FindPlayToyFromData(MetrologyBuildingToy data)
		{
			if (data == null)
			{
				return null;
			}

			var playToys = new List<PlayToy>();
			DrillForPlayToys(this, playToys);

			foreach (var pt in playToys)
			{
				// Generic classes are not covariant, so only PlayToyWithData<MetrologyBuildingToy>
				// subclasses such as PlayMeasurementTarget match here; instruments or reports
				// wrapped as data never do. The first match in walk order wins.
				if (pt is PlayToyWithData<MetrologyBuildingToy> t &&
					t.GetData() == data)
				{
					return t.GetFirstHolderOfMe();
				}
			}

			return null;
		}

		public bool HoldsInputsOrOutputs => false;
	}
}
