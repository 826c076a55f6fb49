/*
 * Defines the contour identifiers and the input-parameter contract used by the TALLEVO
 * computations. Callers fill parameters by id through typed SetValue overloads, check them with
 * IsParameterMissing, IsParameterDefined and AreMandatoryParametersAvailable, and read them back
 * through the typed getters. An optional point cloud can be attached as additional data, and a
 * processing name selects the process. LogFormat sits on a separate interface because it takes no
 * instance.
 */
using valradex.Data.Cloud;
using valradex.Math;
using System;

namespace valradex.Data.Feature
{
    namespace TALLEVO
    {
        /// <summary>
        /// The master and gauge groups each have two representative points and one gap point.
        /// </summary>
        public enum MContourOutputTypeId
        {
            MASTER_REP_PT1,
            MASTER_REP_PT2,
            MASTER_GAP_PT,

            GAUGE_REP_PT1,
            GAUGE_REP_PT2,
            GAUGE_GAP_PT
        }

        /// <summary>
        /// Tells whether a master point comes from nominal or from actual data.
        /// </summary>
        public enum MContourInputTypeId
        {
            NOMINAL_MASTER_PT,
            ACTUAL_MASTER_PT
        }




        /// <summary>
        /// Each typed getter must match the type used with SetValue for the same id.
        /// </summary>
        public interface IMInputParameter : IWrapper, IDisposable
        {
            void LogParameters();
            void DefineForDebug();
            void UseDefaultOutputDir();
            void UpdateOutputDirectory(String iFeatureName);
            String GetProcessName();
            /// <summary>
            /// When the flag is false, which is the default, attached additional data need not
            /// survive the reset.
            /// </summary>
            void SetDefaultValues(bool iNeedToKeepAdditionalDataIfPresent = false);
            bool AreMandatoryParametersAvailable(); //Check if all parameters are available (returned by method IsParameterMissing)
            bool IsParameterMissing(MInputParameterId iInputParameterId);
            bool IsParameterDefined(MInputParameterId iInputParameterId);
            void SetProcessingName(MProcessingName iProcessingName);
			/// <summary>
			/// The false argument makes calls raise a compiler warning, not an error. The
			/// IMPointCloud overload that follows is the replacement.
			/// </summary>
			[Obsolete("** Replaced by SetAdditionalDatawithPointCloud, ** Ralbebex is no longer supporting this function. Deprecated in version 25.07 will be removed in next release **", false)]
			void SetAdditionalData(IMGCloud iAdditionalData);
            void SetAdditionalData(IMPointCloud iAdditionalData);
            void SetValue(MInputParameterId iKey, bool iValue);
            void SetValue(MInputParameterId iKey, int iValue);
            void SetValue(MInputParameterId iKey, double iValue);
            void SetValue(MInputParameterId iKey, out String iValue);
            void SetValue(MInputParameterId iKey, String iValue);
            void SetValue(MInputParameterId iKey, MGVectorT<double> iValue);
            /// <summary>
            /// Clears a single id, while UnSetAdditionalData clears the attached cloud.
            /// </summary>
            void UnSetValue(MInputParameterId iKey);
            /// <summary>
            /// Only a bool overload exists for setting a value only when it is missing.
            /// </summary>
            void SetValueIfMissing(MInputParameterId iKey, bool iValue);
            void UnSetAdditionalData();

            MProcessingName GetProcessingName();
            IMPointCloud GetAdditionalData();
            bool GetBooleanValue(MInputParameterId iParameterId);
            int GetIntValue(MInputParameterId iParameterId);
            double GetDoubleValue(MInputParameterId iParameterId);
            String GetStringValue(MInputParameterId iParameterId);
            MGVectorT<double> GetVectorValue(MInputParameterId iParameterId);
        };

        /// <summary>
        /// Formatting is kept apart from the instance interface.
        /// </summary>
        public interface IMInputParameterStatic
        {
            String LogFormat(String iFormat);
        };

    }
}
