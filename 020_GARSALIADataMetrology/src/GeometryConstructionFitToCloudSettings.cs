/*
 * Obsolete fit settings that can only be read. The reading constructor reads MaxPointsToFit and
 * then OutlierSigmaTolerance, replacing the initial 2000 and 3. Serialize throws
 * InvalidOperationException.
 */
using System;
using System.Xml.Serialization;
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology
{
    [Obsolete]
    [Blur("GeometryConstructionFitToCloudSettings", serializerSchema: 0)]
    public class GeometryConstructionFitToCloudSettings : IBlurSerializable
    {
        [Obsolete]
        public Int32 MaxPointsToFit = 2000;
        [Obsolete]
        public double OutlierSigmaTolerance = 3;

        private GeometryConstructionFitToCloudSettings()
        {
        }
        public void Serialize(BlurSerializer s)
        {
            throw new InvalidOperationException();
        }

        protected GeometryConstructionFitToCloudSettings(BlurSerializer s)
        {
            MaxPointsToFit = s.ReadInt();
            OutlierSigmaTolerance = s.ReadDouble();
        }
    }
}
