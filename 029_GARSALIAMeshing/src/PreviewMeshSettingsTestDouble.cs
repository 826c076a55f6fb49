/*
 * Stands in for preview mesh settings as a mutable settings profile whose properties simply hold
 * assigned values, with FinalizeMode starting at Normal. Apply does nothing, IsProfileEqual always
 * returns true, and Serialize writes only base data. OnSettingsChanged is declared but not raised
 * anywhere in this class.
 */
using System;
using System.Collections.Generic;
using GARSALIA.Core;
using GARSALIA.Core.Interfaces;

namespace GARSALIA.Meshing
{
    [Blur("PreviewMeshSettingsTestDouble")]
    class PreviewMeshSettingsTestDouble
        : SettingsProfile<PreviewMeshSettingsTestDouble>
        , IPreviewMeshGeneratorSettings
    {
        public override void Serialize(BlurSerializer s)
        { base.Serialize(s); }

        public PreviewMeshFinalizeMode FinalizeMode { get; set; } = PreviewMeshFinalizeMode.Normal;

        public PreviewMeshSettingsTestDouble()
            : base(SettingsProfileRole.Mutable)
        { }

        public PreviewMeshSettingsTestDouble(PreviewMeshSettingsTestDouble other)
            : base(other)
        { }

        protected PreviewMeshSettingsTestDouble(BlurSerializer s)
            : base(s)
        { }

        /// <summary>
        /// Each access creates a new list with one fresh default instance.
        /// </summary>
        public override IReadOnlyList<ISettingsProfile> FactoryDefaults
            => new List<ISettingsProfile>(){ new PreviewMeshSettingsTestDouble()};

        /// <summary>
        /// Leaves this profile unchanged whatever value is given, so applying another profile
        /// copies none of its properties.
        /// </summary>
        public override void Apply(ISettingsProfile value)
        {
        }
        public override bool IsProfileEqual(ISettingsProfile value)
            => (true);

        public int InitialStitchingOverlap { get; set; }
        public double StripeMaxDeviation { get; set; }
        public double StripeMaxPointSpacing { get; set; }
        public bool SamplingDensity { get; set; }
        public double SamplingDensityValue { get; set; }
        public double GridSize { get; set; }
        public double HoleSize { get; set; }
        public double GridMaxAngle { get; set; }

        public event EventHandler OnSettingsChanged;
    }
}
