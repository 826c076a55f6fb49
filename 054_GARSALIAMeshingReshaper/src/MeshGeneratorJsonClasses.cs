/*
 * Turns a mesh generator settings object into the JSON text that configures a meshing run.
 * GenerateJson is the only way in: the private constructor keeps the class from being built
 * elsewhere. ApplyUserSettingsAndScale fills the parameter groups, multiplying only
 * AverageEdgeLength and SmallestHoleDiameter by the scale. The optional post-processing groups are
 * created only when their switches are on. Any group or nullable value left null is dropped from
 * the output.
 */
using GARSALIA.Core;
using System;

namespace GARSALIA.Meshing.Reshaper
{
    public class MeshGeneratorJsonClasses
    {
        public string Version = "0.2";
        public bool EnableLog;
        public string BaseUnit = "mm";

        public MainParameters MainParameters;
        public PreProcessCloud PreProcessCloud;
        public InitialMeshing InitialMeshing;
        public PostProcessMesh PostProcessMesh;

        /// <summary>
        /// Returns indented JSON built from a fresh instance. Every group is filled from the given
        /// settings before serializing, so nothing carries over between calls.
        /// </summary>
        public static string GenerateJson(IMeshGeneratorSettings settings, double scale)
        {
            MeshGeneratorJsonClasses jsonClass = new MeshGeneratorJsonClasses();
            jsonClass.ApplyUserSettingsAndScale(settings, scale);

            // Ignoring nulls removes disabled post-processing groups and null nullable values from
            // the output entirely, rather than writing them as null.
            return Newtonsoft.Json.JsonConvert.SerializeObject(jsonClass, Newtonsoft.Json.Formatting.Indented,
                new Newtonsoft.Json.JsonSerializerSettings { NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore });
        }

        private MeshGeneratorJsonClasses() { }

        private void ApplyUserSettingsAndScale(IMeshGeneratorSettings settings, double scale)
        {           
            MainParameters = new MainParameters();
            MainParameters.AverageEdgeLength = settings.AverageEdgeLength * scale;
            // -1 is passed through unscaled. With scale 2, a diameter of 0.5 becomes 1.0, but -1
            // stays -1 instead of becoming -2.
            if (settings.SmallestHoleDiameter.IsEqualWithinTolerance(-1))
                MainParameters.SmallestHoleDiameter = -1;
            else
                MainParameters.SmallestHoleDiameter = settings.SmallestHoleDiameter * scale;
            MainParameters.IgnoreScanDir = settings.IgnoreScanDirection;

            // PreProcessCloud's fields are nullable and never assigned here, so this group
            // serializes as an empty object.
            PreProcessCloud = new PreProcessCloud();

            InitialMeshing = new InitialMeshing();
            InitialMeshing.SmoothingDistanceFactor = settings.SmoothingDistanceFactor;
            InitialMeshing.FillNonRegularHoles = settings.FillNonRegularHoles;
            // Ratios below 1 become null and are therefore left out of the JSON. For example, 0.8
            // is dropped while 3 is written as 3.
            InitialMeshing.MaximalHoleElongationRatio = settings.MaximalHoleElongationRatio >= 1 ? settings.MaximalHoleElongationRatio : null;

            PostProcessMesh = new PostProcessMesh();

            // The border flag controls two groups at once: border extension inside InitialMeshing
            // and border improvement inside PostProcessMesh. Both use only their constructor
            // defaults.
            if (settings.BorderImprovement)
            {
                InitialMeshing.BorderExtensionParameters = new BorderExtensionParameters();
                PostProcessMesh.BorderImprovement = new BorderImprovement();
            }
            if (settings.Smoothing > 0)
            {
                PostProcessMesh.Smoothing = new Smoothing();
                // The smoothing deviation is a fixed 0.1 and is not scaled, whatever the settings
                // say. Only the intensity comes from the user.
                PostProcessMesh.Smoothing.MaxDeviation = 0.1;
                PostProcessMesh.Smoothing.Intensity = settings.Smoothing;
            }
            if (settings.Reduce)
            {
                PostProcessMesh.Reduce = new Reduce();
                // The reduce and refine values are copied unscaled, unlike AverageEdgeLength and
                // SmallestHoleDiameter above.
                PostProcessMesh.Reduce.MaxDeviation = settings.ReduceMaxDeviation;
                PostProcessMesh.Reduce.MaxEdgeLength = settings.ReduceMaxEdgeLength;
            }
            if (settings.Refine)
            {
                PostProcessMesh.Refine = new Refine();
                PostProcessMesh.Refine.MaxDeviation = settings.RefineMaxDeviation;
                // The minimal triangle size is a constant and is not taken from the settings.
                PostProcessMesh.Refine.MinimalTriangleSize = 1.5E-3;
                PostProcessMesh.Refine.DistanceWrongPoint = settings.DistanceWrongPoint;
            }    
        }
    }

    public class MainParameters
    {
        public double AverageEdgeLength;
        public double SmallestHoleDiameter;
        public bool IgnoreScanDir;
    }

    public class PreProcessCloud
    {
        public double? ExplosionDistance;
        public double? NoiseReductionThreshold;
        public double? ReductionRatio;
    }

    public class BorderExtensionParameters 
    {
        public BorderExtensionParameters()
        {
            Deviation = 0.1;
        }
        public double Deviation;
    }

    /// <summary>
    /// Every InitialMeshing starts with MaxTriSize 3. GenerateJson never changes that value, so it
    /// is always written as 3.
    /// </summary>
    public class InitialMeshing
    {
        public InitialMeshing()
        {
            MaxTriSize = 3;
        }

        public BorderExtensionParameters BorderExtensionParameters;
        public double MaxTriSize;
        public Core.Interfaces.MeshHoleFillMethod? FillNonRegularHoles;
        public double? MaximalHoleElongationRatio;
        public double? SmoothingDistanceFactor;
    }

    public class BorderImprovement
    {
        public BorderImprovement()
        {
            MaxDeviation = 0.1;
            SmoothingIntensity = 2;
            DistanceSelection = 2;
            MaxEdgeLength = 0.5;
        }
        public double MaxEdgeLength;
        public double DistanceSelection;
        public double SmoothingIntensity;
        public double MaxDeviation;
    }

    public class Smoothing
    {
        public double Intensity;
        public double MaxDeviation;
    }


    public class Refine
    {
        public double MaxDeviation;
        public double MinimalTriangleSize;
        public double DistanceWrongPoint;
    }

    public class Reduce
    {
        public double MaxDeviation;
        public double MaxEdgeLength;
    }

    public class PostProcessMesh
    {
        public BorderImprovement BorderImprovement;
        public Smoothing Smoothing;
        public Refine Refine;
        public Reduce Reduce;
    }

}
