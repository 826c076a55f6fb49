/*
 * Defines the paraboloid feature, which is built either by fitting points or a cloud, or by
 * copying an existing measured geometry. Fits pass the Radial setting to the shared fitter, and
 * each result is wrapped in a ParaboloidToy. Evaluation reports focal-point coordinates, focal
 * length and the axis angle. Criteria saved before schema 1 used origin ids, which the serializer
 * constructor converts to focal-point ids.
 */
using System;
using System.Collections.Generic;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;
using GARSALIA.Data.Metrology.Constructions;
using GARSALIA.Fitting.Geometry;
using GARSALIA.Geometry;

namespace GARSALIA.Data.Metrology
{
  [BlurAttribute("ParaboloidBehavior", 1)]
  public class ParaboloidBehavior : GeometryBehavior
  {
    #region Constructors
    public ParaboloidBehavior()
    {
      _settings = new ParaboloidBehaviorSettings();
    }

    public ParaboloidBehavior(ParaboloidBehavior other) : base(other)
    {
    }

    /// <summary>
    /// Criteria stored with schema 0 are renamed through CriteriaToBeConverted. For example,
    /// OriginR becomes FocalPointR.
    /// </summary>
    protected ParaboloidBehavior(BlurSerializer s)
      : base(s)
    {
      if (s.GetSavedSchema<ParaboloidBehavior>(this) < 1)
      {
        ConvertCriteriaIds(CriteriaToBeConverted);
      }
    }
    #endregion

    public override string DescriptiveName => Strings.Paraboloid;

    #region Settings
    public ParaboloidBehaviorSettings ParaboloidBehaviorSettings => (ParaboloidBehaviorSettings)Settings;
    #endregion

    public override HashSet<ConstructionMethod> AvailableConstructionMethods => _fitNoExtractConstructionMethods;

    public override HashSet<ConstructionMethod> SelectableConstructionMethods => AvailableConstructionMethods;

    public override MetrologyBuildingToy MakeToy()
    {
      return new ParaboloidToy();
    }

    #region GeometryConstruction Methods
    /// <summary>
    /// Unlike LineBehavior, actual results get no direction conditioning, and a null fit gives a
    /// null toy. Any method other than the two fits and MeasuredGeometry throws
    /// InvalidOperationException.
    /// </summary>
    protected override PhysicalToy DoConstructionMethod(ConstructionMethod method, InputBucketContents ib, bool isNominal, IRemoveFromBuilding toyRemover, System.Threading.CancellationToken cancellationToken, ref HashSet<INTransform> contributors, out string reasonInvalid)
    {
      // The incoming set is replaced by a new one, so the caller sees only contributors added
      // here.
      contributors = new HashSet<INTransform>();
      reasonInvalid = null;
      Paraboloid newGeom;
      switch (method)
      {
        case ConstructionMethod.FitToPoints:
        case ConstructionMethod.FitToCloud:
          // The Radial setting is the one option handed to the fitter, passed in the argument slot
          // that LineBehavior leaves null.
          newGeom = (Paraboloid) DoGeomFit(isNominal, ib, method, null, ParaboloidBehaviorSettings.Radial, contributors, toyRemover, cancellationToken, out reasonInvalid);
          break;
        case ConstructionMethod.MeasuredGeometry:
        {
          PhysicalToy p = ib.PhysicalToys[0];
          // The cast requires the measured toy's geometry to be a Paraboloid.
          newGeom = (Paraboloid) p.GetGeometry().MakeCopy();
          contributors.UnionWith(p.GetContributors());
          break;
        }
        default:
          throw new InvalidOperationException();
      }

      return newGeom != null 
        ? new ParaboloidToy { ParaboloidGeom = newGeom }
        : null;
    }

    /// <summary>
    /// Moves only the computed paraboloid into the existing actual toy. Both arguments must be
    /// ParaboloidToys or the casts throw.
    /// </summary>
    protected override void SetOutputToy(Toy existingActual, Toy computedActual)
    {
      var notNominal = (ParaboloidToy) existingActual;
      var computed = (ParaboloidToy) computedActual;
      notNominal.ParaboloidGeom = computed.ParaboloidGeom;
    }

    protected override GeometryFit GetGeometryFitInstance => new ParaboloidFit();

    #endregion

    /// <summary>
    /// Adds focal-point criteria to the base set, in both Cartesian and cylindric form within
    /// frameOfReference, plus focal length and the axis angle. The coordinate's nominal and actual
    /// come from each toy's reducible point, and only valid toys contribute values. The angle has a
    /// nominal of 0 and gets an actual only when both directions are valid and the actual toy is
    /// valid.
    /// </summary>
    public override List<ICriteriaDouble> GetCriteriaSetInFrame(NTransform frameOfReference)
    {
      var set = base.GetCriteriaSetInFrame(frameOfReference);

      var nom = parentConstruction.GetNominalOrComputedNominal();
      var actual = parentConstruction.GetActualPhysicalToy();

      CriteriaCoordinate nomCoord = new CriteriaCoordinate();
      CriteriaAngle angle = new CriteriaAngle(Criteria.AngleBetween) { Nominal = 0.DegToRad() };

      CriteriaLength focalLength = new CriteriaLength(Criteria.FocalLength);
      if (nom != null && nom.Valid)
      {
        nomCoord.Nominal = nom.GetReduciblePoint();
        if (nom is IDirection ab && ab.GetDirection() is { } dir && dir.IsValid())
        {
          if (actual is IDirection ab1 && ab1.GetDirection() is { } dir1 && dir1.IsValid() && actual.Valid)
          {
            angle.Actual = dir.AngleBetweenIgnoreSign(dir1);
          }
        }

        // A nominal that is not a ParaboloidToy gives null here, which leaves the nominal focal
        // length unset.
        var nomPara = (nom as ParaboloidToy)?.ParaboloidGeom;
        if (nomPara != null)
        {
          focalLength.Nominal = nomPara.FocalLength;
        }
      }
      var actPara = (actual as ParaboloidToy)?.ParaboloidGeom;

      if (actual != null && actual.Valid)
      {
        nomCoord.Actual = actual.GetReduciblePoint();
        if (actPara != null)
        {
          focalLength.Actual = actPara.FocalLength;
        }
      }

      var componentIdsForAxis = new ComponentIds
      {
        X = new CriteriaId(Criteria.FocalPointX),
        Y = new CriteriaId(Criteria.FocalPointY),
        Z = new CriteriaId(Criteria.FocalPointZ),
        Mag = new CriteriaId(Criteria.FocalPointDeviation),
      };
      var cylindricComponentsIdsForAxis = new CylindricComponentIds
      {
        R = new CriteriaId(Criteria.FocalPointR),
        Theta = new CriteriaId(Criteria.FocalPointTheta),
      };

      // Splits the focal-point coordinate into X, Y, Z and deviation criteria using the ids
      // defined above.
      nomCoord.GetComponentCriteriaInFrame(frameOfReference, componentIdsForAxis, out var nomAxisLength, out var actualAxisLength, out var offsetMagnitude, out var distanceMagnitude);
      nomCoord.GetComponentCriteriaCylindricInFrame(frameOfReference, cylindricComponentsIdsForAxis, out var rValue, out var angleValue, out var horzOffsetMagnitude, out var vertOffsetMagnitude);
      angleValue.UnwrapAngles(false);

      set.Add(nomAxisLength);
      set.Add(actualAxisLength);
      set.Add(offsetMagnitude);
      set.Add(distanceMagnitude);

      set.Add(focalLength);
      set.Add(angle);
      set.Add(rValue);
      set.Add(angleValue);
      AddMaxMinDeviationToCriteria(set);
      return set;
    }

    /// <summary>
    /// Maps each schema-0 origin criterion to its focal-point counterpart.
    /// </summary>
    private static readonly Dictionary<Criteria, Criteria> CriteriaToBeConverted = new Dictionary<Criteria, Criteria>
    {
      {Criteria.OriginX, Criteria.FocalPointX},
      {Criteria.OriginY, Criteria.FocalPointY},
      {Criteria.OriginZ, Criteria.FocalPointZ},
      {Criteria.OriginMag, Criteria.FocalPointDeviation},
      {Criteria.OriginR, Criteria.FocalPointR},
      {Criteria.OriginTheta, Criteria.FocalPointTheta},
    };

    /// <summary>
    /// Returns a new empty list instead of extending the base list, so no GD&amp;T check types are
    /// offered for paraboloids.
    /// </summary>
    public override List<Type> ValidGdtCheckTypesForBehavior()
    {
      return new List<Type>();
    }
  }
}
