/*
 * Assembles evaluation objects for GD&T checks from a tree of toys and nodes, and reads or writes
 * the inward-normal flag on several geometry types. GetGDTCheck is the entry point. It gathers
 * related checks through FindRelatedCheckToys, builds the primary and each related check with
 * GetGDTCheckSingle, and synthesizes plus/minus diameter or width checks for features that lack a
 * size check. GetGDTCheckSingle turns one toy into a check object through CreateCheckObject, then
 * attaches features and the datums from GetGDTDatums. One GDTMetroReuseMgr is shared across all of
 * these calls within a single GetGDTCheck, so features and datums built once are reused by later
 * checks.
 */
using GARSALIA.Core;
using GARSALIA.Core.Tolerance;
using GARSALIA.CADAlignment;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.Constructions;
using GARSALIA.Fitting.Geometry;
using GARSALIA.Geometry;
using GARSALIA.GDT;
using GARSALIA.Logging;
using GARSALIA.Data.Metrology.GDT;
using GARSALIA.Data.Metrology.Projection;
using GARSALIA.Data.Metrology.Extensions;
using GARSALIA.Data.Metrology.Tolerance;

namespace GARSALIA.Data.Metrology
{
    public static partial class GDTMetroMarshaller
    {
        /// <summary>
        /// Finds the check's direction from its direction-features bucket. The bucket's ordered
        /// children are wrapped twice, as measured contents (flag false) and as nominal contents
        /// (flag true). The axis extraction's actual axis supplies the Z axis. A null check toy, a
        /// missing bucket, a null extraction result or a null axis all yield NVector3.Invalid
        /// rather than null.
        /// </summary>
        public static NVector3 GetDirection(this GDTCheckToy checkToy)
        {
            // The null-conditional call lets a null check toy fall through to the Invalid result
            // instead of throwing.
            var directionFeaturesBucket = checkToy?.GetDirectionFeaturesBucket();

            DataExtractionHelpers.AxisExtractionResults directionAxisResults = null;
            if (directionFeaturesBucket != null)
            {
                // The same ordered child list feeds both bucket contents, so measured and nominal
                // extraction see the features in one order.
                var childToysOrdered = directionFeaturesBucket.GetChildToysAndDrillContainersOrdered();
                var measuredBucket = new InputBucketContents(childToysOrdered, false);
                var nominalBucket = new InputBucketContents(childToysOrdered, true);
                directionAxisResults = DataExtractionHelpers.ExtractAxisFromBucket(measuredBucket, nominalBucket, null, null, null);
            }
            // Only the Z axis of the actual (measured) axis is used; the nominal side of the
            // result is ignored here.
            NVector3? tempDirection = directionAxisResults?.actual?.axis?.GetZAxis();
            // No value means extraction produced nothing usable, so a sentinel Invalid vector is
            // returned for callers to test.
            if (!tempDirection.HasValue)
                return NVector3.Invalid;
            return tempDirection.GetValueOrDefault();
        }

        /// <summary>
        /// Maps the check's criteria tag to a behavior, takes that behavior's tolerance type, and
        /// returns whatever GetToleranceCopy gives back for that type from the supplied defaults.
        /// Unlike GetDirection, a null check toy is not guarded here.
        /// </summary>
        public static ISetHighTolerance GetDefaultSettingsCopy(this GDTCheckToy checkToy, IDefaultTolerances defaultTolerances)
        {
            var behavior = CriteriaBehavior.GetBehavior(checkToy.GetCriteriaTag());
            var toleranceType = behavior.ToleranceType;
            return defaultTolerances.GetToleranceCopy(toleranceType);
        }

        /// <summary>
        /// Converts a check toy into the matching GDTCheck subtype by copying its tolerance and
        /// modifiers. The cases are tested top to bottom, so a toy type listed after a type it
        /// derives from would be captured by the earlier case. Any toy type without a case returns
        /// null, which GetGDTCheckSingle reports as an unsupported check. Where the check carries
        /// cross-section criteria, a non-null crossSectionCriteriaOverride replaces the toy's own
        /// value.
        /// </summary>
        public static GDTCheck CreateCheckObject(this GDTCheckToy checkToy, double? crossSectionCriteriaOverride = null)
        {
            switch (checkToy)
            {
                // Flatness carries its per-unit-area settings across unchanged and derives its
                // direction from the toy's direction bucket.
                case GDTCheckFlatnessToy flatnessToy:
                    {
                        var check = new GDTCheckFlatness
                        {
                            Tolerance = flatnessToy.ToleranceZone,
                            PerUnitAreaType = flatnessToy.PerUnitAreaType,
                            PerUnitAreaLength = flatnessToy.PerUnitAreaLength,
                            PerUnitAreaWidth = flatnessToy.PerUnitAreaWidth,
                            PerUnitAreaDiameter = flatnessToy.PerUnitAreaDiameter,
                            PerUnitAreaLengthStepOverPercent = flatnessToy.PerUnitAreaLengthStepOverPercent,
                            PerUnitAreaWidthStepOverPercent = flatnessToy.PerUnitAreaWidthStepOverPercent,
                            Direction = checkToy.GetDirection(),
                        };
                        return check;
                    }
                // The override applies here; for example, GetGDTCheckSingle passes 1e100 when
                // every geometry in the path is a circle, and that value wins over
                // circularityToy.CrossSectionCriteria.
                case GDTCheckCircularityToy circularityToy:
                    {
                        var check = new GDTCheckCircularity
                        {
                            Tolerance = circularityToy.ToleranceZone,
                            CrossSectionCriteria = crossSectionCriteriaOverride ?? circularityToy.CrossSectionCriteria,
                        };
                        return check;
                    }
                case GDTCheckCylindricityToy cylindricityToy:
                    {
                        var check = new GDTCheckCylindricity
                        {
                            Tolerance = cylindricityToy.ToleranceZone,
                        };
                        return check;
                    }
                case GDTCheckStraightnessToy straightnessToy:
                    {
                        var check = new GDTCheckStraightness
                        {
                            Tolerance = straightnessToy.ToleranceZone,
                            Direction = checkToy.GetDirection(),
                            Mod = straightnessToy.Mod,
                            GDTZoneType = straightnessToy.GDTZoneType,
                            PerUnitLength = straightnessToy.PerUnitLength,
                            PerUnitLengthStepOverPercent = straightnessToy.PerUnitLengthStepOverPercent,
                            CrossSectionCriteria = crossSectionCriteriaOverride ?? straightnessToy.CrossSectionCriteria,
                        };
                        return check;
                    }
                case GDTCheckLineProfileToy lineProfileToy:
                    {
                        var check = new GDTCheckLineProfile
                        {
                            Tolerance = lineProfileToy.ToleranceZone,
                            OuterTolerance = lineProfileToy.OuterTolerance,
                            Direction = checkToy.GetDirection(),
                            CrossSectionCriteria = crossSectionCriteriaOverride ?? lineProfileToy.CrossSectionCriteria,
                        };
                        return check;
                    }
                // Surface profile copies only its inner and outer tolerances, with no direction or
                // cross-section criteria.
                case GDTCheckSurfaceProfileToy surfaceProfileToy:
                    {
                        var check = new GDTCheckSurfaceProfile
                        {
                            Tolerance = surfaceProfileToy.ToleranceZone,
                            OuterTolerance = surfaceProfileToy.OuterTolerance,
                        };
                        return check;
                    }
                case GDTCheckPerpendicularityToy perpendicularityToy:
                    {
                        var check = new GDTCheckPerpendicularity
                        {
                            Tolerance = perpendicularityToy.ToleranceZone,
                            Mod = perpendicularityToy.Mod,
                            GDTZoneType = perpendicularityToy.GDTZoneType,
                            Direction = checkToy.GetDirection(),
                            ProjectedZone = perpendicularityToy.ProjectedZone,
                            CrossSectionCriteria = crossSectionCriteriaOverride ?? perpendicularityToy.CrossSectionCriteria,
                        };
                        return check;
                    }
                case GDTCheckParallelismToy parallelismToy:
                    {
                        var check = new GDTCheckParallelism
                        {
                            Tolerance = parallelismToy.ToleranceZone,
                            Mod = parallelismToy.Mod,
                            GDTZoneType = parallelismToy.GDTZoneType,
                            Direction = checkToy.GetDirection(),
                            ProjectedZone = parallelismToy.ProjectedZone,
                            CrossSectionCriteria = crossSectionCriteriaOverride ?? parallelismToy.CrossSectionCriteria,
                        };
                        return check;
                    }
                case GDTCheckAngularityToy angularityToy:
                    {
                        var check = new GDTCheckAngularity
                        {
                            Tolerance = angularityToy.ToleranceZone,
                            Mod = angularityToy.Mod,
                            GDTZoneType = angularityToy.GDTZoneType,
                            Direction = checkToy.GetDirection(),
                            ProjectedZone = angularityToy.ProjectedZone,
                            CrossSectionCriteria = crossSectionCriteriaOverride ?? angularityToy.CrossSectionCriteria,
                        };
                        return check;
                    }
                case GDTCheckTruePositionToy truePositionToy:
                    {
                        var check = new GDTCheckTruePosition
                        {
                            Tolerance = truePositionToy.ToleranceZone,
                            Mod = truePositionToy.Mod,
                            GDTZoneType = truePositionToy.GDTZoneType,
                            ProjectedZone = truePositionToy.ProjectedZone,
                            CrossSectionCriteria = crossSectionCriteriaOverride ?? truePositionToy.CrossSectionCriteria,
                            Direction = checkToy.GetDirection()
                        };
                        return check;
                    }
                // Symmetry uses opposed-points criteria instead of cross-section criteria, so the
                // override parameter has no effect on it.
                case GDTCheckSymmetryToy symmetryToy:
                    {
                        var check = new GDTCheckSymmetry
                        {
                            Tolerance = symmetryToy.ToleranceZone,
                            Mod = symmetryToy.Mod,
                            Direction = checkToy.GetDirection(),
                            OpposedPointsCriteria = symmetryToy.OpposedPointsCriteria,
                        };
                        return check;
                    }
                case GDTCheckCircularRunoutToy circularRunoutToy:
                    {
                        var check = new GDTCheckCircularRunout
                        {
                            Tolerance = circularRunoutToy.ToleranceZone,
                            CrossSectionCriteria = crossSectionCriteriaOverride ?? circularRunoutToy.CrossSectionCriteria,
                        };
                        return check;
                    }
                // Total runout, like cylindricity, copies only the tolerance zone.
                case GDTCheckTotalRunoutToy totalRunoutToy:
                    {
                        var check = new GDTCheckTotalRunout
                        {
                            Tolerance = totalRunoutToy.ToleranceZone,
                        };
                        return check;
                    }
                case GDTCheckConcentricityToy concentrictyToy:
                    {
                        var check = new GDTCheckConcentricity
                        {
                            Tolerance = concentrictyToy.ToleranceZone,
                            Mod = concentrictyToy.Mod,
                            ProjectedZone = concentrictyToy.ProjectedZone,
                            CrossSectionCriteria = crossSectionCriteriaOverride ?? concentrictyToy.CrossSectionCriteria
                        };
                        return check;
                    }
                // The size checks (diameter, radius, width) copy their tolerance through MakeCopy,
                // so the check does not share the toy's tolerance instance. A null tolerance stays
                // null.
                case GDTCheckDiameterToy diameterToy:
                    {
                        var gdtCheck = new GDTCheckDiameter()
                        {
                            Tolerance = diameterToy.Tolerance?.MakeCopy(),
                        };
                        return gdtCheck;
                    }
                case GDTCheckRadiusToy radiusToy:
                    {
                        var gdtCheck = new GDTCheckRadius()
                        {
                            Tolerance = radiusToy.Tolerance?.MakeCopy(),
                        };
                        return gdtCheck;
                    }
                case GDTCheckWidthToy widthToy:
                    {
                        var gdtCheck = new GDTCheckWidth()
                        {
                            Tolerance = widthToy.Tolerance?.MakeCopy(),
                        };
                        return gdtCheck;
                    }
                // The composite checks set the upper tier in the initializer and then add exactly
                // one lower tier. The lower tier takes the lower-tier tolerance and modifier plus
                // the toy's datum lists.
                case GDTCheckCompositeTruePositionToy CompositeTruePositionToy:
                    {
                        var check = new GDTCheckCompositeTruePosition
                        {
                            Tolerance = CompositeTruePositionToy.ToleranceZone,
                            GDTZoneType = CompositeTruePositionToy.GDTZoneType,
                            Mod = CompositeTruePositionToy.Mod,
                            ProjectedZone = CompositeTruePositionToy.ProjectedZone,
                            CrossSectionCriteria = crossSectionCriteriaOverride ?? CompositeTruePositionToy.CrossSectionCriteria
                        };
                        check.ToleranceLowerTiers.Add(CompositeTruePositionToy.ToleranceZoneLowerTier);
                        check.ModLowerTiers.Add(CompositeTruePositionToy.ModLowerTier);
                        check.PrimaryDatumsLowerTiers.Add(CompositeTruePositionToy.PrimaryDatums);
                        check.SecondaryDatumsLowerTiers.Add(CompositeTruePositionToy.SecondaryDatums);
                        check.TertiaryDatumsLowerTiers.Add(CompositeTruePositionToy.TertiaryDatums);
                        // Direction is set after the lower tiers are added; the order has no
                        // effect on the result because both write independent members.
                        check.Direction = checkToy.GetDirection();
                        return check;
                    }
                // The upper-tier tolerance comes from Tolerance.Upper, so this case dereferences
                // Tolerance without a null check.
                case GDTCheckCompositeSurfaceProfileToy compositeSurfaceProfileToy:
                    {
                        var check = new GDTCheckCompositeSurfaceProfile
                        {
                            Tolerance = compositeSurfaceProfileToy.Tolerance.Upper,
                            OuterTolerance = compositeSurfaceProfileToy.OuterTolerance,
                        };
                        check.ToleranceLowerTiers.Add(compositeSurfaceProfileToy.ToleranceZoneLowerTier);
                        check.OuterToleranceLowerTiers.Add(compositeSurfaceProfileToy.OuterToleranceLowerTier);
                        check.PrimaryDatumsLowerTiers.Add(compositeSurfaceProfileToy.PrimaryDatums);
                        check.SecondaryDatumsLowerTiers.Add(compositeSurfaceProfileToy.SecondaryDatums);
                        check.TertiaryDatumsLowerTiers.Add(compositeSurfaceProfileToy.TertiaryDatums);
                        return check;
                    }
                case GDTCheckCompositeLineProfileToy compositeLineProfileToy:
                    {
                        var check = new GDTCheckCompositeLineProfile
                        {
                            Tolerance = compositeLineProfileToy.Tolerance.Upper,
                            OuterTolerance = compositeLineProfileToy.OuterTolerance,
                            Direction = checkToy.GetDirection(),
                            CrossSectionCriteria = crossSectionCriteriaOverride ?? compositeLineProfileToy.CrossSectionCriteria,
                        };
                        check.ToleranceLowerTiers.Add(compositeLineProfileToy.ToleranceZoneLowerTier);
                        check.OuterToleranceLowerTiers.Add(compositeLineProfileToy.OuterToleranceLowerTier);
                        check.PrimaryDatumsLowerTiers.Add(compositeLineProfileToy.PrimaryDatums);
                        check.SecondaryDatumsLowerTiers.Add(compositeLineProfileToy.SecondaryDatums);
                        check.TertiaryDatumsLowerTiers.Add(compositeLineProfileToy.TertiaryDatums);
                        return check;
                    }
            }
            // Reached for any toy type not matched above, including a null checkToy, since a null
            // matches no type pattern.
            return null;
        }

        /// <summary>
        /// Shared trace logger for the size-check synthesis messages written in GetGDTCheck.
        /// </summary>
        static ILogIt logger = LogItFactory.Instance.GetLogger("GDTMetroMarshaller");

        /// <summary>
        /// Collects the GD&amp;T checks that sit next to a check or a datum and whose exact runtime
        /// type is in relatedCheckTypes, adding them to relatedCheckToys. The geometries it walked
        /// are added to featsMissingSizeChecks when no neighbouring check exists, or when none of
        /// the accepted checks is a diameter, radius or width check. Both output lists are appended
        /// to, not cleared, so repeated calls accumulate and may hold duplicates.
        /// </summary>
        public static void FindRelatedCheckToysInner(this Toy toy,
                                                     List<GDTCheckToy> relatedCheckToys,
                                                     List<Type> relatedCheckTypes,
                                                     List<GeometryConstruction> featsMissingSizeChecks)
        {
            // Geometries that the missing-size-check report will name if no size check turns up.
            var geomsInPathToRoot = new List<GeometryConstruction>();
            var relatedGdtChecks = new List<GDTCheckToy>();
            // For a check toy, only a parent of type GdtNode is searched; with any other parent
            // both local lists stay empty, and nothing is added to either output list.
            if (toy is GDTCheckToy checkToy)
            {
                var checkNode = toy.GetParent() as MetrologyBuilding_Toys.GdtNode;
                if (checkNode != null)
                {
                    //find check toys related to this
                    var relatedChecksDirect = checkNode.GetDirectChildToys().OfType<GDTCheckToy>();
                    relatedGdtChecks.AddRange(relatedChecksDirect);

                    //find size checks related to this
                    var node = checkNode.GetParent();
                    // The node above the GdtNode decides the search. A pattern contributes all of
                    // its features and their GDT buckets' checks. A single geometry contributes
                    // itself and the checks of any patterns on its paths to the root.
                    if (node is PatternToy patternToy)
                    {
                        geomsInPathToRoot.AddRange(patternToy.GetPatternFeatures());
                        var childGdtChecks = patternToy.GetPatternFeatures()
                                                       .Select(f => f.GetGDTBucket())
                                                       .Where(b => b != null)
                                                       .SelectMany(b => b.GetDirectChildToys().OfType<GDTCheckToy>());
                        relatedGdtChecks.AddRange(childGdtChecks);
                    }
                    else if (node is GeometryConstruction geomCon)
                    {
                        geomsInPathToRoot.Add(geomCon);
                        var relatedChecks = geomCon.GetToysInPathsToRoot()
                                                   .OfType<PatternToy>()
                                                   .Select(p => p.GetGDTBucket())
                                                   .Where(buck => buck != null)
                                                   .SelectMany(b => b.GetDirectChildToysOfType<GDTCheckToy>());
                        relatedGdtChecks.AddRange(relatedChecks);
                    }
                }
            }
            else if (toy is ICanBeDatum datum)
            {
                if (datum.Geometries.HasElements())
                    foreach (var geom in datum.Geometries)
                    {
                        geomsInPathToRoot.Add(geom);
                        var geomGdtBucket = geom.GetGDTBucket();
                        if (geomGdtBucket != null)
                        {
                            var geomGdtChecks = geomGdtBucket.GetDirectChildToys().OfType<GDTCheckToy>();
                            relatedGdtChecks.AddRange(geomGdtChecks);
                        }
                    }
            }

            // Distinct removes checks reached by more than one route, such as a sibling that is
            // also under a pattern feature's bucket.
            relatedGdtChecks = relatedGdtChecks.Distinct().ToList();
            // With no neighbouring checks at all, every walked geometry is reported as missing a
            // size check.
            if (!relatedGdtChecks.HasElements())
            {
                featsMissingSizeChecks.AddRange(geomsInPathToRoot);
                return;
            }

            var foundSizeCheck = false;
            foreach (var relatedGdtCheck in relatedGdtChecks)
            {
                // The type test is exact (GetType), so a subclass of a listed type is not
                // accepted.
                if (relatedCheckTypes.Contains(relatedGdtCheck.GetType()))
                {
                    // Only diameter, radius and width checks count as size checks. Other accepted
                    // types are still added to the output but leave the geometries flagged.
                    if (relatedGdtCheck is GDTCheckDiameterToy || relatedGdtCheck is GDTCheckRadiusToy || relatedGdtCheck is GDTCheckWidthToy)
                    {
                        foundSizeCheck = true;
                    }
                    relatedCheckToys.Add(relatedGdtCheck);
                }
            }
            if (!foundSizeCheck)
            {
                featsMissingSizeChecks.AddRange(geomsInPathToRoot);
            }
        }

        /// <summary>
        /// Looks at the datum bucket for one datum order. For each datum cited with a material
        /// modifier other than RFS or AboutSpecifiedDatumElement, it collects that datum's size
        /// checks and several orientation, location and profile checks. A datum with no
        /// GDTMatModToy child is skipped, as is a datum order outside the three handled here.
        /// </summary>
        public static void FindRelatedCheckToysByDatumOrder(this GDTCheckToy checkToy,
                                                            GDTDatumOrder datumOrder,
                                                            List<GDTCheckToy> relatedCheckToys,
                                                            List<GeometryConstruction> featsMissingSizeChecks)
        {
            Node datumBuckState = null;
            switch (datumOrder)
            {
                case GDTDatumOrder.Primary: datumBuckState = checkToy.GetDatumBucketPrimary(); break;
                case GDTDatumOrder.Secondary: datumBuckState = checkToy.GetDatumBucketSecondary(); break;
                case GDTDatumOrder.Tertiary: datumBuckState = checkToy.GetDatumBucketTertiary(); break;
            }
            // No bucket for this order means the check cites no datum at that position.
            if (datumBuckState == null)
                return;
            foreach (var datum in datumBuckState.Children)
            {
                var datumMatMod = datum.GetSpecificSingleChild<GDTMatModToy>();
                // Only datums with a material-condition modifier need their size known, so RFS and
                // about-specified-element datums are not searched.
                if (datumMatMod != null && datumMatMod.Mod != GDTMatMod.RFS && datumMatMod.Mod != GDTMatMod.AboutSpecifiedDatumElement)
                {
                    var datumToy = datum.GetToy();
                    if (datumToy is ICanBeDatum)
                    {
                        // Besides the three size types, this list accepts straightness,
                        // perpendicularity, parallelism, angularity, true position and surface
                        // profile checks on the datum feature.
                        datumToy.FindRelatedCheckToysInner(relatedCheckToys,
                        new()
                        {
                            typeof(GDTCheckDiameterToy),
                            typeof(GDTCheckRadiusToy),
                            typeof(GDTCheckWidthToy),
                            typeof(GDTCheckStraightnessToy),
                            typeof(GDTCheckPerpendicularityToy),
                            typeof(GDTCheckParallelismToy),
                            typeof(GDTCheckAngularityToy),
                            typeof(GDTCheckTruePositionToy),
                            typeof(GDTCheckSurfaceProfileToy)
                        }, featsMissingSizeChecks);
                    }
                }
            }
        }

        /// <summary>
        /// Fills relatedCheckToys with every check this check depends on. The check's own size
        /// checks are gathered when its modifier, or either tier of a composite true position, is a
        /// material-condition modifier. The checks on modified datums are then gathered for the
        /// primary, secondary and tertiary positions. featsMissingSizeChecks receives the
        /// geometries found without a size check and may hold duplicates.
        /// </summary>
        public static void FindRelatedCheckToys(this GDTCheckToy checkToy,
                                                List<GDTCheckToy> relatedCheckToys,
                                                List<GeometryConstruction> featsMissingSizeChecks)
        {
            var findSizeChecks = false;
            // The two type tests are independent ifs, so a toy matching both can set the flag
            // through either.
            if (checkToy is GDTCheckBasicTolWithMatModToy checkToyMatMod)
            {
                if (checkToyMatMod.Mod != GDTMatMod.RFS && checkToyMatMod.Mod != GDTMatMod.AboutSpecifiedDatumElement)
                {
                    //I know this check is supposed to be sized
                    findSizeChecks = true;
                }
            }
            if (checkToy is GDTCheckCompositeTruePositionToy truePosCheck)
            {
                if (truePosCheck.Mod != GDTMatMod.RFS && truePosCheck.Mod != GDTMatMod.AboutSpecifiedDatumElement)
                {
                    findSizeChecks = true;
                }
                // A composite true position needs size checks if either tier carries a
                // material-condition modifier; for example, an RFS upper tier with an MMC lower
                // tier still sets the flag.
                if (truePosCheck.ModLowerTier != GDTMatMod.RFS && truePosCheck.ModLowerTier != GDTMatMod.AboutSpecifiedDatumElement)
                {
                    findSizeChecks = true;
                }
            }
            // Only size-check types are requested for the check's own features, unlike the broader
            // list used for datums.
            if (findSizeChecks)
            {
                checkToy.FindRelatedCheckToysInner(relatedCheckToys,
                new()
                {
                    typeof(GDTCheckDiameterToy),
                    typeof(GDTCheckRadiusToy),
                    typeof(GDTCheckWidthToy),
                }, featsMissingSizeChecks);
            }

            // Datum searches run regardless of the check's own modifier, because each datum's own
            // modifier governs its search.
            checkToy.FindRelatedCheckToysByDatumOrder(GDTDatumOrder.Primary, relatedCheckToys, featsMissingSizeChecks);
            checkToy.FindRelatedCheckToysByDatumOrder(GDTDatumOrder.Secondary, relatedCheckToys, featsMissingSizeChecks);
            checkToy.FindRelatedCheckToysByDatumOrder(GDTDatumOrder.Tertiary, relatedCheckToys, featsMissingSizeChecks);

            // The check was collected as its own sibling in FindRelatedCheckToysInner, so it is
            // removed before deduplication.
            relatedCheckToys.Remove(checkToy);
            // Deduplicates through a HashSet and refills the caller's list in place, so the
            // caller's reference stays valid; the resulting order is the set's enumeration order.
            var tempRelatedChecks = new List<GDTCheckToy>(new HashSet<GDTCheckToy>(relatedCheckToys));
            relatedCheckToys.Clear();
            relatedCheckToys.AddRange(tempRelatedChecks);
        }

        /// <summary>
        /// Builds one evaluable check for a toy. It creates the check object, names it, and
        /// attaches features and datums through the shared reuse manager. It returns null with
        /// errorMessage explaining the failure when the type is unsupported or features or datums
        /// cannot be built. Feature and datum messages are appended, so both can appear together.
        /// </summary>
        public static GDTCheck GetGDTCheckSingle(this GDTCheckToy checkToy, GDTMetroReuseMgr reuseMgr, out string errorMessage)
        {
            double? crossSectionCriteriaOverride = null;
            errorMessage = null;
            var geomsInChecksPath = checkToy.GetGeometryConstructionsForCheck();
            if (geomsInChecksPath != null && geomsInChecksPath.Any())
            {
                // All() over a non-empty sequence is true only when every geometry is a circle;
                // the Any test above keeps an empty path from counting as all circles.
                var allCirclesInPath = geomsInChecksPath.All(gc => gc.Behavior is CircleBehavior);
                if (allCirclesInPath)
                {
                    //I am not sure why this property only exists on some checks & not others
                    if (checkToy is GARSALIA.Data.Metrology.GDT.IHaveGDTCrossSectionCriteria)
                    {
                        //do not analyze cross sections as circles is the same as analyzing the overall feature
                        crossSectionCriteriaOverride = 1e100;
                    }
                }
            }

            // A null override leaves each check's own cross-section criteria in place.
            var gdtCheck = checkToy.CreateCheckObject(crossSectionCriteriaOverride);
            if (gdtCheck == null)
            {
                errorMessage = "unsupported check type - failed to create check object";
                return null;
            }
            gdtCheck.Name = checkToy.Name;
            // Checks in this list build features and datums without requiring nominal geometry;
            // every other check type requires it.
            var isFormType = checkToy is GDTCheckFlatnessToy ||
                             checkToy is GDTCheckAngularityToy ||
                             checkToy is GDTCheckCircularityToy || 
                             checkToy is GDTCheckCylindricityToy ||
                             checkToy is GDTCheckStraightnessToy ||
                             checkToy is GDTCheckPerpendicularityToy ||
                             checkToy is GDTCheckParallelismToy ||
                             checkToy is GDTCheckConcentricityToy ||
                             checkToy is GDTCheckCircularRunoutToy || 
                             checkToy is GDTCheckTotalRunoutToy;
            // default(GDTDatumOrder) marks these as the check's own features rather than datum
            // features.
            gdtCheck.Features = checkToy.GetGDTFeatures(reuseMgr, nominalGeomRequired: !isFormType, default(GDTDatumOrder), out var featureErrorMessage);
            if (!string.IsNullOrWhiteSpace(featureErrorMessage))
            {
                // Appending to a null errorMessage yields just the feature message.
                errorMessage += featureErrorMessage;
            }
            // Null features end the call even when no message was produced, leaving errorMessage
            // null.
            if (gdtCheck.Features == null)
                return null;

            // GetGDTDatums returns an empty list when the check cites no datums, so only a build
            // failure gives null here.
            gdtCheck.Datums = checkToy.GetGDTDatums(reuseMgr, nominalGeomRequired : !isFormType, out var datumErrorMessage);
            if (!string.IsNullOrWhiteSpace(datumErrorMessage))
            {
                errorMessage += datumErrorMessage;
            }
            if (gdtCheck.Datums == null)
                return null;
            return gdtCheck;
        }

        /// <summary>
        /// Builds the primary check, each related check and any synthesized size checks in one
        /// shared reuse manager. It returns false as soon as the primary or any related check
        /// fails. In that case primaryGDTCheck may already be set, relatedGDTChecks holds the
        /// checks built so far, and errorMessage comes from the failing call. Synthesis failures
        /// only skip that geometry and are logged at trace level.
        /// </summary>
        public static bool GetGDTCheck(this GDTCheckToy primaryCheckToy, out GDTCheck primaryGDTCheck, out List<GDTCheck> relatedGDTChecks, out string errorMessage)
        {
            primaryGDTCheck = null;
            relatedGDTChecks = new List<GDTCheck>();
            var relatedCheckToys = new List<GDTCheckToy>();
            var featsMissingSizeChecks = new List<GeometryConstruction>();
            primaryCheckToy.FindRelatedCheckToys(relatedCheckToys, featsMissingSizeChecks);
            // Geometries can be reported by several searches, so they are deduplicated before
            // synthesis so that each gets at most one synthesized check.
            featsMissingSizeChecks = new List<GeometryConstruction>(new HashSet<GeometryConstruction>(featsMissingSizeChecks));

            // A single manager makes related checks, datums and synthesized checks share the same
            // feature and datum objects for the same geometry.
            var reuseMgr = new GDTMetroReuseMgr();
            primaryGDTCheck = primaryCheckToy.GetGDTCheckSingle(reuseMgr, out errorMessage);
            if (primaryGDTCheck == null)
                return false;
            foreach (var relatedCheckToy in relatedCheckToys)
            {
                // errorMessage is overwritten by each related build, so on success it reflects the
                // last related check, or the primary if there are none.
                var relatedGDTCheck = relatedCheckToy.GetGDTCheckSingle(reuseMgr, out errorMessage);
                if (relatedGDTCheck == null)
                    return false;
                relatedGDTChecks.Add(relatedGDTCheck);
            }

            // Each geometry is handled inside try/finally so that every continue still reaches the
            // trace log with the reason recorded so far.
            foreach (var geom in featsMissingSizeChecks)
            {
                var strBuilder = new System.Text.StringBuilder();
                try
                {
                    strBuilder.Append($"synthesize GDT diameter for {geom.Name}");
                    var nomGeom = geom.GetNominalOrComputedNominal()?.GetGeometry();
                    if (nomGeom == null)
                    {
                        strBuilder.Append($", ERROR: no nominal geom available");
                        continue;
                    }
                    GDTCheck syntheziedCheck;
                    // Slots get a width check; any geometry exposing a radius gets a diameter
                    // check; anything else is skipped with a logged reason.
                    if (nomGeom is Slot slot)
                    {
                        var currentValue = slot.Width;
                        SetToleranceDeviation currentTol = null;
                        // Only a width criteria can supply the slot's tolerance; there is no
                        // fallback.
                        var widthCriteria = geom.CriteriaTolerances.Find(Criteria.Width);
                        if (widthCriteria != null)
                        {
                            var widthTolerance = (ISetToleranceDeviation)widthCriteria;
                            // The stored use flags are kept, so the check below rejects a
                            // one-sided width criteria.
                            currentTol = new SetToleranceDeviation(widthTolerance.Lower, widthTolerance.Upper, widthTolerance.UseLower, widthTolerance.UseUpper);
                            strBuilder.Append($", using width criteria {widthTolerance.Lower}-{widthTolerance.Upper}");
                        }
                        if (currentTol == null)
                        {
                            strBuilder.Append($", ERROR: no width criteria available");
                            continue;
                        }
                        // Both limits must be in use, because the synthesized plus/minus tolerance
                        // needs an upper and a lower value.
                        if (!currentTol.UseLower || !currentTol.UseUpper)
                        {
                            strBuilder.Append($", ERROR: criteria tolerance does not have both low and high");
                            continue;
                        }
                        // The feature comes from the reuse manager so the synthesized check
                        // measures the same feature object as the other checks.
                        var sharedFeature = reuseMgr.GetFeature(geom);
                        if (sharedFeature == null)
                        {
                            strBuilder.Append($", ERROR: unable to retrieve shared feature");
                            continue;
                        }
                        // Nominal is the nominal slot width. Plus and Minus take the criteria's
                        // Upper and Lower values as stored, without sign changes.
                        var check = new GDTCheckWidth
                        {
                            Name = $"Synthesized Check for {geom.Name}",
                            Features = new() { sharedFeature },
                            Tolerance = new GDTDimensionTolPlusMinus
                            {
                                Nominal = currentValue,
                                Plus = currentTol.Upper,
                                Minus = currentTol.Lower,
                            },
                        };
                        syntheziedCheck = check;
                        relatedGDTChecks.Add(syntheziedCheck);
                        strBuilder.Append($", success!");
                    }
                    else if (nomGeom is IRadius geomRadius)
                    {
                        // The nominal diameter is twice the radius; a radius of 5 gives a nominal
                        // of 10.
                        var currentValue = geomRadius.Radius * 2;
                        IToleranceDeviation currentTol = null;
                        // A diameter criteria takes precedence; a radius criteria is consulted
                        // only when no diameter criteria exists.
                        var diameterCriteria = geom.CriteriaTolerances.Find(Criteria.Diameter);
                        if (diameterCriteria != null)
                        {
                            var diameterTolerance = (ISetToleranceDeviation)diameterCriteria;
                            currentTol = new SetToleranceDeviation(diameterTolerance.Lower, diameterTolerance.Upper, diameterTolerance.UseLower, diameterTolerance.UseUpper);
                            strBuilder.Append($", using diameter criteria {diameterTolerance.Lower}-{diameterTolerance.Upper}");
                        }
                        else
                        {
                            var radiusCriteria = geom.CriteriaTolerances.Find(Criteria.Radius);
                            if (radiusCriteria != null)
                            {
                                var radiusTolerance = (ISetToleranceDeviation)radiusCriteria;
                                strBuilder.Append($", using radius criteria {radiusTolerance.Lower}-{radiusTolerance.Upper}");
                                // Radius limits are doubled to express them on the diameter; for
                                // example, radius limits -0.1 and +0.2 become -0.2 and +0.4, while
                                // the use flags carry over unchanged.
                                currentTol = new SetToleranceDeviation(2 * radiusTolerance.Lower, 2 * radiusTolerance.Upper, radiusTolerance.UseLower, radiusTolerance.UseUpper);
                            }
                        }
                        if (currentTol == null)
                        {
                            strBuilder.Append($", ERROR: no diameter or radius criteria available");
                            continue;
                        }
                        if (!currentTol.UseLower || !currentTol.UseUpper)
                        {
                            strBuilder.Append($", ERROR: criteria tolerance does not have both low and high");
                            continue;
                        }
                        var sharedFeature = reuseMgr.GetFeature(geom);
                        if (sharedFeature == null)
                        {
                            strBuilder.Append($", ERROR: unable to retrieve shared feature");
                            continue;
                        }
                        var check = new GDTCheckDiameter
                        {
                            Name = $"Synthesized Check for {geom.Name}",
                            Features = new() { sharedFeature },
                            Tolerance = new GDTDimensionTolPlusMinus
                            {
                                Nominal = currentValue,
                                Plus = currentTol.Upper,
                                Minus = currentTol.Lower,
                            },
                        };
                        syntheziedCheck = check;
                        relatedGDTChecks.Add(syntheziedCheck);
                        strBuilder.Append($", success!");
                    }
                    else
                    {
                        strBuilder.Append($", ERROR: nominal geom ({nomGeom.GetType().Name}) does not provide a radius");
                        continue;
                    }
                }
                finally
                {
                    // Records the outcome of this geometry, success or the first error, as one
                    // trace line.
                    if (strBuilder.Length > 0)
                    {
                        logger.Trace(strBuilder.ToString());
                    }
                }
            }

            
            // The angle override is keyed by the criteria id of the primary check and read only
            // from the first geometry. A null or empty geometry list ends the call with success.
            if (primaryCheckToy is GDTCheckAngularityToy angularityToy)
            {
                // The angle override is looked up under the criteria id of the primary check.
                var geomsForCheck = angularityToy.GetGeometryConstructionsForCheck();
                if (geomsForCheck == null || !geomsForCheck.Any())
                    return true;
                var firstGeom = geomsForCheck[0];
                var key = CriteriaGDT.CreateCriteriaId(primaryCheckToy);
                // When no override is stored for that key, the check keeps its default nominal
                // angle.
                if (firstGeom.CriteriaNominalOverrides.TryGetValue(key, out var primaryValue))
                {
                    ((GDTCheckAngularity)primaryGDTCheck).NominalAngleOverrideInDegrees = primaryValue;
                }
            }
            return true;
        }

        /// <summary>
        /// Reads InwardPositiveNormals from the geometry types that carry it. Any other type, and a
        /// null geometry, gives false.
        /// </summary>
        public static bool GetGeomInwardPositiveNormalsFlag(this GeometryBase geom)
        {
            switch (geom)
            {
                case Circle circle:
                    return circle.InwardPositiveNormals;
                case Cone cone:
                    return cone.InwardPositiveNormals;
                case Cylinder cylinder:
                    return cylinder.InwardPositiveNormals;
                case Ellipse ellipse:
                    return ellipse.InwardPositiveNormals;
                case Paraboloid paraboloid:
                    return paraboloid.InwardPositiveNormals;
                case Slot slot:
                    return slot.InwardPositiveNormals;
                case Sphere sphere:
                    return sphere.InwardPositiveNormals;
                case Torus torus:
                    return torus.InwardPositiveNormals;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Writes InwardPositiveNormals on the same geometry types that the getter reads; for any
        /// other type or a null geometry the call does nothing.
        /// </summary>
        public static void SetGeomInwardPositiveNormalsFlag(this GeometryBase geom, bool value)
        {
            switch (geom)
            {
                case Circle circle:
                    circle.InwardPositiveNormals = value;
                    break;
                case Cone cone:
                    cone.InwardPositiveNormals = value;
                    break;
                case Cylinder cylinder:
                    cylinder.InwardPositiveNormals = value;
                    break;
                case Ellipse ellipse:
                    ellipse.InwardPositiveNormals = value;
                    break;
                case Paraboloid paraboloid:
                    paraboloid.InwardPositiveNormals = value;
                    break;
                case Slot slot:
                    slot.InwardPositiveNormals = value;
                    break;
                case Sphere sphere:
                    sphere.InwardPositiveNormals = value;
                    break;
                case Torus torus:
                    torus.InwardPositiveNormals = value;
                    break;
            }
        }

        /// <summary>
        /// Converts the datum cubbies of one bucket into datum uses for the given order. A null
        /// bucket or one without children gives an empty list, not null. Cubbies whose toy cannot
        /// be a datum are skipped. A datum whose features cannot be built makes the whole call
        /// return null.
        /// </summary>
        public static List<GDTDatumUse> GetGDTDatumsForSpecifiedOrder(this Node datumBucket, GDTDatumOrder datumOrder, GDTMetroReuseMgr reuseMgr, bool nominalGeomRequired, out string errorMessage)
        {
            var gdtDatumsInOrder = new List<GDTDatumUse>();
            errorMessage = null;

            var cubbies = datumBucket?.Children;
            if (cubbies == null)
                return gdtDatumsInOrder;

            foreach (var cubby in cubbies)
            {
                var testToy = cubby.GetToy();
                if (testToy is ICanBeDatum datumToy)
                {
                    // A datum already built by an earlier check in the same reuse manager is
                    // reused as the same object.
                    var gdtDatum = reuseMgr.GetDatum(datumToy);
                    if (gdtDatum == null)
                    {
                        gdtDatum = new GDTDatum();
                        gdtDatum.Name = testToy.Name;
                        gdtDatum.Features = testToy.GetGDTFeatures(reuseMgr, nominalGeomRequired, datumOrder, out var featureErrorMessage);
                        // Null features abandon the order. errorMessage is prefixed with the order
                        // and datum label only when the feature builder gave a non-blank message;
                        // otherwise it stays null.
                        if (gdtDatum.Features == null)
                        {
                            if (!string.IsNullOrWhiteSpace(featureErrorMessage))
                            {
                                string message = $"{datumOrder} {Strings.Datum}, ";
                                message += featureErrorMessage;
                                errorMessage = message;
                            }
                            return null;
                        }
                        // Registration happens only after features succeed, so a failed datum is
                        // never cached for reuse.
                        reuseMgr.RegisterDatum(datumToy, gdtDatum);
                    }
                    
                    // The use defaults to RFS; a GDTMatModToy child of the cubby replaces that
                    // modifier for this use only, leaving the shared datum untouched.
                    var use = new GDTDatumUse
                    {
                        Datum = gdtDatum,
                        DatumOrder = datumOrder,
                        Mod = GDTMatMod.RFS
                    };
                    
                    var datumMod = cubby.GetSpecificSingleChild<GDTMatModToy>();
                    if (datumMod != null)
                    {
                        use.Mod = datumMod.Mod;
                    }

                    gdtDatumsInOrder.Add(use);
                }
            }

            return gdtDatumsInOrder;
        }

        /// <summary>
        /// Collects datum uses for the primary, secondary and tertiary buckets in that order,
        /// skipping any that are missing. It returns null as soon as one order fails; with no
        /// buckets at all it returns an empty list.
        /// </summary>
        public static List<GDTDatumUse> GetGDTDatums(this GDTCheckToy checkToy, GDTMetroReuseMgr reuseMgr, bool nominalGeomRequired, out string errorMessage)
        {
            var gdtDatums = new List<GDTDatumUse>();
            errorMessage = null;
            Node[] datumBuckets =
            {
                checkToy?.GetDatumBucketPrimary(),
                checkToy?.GetDatumBucketSecondary(),
                checkToy?.GetDatumBucketTertiary(),
            };
            // This array is parallel to datumBuckets, so index i pairs each bucket with its order;
            // both must keep the same length and sequence.
            GDTDatumOrder[] datumOrders =
            {
                GDTDatumOrder.Primary,
                GDTDatumOrder.Secondary,
                GDTDatumOrder.Tertiary,
            };

            for (var i = 0; i < datumBuckets.Length; i++)
            {
                var datumBucket = datumBuckets[i];
                var datumOrder = datumOrders[i];
                if (datumBucket != null)
                {
                    // errorMessage is rewritten by each order's call and is non-null only when
                    // that call fails, which also ends the loop.
                    var datumsInOrder = datumBucket.GetGDTDatumsForSpecifiedOrder(datumOrder, reuseMgr, nominalGeomRequired, out errorMessage);
                    if (datumsInOrder == null)
                        return null;
                    gdtDatums.AddRange(datumsInOrder);
                }
            }

            return gdtDatums;
        }

    }
}
