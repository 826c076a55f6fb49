namespace GeoComClient
{
    /// <summary>
    /// Result codes the decoder gives for replies it cannot take apart (see the raw codes in EncoderDecoder.Decode).
    /// </summary>
    internal static class ResultCodes
    {
        public const int TMC_NO_ERROR = ReturnType.Ok;

        /// <summary> No body marker in the reply. </summary>
        public const int TMC_INVALID_SPOOLER_OPERATION = ReturnType.NotGeoCom;

        /// <summary> The reply carries no argument bytes. </summary>
        public const int IPC_NO_SERVER = ReturnType.ReceiveFailed;
    }
}
