/*
 * Input and Output for a circle feature: a Reference wrapper, a nominal circle, two offsets and an
 * optional plane normal go in, and a computed circle with AdditionalOutput diagnostics comes out.
 */
using System;
using valradex.Math;
using valradex.Data.Line;
using valradex.Data.Surface;
using valradex.Data.Feature;

namespace belleLix.AutomotiveFeature.Circle.Plunged.HDnm
{
    public class Input
    {
        public valradex.IWrapper Reference;
        public valradex.Data.Feature.IMFCircle NominalCircle;
        public double Offset1;
        public double Offset2;
        public valradex.Math.MGVectorT<double>? NominalPlaneNormal;
    }

    public class Output
    {
        public valradex.Data.Feature.IMFCircle ComputedCircle;
        public belleLix.AutomotiveFeature.Data.AdditionalOutput OptionalData;
    }
}
