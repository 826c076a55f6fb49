/*
 * Maps GARSALIA features and datums to PrizMetrik counterparts in two separate dictionaries, so a
 * later lookup returns the object registered earlier. Keys match by their types' own equality, and
 * a null key throws.
 */
using System.Collections.Generic;
using GdtFeature = GARSALIA.GDT.GDTFeature;
using GdtDatum = GARSALIA.GDT.GDTDatum;
using PzGdtFeature = PrizMetrik.GdtAnalysis.GdtFeature;
using PzGdtDatum = PrizMetrik.GdtAnalysis.GdtDatum;

namespace GARSALIA.GDT.PrizMetrik
{

	/// <summary>
	/// Prototype code to support reusing PrizMetrikGDT features and datums for Eval() calls, to allow for sharing of cached data.
	/// </summary>
	internal class PrizMetrikGDTReuseMgr
	{
		private Dictionary<GdtFeature, PzGdtFeature> _featDict;
		private Dictionary<GdtDatum, PzGdtDatum> _datDict;

		public PrizMetrikGDTReuseMgr()
		{
			_featDict = new Dictionary<GdtFeature, PzGdtFeature>();
			_datDict = new Dictionary<GdtDatum, PzGdtDatum>();
		}

		public PzGdtFeature GetFeature(GdtFeature gdtFeat)
		{
			// On a miss, TryGetValue leaves prizFeat at its default value, so callers must check
			// before use.
			_featDict.TryGetValue(gdtFeat, out PzGdtFeature prizFeat);
			return prizFeat;
		}

		public void RegisterFeature(GdtFeature gdtFeat, PzGdtFeature prizFeat)
		{
			// Indexer assignment replaces an existing mapping for the same key, where Add would
			// throw.
			_featDict[gdtFeat] = prizFeat;
		}

		public PzGdtDatum GetDatum(GdtDatum gdtDat)
		{
			_datDict.TryGetValue(gdtDat, out PzGdtDatum prizDat);
			return prizDat;
		}

		public void RegisterDatum(GdtDatum gdtDat, PzGdtDatum prizDat)
		{
			_datDict[gdtDat] = prizDat;
		}
	}

}
