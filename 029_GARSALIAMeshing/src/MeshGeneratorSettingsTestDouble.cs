/*
 * Stands in for real mesh generator settings: a mutable settings profile whose properties just
 * store whatever is assigned. Serialize only calls the base, so the properties declared here are
 * not written, and a round trip keeps only what the base class stores. IsProfileEqual always
 * reports equal and WriteSettingsFile always returns an empty string, whatever is passed.
 */
using System.Collections.Generic;
using GARSALIA.Core;
using GARSALIA.Core.Interfaces;

namespace GARSALIA.Meshing
{
    [Blur("MeshGeneratorSettingsTestDouble")]
    class MeshGeneratorSettingsTestDouble
        : SettingsProfile<MeshGeneratorSettingsTestDouble>
        , IMeshGeneratorSettings
    {
        public double AverageEdgeLength { get; set; }
        public double SmallestHoleDiameter { get; set; }
        public bool IgnoreScanDirection { get; set; }
        public bool FillHoles { get; set; }
        public MeshHoleFillMethod FillNonRegularHoles { get; set; }
        public double MaximalHoleElongationRatio { get; set; }
        public double SmoothingDistanceFactor { get; set; }
        public bool BorderImprovement { get; set; }
        public double Smoothing { get; set; }
        public bool Refine { get; set; }
        public double RefineMaxDeviation { get; set; }
        public double DistanceWrongPoint { get; set; }
        public bool Reduce { get; set; }
        public double ReduceMaxDeviation { get; set; }
        public double ReduceMaxEdgeLength { get; set; }

        public MeshGeneratorSettingsTestDouble()
            : base(SettingsProfileRole.Mutable)
        { }
        /// <summary>
        /// Passes other to the base constructor; this constructor itself copies none of the
        /// properties declared here.
        /// </summary>
        public MeshGeneratorSettingsTestDouble(MeshGeneratorSettingsTestDouble other)
            : base(other)
        { }
        protected MeshGeneratorSettingsTestDouble(BlurSerializer s)
            : base(s)
        { }
        public override void Serialize(BlurSerializer s)
        { base.Serialize(s); }
        /// <summary>
        /// Builds a new list holding one fresh default instance on each access.
        /// </summary>
        public override IReadOnlyList<ISettingsProfile> FactoryDefaults
            => new List<ISettingsProfile>() { new MeshGeneratorSettingsTestDouble() };
        public override bool IsProfileEqual(ISettingsProfile value)
            => (true);
        public string WriteSettingsFile(double scale)
             => (string.Empty);
    }
}
