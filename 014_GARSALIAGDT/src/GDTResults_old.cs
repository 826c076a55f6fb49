/*
 * Holds a GD&T evaluation result as flat nullable numbers, a status, message strings and four
 * transforms, and Convert() turns it into a GDTEvalAttempt object tree. Tolerance, measured
 * deviation and amount out each have an overall value plus upper and lower tier values, which only
 * composite frames use. The type round-trips through BlurSerializer, so Serialize and the
 * protected constructor must keep the same field order. Convert(UnitsProfile, UnitsProfile) and
 * Scale rescale lengths, and ToString and Dump print the same fields for text output and logging.
 */
using GARSALIA.Core;

using GARSALIA.Geometry;

using System.Text;

namespace GARSALIA.GDT;

[Blur("GDTResults", 1)]
public class GDTResults_old: IBlurSerializable
{
    /// <summary>
    /// Maps the flat fields to a single result object and falls back to GDTEvalUnknown whenever the
    /// data are inconsistent. Without an AllowedTolerance the result is a bare dimension. Otherwise
    /// a GDTEval is built, wrapped as a composite when tier values exist, and wrapped again as a
    /// failure when the status is Fail. Example: Fail with MeasuredDeviation 0.3, AllowedTolerance
    /// 0.2, AmountOut 0.1 and no tiers gives a GDTEvalFailed over GDTEval(0.2, 0.3) holding 0.1.
    /// </summary>
    public GDTEvalAttempt Convert()
    {
        // Any error text, or a status that was never set, goes straight to Unknown and carries
        // both message strings along.
        if (ErrorMessages.HasElements() || OverallStatus == Status.Unknown)
        {
            return new GDTEvalUnknown(ErrorMessages, WarningMessages);
        }
        // This shared message is used for every later inconsistency, none of which pass the stored
        // messages on.
        string error = "Unknown_evaluation_error";
        if (!MeasuredDeviation.HasValue)
        {
            return new GDTEvalUnknown(error);
        }
        // A failure must report how far out it is, so a Fail with no AmountOut cannot be
        // represented.
        if (OverallStatus == Status.Fail && !AmountOut.HasValue)
        {
            return new GDTEvalUnknown(error);
        }

        // Not composite
        if (!AllowedTolerance.HasValue)
        {
            // No allowed tolerance means only a measured size is reported. For example, Pass with
            // MeasuredDeviation 0.02 returns a GDTEvalDimension of 0.02.
            var dimensionEval = new GDTEvalDimension(MeasuredDeviation.Value);

            if (OverallStatus == Status.Fail)
            {
                return AmountOut.HasValue ? new GDTEvalFailed(dimensionEval, AmountOut.Value) : new GDTEvalUnknown(error);
            }

            return dimensionEval;
        }

        EvalTransforms? evalTrans = null;
        // The transforms are passed on only as a complete set of four; if any one is missing, the
        // evaluation carries none.
        if (EvalTransform is not null && EvalActualDatum is not null && EvalFitFromActualDatum is not null && EvalNominalDatum is not null)
        {
            evalTrans = new EvalTransforms(EvalTransform, EvalNominalDatum, EvalFitFromActualDatum, EvalActualDatum);
        }
        GDTEval ret = new GDTEval(AllowedTolerance.Value, MeasuredDeviation.Value, evalTrans);
        
        // Composite
        var all = new List<double?>() { AllowedToleranceUpperTier, AllowedToleranceLowerTier, MeasuredDeviationUpperTier, MeasuredDeviationLowerTier };
        // The four tier values must all be present or all be absent. For example, upper and lower
        // tolerances with only an upper measured deviation give Unknown rather than a partial
        // composite.
        bool any = all.Any(item => item.HasValue);
        bool allPresent = all.All(item => item.HasValue);
        // any == allPresent -> yes or no.
        if (allPresent)
        {
            if (MeasuredDeviationUpperTier.HasValue && MeasuredDeviationLowerTier.HasValue && AllowedToleranceUpperTier.HasValue && AllowedToleranceLowerTier.HasValue)
            {
                ret = new GDTEvalComposite(ret, MeasuredDeviationUpperTier.Value, MeasuredDeviationLowerTier.Value, AllowedToleranceUpperTier.Value, AllowedToleranceLowerTier.Value);
            }
            else
            {
                return new GDTEvalUnknown(error);
            }
        }
        else if (any)
        {
            return new GDTEvalUnknown(error);
        }

        if (OverallStatus == Status.Fail)
        {
            // Any tier amount out that is missing is passed as 0 through default.
            if (ret is GDTEvalComposite gec)
            {
                return (AmountOut is null && AmountOutUpperTier is null && AmountOutLowerTier is null)
                    ? new GDTEvalUnknown(error)
                    : new GDTEvalFailedComposite(gec, AmountOut ?? default, AmountOutUpperTier ?? default, AmountOutLowerTier ?? default);
            }
            // A non-composite failure keeps the GDTEval, including its transforms, inside the
            // failure wrapper.
            return new GDTEvalFailed(ret, AmountOut ?? default);
        }

        return ret;
    }

    /// <summary>
    /// Convert, ToString, Dump and SetValuesToNullWhenUnknown all branch on this value; when it is
    /// Unknown, the numbers are hidden in the printed output.
    /// </summary>
    public Status OverallStatus { get; set; }

    /// <summary>
    /// Clears all nine numeric results only when the status is Unknown, leaving the messages and
    /// the four transforms as they are. Any other status leaves everything untouched.
    /// </summary>
    public void SetValuesToNullWhenUnknown()
    {
        if (OverallStatus != Status.Unknown)
        {
            return;
        }

        AllowedToleranceLowerTier = AllowedToleranceUpperTier = AllowedTolerance = AmountOutLowerTier = AmountOutUpperTier = AmountOut = MeasuredDeviationLowerTier = MeasuredDeviationUpperTier = MeasuredDeviation = null;
    }

    /// <summary>
    /// Several names are aliases that share one value, so comparisons against Unknown also match
    /// Untested, NotCalculated, NotEvaluated and None. NotChecked is a separate value, and the
    /// Unknown checks in this class do not treat it as Unknown.
    /// </summary>
    public enum Status
    {
        Unknown = 0, //Results not yet assigned
        Pass = 1,
        Fail = 2,
        Untested = Unknown,
        NotCalculated = Unknown,
        NotEvaluated = Unknown,
        None = Unknown,
        Passed = Pass,
        InTolerance = Pass,
        OutOfTolerance = Fail,
        NotChecked = 3
    }

    public string WarningMessages { get; set; } = null;

    public string ErrorMessages { get; set; } = null;

    public double? AllowedTolerance { get; set; }
    public double? AllowedToleranceUpperTier { get; set; }
    public double? AllowedToleranceLowerTier { get; set; }

    public double? MeasuredDeviation { get; set; }
    public double? MeasuredDeviationUpperTier { get; set; }
    public double? MeasuredDeviationLowerTier { get; set; }

    public double? AmountOut { get; set; }
    public double? AmountOutUpperTier { get; set; }
    public double? AmountOutLowerTier { get; set; }

    public NTransform? EvalTransform { get; set; }
    public NTransform? EvalNominalDatum { get; set; }
    public NTransform? EvalFitFromActualDatum { get; set; }
    public NTransform? EvalActualDatum { get; set; }

    /// <summary>
    /// Writes the fields in a fixed order that the protected constructor reads back one for one, so
    /// adding or reordering a field here needs the same change there.
    /// </summary>
    public void Serialize(BlurSerializer s)
    {
        s.Write(AllowedTolerance);
        s.Write(AllowedToleranceUpperTier);
        s.Write(AllowedToleranceLowerTier);
        s.Write(AmountOut);
        s.Write(AmountOutUpperTier);
        s.Write(AmountOutLowerTier);
        s.Write(ErrorMessages);
        s.Write(EvalActualDatum);
        s.Write(EvalFitFromActualDatum);
        s.Write(EvalNominalDatum);
        s.Write(EvalTransform);
        s.Write(MeasuredDeviation);
        s.Write(MeasuredDeviationUpperTier);
        s.Write(MeasuredDeviationLowerTier);
        s.Write(OverallStatus);
        s.Write(WarningMessages);
    }

    protected GDTResults_old(BlurSerializer s): this()
    {
        // A saved schema number below 1 means the stream has no tier values, so those six
        // properties stay null.
        var version = s.GetSavedSchema<GDTResults_old>(this);
        AllowedTolerance = s.ReadNullable<double>();
        if (version >= 1)
        {
            AllowedToleranceUpperTier = s.ReadNullable<double>();
            AllowedToleranceLowerTier = s.ReadNullable<double>();
        }
        AmountOut = s.ReadNullable<double>();
        if (version >= 1)
        {
            AmountOutUpperTier = s.ReadNullable<double>();
            AmountOutLowerTier = s.ReadNullable<double>();
        }
        ErrorMessages = s.ReadString();
        // Transforms are read as plain objects and cast back to NTransform.
        EvalActualDatum = (NTransform?)s.ReadObject();
        EvalFitFromActualDatum = (NTransform?)s.ReadObject();
        EvalNominalDatum = (NTransform?)s.ReadObject();
        EvalTransform = (NTransform?)s.ReadObject();
        MeasuredDeviation = s.ReadNullable<double>();
        if (version >= 1)
        {
            MeasuredDeviationUpperTier = s.ReadNullable<double>();
            MeasuredDeviationLowerTier = s.ReadNullable<double>();
        }
        // The status is stored after all the values, matching its place in Serialize.
        OverallStatus = s.Read<Status>();
        WarningMessages = s.ReadString();
    }

    /// <summary>
    /// Leaves every value null and the status at Unknown, its default of 0.
    /// </summary>
    public GDTResults_old()
    {
    }

    public GDTResults_old(GDTResults_old source)
    {
        Set(source);
    }

    /// <summary>
    /// Copies every field from source: numbers and strings are assigned directly, while each
    /// non-null transform is rebuilt through the NTransform copy constructor. Later Scale calls on
    /// this instance therefore work on its own transform objects.
    /// </summary>
    public void Set(GDTResults_old source)
    {
        OverallStatus = source.OverallStatus;
        WarningMessages = source.WarningMessages;
        ErrorMessages = source.ErrorMessages;
        AllowedTolerance = source.AllowedTolerance;
        AllowedToleranceUpperTier = source.AllowedToleranceUpperTier;
        AllowedToleranceLowerTier = source.AllowedToleranceLowerTier;
        MeasuredDeviation = source.MeasuredDeviation;
        MeasuredDeviationUpperTier = source.MeasuredDeviationUpperTier;
        MeasuredDeviationLowerTier = source.MeasuredDeviationLowerTier;
        AmountOut = source.AmountOut;
        AmountOutUpperTier = source.AmountOutUpperTier;
        AmountOutLowerTier = source.AmountOutLowerTier;

        EvalTransform = source.EvalTransform != null ? new NTransform(source.EvalTransform) : null;
        EvalNominalDatum = source.EvalNominalDatum != null ? new NTransform(source.EvalNominalDatum) : null;
        EvalFitFromActualDatum = source.EvalFitFromActualDatum != null ? new NTransform(source.EvalFitFromActualDatum) : null;
        EvalActualDatum = source.EvalActualDatum != null ? new NTransform(source.EvalActualDatum) : null;
    }

    /// <summary>
    /// Builds a single-line summary that lists the numbers and transforms only when the status is
    /// not Unknown.
    /// </summary>
    public override string ToString()
    {
        var ret = new StringBuilder();
        var df = GDTBase.DoubleFormatString;
        ret.Append($"OverallStatus: {OverallStatus}");
        if (OverallStatus != Status.Unknown)
        {
            ret.Append($", AllowedTolerance: {AllowedTolerance?.ToString(df) ?? "null"}");
            ret.Append($", AllowedToleranceUpperTier: {AllowedToleranceUpperTier?.ToString(df) ?? "null"}");
            ret.Append($", AllowedToleranceLowerTier: {AllowedToleranceLowerTier?.ToString(df) ?? "null"}");
            ret.Append($", MeasuredDeviation: {MeasuredDeviation?.ToString(df) ?? "null"}");
            ret.Append($", MeasuredDeviationUpperTier: {MeasuredDeviationUpperTier?.ToString(df) ?? "null"}");
            ret.Append($", MeasuredDeviationLowerTier: {MeasuredDeviationLowerTier?.ToString(df) ?? "null"}");
            ret.Append($", AmountOut: {AmountOut?.ToString(df) ?? "null"}");
            ret.Append($", AmountOutUpperTier: {AmountOutUpperTier?.ToString(df) ?? "null"}");
            ret.Append($", AmountOutLowerTier: {AmountOutLowerTier?.ToString(df) ?? "null"}");
            ret.Append($", EvalTransform: {EvalTransform?.ToString() ?? "null"}");
            ret.Append($", EvalNominalDatum: {EvalNominalDatum?.ToString() ?? "null"}");
            ret.Append($", EvalFitFromActualDatum: {EvalFitFromActualDatum?.ToString() ?? "null"}");
            ret.Append($", EvalActualDatum: {EvalActualDatum?.ToString() ?? "null"}");
        }

        if (WarningMessages.HasElements())
        {
            // Replace looks for the two characters backslash and n, not a newline character, and
            // turns each occurrence into a comma separator.
            ret.Append(", WarningMessages: " + WarningMessages.Replace("\\n", ", "));
        }
        if (ErrorMessages.HasElements())
        {
            ret.Append(", ErrorMessages: " + ErrorMessages.Replace("\\n", ", "));
        }

        return ret.ToString();
    }

    /// <summary>
    /// Scaling is applied to the MakeCopy result rather than to this instance, and equal profiles
    /// return that copy as is.
    /// </summary>
    public GDTResults_old Convert(UnitsProfile from, UnitsProfile to)
    {
        var copy = this.MakeCopy();

        if (from == to)
        {
            return copy;
        }

        var sLength = UnitOfLength.GetConversionFactor(from.LengthUnits, to.LengthUnits);
        var sAngle = UnitOfAngle.GetConversionFactor(from.AngleUnits, to.AngleUnits);

        copy.Scale(sLength, sAngle);
        return copy;
    }

    /// <summary>
    /// Multiplies the nine tolerance, deviation and amount-out values, and the translation of each
    /// transform, by sLength, skipping any that are null. With sLength 25.4, an AllowedTolerance of
    /// 0.5 becomes 12.7.
    /// </summary>
    public void Scale(double sLength, double sAngle)
    {
        if (AllowedTolerance != null)
        {
            AllowedTolerance *= sLength;
        }
        if (AllowedToleranceUpperTier != null)
        {
            AllowedToleranceUpperTier *= sLength;
        }
        if (AllowedToleranceLowerTier != null)
        {
            AllowedToleranceLowerTier *= sLength;
        }

        if (MeasuredDeviation != null)
        {
            MeasuredDeviation *= sLength;
        }
        if (MeasuredDeviationUpperTier != null)
        {
            MeasuredDeviationUpperTier *= sLength;
        }
        if (MeasuredDeviationLowerTier != null)
        {
            MeasuredDeviationLowerTier *= sLength;
        }

        if (AmountOut != null)
        {
            AmountOut *= sLength;
        }
        if (AmountOutUpperTier != null)
        {
            AmountOutUpperTier *= sLength;
        }
        if (AmountOutLowerTier != null)
        {
            AmountOutLowerTier *= sLength;
        }

        EvalTransform?.ScaleTranslation(sLength);
        EvalNominalDatum?.ScaleTranslation(sLength);
        EvalFitFromActualDatum?.ScaleTranslation(sLength);
        EvalActualDatum?.ScaleTranslation(sLength);
    }

    /// <summary>
    /// Logs the same content as ToString with one field per line: the runtime type name comes
    /// first, so a subclass logs its own name, and each field follows indented three spaces
    /// further.
    /// </summary>
    public void Dump(string indent, LogMethod logger)
    {
        var df = GDTBase.DoubleFormatString;
        logger(indent + this.GetType().Name);
        indent += "   ";
        logger(indent + $"OverallStatus: {OverallStatus}");
        if (OverallStatus != Status.Unknown)
        {
            logger(indent + "AllowedTolerance: " + (AllowedTolerance?.ToString(df) ?? "null"));
            logger(indent + "AllowedToleranceUpperTier: " + (AllowedToleranceUpperTier?.ToString(df) ?? "null"));
            logger(indent + "AllowedToleranceLowerTier: " + (AllowedToleranceLowerTier?.ToString(df) ?? "null"));
            logger(indent + "MeasuredDeviation: " + (MeasuredDeviation?.ToString(df) ?? "null"));
            logger(indent + "MeasuredDeviationUpperTier: " + (MeasuredDeviationUpperTier?.ToString(df) ?? "null"));
            logger(indent + "MeasuredDeviationLowerTier: " + (MeasuredDeviationLowerTier?.ToString(df) ?? "null"));
            logger(indent + "AmountOut: " + (AmountOut?.ToString(df) ?? "null"));
            logger(indent + "AmountOutUpperTier: " + (AmountOutUpperTier?.ToString(df) ?? "null"));
            logger(indent + "AmountOutLowerTier: " + (AmountOutLowerTier?.ToString(df) ?? "null"));
            logger(indent + "EvalTransform: " + (EvalTransform?.ToString() ?? "null"));
            logger(indent + "EvalNominalDatum: " + (EvalNominalDatum?.ToString() ?? "null"));
            logger(indent + "EvalFitFromActualDatum: " + (EvalFitFromActualDatum?.ToString() ?? "null"));
            logger(indent + "EvalActualDatum: " + (EvalActualDatum?.ToString() ?? "null"));
        }
        if (WarningMessages.HasElements())
        {
            logger(indent + "WarningMessages: " + WarningMessages.Replace("\\n", ", "));
        }
        if (ErrorMessages.HasElements())
        {
            logger(indent + "ErrorMessages: " + ErrorMessages.Replace("\\n", ", "));
        }
    }
}
