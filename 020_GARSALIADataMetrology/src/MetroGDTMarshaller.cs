/*
 * Converts GDT datums and checks into toys of a metrology building, attaching them under a parent
 * toy. AddGDTToy sends each GDT object down the datum path or the check path. Both paths turn
 * every GDT feature into a geometry construction through AddFeature, and put several features
 * under a pattern toy. The MetroGDTReuseMgr passed through every call is the shared state:
 * converted features, single-feature datums and feature sets are looked up there first, so
 * repeated references reuse one toy. Features that a check measures are passed as non-shareable to
 * its datums, which then get duplicate constructions in the datum bucket.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.GDT;
using GARSALIA.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace GARSALIA.Data.Metrology
{
    public static class MetroGDTMarshaller
    {
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("MetroGDTMarshaller");

        /// <summary>
        /// Matches a name ending in one or two capital letters inside parentheses and captures the
        /// letters. For example, "Datum (A)" captures "A" and "Datum (AB)" captures "AB", while
        /// "Datum A" does not match.
        /// </summary>
        private static readonly Regex _reDatumLabel = new Regex(".*\\x28([A-Z]?[A-Z]{1})\\x29$");

        /// <summary>
        /// Only datums and checks are handled, and any other GDTBase subtype is ignored. With no
        /// non-shareable list no duplicate can be made, so the out cubby stays null and is dropped.
        /// </summary>
        public static void AddGDTToy(this Framework.Toy parentToy, GDTBase gdt, MetroGDTReuseMgr reuseMgr, CADToy cadToy)
        {
            var datum = gdt as GDTDatum;
            if (datum != null)
            {
                Framework.Cubby cubbyUsedForForcedDuplicate;
                parentToy.AddGDTDatumToy(datum, reuseMgr, cadToy, out cubbyUsedForForcedDuplicate);
                return;
            }

            var check = gdt as GDTCheck;
            if (check != null)
            {
                parentToy.AddGDTCheckToy(check, reuseMgr, cadToy);
            }
        }

        /// <summary>
        /// Returns the toy that stands for the datum: a cached toy, the single feature
        /// construction, or a pattern of several constructions. Returns null when the datum has no
        /// features or none of them could be built.
        /// </summary>
        public static MetrologyBuildingToy AddGDTDatumToy(this Framework.Toy parentToy, GDTDatum gdtDatum,
                                                          MetroGDTReuseMgr reuseMgr, CADToy cadToy,
                                                          out Framework.Cubby cubbyUsedForForcedDuplicate,
                                                          Node datumBucket = null,
                                                          List<GeometryConstruction> nonShareableFeats = null)
        {
            cubbyUsedForForcedDuplicate = null;
            var bldg = (MetrologyBuilding)parentToy.GetBuilding();
            var featToy = reuseMgr.GetDatumToy(gdtDatum);
            if (featToy != null)
            {
                // A null list yields a null bool?, which counts as shareable. Only a cached toy
                // that is in the list falls through to build new constructions.
                var isNonShareable = nonShareableFeats?.Contains(featToy);
                if (!(isNonShareable.HasValue && isNonShareable.Value == true))
                {
                    // This one we can share
                    return featToy;
                }
            }

            // Make sure it has features before anything
            if (!gdtDatum.Features.HasElements())
            {
                return null;
            }

            var features = new List<GeometryConstruction>();
            foreach (var gdtFeat in gdtDatum.Features)
            {
                var name = gdtDatum.Name;
                // The name starts as the datum name and is replaced either by the descriptive name
                // of a toy rebuilt from the nominal's geometry, or by the Surface string when
                // there is no geometry. The datum name survives only when the rebuilt toy is null.
                var phys = MetrologyBuilding.MakePhysicalToyFromGeometryBase(gdtFeat.Nominal);
                var geom = phys.GetGeometry();
                if (geom != null)
                {
                    phys = MetrologyBuilding.MakePhysicalToyFromGeometryBase(geom);
                    if (phys != null)
                    {
                        name = phys.DescriptiveName;
                    }
                }
                else
                {
                    name = Strings.Surface;
                }

                // Add it as a feature
                var featToy2 = gdtFeat.AddFeature(parentToy, name, reuseMgr, cadToy,
                                                    out cubbyUsedForForcedDuplicate, datumBucket, nonShareableFeats);
                if (featToy2 != null)
                {
                    features.Add(featToy2);
                }
            }

            // Every feature failed, so nothing is registered for this datum and the caller
            // receives null.
            if (!features.HasElements())
            {
                return null;
            }

            GDT.ICanBeDatum newMe = null;
            if (features.Count > 1)
            {
                // The datum toy is the pattern, not a single forced duplicate feature
                cubbyUsedForForcedDuplicate = null;
                // use a pattern for >1 features
                var patToy = reuseMgr.GetPatternToy(gdtDatum.Features);
                if (patToy == null)
                {
                    patToy = bldg.AddPatternToy(parentToy, Strings.Pattern_of_Features + "1").Item2;
                    reuseMgr.RegisterPatternToy(gdtDatum.Features, patToy);
                    var bucket = patToy.GetFeaturesBucketOrAdd();
                    foreach (var feat in features)
                    {
                        bucket.AddChild(new Framework.Cubby(feat));
                    }
                }
                newMe = patToy;
            }
            else
            {
                // Only a single-feature datum is registered in the datum map, so the next
                // GetDatumToy for it returns this construction directly.
                reuseMgr.RegisterDatumToy(gdtDatum, features.First());
                newMe = features.First();
            }

            // Datum name may have a label on it too like "Datum (A)". Let's look for it
            var m = _reDatumLabel.Match(gdtDatum.Name);
            if (m.Success && m.Groups.Count == 2)
            {
                var label = m.Groups[1].Value;
                if (label.Length > 0)
                {
                    newMe.DatumLabel = label;
                }
            }

            // newMe is either the pattern or the construction. The as-cast yields null if it is
            // not a MetrologyBuildingToy.
            return newMe as MetrologyBuildingToy;
        }

        /// <summary>
        /// Builds the check toy, links it to its features or to a pattern of them, then adds its
        /// datums. Returns early when no check toy was created.
        /// </summary>
        public static void AddGDTCheckToy(this Framework.Toy parentToy, GDTCheck gdtCheck, MetroGDTReuseMgr reuseMgr,
                                          CADToy cadToy)
        {
            var bldg = (MetrologyBuilding)parentToy.GetBuilding();
            var checkToy = bldg.CreateCheckToy(gdtCheck);

            if (checkToy == null)
            {
                return;
            }
            // The name is set before the feature test. A check with no features therefore returns
            // here named but not added to any bucket.
            checkToy.Name = gdtCheck.Name;

            // We need at least one feature
            if (!gdtCheck.Features.HasElements())
            {
                return;
            }
            var gdtFeatures = new List<GeometryConstruction>();

            foreach (var feat in gdtCheck.Features)
            {
                // The feature is named after its geometry's class name, or the Surface string when
                // the nominal has no geometry.
                var name = MetrologyBuilding.MakePhysicalToyFromGeometryBase(feat.Nominal).GetGeometry()?.GetType().Name ?? Strings.Surface;
                // No non-shareable list is passed, so a cached feature toy is always reused here.
                var featToy = feat.AddFeature(parentToy, name, reuseMgr, cadToy, out var cubbyUsedForForcedDuplicate);
                gdtFeatures.Add(featToy);

                // We're going to attach a check to anything that the GDT check has listed as feature usage.
                if (gdtCheck.Features.Count == 1)
                {
                    // just add a check toy directly to the GDT bucket
                    bldg.AddToy(featToy.GetGDTBucketOrAdd(), checkToy.Name, checkToy);
                }
            }
            // With several features, the check is attached to a pattern reused by feature set. A
            // newly made pattern gets one cubby per built feature.
            if (gdtCheck.Features.Count > 1)
            {
                // use a pattern for >1 features
                var patToy = reuseMgr.GetPatternToy(gdtCheck.Features);
                if (patToy == null)
                {
                    patToy = bldg.AddPatternToy(parentToy, Strings.Pattern_of_Features + "1").Item2;
                    reuseMgr.RegisterPatternToy(gdtCheck.Features, patToy);
                    var bucket = patToy.GetFeaturesBucketOrAdd();
                    foreach (var feat in gdtFeatures)
                    {
                        bucket.AddChild(new Framework.Cubby(feat));
                    }
                }

                // add the check toy to the gdt bucket of the pattern
                bldg.AddToy(patToy.GetGDTBucketOrAdd(), checkToy.Name, checkToy);
            }

            // now deal with datums
            checkToy.AddDatumsToCheckToy(parentToy, gdtCheck, reuseMgr, cadToy, gdtFeatures);
        }

        /// <summary>
        /// Precondition: CreateCheckToy must return a GDTCheckBasicTolToy for every
        /// GDTCheckBasicTol, or this cast throws InvalidCastException.
        /// </summary>
        private static void SetupTolerance(GDTCheckToy newCheckToy, MetrologyBuilding bldg, GDTCheckBasicTol basicTol)
        {
            var tolToy = (GDTCheckBasicTolToy)newCheckToy;
            tolToy.SetTolerance(bldg, basicTol.Tolerance);
        }

        /// <summary>
        /// The first matching type test wins, so a check type must be tested before any base type
        /// it derives from. Unlisted types leave newCtoy null. The composite, basic-tolerance and
        /// projected-zone setup after the chain apply to whatever toy was made.
        /// </summary>
        private static GDTCheckToy CreateCheckToy(this MetrologyBuilding bldg, GDTCheck gdtCheck)
        {
            GDTCheckToy newCtoy = null;

            var gdtChk = gdtCheck as GDTCheckFlatness;
            if (gdtChk != null)
            {
                // A RightRectangularSolid area becomes Rectangular with its width taken from the
                // length. For example, a length of 25 yields a 25 by 25 area, and the source width
                // is ignored.
                newCtoy = new GDTCheckFlatnessToy()
                {
                    PerUnitAreaType = gdtChk.PerUnitAreaType == GDTFlatnessPerUnitAreaType.RightRectangularSolid ? GDTFlatnessPerUnitAreaType.Rectangular : gdtChk.PerUnitAreaType,
                    PerUnitAreaWidth = gdtChk.PerUnitAreaType == GDTFlatnessPerUnitAreaType.RightRectangularSolid ? gdtChk.PerUnitAreaLength : gdtChk.PerUnitAreaWidth,
                    PerUnitAreaLength = gdtChk.PerUnitAreaLength,
                    PerUnitAreaWidthStepOverPercent = gdtChk.PerUnitAreaWidthStepOverPercent,
                    PerUnitAreaLengthStepOverPercent = gdtChk.PerUnitAreaLengthStepOverPercent,
                    PerUnitAreaDiameter = gdtChk.PerUnitAreaDiameter
                };
            }
            else if (gdtCheck is GDTCheckCircularity)
            {
                newCtoy = new GDTCheckCircularityToy();
            }
            else if (gdtCheck is GDTCheckCylindricity)
            {
                newCtoy = new GDTCheckCylindricityToy();
            }
            else if (gdtCheck is GDTCheckStraightness gdtChk1)
            {
                newCtoy = new GDTCheckStraightnessToy()
                {
                    GDTZoneType = gdtChk1.GDTZoneType,
                    Mod = gdtChk1.Mod,
                    PerUnitLength = gdtChk1.PerUnitLength,
                    PerUnitLengthStepOverPercent = gdtChk1.PerUnitLengthStepOverPercent
                };
            }
            else if (gdtCheck is GDTCheckLineProfile)
            {
                newCtoy = new GDTCheckLineProfileToy();
            }
            else if (gdtCheck is GDTCheckSurfaceProfile)
            {
                newCtoy = new GDTCheckSurfaceProfileToy();
            }
            else if (gdtCheck is GDTCheckPerpendicularity gdtChk2)
            {
                newCtoy = new GDTCheckPerpendicularityToy()
                {
                    Mod = gdtChk2.Mod,
                    GDTZoneType = gdtChk2.GDTZoneType
                };
            }
            else if (gdtCheck is GDTCheckParallelism gdtChk3)
            {
                newCtoy = new GDTCheckParallelismToy()
                {
                    Mod = gdtChk3.Mod,
                    GDTZoneType = gdtChk3.GDTZoneType
                };
            }
            else if (gdtCheck is GDTCheckAngularity gdtChk4)
            {
                newCtoy = new GDTCheckAngularityToy()
                {
                    Mod = gdtChk4.Mod,
                    GDTZoneType = gdtChk4.GDTZoneType
                };
            }
            else if (gdtCheck is GDTCheckTruePosition gdtChk5)
            {
                newCtoy = new GDTCheckTruePositionToy()
                {
                    Mod = gdtChk5.Mod,
                    GDTZoneType = gdtChk5.GDTZoneType
                };
            }
            else if (gdtCheck is GDTCheckSymmetry gdtChk6)
            {
                newCtoy = new GDTCheckSymmetryToy()
                {
                    Mod = gdtChk6.Mod
                };
            }
            else if (gdtCheck is GDTCheckCircularRunout)
            {
                newCtoy = new GDTCheckCircularRunoutToy();
            }
            else if (gdtCheck is GDTCheckTotalRunout)
            {
                newCtoy = new GDTCheckTotalRunoutToy();
            }
            else if (gdtCheck is GDTCheckConcentricity gdtChk7)
            {
                newCtoy = new GDTCheckConcentricityToy()
                {
                    Mod = gdtChk7.Mod
                };
            }
            else if (gdtCheck is GDTCheckDiameter gdtChk8)
            {
                newCtoy = new GDTCheckDiameterToy()
                {
                    Tolerance = gdtChk8.Tolerance.MakeCopy()
                };
            }
            else if (gdtCheck is GDTCheckRadius gdtChk9)
            {
                newCtoy = new GDTCheckRadiusToy()
                {
                    Tolerance = gdtChk9.Tolerance.MakeCopy()
                };
            }
            else if (gdtCheck is GDTCheckWidth gdtChk10)
            {
                newCtoy = new GDTCheckWidthToy()
                {
                    Tolerance = gdtChk10.Tolerance.MakeCopy()
                };
            }
            else if (gdtCheck is GDTCheckCompositeTruePosition gdtChk11)
            {
                newCtoy = new GDTCheckCompositeTruePositionToy()
                {
                    GDTZoneType = gdtChk11.GDTZoneType,
                    Mod = gdtChk11.Mod,
                    ModLowerTier = gdtChk11.ModLowerTiers?.Count > 0 ? gdtChk11.ModLowerTiers[0] : GDTMatMod.None
                };
            }
            else if (gdtCheck is GDTCheckCompositeSurfaceProfile)
            {
                newCtoy = new GDTCheckCompositeSurfaceProfileToy();
            }
            else if (gdtCheck is GDTCheckCompositeLineProfile)
            {
                newCtoy = new GDTCheckCompositeLineProfileToy();
            }

            // SetupCompositeCheck casts to GDTCheckCompositeToy, so each composite check type
            // needs a branch above that creates one.
            var gdtComposite = gdtCheck as GDTCheckComposite;
            if (gdtComposite != null)
            {
                SetupCompositeCheck(newCtoy, bldg, gdtComposite);
            }

            var gdtBasicTol = gdtCheck as GDTCheckBasicTol;
            if (gdtBasicTol != null)
            {
                SetupTolerance(newCtoy, bldg, gdtBasicTol);
            }

            // The projected zone is copied only when both the GDT check and the new toy implement
            // IHaveProjectedZone.
            var hpzCheck = gdtCheck as IHaveProjectedZone;
            if (hpzCheck != null && newCtoy is IHaveProjectedZone hpzToy)
            {
                hpzToy.ProjectedZone = hpzCheck.ProjectedZone;
            }

            return newCtoy;
        }
        /// <summary>
        /// Only the first lower tier is used for the tolerance and for each of the three datum
        /// flags.
        /// </summary>
        private static void SetupCompositeCheck(GDTCheckToy newCheckToy, MetrologyBuilding bldg, GDTCheckComposite checkComposite)
        {
            var bldgComposite = (GDTCheckCompositeToy)newCheckToy;
            bldgComposite.SetToleranceLowerTier(bldg, checkComposite.GetToleranceLowerTier());
            bldgComposite.PrimaryDatums = checkComposite.PrimaryDatumsLowerTiers.IsUsingDatums();
            bldgComposite.SecondaryDatums = checkComposite.SecondaryDatumsLowerTiers.IsUsingDatums();
            bldgComposite.TertiaryDatums = checkComposite.TertiaryDatumsLowerTiers.IsUsingDatums();
        }

        /// <summary>
        /// For example, lower tiers [0.05, 0.02] give 0.05, and a null or empty list gives 0.
        /// </summary>
        private static double GetToleranceLowerTier(this GDTCheckComposite gdtComposite)
        {
            if (gdtComposite.ToleranceLowerTiers?.Count > 0)
            {
                return gdtComposite.ToleranceLowerTiers[0];
            }
            return 0;
        }

        /// <summary>
        /// For example, [true, false] gives true, and null or empty gives false.
        /// </summary>
        private static bool IsUsingDatums(this List<bool> usingDatums)
        {
            return usingDatums?.Count > 0 && usingDatums[0];
        }

        /// <summary>
        /// Adds each datum reference of the check to the primary, secondary or tertiary bucket of
        /// the check toy. The shared feature list makes datums on checked features into duplicates.
        /// </summary>
        private static void AddDatumsToCheckToy(this GDTCheckToy checkToy, Framework.Toy parentToy, GDTCheck gdtCheck,
                                                MetroGDTReuseMgr reuseMgr,
                                                CADToy cadToy,
                                                List<GeometryConstruction> nonShareableFeats)
        {
            if (!gdtCheck.Datums.HasElements())
            {
                return;
            }
            var bldg = (MetrologyBuilding)parentToy.GetBuilding();
            foreach (var datumUse in gdtCheck.Datums)
            {
                // A datum use without a datum is skipped, and the remaining uses are still
                // processed.
                if (datumUse.Datum == null)
                {
                    continue;
                }

                Node datumBucket = null;
                // Any order outside the three cases leaves the bucket null. The return below then
                // ends the whole loop, so later datum uses are not added.
                switch (datumUse.DatumOrder)
                {
                case GDTDatumOrder.Primary:
                    datumBucket = checkToy.GetDatumBucketPrimaryOrAdd();
                    break;
                case GDTDatumOrder.Secondary:
                    datumBucket = checkToy.GetDatumBucketSecondaryOrAdd();
                    break;
                case GDTDatumOrder.Tertiary:
                    datumBucket = checkToy.GetDatumBucketTertiaryOrAdd();
                    break;
                }

                if (datumBucket == null)
                {
                    return;
                }
                Framework.Cubby cubbyUsedForForcedDuplicate;
                var datToy = parentToy.AddGDTDatumToy(datumUse.Datum, reuseMgr, cadToy,
                                                      out cubbyUsedForForcedDuplicate, datumBucket,
                                                      nonShareableFeats);

                // A datum with no buildable features also ends the loop rather than skipping to
                // the next use.
                if (datToy == null)
                {
                    return;
                }

                // A forced duplicate was already created inside the datum bucket, so the cubby
                // holding it is reused instead of adding a second one. A shared toy is linked
                // through a new cubby.
                var cubby = cubbyUsedForForcedDuplicate;
                if (cubby == null)
                {
                    cubby = bldg.AddCubby(datumBucket, datToy);
                }

                // A material modifier other than None becomes the single child of the datum's
                // cubby.
                if (cubby != null && (datumUse.Mod != GDTMatMod.None))
                {
                    // add a mat mod toy
                    cubby.SetSpecificSingleChild(new GDTMatModToy()
                    {
                        Mod = datumUse.Mod
                    });
                }
            }
        }

        /// <summary>
        /// Finds or builds the construction for one GDT feature. A cached toy is returned unless it
        /// is non-shareable. In that case a duplicate is built that takes its inputs and nominal
        /// from the original.
        /// </summary>
        public static GeometryConstruction AddFeature(this GDTFeature gdtFeat, Framework.Toy parentToy,
                                                      string name, MetroGDTReuseMgr reuseMgr,
                                                      CADToy cadToy,
                                                      out Framework.Cubby cubbyUsedForForcedDuplicate,
                                                      Node datumBucket = null,
                                                      List<GeometryConstruction> nonShareableFeats = null)
        {

            var nameSuffix = "1";
            cubbyUsedForForcedDuplicate = null;
            GeometryConstruction dupMe = null;
            var dup = false;

            // For example, "Surface" becomes "Surface1".
            name += nameSuffix;

            // Need to find or create a physical toy for what is described.
            var featToy = reuseMgr.GetFeatureToy(gdtFeat);

            if (featToy != null)
            {
                var isNonShareable = nonShareableFeats?.Contains(featToy);
                if (!(isNonShareable.HasValue && isNonShareable.Value == true))
                {
                    // This one we can share
                    return featToy;
                }
                // Duplicate mode: a new construction is built anyway, and featToy stays the
                // original it copies from.
                dup = true;
                dupMe = featToy;
            }

            var phys = MetrologyBuilding.MakePhysicalToyFromGeometryBase(gdtFeat.Nominal);
            var geom = phys.GetGeometry();
            // When the nominal has geometry, the physical toy is rebuilt from that geometry and
            // marked as CAD-extracted. A nominal mesh, when present, is copied onto the toy and
            // the geometry extents are stretched to fit it.
            if (geom != null)
            {
                phys = MetrologyBuilding.MakePhysicalToyFromGeometryBase(geom);
                phys.WasExtractedFromCad = true;

                if (gdtFeat.NominalMesh != null)
                {
                    phys.GraphicalMesh = gdtFeat.NominalMesh.MakeCopy();
                    // Stretch the geometry to fit the neutral mesh
                    phys.GetGeometry().StretchExtentsToFitMesh(gdtFeat.NominalMesh);
                }
            }

            var beh = MetrologyBuilding.MakeDefaultConstructionBehaviorFromPhysicalToy(phys);
            var bldg = (MetrologyBuilding)parentToy.GetBuilding();
            // If this feature is a forced duplicate of a datum, it goes into the datum bucket.
            // It is added at the end, in position -1
            dupMe = (GeometryConstruction)bldg.AddConstruction(dup && (datumBucket != null) ? datumBucket : parentToy, name, beh)
                       .GetToy();

            if (dup)
            {
                // The duplicate is renamed with the Duplicate string and reports the first cubby
                // holding it for the caller to reuse. It receives a cubby pointing at the
                // original's input bucket and takes the original's nominal or computed nominal.
                dupMe.Name += (" " + Strings.Duplicate);
                cubbyUsedForForcedDuplicate = dupMe.GetCubbiesWhoHoldMe()?.FirstOrDefault();
                dupMe.GetInputBucketOrAdd()?.AddChild(new Framework.Cubby(featToy.GetInputBucketOrAdd()));
                dupMe.SetNominal(featToy.GetNominalOrComputedNominal());
            }
            else
            {
                // Only non-duplicates are registered, so the cache keeps pointing at the original
                // construction.
                dupMe.SetNominal(phys);
                // add it in our reuse manager so we don't create identical toys for each GdtFeat
                reuseMgr.RegisterFeatureToy(gdtFeat, dupMe);
            }

            // CAD model info is set only when the physical toy is a CADFeatureToy and a CAD toy
            // was supplied.
            var pct = phys as CADFeatureToy;
            if (pct != null && cadToy != null)
            {
                pct.SetCadModelInfo(cadToy);
            }

            return dupMe;
        }
    }
}
