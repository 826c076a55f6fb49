namespace GARSALIA.Core
{
    /// <summary>
    /// The outcome of checking one value against a tolerance and how far it is outside
    /// (0 when inside, negative below the lower limit).
    /// </summary>
    [Blur("ToleranceDeviationResult")]
    public class ToleranceDeviationResult : IBlurSerializable
    {
        public ToleranceDeviationResult(TolResult result, double amountOut)
        {
            Result = result;
            AmountOut = amountOut;
        }

        protected ToleranceDeviationResult(BlurSerializer s)
        {
            Result = s.Read<TolResult>();
            AmountOut = s.ReadDouble();
        }

        public void Serialize(BlurSerializer s)
        {
            s.Write(Result);
            s.Write(AmountOut);
        }

        public TolResult Result { get; }

        public double AmountOut { get; }

        public override bool Equals(object obj) =>
            obj is ToleranceDeviationResult r && r.Result == Result && r.AmountOut.Equals(AmountOut);

        public override int GetHashCode() => ((int)Result * 397) ^ AmountOut.GetHashCode();
    }
}
