/*
 * Supplies patch-scan settings and geometry. Shared default spacing values are handed out through
 * MakeCopy rather than directly. A factory builds patch regions from those defaults. One helper
 * reads the patch size from an action. Another turns a point into four patch corners by offsetting
 * it in cylindrical coordinates.
 */
using System;
using System.Collections.Generic;
using GARSALIA.Core;

namespace GARSALIA.Instruments;

public class PatchScanActionBuilder
{
	public static readonly UnitsProfile DefaultInstUnits = new(
		UnitOfLength.UnitType.Millimeters,
		UnitOfAngle.UnitType.Degrees,
		UnitOfPressure.UnitType.Pascal,
		UnitOfTemperature.UnitType.Celsius,
		UnitOfTime.UnitType.Seconds
	);

	public static readonly string ActionName = "Patch Scan";
	public static readonly string ScanRegionName = "Patches";

	/// <summary>
	/// Each read returns MakeCopy() of the static template instead of the template itself.
	/// </summary>
	public static IRangedDoubleWithUnits DefaultPtToPt => _defaultPtToPt.MakeCopy();

	/// <summary>
	/// Default 1 mm, allowed from 0.5 to 1000 mm.
	/// </summary>
	private static readonly IRangedDoubleWithUnits _defaultPtToPt =
		ScanningParameters.CreatePtToPt(UnitOfLength.UnitType.Millimeters, 1, 0.5, 1000);

	public static IRangedDoubleWithUnits DefaultGrowShrinkWidth => _defaultGrowShrink.MakeCopy();

	private static readonly IRangedDoubleWithUnits _defaultGrowShrink =
		ScanningParameters.CreateGrowShrinkWidth(UnitOfLength.UnitType.Millimeters, 1, 0.1, 10);

	public static IScanAreaParameter CreateNewRegion()
	{
		return new PatchRegionActionParam(ScanRegionName)
		{
			growShrinkWidth = DefaultGrowShrinkWidth,
			ptToPt = DefaultPtToPt,
			getsScanned = ScanningParameters.CreateGetsScanned()
		};
	}

	public static LengthActionParamRangedDouble GetPatchSize(InstrumentAction action)
	{
		// Throws InvalidCastException if the parameter found is not a length ranged double.
		return (LengthActionParamRangedDouble)action.GetParameterByName("Patch Size");
	}

	public static bool CanCreatePatches(NVector3 pt, double patchSize, out List<NVector3> patches)
	{
		var cyl = new NVectorCylindric();
		cyl.SetCartesian(pt);
		patches = new List<NVector3>();
		var distance = cyl.r;
		var halfSize = patchSize / 2.0;
		// Rejects points on the cylinder axis, where the angle would be undefined, and
		// non-positive sizes, leaving the list empty.
		if (cyl.r <= 0 || halfSize <= 0)
		{
			return false;
		}

		// Half the angular width, converted to degrees for theta. Example: r 1000, size 100 gives
		// atan(0.05) ≈ 0.05 rad ≈ 2.86°.
		var angle = Math.Atan(halfSize / distance);
		angle /= Math.PI / 180.0;

		// Corners in order: +theta +z, -theta +z, -theta -z, +theta -z, which goes around the
		// rectangle.
		for (var i = 0; i < 4; ++i)
		{
			// Each corner starts from a fresh object built from the centre, so offsets don't
			// accumulate.
			var corner = new NVectorCylindric(cyl);
			if (i == 0)
			{
				corner.theta += angle;
				corner.z += halfSize;
			}
			if (i == 1)
			{
				corner.theta -= angle;
				corner.z += halfSize;
			}
			if (i == 2)
			{
				corner.theta -= angle;
				corner.z -= halfSize;
			}
			if (i == 3)
			{
				corner.theta += angle;
				corner.z -= halfSize;
			}

			patches.Add(corner.GetCartesian());
		}

		return true;
	}
}
