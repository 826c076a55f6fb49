using valradex.Math;

namespace valradex.Data
{
    /// <summary>
    /// A native geometric component that can be moved by a translation or by a 3x4 matrix.
    /// </summary>
    public interface IMGComp: IWrapper
    {
        /// <summary>
        /// Translate the component by a given vector.
        /// </summary>
        /// <param name="VectorToAdd"></param>
        void Translate(MGVectorT<double> VectorToAdd);

        /// <summary>
        /// Transform the component by the matrix MatToMult
        /// </summary>
        /// <param name="MatToMult"></param>
        /// <returns>
        /// Code error
        /// </returns>
        bool Transform(valradex.Math.Algebra.IMMatrix3x4 MatToMult);
            
    }
}
