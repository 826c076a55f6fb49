/*
 * Holds the settings for a finalize pass: tolerance, minimum facet edge length, maximum facet
 * count, refine and reorganize values, and outlier deviation. Serialize writes the six fields in
 * alphabetical order, and the protected constructor reads them in that order with matching int and
 * double types. Set copies all six, and the copy constructor builds on Set while Default builds on
 * the field initializers.
 */
using GARSALIA.Core;

namespace GARSALIA.Meshing
{
    [Blur("MeshCreationOptionsFinalize")]
    public class MeshCreationOptionsFinalize
        : IBlurSerializable
    {
        public static MeshCreationOptionsFinalize Default
            => (new MeshCreationOptionsFinalize());

        #region IBlurSerializable Members
        public void Serialize(BlurSerializer s)
        {
            s.Write(MaxFacetCount);
            s.Write(MinFacetEdgeLength);
            s.Write(OutlierDeviation);
            s.Write(RefineOptions);
            s.Write(Reorganize);
            s.Write(Tolerance);
        }
        #endregion IBlurSerializable Members

        public double Tolerance = 0.001;
        public double MinFacetEdgeLength = 0.001;
        public int MaxFacetCount = 1500000;
        public int RefineOptions = 7;
        public int Reorganize = 1;
        public double OutlierDeviation = 0.200;

        protected MeshCreationOptionsFinalize(BlurSerializer s)
        {
            MaxFacetCount = s.ReadInt();
            MinFacetEdgeLength = s.ReadDouble();
            OutlierDeviation = s.ReadDouble();
            RefineOptions = s.ReadInt();
            Reorganize = s.ReadInt();
            Tolerance = s.ReadDouble();
        }

        public MeshCreationOptionsFinalize()
        { }

        public MeshCreationOptionsFinalize(MeshCreationOptionsFinalize source)
            => Set(source);

        /// <summary>
        /// Copies every field from source; a null source throws NullReferenceException.
        /// </summary>
        public void Set(MeshCreationOptionsFinalize source)
        {
            Tolerance = source.Tolerance;
            MinFacetEdgeLength = source.MinFacetEdgeLength;
            MaxFacetCount = source.MaxFacetCount;
            RefineOptions = source.RefineOptions;
            Reorganize = source.Reorganize;
            OutlierDeviation = source.OutlierDeviation;
        }
    }
}
