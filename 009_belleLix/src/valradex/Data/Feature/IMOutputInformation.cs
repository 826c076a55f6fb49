/*
 * Declares where a TALLEVO computation records its exit code, its message and the name of its
 * current intermediate step.
 */
using System;

namespace valradex.Data.Feature
{
    namespace TALLEVO
    {

        public interface IMOutputInformation : IWrapper, IDisposable
        {
            /// <summary>
            /// Takes the input parameters with the exit code; iIsComputationForced defaults to
            /// false.
            /// </summary>
            void SetExitInformation(IMInputParameter iInputParameters, MExitCode iExitCode, String iExitMessage, bool iIsComputationForced = false);
            void SetCurrentItermediateStep(String iStepName);
            void ResetItermediateStep();
        };
    }
}
