/*
 * Supplies the ellipse-specific construction behavior for a metrology feature, together with its
 * serializable fit settings. An ellipse is built by fitting points or a cloud, by intersecting a
 * cylinder with a plane, or by copying a measured geometry, and the result is wrapped in an
 * EllipseToy whose geometry is later moved onto the existing output toy. Reported criteria compare
 * the nominal toy with the actual one: center coordinates in Cartesian and cylindric form, major
 * and minor axes, distance off the nominal axis, and the angle between the axes. Separate linear
 * and angular errors are derived from the two toys' frames. The settings carry planar and radial
 * fit options that are handed to the fit and written after the base settings.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;
using GARSALIA.Data.Metrology.Constructions;
using GARSALIA.Fitting.Geometry;
using GARSALIA.Geometry;
using GARSALIA.Logging;

namespace GARSALIA.Data.Metrology
{
   [Blur("EllipseBehavior", 1)]
   public class EllipseBehavior : GeometryBehavior, ISingleInputPlanable
   {
      private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("EllipseBehavior");

      /// <summary>
      /// Used only when loading data saved under schema 0, so criteria stored under the old origin
      /// ids are renamed to the center ids that GetCriteriaSetInFrame now reports.
      /// </summary>
      private static readonly Dictionary<Criteria, Criteria> CriteriaToBeConverted = new()
      {
         { Criteria.OriginX, Criteria.CenterX },
         { Criteria.OriginY, Criteria.CenterY },
         { Criteria.OriginZ, Criteria.CenterZ },
         { Criteria.OriginMag, Criteria.CenterMag },
         { Criteria.OriginR, Criteria.CenterR },
         { Criteria.OriginTheta, Criteria.CenterTheta }
      };

      public override string DescriptiveName => Strings.Ellipse;

      /// <summary>
      /// The Settings accessor below casts to EllipseBehaviorSettings, so it throws an
      /// InvalidCastException if Settings ever holds another settings type.
      /// </summary>
      public EllipseBehavior()
      {
         _settings = new EllipseBehaviorSettings();
      }

      public EllipseBehavior(EllipseBehavior other)
      {
      }

      public EllipseBehaviorSettings EllipseBehaviorSettings => (EllipseBehaviorSettings)Settings;

      // Protected constructor for deserialization
      protected EllipseBehavior(BlurSerializer s) : base(s)
      {
         // A saved schema below 1 means criteria were keyed by origin ids, and converting them
         // here keeps them matched to the center criteria produced later.
         if (s.GetSavedSchema<EllipseBehavior>(this) < 1)
         {
            ConvertCriteriaIds(CriteriaToBeConverted);
         }
      }


      #region Overrides

      public override MetrologyBuildingToy MakeToy()
      {
         return new EllipseToy();
      }

      private static readonly HashSet<ConstructionMethod> _availableConstructionMethods = new()
      {
         ConstructionMethod.Auto,
         ConstructionMethod.FitToPoints,
         ConstructionMethod.FitToCloud,
         ConstructionMethod.CylinderPlaneIntersection,
         ConstructionMethod.MeasuredGeometry
      };

      public override HashSet<ConstructionMethod> AvailableConstructionMethods => _availableConstructionMethods;

      /// <summary>
      /// The selectable set is the same object as the available set, so every available method can
      /// be chosen.
      /// </summary>
      public override HashSet<ConstructionMethod> SelectableConstructionMethods => AvailableConstructionMethods;

      /// <summary>
      /// Builds the ellipse for one construction method and returns it in a new EllipseToy, or
      /// returns null when no geometry was produced, with reasonInvalid possibly explaining why.
      /// </summary>
      protected override PhysicalToy DoConstructionMethod(
         ConstructionMethod method,
         InputBucketContents ib,
         bool isNominal,
         IRemoveFromBuilding toyRemover,
         CancellationToken cancellationToken,
         ref HashSet<INTransform> contributors,
         out string reasonInvalid)
      {
         reasonInvalid = null;
         // The caller's set is replaced rather than added to, so contributors from an earlier
         // construction never carry over.
         contributors = new HashSet<INTransform>();
         Ellipse outGeom = null;

         switch (method)
         {
            // Both fit methods share the generic DoGeomFit path, which receives the planar and
            // radial settings, fills contributors and sets reasonInvalid itself.
            case ConstructionMethod.FitToPoints:
            case ConstructionMethod.FitToCloud:
               outGeom = (Ellipse)DoGeomFit(
                  isNominal,
                  ib,
                  method,
                  EllipseBehaviorSettings.Planar,
                  EllipseBehaviorSettings.Radial,
                  contributors,
                  toyRemover,
                  cancellationToken,
                  out reasonInvalid);
               break;
            case ConstructionMethod.CylinderPlaneIntersection:
               // Only the first cylinder and the first plane in the input bucket take part in the
               // intersection.
               CylinderToy cyl = ib.Cylinders[0];
               PlaneToy plane = ib.Planes[0];
               // Contributors of both inputs are merged only when an ellipse is found; otherwise
               // the localized message is reported as the reason.
               if (EllipseFactory.MakeEllipse(cyl.CylinderGeom, plane.GetPlane(), out outGeom, out string intersectionError))
               {
                  contributors.UnionWith(cyl.GetContributors());
                  contributors.UnionWith(plane.GetContributors());
               }
               else
               {
                  reasonInvalid = Strings.Intersection_not_found;
               }
               break;
            case ConstructionMethod.MeasuredGeometry:
               PhysicalToy pToy = ib.PhysicalToys[0];
               outGeom = (Ellipse)pToy.GetGeometry().MakeCopy();
               contributors.UnionWith(pToy.GetContributors());
               break;
            default:
               // Any other method, Auto included, is not handled here and throws.
               throw new InvalidOperationException();
         }

         PhysicalToy toyRet;
         if (outGeom != null)
         {
            toyRet = new EllipseToy { EllipseGeom = outGeom };
            return toyRet;
         }

         return null;
      }

      /// <summary>
      /// Only the geometry is moved onto the existing output toy, so code holding that toy object
      /// sees the new ellipse.
      /// </summary>
      protected override void SetOutputToy(Toy existingActual, Toy computedActual)
      {
         EllipseToy output = (EllipseToy)existingActual;
         EllipseToy newEllipse = (EllipseToy)computedActual;

         output.EllipseGeom = newEllipse.EllipseGeom;
      }

      // used by the GeometryBehavior automatic geom fit
      protected override GeometryFit GetGeometryFitInstance => new EllipseFit();


      #endregion

      public override List<ICriteriaDouble> GetCriteriaSetInFrame(NTransform frameOfReference)
      {
         List<ICriteriaDouble> criteriaSet = base.GetCriteriaSetInFrame(frameOfReference);

         PhysicalToy nominalToy = parentConstruction.GetNominalOrComputedNominal();
         PhysicalToy actualToy = parentConstruction.GetActualPhysicalToy();
         NVector3 axisDir = NVector3.Invalid;

         CriteriaLength majAxis = new CriteriaLength(Criteria.MajorAxis);
         CriteriaLength minAxis = new CriteriaLength(Criteria.MinorAxis);
         CriteriaCoordinate coord = new CriteriaCoordinate();
         // The nominal angle is 0, so the actual value is directly the tilt between the nominal
         // and actual axes; ignoring sign treats an axis reversed by 180 degrees as 0.
         CriteriaAngle critAng = new CriteriaAngle(Criteria.AngleBetween) { Nominal = 0 };

         if (nominalToy != null && nominalToy.Valid)
         {
            coord.Nominal = nominalToy.GetReduciblePoint();
            {
               // axisDir is set only when both toys expose a valid direction and the actual toy is
               // valid; otherwise it stays Invalid, which also leaves the off-axis criterion below
               // without values.
               if (nominalToy is IDirection dir
                   && dir.GetDirection().IsValid() == true)
               {
                  if (actualToy is IDirection dirActual
                      && dirActual.GetDirection().IsValid() == true
                      && actualToy.Valid == true)
                  {
                     axisDir = dir.GetDirection();
                     NVector3 dirActualNorm = dirActual.GetDirection();
                     critAng.Actual = axisDir.AngleBetweenIgnoreSign(ref dirActualNorm);
                  }
               }
            }
            // Axis lengths are filled only when the toy really holds an ellipse; other
            // direction-bearing toys still supply the center and the angle.
            Ellipse nomElipse = (nominalToy as EllipseToy)?.EllipseGeom;
            if (nomElipse != null)
            {
               majAxis.Nominal = nomElipse.MajorAxis;
               minAxis.Nominal = nomElipse.MinorAxis;
            }
         }
         if (actualToy != null && actualToy.Valid)
         {
            coord.Actual = actualToy.GetReduciblePoint();;
            Ellipse actualElipse = (actualToy as EllipseToy)?.EllipseGeom;
            if (actualElipse != null)
            {
               majAxis.Actual = actualElipse.MajorAxis;
               minAxis.Actual = actualElipse.MinorAxis;
            }
         }

         // Center component ids label the Cartesian X, Y, Z and magnitude criteria and the
         // cylindric radius and angle criteria derived from the center coordinate.
         ComponentIds compIds = ComponentIds.CreateCenter();
         CylindricComponentIds compIdsCylindric = CylindricComponentIds.CreateCenter();
         coord.GetComponentCriteriaInFrame(
            frameOfReference,
            compIds,
            out CriteriaLength critLenX,
            out CriteriaLength critLenY,
            out CriteriaLength critLenZ,
            out CriteriaLength critLenMag);
         coord.GetComponentCriteriaCylindricInFrame(
            frameOfReference,
            compIdsCylindric,
            out CriteriaLength radius,
            out CriteriaAngle ang,
            out CriteriaLength z,
            out CriteriaLength anglesToCenter);
         ang.UnwrapAngles();

         CriteriaLength offAxis = new CriteriaLength(Criteria.DistanceToAxis);
         // Distance of the actual center from the line through the nominal center along the
         // nominal axis; for example nominal center (0,0,0), axis (0,0,1) and actual center
         // (3,4,5) give 5, measured against a nominal of 0.
         if (coord.Nominal.IsValid() && axisDir.IsValid())
         {
            if (coord.Actual.IsValid())
            {
               NVector3 a = coord.Actual;
               NVector3 axisStart = coord.Nominal;
               offAxis.Actual = a.DistanceFromAxisToPointGivenStartAndDirection(ref axisStart, ref axisDir);
               offAxis.Nominal = 0.0;
            }
         }

         // The order of these additions sets the order of the criteria in the returned list, after
         // the base criteria and before the max/min deviations.
         criteriaSet.Add(critLenX);
         criteriaSet.Add(critLenY);
         criteriaSet.Add(critLenZ);
         criteriaSet.Add(majAxis);
         criteriaSet.Add(minAxis);
         criteriaSet.Add(critLenMag);
         criteriaSet.Add(offAxis);
         criteriaSet.Add(critAng);
         criteriaSet.Add(radius);
         criteriaSet.Add(ang);
         AddMaxMinDeviationToCriteria(criteriaSet);

         return criteriaSet;
      }

      /// <summary>
      /// Returns null when either toy is missing, invalid or has no geometry frame; otherwise it
      /// returns in-plane translation errors, three angular errors and the total tilt between the Z
      /// axes.
      /// </summary>
      public override Tuple<double[], double[], double> GetLinearAndAngularErrors()
      {
         var nomToy = parentConstruction.GetNominalOrComputedNominal();
         var actToy = parentConstruction.GetActualPhysicalToy();
         if (nomToy == null || actToy == null)
         {
            return null;
         }

         if (nomToy.Valid == false || actToy.Valid == false)
         {
            return null;
         }

         var startFrame = nomToy.GetGeometry()?.Frame;
         var targetFrame = actToy.GetGeometry()?.Frame;
         if (startFrame == null || targetFrame == null)
         {
            return null;
         }

         var startXAxis = startFrame.GetXAxis();
         var targetXAxis = targetFrame.GetXAxis();
         var xAngle = startXAxis.AngleBetweenIgnoreSign(ref targetXAxis);
         // The target frame's translation is transformed by !startFrame, and only its x and y
         // components are reported as linear errors.
         var translation = !startFrame * targetFrame.GetTranslation();
         // The Y and Z angular errors come from the target Z axis viewed in the start frame, while
         // the X error is the angle between the two X axes.
         var (yAngle, zAngle) = targetFrame.GetZAxis().GetAngularDeviationFromZAxisInFrame(startFrame, true);
         var targetZAxis = targetFrame.GetZAxis();
         var startZAxis = startFrame.GetZAxis();
         var totalZAxisAngle = targetZAxis.AngleBetweenIgnoreSign(ref startZAxis);

         var linearErrors = new[] { translation.x, translation.y};
         var angularErrors = new[] { yAngle, zAngle, xAngle};
         return new Tuple<double[], double[], double>(linearErrors, angularErrors, totalZAxisAngle);
      }

      /// <summary>
      /// Adds true position, composite true position and concentricity checks on top of those the
      /// base behavior allows.
      /// </summary>
      public override List<Type> ValidGdtCheckTypesForBehavior()
      {
         List<Type> ret = base.ValidGdtCheckTypesForBehavior();
         ret.Add(typeof(GDTCheckTruePositionToy));
         ret.Add(typeof(GDTCheckCompositeTruePositionToy));
         ret.Add(typeof(GDTCheckConcentricityToy));
         return ret;
      }

      public override bool CanBeDatum => true;
   }

   /// <summary>
   /// Holds the planar and radial fit options used when the ellipse is fitted to points or a cloud.
   /// </summary>
   [Blur("EllipseBehaviorSettings", 0)]
   public class EllipseBehaviorSettings : GeometryConstructionBehaviorSettings
   {
      public GeometryPlanarSettings Planar;
      public GeometryRadialSettings Radial;
      public EllipseBehaviorSettings()
      {
         Planar = new GeometryPlanarSettings();
         Radial = new GeometryRadialSettings();
         // New settings start with automatic outlier rejection.
         RejectOutliers = RejectOutlierSetting.Auto;
      }

      public EllipseBehaviorSettings(EllipseBehaviorSettings other) : base(other)
      {
         Set(other);
      }

      protected EllipseBehaviorSettings(BlurSerializer s) : base(s)
      {
         // The read order must match Serialize: base fields first, then Planar, then Radial.
         Planar = (GeometryPlanarSettings)s.ReadObject();
         Radial = (GeometryRadialSettings)s.ReadObject();
      }

      public override void Serialize(BlurSerializer s)
      {
         base.Serialize(s);
         s.Write(Planar);
         s.Write(Radial);
      }

      public override void SetFromOther(ConstructionBehaviorSettings other)
      {
         base.SetFromOther(other);

         // For settings of another type only the base part is copied, and the planar and radial
         // options stay unchanged.
         if (other is not EllipseBehaviorSettings otherOfMe)
         {
            return;
         }

         Set(otherOfMe);
      }

      private void Set(EllipseBehaviorSettings other)
      {
         // MakeCopy is used instead of assigning the references, so later edits to one settings
         // object's options go to its own instances.
         Planar = other.Planar.MakeCopy();
         Radial = other.Radial.MakeCopy();
      }

   }
}
