/*
 * Wraps a native handle to scaled feature statistics and copies its per-point data into managed
 * arrays for display. Each getter asks the native side for the zone point count and allocates an
 * array of that length, or count-by-three for point and vector data. It then pins the array, lets
 * a native function fill it in place and unpins it. The instance owns the handle: the finalizer
 * passes it to the native free function, and GC.KeepAlive keeps the instance alive until each
 * native call has returned.
 */
using System;
using System.Runtime.InteropServices;
using Garrolor;

namespace Garrolor.GDT
{
	internal class ScaledFeatureStatisticsForVisualDisplay : IScaledFeatureStatisticsForVisualDisplay
	{
		/// <summary>
		/// Raw native pointer, set only by the constructor and handed to every native call; nothing
		/// here checks it for zero.
		/// </summary>
		private nint myScaledFeatureStatisticsObject;

		/// <summary>
		/// Each fill function below takes the handle, a destination address and a count of
		/// elements, not bytes.
		/// </summary>
		[DllImport("GDT", EntryPoint = "GarrolorGDT_freeScaledFeatureStatisticsForVisualDisplay")]
		private static extern void GarrolorGDT_freeScaledFeatureStatisticsForVisualDisplay(nint scaledFeatureStatistics);

		/// <summary>
		/// Callers treat a negative result as no data and return null; the same count sizes every
		/// array this class returns.
		/// </summary>
		[DllImport("GDT", EntryPoint = "GarrolorGDT_scaledFeatureStatistics_getZonePointsSize")]
		private static extern long GarrolorGDT_scaledFeatureStatistics_getZonePointsSize(nint scaledFeatureStatistics);

		/// <summary>
		/// With DllImport's default marshalling, this bool return is read as a 4-byte Win32 BOOL.
		/// </summary>
		[DllImport("GDT", EntryPoint = "GarrolorGDT_scaledFeatureStatistics_getDeviationsAreSigned")]
		private static extern bool GarrolorGDT_scaledFeatureStatistics_getDeviationsAreSigned(nint scaledFeatureStatistics);

		[DllImport("GDT", EntryPoint = "GarrolorGDT_scaledFeatureStatistics_getDeviationsFromZoneCenter")]
		private static extern void GarrolorGDT_scaledFeatureStatistics_getDeviationsFromZoneCenter(nint scaledFeatureStatistics, nint outBuffer, long bufferSize);

		[DllImport("GDT", EntryPoint = "GarrolorGDT_scaledFeatureStatistics_getDeviationsFromNominal")]
		private static extern void GarrolorGDT_scaledFeatureStatistics_getDeviationsFromNominal(nint scaledFeatureStatistics, nint outBuffer, long bufferSize);

		[DllImport("GDT", EntryPoint = "GarrolorGDT_scaledFeatureStatistics_getDeviationsInZone")]
		private static extern void GarrolorGDT_scaledFeatureStatistics_getDeviationsInZone(nint scaledFeatureStatistics, nint outBuffer, long bufferSize);

		[DllImport("GDT", EntryPoint = "GarrolorGDT_scaledFeatureStatistics_getZonePoints")]
		private static extern void GarrolorGDT_scaledFeatureStatistics_getZonePoints(nint scaledFeatureStatistics, nint outBuffer, long bufferSize);

		[DllImport("GDT", EntryPoint = "GarrolorGDT_scaledFeatureStatistics_getDeviationVectors")]
		private static extern void GarrolorGDT_scaledFeatureStatistics_getDeviationVectors(nint scaledFeatureStatistics, nint outBuffer, long bufferSize);

		[DllImport("GDT", EntryPoint = "GarrolorGDT_scaledFeatureStatistics_getNominalPoints")]
		private static extern void GarrolorGDT_scaledFeatureStatistics_getNominalPoints(nint scaledFeatureStatistics, nint outBuffer, long bufferSize);

		[DllImport("GDT", EntryPoint = "GarrolorGDT_scaledFeatureStatistics_getUpperBoundaryPoints")]
		private static extern void GarrolorGDT_scaledFeatureStatistics_getUpperBoundaryPoints(nint scaledFeatureStatistics, nint outBuffer, long bufferSize);

		[DllImport("GDT", EntryPoint = "GarrolorGDT_scaledFeatureStatistics_getCenterOfToleranceZonePoints")]
		private static extern void GarrolorGDT_scaledFeatureStatistics_getCenterOfToleranceZonePoints(nint scaledFeatureStatistics, nint outBuffer, long bufferSize);

		[DllImport("GDT", EntryPoint = "GarrolorGDT_scaledFeatureStatistics_getLowerBoundaryPoints")]
		private static extern void GarrolorGDT_scaledFeatureStatistics_getLowerBoundaryPoints(nint scaledFeatureStatistics, nint outBuffer, long bufferSize);

		/// <summary>
		/// Takes ownership of the handle, because the finalizer frees it; the caller must not free
		/// it as well.
		/// </summary>
		public ScaledFeatureStatisticsForVisualDisplay(nint rawScaledFeatureStatistics)
		{
			myScaledFeatureStatisticsObject = rawScaledFeatureStatistics;
		}

		/// <summary>
		/// Nothing else here releases the handle, so it is freed only when the garbage collector
		/// finalizes this instance.
		/// </summary>
		~ScaledFeatureStatisticsForVisualDisplay()
		{
			GarrolorGDT_freeScaledFeatureStatisticsForVisualDisplay(myScaledFeatureStatisticsObject);
		}

		public bool deviationsAreSigned()
		{
			bool signed = GarrolorGDT_scaledFeatureStatistics_getDeviationsAreSigned(myScaledFeatureStatisticsObject);
			// Without this, the instance could be finalized and the handle freed while the native
			// call above still runs.
			GC.KeepAlive(this);
			return signed;
		}

		public double[] getDeviationsFromZoneCenter()
		{
			// The count is fetched again on every call rather than cached, so it matches the
			// native object's state at this moment.
			long bufferSize = GarrolorGDT_scaledFeatureStatistics_getZonePointsSize(myScaledFeatureStatisticsObject);
			// A count of zero passes this check, so the result is an empty array and the native
			// function is still called with size 0.
			if (bufferSize < 0)
			{
				return null;
			}
			double[] array = new double[bufferSize];
			// Pinning stops the collector from moving the array while native code writes through
			// its address.
			GCHandle gCHandle = GCHandle.Alloc(array, GCHandleType.Pinned);
			GarrolorGDT_scaledFeatureStatistics_getDeviationsFromZoneCenter(myScaledFeatureStatisticsObject, gCHandle.AddrOfPinnedObject(), bufferSize);
			// The handle must be freed so the array is no longer pinned; if the native call threw,
			// this line would not run.
			gCHandle.Free();
			GC.KeepAlive(this);
			return array;
		}

		public double[] getDeviationsFromNominal()
		{
			long bufferSize = GarrolorGDT_scaledFeatureStatistics_getZonePointsSize(myScaledFeatureStatisticsObject);
			if (bufferSize < 0)
			{
				return null;
			}
			double[] array = new double[bufferSize];
			GCHandle gCHandle = GCHandle.Alloc(array, GCHandleType.Pinned);
			GarrolorGDT_scaledFeatureStatistics_getDeviationsFromNominal(myScaledFeatureStatisticsObject, gCHandle.AddrOfPinnedObject(), bufferSize);
			gCHandle.Free();
			GC.KeepAlive(this);
			return array;
		}

		public bool[] getDeviationsInZone()
		{
			long bufferSize = GarrolorGDT_scaledFeatureStatistics_getZonePointsSize(myScaledFeatureStatisticsObject);
			if (bufferSize < 0)
			{
				return null;
			}
			// A managed bool[] uses one byte per element, so the native function writes one byte
			// per zone point here.
			bool[] array = new bool[bufferSize];
			GCHandle gCHandle = GCHandle.Alloc(array, GCHandleType.Pinned);
			GarrolorGDT_scaledFeatureStatistics_getDeviationsInZone(myScaledFeatureStatisticsObject, gCHandle.AddrOfPinnedObject(), bufferSize);
			gCHandle.Free();
			GC.KeepAlive(this);
			return array;
		}

		public double[,] getZonePoints()
		{
			long bufferSize = GarrolorGDT_scaledFeatureStatistics_getZonePointsSize(myScaledFeatureStatisticsObject);
			if (bufferSize < 0)
			{
				return null;
			}
			// A rectangular array is stored contiguously in row-major order, so row i holds
			// doubles 3i to 3i+2 of the flat native buffer; for 4 points the buffer has 12 doubles
			// and point 2 fills indices 6, 7 and 8.
			double[,] array = new double[bufferSize, 3];
			GCHandle gCHandle = GCHandle.Alloc(array, GCHandleType.Pinned);
			// The count is given in doubles, three per point, matching the array's total length.
			GarrolorGDT_scaledFeatureStatistics_getZonePoints(myScaledFeatureStatisticsObject, gCHandle.AddrOfPinnedObject(), bufferSize * 3);
			gCHandle.Free();
			GC.KeepAlive(this);
			return array;
		}

		public double[,] getDeviationVectors()
		{
			long bufferSize = GarrolorGDT_scaledFeatureStatistics_getZonePointsSize(myScaledFeatureStatisticsObject);
			if (bufferSize < 0)
			{
				return null;
			}
			double[,] array = new double[bufferSize, 3];
			GCHandle gCHandle = GCHandle.Alloc(array, GCHandleType.Pinned);
			// Same layout as the zone points: one row of three components per zone point, filled
			// through a flat buffer.
			GarrolorGDT_scaledFeatureStatistics_getDeviationVectors(myScaledFeatureStatisticsObject, gCHandle.AddrOfPinnedObject(), bufferSize * 3);
			gCHandle.Free();
			GC.KeepAlive(this);
			return array;
		}

		public double[,] getNominalPoints()
		{
			long bufferSize = GarrolorGDT_scaledFeatureStatistics_getZonePointsSize(myScaledFeatureStatisticsObject);
			if (bufferSize < 0)
			{
				return null;
			}
			double[,] array = new double[bufferSize, 3];
			GCHandle gCHandle = GCHandle.Alloc(array, GCHandleType.Pinned);
			// Nominal points use the zone point count too, so row i here is meant to pair with row
			// i of the other arrays.
			GarrolorGDT_scaledFeatureStatistics_getNominalPoints(myScaledFeatureStatisticsObject, gCHandle.AddrOfPinnedObject(), bufferSize * 3);
			gCHandle.Free();
			GC.KeepAlive(this);
			return array;
		}

		public double[,] getUpperBoundaryPoints()
		{
			long bufferSize = GarrolorGDT_scaledFeatureStatistics_getZonePointsSize(myScaledFeatureStatisticsObject);
			if (bufferSize < 0)
			{
				return null;
			}
			double[,] array = new double[bufferSize, 3];
			GCHandle gCHandle = GCHandle.Alloc(array, GCHandleType.Pinned);
			// Fills the flat buffer of bufferSize * 3 doubles, read back as one three-value row
			// per point.
			GarrolorGDT_scaledFeatureStatistics_getUpperBoundaryPoints(myScaledFeatureStatisticsObject, gCHandle.AddrOfPinnedObject(), bufferSize * 3);
			gCHandle.Free();
			GC.KeepAlive(this);
			return array;
		}

		public double[,] getCenterOfToleranceZonePoints()
		{
			long bufferSize = GarrolorGDT_scaledFeatureStatistics_getZonePointsSize(myScaledFeatureStatisticsObject);
			if (bufferSize < 0)
			{
				return null;
			}
			double[,] array = new double[bufferSize, 3];
			GCHandle gCHandle = GCHandle.Alloc(array, GCHandleType.Pinned);
			// Same pin, fill, unpin and KeepAlive order as the other getters; changing that order
			// could let native code write into a moved or freed array.
			GarrolorGDT_scaledFeatureStatistics_getCenterOfToleranceZonePoints(myScaledFeatureStatisticsObject, gCHandle.AddrOfPinnedObject(), bufferSize * 3);
			gCHandle.Free();
			GC.KeepAlive(this);
			return array;
		}

		public double[,] getLowerBoundaryPoints()
		{
			long bufferSize = GarrolorGDT_scaledFeatureStatistics_getZonePointsSize(myScaledFeatureStatisticsObject);
			if (bufferSize < 0)
			{
				return null;
			}
			double[,] array = new double[bufferSize, 3];
			GCHandle gCHandle = GCHandle.Alloc(array, GCHandleType.Pinned);
			// Last of the three-column getters; a negative count returns null above, and a zero
			// count returns a 0-by-3 array.
			GarrolorGDT_scaledFeatureStatistics_getLowerBoundaryPoints(myScaledFeatureStatisticsObject, gCHandle.AddrOfPinnedObject(), bufferSize * 3);
			gCHandle.Free();
			GC.KeepAlive(this);
			return array;
		}
	}
}
