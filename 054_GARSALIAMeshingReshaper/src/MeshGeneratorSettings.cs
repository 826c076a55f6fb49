/*
 * Holds a named, versioned profile of mesh generator settings with factory defaults. It can be
 * written to and read from a BlurSerializer stream, compared with another profile, and copied from
 * one. Reading handles schema versions 0 through 3, and writing always produces the version-3
 * layout. WriteSettingsFile hands the current values and a scale to MeshGeneratorJsonClasses and
 * saves the resulting JSON as a new file.
 */
using GARSALIA.Core;
using GARSALIA.Core.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.IO;

namespace GARSALIA.Meshing.Reshaper
{
    [Blur("MeshGeneratorSettings", 3)]
    public class MeshGeneratorSettings : SettingsProfile<MeshGeneratorSettings>, IMeshGeneratorSettings
    {                
        public double AverageEdgeLength { get; set; }

        public double SmallestHoleDiameter { get; set; }
        public bool IgnoreScanDirection { get; set; }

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

        /// <summary>
        /// Sets the factory values, which become the single entry in FactoryDefaults. Smoothing 0
        /// and the false Refine, Reduce and BorderImprovement flags mean none of those optional
        /// groups appear in the generated JSON.
        /// </summary>
        public MeshGeneratorSettings()
            : base(SettingsProfileRole.FactoryDefinition)

        {
            AverageEdgeLength = 0.0787402;
            SmallestHoleDiameter = 0.23622;
            IgnoreScanDirection = false;

            FillNonRegularHoles = MeshHoleFillMethod.Never;
            MaximalHoleElongationRatio = 3;

            SmoothingDistanceFactor = 1.5;

            BorderImprovement = false;

            Smoothing = 0;

            Refine = false;
            RefineMaxDeviation = 0.01;
            DistanceWrongPoint = 1.5;

            Reduce = false;
            ReduceMaxDeviation = 0.0025;
            ReduceMaxEdgeLength = 4;
        }

        public MeshGeneratorSettings(MeshGeneratorSettings other) : base(other)
        {

        }

        #region Serialization
        /// <summary>
        /// Reads fields in the exact order Serialize writes them, branching on the saved schema
        /// version. Any property not read for an older version keeps its type's default value, not
        /// the factory value set by the parameterless constructor.
        /// </summary>
        protected MeshGeneratorSettings(BlurSerializer s) : base(s)
        {        
            var version = s.GetSavedSchema<MeshGeneratorSettings>(this);
            
            AverageEdgeLength = s.ReadDouble();
            SmallestHoleDiameter = s.ReadDouble();
            IgnoreScanDirection = s.ReadBool();

            // Versions 0 and 1 end after the three main parameters. Their leftover smoothing data
            // is read only to skip it, and every later property is left at its default.
            if (version < 2)
            {
                if (version == 0)
                    s.ReadDouble();             // Skip the manual smoothing factor
                s.ReadInt();                    // Skip the smoothing method
                return;
            }
            else if (version < 3)
            {
                // Version 2 stored a bool and a method as two values. They collapse into one enum
                // here: a false flag yields Never, whatever method was saved.
                var fillNonRegularHoles = s.ReadBool();
                MeshHoleFillMethod fillNonRegularHolesType = (MeshHoleFillMethod)s.ReadInt();
                FillNonRegularHoles = fillNonRegularHoles ? fillNonRegularHolesType : MeshHoleFillMethod.Never;
            }
            else
                FillNonRegularHoles = (MeshHoleFillMethod) s.ReadInt();

            MaximalHoleElongationRatio = s.ReadDouble();

            SmoothingDistanceFactor = s.ReadDouble();

            BorderImprovement = s.ReadBool();

            Smoothing = s.ReadDouble();

            Refine = s.ReadBool();
            RefineMaxDeviation = s.ReadDouble();
            DistanceWrongPoint = s.ReadDouble();

            Reduce = s.ReadBool();
            ReduceMaxDeviation = s.ReadDouble();
            ReduceMaxEdgeLength = s.ReadDouble();
        }

        /// <summary>
        /// The write order must match the version-3 branch of the reading constructor field for
        /// field. Inserting or reordering a write needs a new schema version and a matching read
        /// branch.
        /// </summary>
        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);

            s.Write(AverageEdgeLength);
            s.Write(SmallestHoleDiameter);

            s.Write(IgnoreScanDirection);

            // Changed in Schema version 3
            s.Write(FillNonRegularHoles);

            s.Write(MaximalHoleElongationRatio);

            s.Write(SmoothingDistanceFactor);

            s.Write(BorderImprovement);

            s.Write(Smoothing);

            s.Write(Refine);
            s.Write(RefineMaxDeviation);
            s.Write(DistanceWrongPoint);

            s.Write(Reduce);
            s.Write(ReduceMaxDeviation);
            s.Write(ReduceMaxEdgeLength);
        }

        #endregion

        #region ISettingsProfile

        /// <summary>
        /// This static list is shared by all instances. It holds one profile built with the factory
        /// values.
        /// </summary>
        private static readonly List<ISettingsProfile> _factoryDefaults = new List<ISettingsProfile>()
        {
            new MeshGeneratorSettings()
        };

        public override IReadOnlyList<ISettingsProfile> FactoryDefaults => _factoryDefaults;

        /// <summary>
        /// Compares profiles with tolerance on doubles and exact equality on flags and the enum.
        /// The refine and reduce sub-values count only when their flag is on. For example, two
        /// profiles with Refine off and different RefineMaxDeviation values are equal.
        /// </summary>
        public override bool IsProfileEqual(ISettingsProfile value)
        {
            if (!(value is MeshGeneratorSettings s))
                return false;

            if (s.AverageEdgeLength.IsEqualWithinTolerance(AverageEdgeLength) &&
                s.SmallestHoleDiameter.IsEqualWithinTolerance(SmallestHoleDiameter) &&
                s.IgnoreScanDirection == IgnoreScanDirection &&
                s.FillNonRegularHoles == FillNonRegularHoles &&
                s.MaximalHoleElongationRatio.IsEqualWithinTolerance(MaximalHoleElongationRatio) &&
                s.SmoothingDistanceFactor.IsEqualWithinTolerance(SmoothingDistanceFactor) &&
                s.BorderImprovement == BorderImprovement &&
                s.Smoothing.IsEqualWithinTolerance(Smoothing) &&
                s.Refine == Refine &&
                (!Refine || (s.RefineMaxDeviation.IsEqualWithinTolerance(RefineMaxDeviation) &&
                             s.DistanceWrongPoint.IsEqualWithinTolerance(DistanceWrongPoint))) &&
                s.Reduce == Reduce &&
                (!Reduce || (s.ReduceMaxDeviation.IsEqualWithinTolerance(ReduceMaxDeviation) &&
                             s.ReduceMaxEdgeLength.IsEqualWithinTolerance(ReduceMaxEdgeLength))))
                return true;

            return false;
        }

        public override void Apply(ISettingsProfile settings)
        {
            // The base class applies its own part first. The mesh values are copied only when the
            // source is also a MeshGeneratorSettings, and they are copied even when their feature
            // flags are off.
            base.Apply(settings);

            if (settings is MeshGeneratorSettings other)
            {
                AverageEdgeLength = other.AverageEdgeLength;
                SmallestHoleDiameter = other.SmallestHoleDiameter;
                IgnoreScanDirection = other.IgnoreScanDirection;
                FillNonRegularHoles = other.FillNonRegularHoles;
                MaximalHoleElongationRatio = other.MaximalHoleElongationRatio;
                SmoothingDistanceFactor = other.SmoothingDistanceFactor;
                BorderImprovement = other.BorderImprovement;
                Smoothing = other.Smoothing;
                Refine = other.Refine;
                RefineMaxDeviation = other.RefineMaxDeviation;
                DistanceWrongPoint = other.DistanceWrongPoint;
                Reduce = other.Reduce;
                ReduceMaxDeviation = other.ReduceMaxDeviation;
                ReduceMaxEdgeLength = other.ReduceMaxEdgeLength;
            }
        }

        #endregion

        /// <summary>
        /// Writes the JSON to a new file named with a fresh GUID under the settings folder and
        /// returns its path. The using block disposes the writer before the caller receives the
        /// path. Nothing here deletes the file afterwards.
        /// </summary>
        public string WriteSettingsFile(double scale)
        {
            string filepath = Path.Combine(Globals.SettingsFilePath, Guid.NewGuid().ToString() + ".json");
            string jsonString = MeshGeneratorJsonClasses.GenerateJson(this, scale);
            using (var configFile = new StreamWriter(filepath, false))
            {
                configFile.Write(jsonString);
                return filepath;
            }
        }
    }
}
