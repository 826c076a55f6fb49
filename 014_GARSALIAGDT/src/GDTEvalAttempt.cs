using GARSALIA.Core;
using GARSALIA.Core.Annotations;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using static GARSALIA.GDT.GDTBase;

namespace GARSALIA.GDT {
    /// <summary>
    /// Abstract base class for GD&amp;T evaluation attempts, representing warnings or evaluation results.
    /// </summary>
    [Blur("GDTEvalAttempt", schema: 0)]
    public abstract class GDTEvalAttempt : IBlurSerializable {
        /// <summary>
        /// Tries to get the measured deviation from the evaluation.
        /// </summary>
        public abstract bool HasMeasuredDeviation(out double measuredDeviation);

        /// <summary>
        /// Tries to get the allowed tolerance from the evaluation.
        /// </summary>
        public abstract bool HasAllowedTolerance(out double allowedTolerance);

        /// <summary>
        /// Tries to get the amount out of tolerance from the evaluation.
        /// </summary>
        public abstract bool HasAmountOut(out double amountOut);

        /// <summary>
        /// Tries to get the composite failed evaluation details.
        /// </summary>
        public abstract bool HasAmountOutComposite(out GDTEvalFailedComposite evalFailed);

        /// <summary>
        /// Tries to get the evaluation transforms.
        /// </summary>
        public abstract bool HasEvalTransforms(out EvalTransforms evalTransforms);

        /// <summary>
        /// Tries to get composite values.
        /// </summary>
        public abstract bool IsComposite(out CompositeValues composite);

        /// <summary>
        /// Scales the evaluation by a given length factor.
        /// </summary>
        public abstract void Scale(double sLength);

        /// <summary>
        /// Leaves WarningMessages and AssociatedFeatureName null.
        /// </summary>
        protected GDTEvalAttempt() {
        }

        /// <summary>
        /// Initializes a new instance with warning messages and associated feature name.
        /// </summary>
        protected GDTEvalAttempt(string warningMessages, string associatedFeatureName) {
            // Both strings are stored as given; derived constructors default them to null, so null
            // is expected here.
            WarningMessages = warningMessages;
            AssociatedFeatureName = associatedFeatureName;
        }

        /// <summary>
        /// Initializes from a <see cref="BlurSerializer"/>.
        /// </summary>
        protected GDTEvalAttempt(BlurSerializer s) {
            // Reads the two strings in the same order Serialize writes them; derived constructors
            // read their own fields only after this base call returns.
            WarningMessages = s.ReadString();
            AssociatedFeatureName = s.ReadString();
        }

        /// <summary>
        /// Serializes this instance.
        /// </summary>
        public virtual void Serialize(BlurSerializer s) {
            // Written first because every derived Serialize calls base before appending its own
            // fields, which is the order the reading constructors expect.
            s.Write(WarningMessages);
            s.Write(AssociatedFeatureName);
        }

        /// <summary>
        /// Gets or sets the warning messages.
        /// </summary>
        public string WarningMessages { get; set; }

        /// <summary>
        /// Gets the associated feature name.
        /// </summary>
        public string AssociatedFeatureName { get; }

        /// <summary>
        /// String representation of the evaluation.
        /// </summary>
        public override string ToString() {
            // Output has the form "TypeName | entry, entry, ..."; when AddMemberInfo adds nothing,
            // only "TypeName | " remains.
            StringBuilder sb = new StringBuilder();
            sb.Append($"{GetType().Name} | ");

            List<string> info = new List<string>();
            AddMemberInfo(info);

            // The first entry gets no leading separator and each later one is prefixed with ", ".
            if (info.Any()) {
                sb.Append(info[0]);
                foreach (string str in info.Skip(1)) {
                    sb.Append($", {str}");
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Adds member information to the provided list.
        /// </summary>
        protected internal virtual void AddMemberInfo(List<string> info) {
            // "\\n" is the two-character text backslash-n, not a newline character; replacing it
            // with ", " keeps the entry on one line.
            if (WarningMessages.HasElements()) {
                info.Add("WarningMessages: " + WarningMessages.Replace("\\n", ", "));
            }

            // A null, empty or whitespace-only name adds no entry.
            if (!string.IsNullOrWhiteSpace(AssociatedFeatureName)) {
                info.Add("AssociatedFeatureName: " + AssociatedFeatureName);
            }
        }
    }

    /// <summary>
    /// An evaluation that includes measured deviation.
    /// </summary>
    [Blur("GDTEvalWithDeviation", schema: 0)]
    public abstract class GDTEvalWithDeviation : GDTEvalAttempt {
        /// <summary>
        /// The measured deviation.
        /// </summary>
        protected double MeasuredDeviation { get; private set; }

        /// <summary>
        /// Serializes this instance.
        /// </summary>
        public override void Serialize(BlurSerializer s) {
            // Base strings first, then the deviation, which matches the read order of the
            // constructor below.
            base.Serialize(s);
            s.Write(MeasuredDeviation);
        }

        /// <summary>
        /// Reads the deviation after the base constructor has consumed the two strings.
        /// </summary>
        protected GDTEvalWithDeviation(BlurSerializer s) : base(s) {
            MeasuredDeviation = s.ReadDouble();
        }

        /// <summary>
        /// Warnings and feature name are optional and stay null when omitted.
        /// </summary>
        protected GDTEvalWithDeviation(double measuredDeviation, string warningMessages = null, string associatedFeatureName = null)
            : base(warningMessages, associatedFeatureName) {
            MeasuredDeviation = measuredDeviation;
        }

        /// <summary>
        /// Copies the deviation and both strings; there are no other fields at this level.
        /// </summary>
        protected GDTEvalWithDeviation(GDTEvalWithDeviation s)
            : this(s.MeasuredDeviation, s.WarningMessages, s.AssociatedFeatureName) {
        }

        /// <summary>
        /// Scales the measured deviation.
        /// </summary>
        public override void Scale(double sLength) {
            // The deviation is a length, so it scales with the unit factor: 0.1 scaled by 25.4
            // becomes 2.54.
            MeasuredDeviation *= sLength;
        }

        protected internal override void AddMemberInfo(List<string> info) {
            // The deviation entry comes before the warnings because the base call appends last.
            info.Add("MeasuredDeviation: " + MeasuredDeviation.ToString(DoubleFormatString));
            base.AddMemberInfo(info);
        }

        /// <summary>
        /// A deviation is always present at this level; the other accessors below report absence
        /// until a subclass overrides them.
        /// </summary>
        public override bool HasMeasuredDeviation(out double measuredDeviation) {
            measuredDeviation = MeasuredDeviation;
            return true;
        }

        /// <summary>
        /// GDTEval overrides this to report its tolerance.
        /// </summary>
        public override bool HasAllowedTolerance(out double allowedTolerance) {
            allowedTolerance = double.NaN;
            return false;
        }

        public override bool HasAmountOut(out double amountOut) {
            amountOut = double.NaN;
            return false;
        }

        /// <summary>
        /// GDTEval overrides this and returns true only when its transforms are non-null.
        /// </summary>
        public override bool HasEvalTransforms(out EvalTransforms evalTransforms) {
            evalTransforms = null;
            return false;
        }

        /// <summary>
        /// Hands out an all-NaN CompositeValues rather than a default struct, whose fields would be
        /// zero, so a caller that ignores the false result gets NaN instead of plausible zeros.
        /// </summary>
        public override bool IsComposite(out CompositeValues composite) {
            composite = CompositeValues.CreateEmpty();
            return false;
        }

        /// <summary>
        /// Only GDTEvalFailedComposite reports itself here.
        /// </summary>
        public override bool HasAmountOutComposite(out GDTEvalFailedComposite evalFailed) {
            evalFailed = null;
            return false;
        }
    }

    /// <summary>
    /// Represents a failed evaluation with the amount out.
    /// </summary>
    [Blur("GDTEvalFailed", schema: 1)]
    public class GDTEvalFailed : GDTEvalAttempt {
        /// <summary>
        /// The amount out of tolerance.
        /// </summary>
        public double AmountOut { get; private set; }
        /// <summary>
        /// The evaluation instance.
        /// </summary>
        protected readonly GDTEvalAttempt _eval;

        /// <summary>
        /// Copies the wrapped attempt's warnings and feature name into this object's own base
        /// fields at construction and keeps a reference to eval itself, not a copy.
        /// </summary>
        public GDTEvalFailed(GDTEvalAttempt eval, double amountOut)
            : base(eval.WarningMessages, eval.AssociatedFeatureName) {
            _eval = eval;
            AmountOut = amountOut;
        }

        /// <summary>
        /// Wraps a MakeCopy of the inner attempt rather than the same reference; the warnings and
        /// feature name of the new object come from that inner copy, not from evalFailed's own
        /// properties.
        /// </summary>
        public GDTEvalFailed(GDTEvalFailed evalFailed)
            : this(evalFailed._eval.MakeCopy(), evalFailed.AmountOut) {
        }

        /// <summary>
        /// Data saved with schema 0 holds one more double after the base strings; it is read and
        /// dropped so the wrapped object and AmountOut line up. GetSavedSchema is keyed to
        /// GDTEvalFailed, so GDTEvalFailedComposite data passes through this same check.
        /// </summary>
        protected GDTEvalFailed(BlurSerializer s) : base(s) {
            if (s.GetSavedSchema<GDTEvalFailed>(this) < 1) {
                s.ReadDouble();
            }
            // Stream order at this level: base strings, wrapped attempt, then AmountOut.
            _eval = (GDTEvalAttempt)s.ReadObject();
            AmountOut = s.ReadDouble();
        }

        /// <summary>
        /// Serializes this instance.
        /// </summary>
        public override void Serialize(BlurSerializer s) {
            // Writes no extra double, so output is always in the schema 1 layout.
            base.Serialize(s);
            s.Write(_eval);
            s.Write(AmountOut);
        }

        /// <summary>
        /// Scales the evaluation and amount out.
        /// </summary>
        public override void Scale(double sLength) {
            // Both the wrapped attempt and this object's amount are scaled: AmountOut 0.02 with
            // factor 1000 becomes 20.
            _eval.Scale(sLength);
            AmountOut *= sLength;
        }

        protected internal override void AddMemberInfo(List<string> info) {
            // Entry order is AmountOut, then the wrapped attempt's entries (which include its own
            // warnings and feature name), then this object's warnings and name, so the same
            // warning text can appear twice.
            info.Add("AmountOut: " + AmountOut.ToString(DoubleFormatString));
            _eval.AddMemberInfo(info);
            base.AddMemberInfo(info);
        }

        /// <summary>
        /// Reports AmountOut as present whatever its value, unlike the composite upper and lower
        /// amounts, which are filtered.
        /// </summary>
        public override bool HasAmountOut(out double amountOut) {
            amountOut = AmountOut;
            return true;
        }

        /// <summary>
        /// Because IsComposite forwards to the wrapped attempt, a GDTEvalFailed that wraps a
        /// GDTEvalComposite returns true there but false here.
        /// </summary>
        public override bool HasAmountOutComposite(out GDTEvalFailedComposite evalFailed) {
            evalFailed = null;
            return false;
        }

        /// <summary>
        /// The remaining queries forward to the wrapped attempt, so the answers depend on its type:
        /// wrapping a GDTEvalDimension yields a deviation but no tolerance.
        /// </summary>
        public override bool HasMeasuredDeviation(out double measuredDeviation) {
            return _eval.HasMeasuredDeviation(out measuredDeviation);
        }

        public override bool HasAllowedTolerance(out double allowedTolerance) {
            return _eval.HasAllowedTolerance(out allowedTolerance);
        }

        public override bool HasEvalTransforms(out EvalTransforms evalTransforms) {
            return _eval.HasEvalTransforms(out evalTransforms);
        }

        public override bool IsComposite(out CompositeValues composite) {
            return _eval.IsComposite(out composite);
        }
    }

    /// <summary>
    /// A specialized failed evaluation with composite amounts out.
    /// </summary>
    [Blur("GDTEvalFailedComposite", schema: 0)]
    public class GDTEvalFailedComposite : GDTEvalFailed {
        /// <summary>
        /// Upper and lower amounts out; they count as present only when positive and finite, as
        /// tested by the private HasAmountOut below.
        /// </summary>
        private double _amountOutUpper;
        private double _amountOutLower;

        /// <summary>
        /// r becomes the wrapped attempt and amountOut the overall amount, both handled by the
        /// GDTEvalFailed constructor.
        /// </summary>
        public GDTEvalFailedComposite(GDTEvalAttempt r, double amountOut, double amountOutUpper, double amountOutLower)
            : base(r, amountOut) {
            _amountOutUpper = amountOutUpper;
            _amountOutLower = amountOutLower;
        }

        /// <summary>
        /// Like the GDTEvalFailed copy, this wraps a MakeCopy of the inner attempt and copies the
        /// three amounts.
        /// </summary>
        public GDTEvalFailedComposite(GDTEvalFailedComposite r) :
            this(r._eval.MakeCopy(), r.AmountOut, r._amountOutUpper, r._amountOutLower) {
        }

        /// <summary>
        /// Reads upper, then lower, after the base has read the strings, the optional schema-0
        /// double, the wrapped attempt and AmountOut.
        /// </summary>
        protected GDTEvalFailedComposite(BlurSerializer s) : base(s) {
            _amountOutUpper = s.ReadDouble();
            _amountOutLower = s.ReadDouble();
        }

        /// <summary>
        /// Serializes this instance.
        /// </summary>
        public override void Serialize(BlurSerializer s) {
            // Upper and lower follow the base fields in the same order the constructor above reads
            // them.
            base.Serialize(s);
            s.Write(_amountOutUpper);
            s.Write(_amountOutLower);
        }

        protected internal override void AddMemberInfo(List<string> info) {
            // Each entry shows the test result and the filtered value: an upper of 0.03 yields
            // True and 0.03, while a lower of 0 yields False and NaN.
            info.Add($"HasAmountOutUpper: {HasAmountOut(_amountOutUpper, out double amountOutUpper)}, {amountOutUpper.ToString(DoubleFormatString)}");
            info.Add($"HasAmountOutLower: {HasAmountOut(_amountOutLower, out double amountOutLower)}, {amountOutLower.ToString(DoubleFormatString)}");
            base.AddMemberInfo(info);
        }

        /// <summary>
        /// Scales the composite values.
        /// </summary>
        public override void Scale(double sLength) {
            // The base call scales the wrapped attempt and AmountOut before the two bounds.
            base.Scale(sLength);
            _amountOutUpper *= sLength;
            _amountOutLower *= sLength;
        }

        /// <summary>
        /// Rejects zero, negative, NaN and infinite input and then sets NaN: 0.05 gives true and
        /// 0.05, while 0 or -0.01 gives false and NaN.
        /// </summary>
        private bool HasAmountOut(double amtOut, out double amountOut) {
            amountOut = double.NaN;
            if (amtOut <= 0 || double.IsNaN(amtOut) || double.IsInfinity(amtOut)) {
                return false;
            }
            amountOut = amtOut;
            return true;
        }

        public bool HasAmountOutUpper(out double amountOutUpper) {
            return HasAmountOut(_amountOutUpper, out amountOutUpper);
        }

        public bool HasAmountOutLower(out double amountOutLower) {
            return HasAmountOut(_amountOutLower, out amountOutLower);
        }

        /// <summary>
        /// Returns itself, so a caller holding only the base type can reach the upper and lower
        /// accessors; GDTEvalPattern forwards this query to its overall attempt.
        /// </summary>
        public override bool HasAmountOutComposite(out GDTEvalFailedComposite evalFailed) {
            evalFailed = this;
            return true;
        }
    }

    /// <summary>
    /// A GD&amp;T evaluation with allowed tolerance, measured deviation, and transforms.
    /// </summary>
    [Blur("GDTEval", schema: 0)]
    public class GDTEval : GDTEvalWithDeviation {
        /// <summary>
        /// The allowed tolerance.
        /// </summary>
        protected double AllowedTolerance { get; set; }
        /// <summary>
        /// The evaluation transforms.
        /// </summary>
        [CanBeNull]
        EvalTransforms EvalTransforms { get; }

        /// <summary>
        /// Serializes this instance.
        /// </summary>
        public override void Serialize(BlurSerializer s) {
            // Base strings and deviation first, then the tolerance, then the transforms object,
            // which may be null.
            base.Serialize(s);
            s.Write(AllowedTolerance);
            s.Write(EvalTransforms);
        }

        /// <summary>
        /// Reads in exactly the Serialize order: tolerance, then transforms.
        /// </summary>
        protected GDTEval(BlurSerializer s) : base(s) {
            AllowedTolerance = s.ReadDouble();
            EvalTransforms = (EvalTransforms)s.ReadObject();
        }

        /// <summary>
        /// evalTransforms may be null; HasEvalTransforms then returns false, and Scale and
        /// AddMemberInfo skip it.
        /// </summary>
        public GDTEval(double allowedTolerance, double measuredDeviation, EvalTransforms evalTransforms, string warningMessages = null, string associatedFeatureName = null)
            : base(measuredDeviation, warningMessages, associatedFeatureName) {
            AllowedTolerance = allowedTolerance;
            EvalTransforms = evalTransforms;
        }

        /// <summary>
        /// Passes the same EvalTransforms instance, not a copy, so the original and the copy refer
        /// to one object and any in-place change to it affects both.
        /// </summary>
        public GDTEval(GDTEval s)
            : this(s.AllowedTolerance, s.MeasuredDeviation, s.EvalTransforms, s.WarningMessages, s.AssociatedFeatureName) {
        }

        /// <summary>
        /// Scales the evaluation including transforms.
        /// </summary>
        public override void Scale(double sLength) {
            // Deviation is scaled by the base call; the null-conditional call skips absent
            // transforms.
            base.Scale(sLength);
            AllowedTolerance *= sLength;
            EvalTransforms?.Scale(sLength);
        }

        protected internal override void AddMemberInfo(List<string> info) {
            // The transforms appear as one entry holding the whole EvalTransforms.ToString text.
            info.Add("AllowedTolerance: " + AllowedTolerance.ToString(DoubleFormatString));
            if (EvalTransforms != null) {
                info.Add(EvalTransforms.ToString());
            }
            base.AddMemberInfo(info);
        }

        /// <summary>
        /// Always true at this level, even when the stored tolerance is NaN.
        /// </summary>
        public override bool HasAllowedTolerance(out double allowedTolerance) {
            allowedTolerance = AllowedTolerance;
            return true;
        }

        /// <summary>
        /// true only when transforms were supplied.
        /// </summary>
        public override bool HasEvalTransforms(out EvalTransforms evalTransforms) {
            evalTransforms = EvalTransforms;
            return evalTransforms != null;
        }
    }

    /// <summary>
    /// A composite GD&amp;T evaluation with upper and lower limits of deviation and tolerance.
    /// </summary>
    [Blur("GDTEvalComposite", schema: 0)]
    public class GDTEvalComposite : GDTEval {
        /// <summary>
        /// The upper allowed tolerance.
        /// </summary>
        double AllowedToleranceUpper { get; set; }
        /// <summary>
        /// The lower allowed tolerance.
        /// </summary>
        double AllowedToleranceLower { get; set; }
        /// <summary>
        /// The upper measured deviation.
        /// </summary>
        double MeasuredDeviationUpper { get; set; }
        /// <summary>
        /// The lower measured deviation.
        /// </summary>
        double MeasuredDeviationLower { get; set; }

        /// <summary>
        /// The base copy constructor takes the tolerance, deviation, shared transforms and strings
        /// from r and ignores any bounds r may have, since it is typed as GDTEval; the four bounds
        /// come from the arguments.
        /// </summary>
        public GDTEvalComposite(GDTEval r, double measuredDeviationUpper, double measuredDeviationLower, double allowedToleranceUpper, double allowedToleranceLower)
            : base(r) {
            MeasuredDeviationUpper = measuredDeviationUpper;
            MeasuredDeviationLower = measuredDeviationLower;
            AllowedToleranceUpper = allowedToleranceUpper;
            AllowedToleranceLower = allowedToleranceLower;
        }

        /// <summary>
        /// Read order (tolerance upper, tolerance lower, deviation upper, deviation lower) must
        /// match Serialize below.
        /// </summary>
        protected GDTEvalComposite(BlurSerializer s) : base(s) {
            AllowedToleranceUpper = s.ReadDouble();
            AllowedToleranceLower = s.ReadDouble();
            MeasuredDeviationUpper = s.ReadDouble();
            MeasuredDeviationLower = s.ReadDouble();
        }

        /// <summary>
        /// Passes r's own bounds explicitly, because the GDTEval part of r carries none of them.
        /// </summary>
        protected GDTEvalComposite(GDTEvalComposite r)
            : this(r, r.MeasuredDeviationUpper, r.MeasuredDeviationLower, r.AllowedToleranceUpper, r.AllowedToleranceLower) {
        }

        /// <summary>
        /// Serializes this instance.
        /// </summary>
        public override void Serialize(BlurSerializer s) {
            base.Serialize(s);
            s.Write(AllowedToleranceUpper);
            s.Write(AllowedToleranceLower);
            s.Write(MeasuredDeviationUpper);
            s.Write(MeasuredDeviationLower);
        }

        /// <summary>
        /// Scales the composite values.
        /// </summary>
        public override void Scale(double sLength) {
            // All four bounds scale with the centre values that the base call scales.
            base.Scale(sLength);
            AllowedToleranceUpper *= sLength;
            AllowedToleranceLower *= sLength;
            MeasuredDeviationUpper *= sLength;
            MeasuredDeviationLower *= sLength;
        }

        /// <summary>
        /// Bound entries come before the base entries, which add the tolerance, the transforms, the
        /// deviation and the strings.
        /// </summary>
        protected internal override void AddMemberInfo(List<string> info) {
            info.Add("AllowedToleranceUpper: " + AllowedToleranceUpper.ToString(DoubleFormatString));
            info.Add("AllowedToleranceLower: " + AllowedToleranceLower.ToString(DoubleFormatString));
            info.Add("MeasuredDeviationUpper: " + MeasuredDeviationUpper.ToString(DoubleFormatString));
            info.Add("MeasuredDeviationLower: " + MeasuredDeviationLower.ToString(DoubleFormatString));

            base.AddMemberInfo(info);
        }

        /// <summary>
        /// Combines the inherited centre tolerance and deviation with the four bounds in the
        /// constructor's order: the tolerance trio first, then the deviation trio.
        /// </summary>
        public override bool IsComposite(out CompositeValues composite) {
            composite = new CompositeValues(AllowedTolerance, AllowedToleranceUpper, AllowedToleranceLower,
                                            MeasuredDeviation, MeasuredDeviationUpper, MeasuredDeviationLower);
            return true;
        }
    }

    /// <summary>
    /// An evaluation specifically for dimensional measurements.
    /// </summary>
    [Blur("GDTEvalDimension", schema: 0)]
    public class GDTEvalDimension : GDTEvalWithDeviation {
        /// <summary>
        /// A dimension result holds only a deviation plus optional text.
        /// </summary>
        public GDTEvalDimension(double measuredDeviation, string warningMessages = null, string associatedFeatureName = null)
            : base(measuredDeviation, warningMessages, associatedFeatureName) {
        }

        public GDTEvalDimension(GDTEvalDimension s)
            : this(s.MeasuredDeviation, s.WarningMessages, s.AssociatedFeatureName) {
        }

        /// <summary>
        /// Adds no fields, so it reads nothing beyond the base data.
        /// </summary>
        protected GDTEvalDimension(BlurSerializer s) : base(s) {
        }

        /// <summary>
        /// A dimension carries no tolerance; absence is reported with NaN.
        /// </summary>
        public override bool HasAllowedTolerance(out double allowedTolerance) {
            allowedTolerance = double.NaN;
            return false;
        }
    }

    /// <summary>
    /// Evaluation of a pattern feature set.
    /// </summary>
    [Blur("GDTEvalPattern", schema: 0)]
    public class GDTEvalPattern : GDTEvalAttempt {
        /// <summary>
        /// The overall evaluation.
        /// </summary>
        GDTEvalAttempt OverallEval { get; }
        /// <summary>
        /// List of evaluations for each feature.
        /// </summary>
        public List<GDTEvalAttempt> FeatureEvaluations { get; }

        /// <summary>
        /// Takes its warnings and feature name from the overall attempt and keeps references to
        /// both overallEval and the list, not copies.
        /// </summary>
        public GDTEvalPattern(GDTEvalAttempt overallEval, List<GDTEvalAttempt> featureEvaluations)
            : base(overallEval.WarningMessages, overallEval.AssociatedFeatureName) {
            OverallEval = overallEval;
            FeatureEvaluations = featureEvaluations;
        }

        /// <summary>
        /// Passes the same overall attempt and the same list instance, so the two patterns share
        /// them.
        /// </summary>
        public GDTEvalPattern(GDTEvalPattern s) : this(s.OverallEval, s.FeatureEvaluations) {
        }

        /// <summary>
        /// Reads the overall attempt and then the list, matching Serialize below.
        /// </summary>
        protected GDTEvalPattern(BlurSerializer s) : base(s) {
            OverallEval = (GDTEvalAttempt)s.ReadObject();
            FeatureEvaluations = s.ReadObjectList<GDTEvalAttempt>();
        }

        /// <summary>
        /// Serializes this instance.
        /// </summary>
        public override void Serialize(BlurSerializer s) {
            base.Serialize(s);
            s.Write(OverallEval);
            s.WriteObjects(FeatureEvaluations);
        }

        /// <summary>
        /// Every query forwards to OverallEval; FeatureEvaluations are never consulted for these
        /// answers.
        /// </summary>
        public override bool HasMeasuredDeviation(out double measuredDeviation) {
            return OverallEval.HasMeasuredDeviation(out measuredDeviation);
        }

        public override bool HasAllowedTolerance(out double allowedTolerance) {
            return OverallEval.HasAllowedTolerance(out allowedTolerance);
        }

        public override bool HasAmountOut(out double amountOut) {
            return OverallEval.HasAmountOut(out amountOut);
        }

        public override bool IsComposite(out CompositeValues composite) {
            return OverallEval.IsComposite(out composite);
        }

        public override bool HasEvalTransforms(out EvalTransforms evalTransforms) {
            return OverallEval.HasEvalTransforms(out evalTransforms);
        }

        public override bool HasAmountOutComposite(out GDTEvalFailedComposite evalFailed) {
            return OverallEval.HasAmountOutComposite(out evalFailed);
        }

        /// <summary>
        /// Scales the overall attempt, then each feature that is not that same object, so an
        /// attempt held in both places is scaled once and not twice (with factor 10 it would
        /// otherwise grow by 100).
        /// </summary>
        public override void Scale(double sLength) {
            OverallEval.Scale(sLength);
            foreach (GDTEvalAttempt f in FeatureEvaluations) {
                if (!ReferenceEquals(OverallEval, f)) {
                    f.Scale(sLength);
                }
            }
        }
    }

    /// <summary>
    /// Represents an unknown evaluation status.
    /// </summary>
    [Blur("GDTEvalUnknown", schema: 0)]
    public class GDTEvalUnknown : GDTEvalAttempt {
        /// <summary>
        /// The error messages associated with the unknown evaluation.
        /// </summary>
        public string ErrorMessages { get; }

        /// <summary>
        /// Error text is required; warnings and feature name default to null.
        /// </summary>
        public GDTEvalUnknown(string errorMessages, string warningMessages = null, string associatedFeatureName = null)
            : base(warningMessages, associatedFeatureName) {
            ErrorMessages = errorMessages;
        }

        public GDTEvalUnknown(GDTEvalUnknown evalUnknown)
            : this(evalUnknown.ErrorMessages, evalUnknown.WarningMessages, evalUnknown.AssociatedFeatureName) {
        }

        /// <summary>
        /// Reads the error text after the base strings.
        /// </summary>
        protected GDTEvalUnknown(BlurSerializer s) : base(s) {
            ErrorMessages = s.ReadString();
        }

        /// <summary>
        /// Serializes this instance.
        /// </summary>
        public override void Serialize(BlurSerializer s) {
            base.Serialize(s);
            s.Write(ErrorMessages);
        }

        /// <summary>
        /// Always adds the status entry, then the error text with any literal backslash-n sequences
        /// turned into ", ".
        /// </summary>
        protected internal override void AddMemberInfo(List<string> info) {
            info.Add("Status: Unknown");
            if (ErrorMessages.HasElements()) {
                info.Add("ErrorMessages: " + ErrorMessages.Replace("\\n", ", "));
            }
            base.AddMemberInfo(info);
        }

        /// <summary>
        /// An unknown result reports no values from any accessor.
        /// </summary>
        public override bool HasMeasuredDeviation(out double measuredDeviation) {
            measuredDeviation = double.NaN;
            return false;
        }

        public override bool HasAllowedTolerance(out double allowedTolerance) {
            allowedTolerance = double.NaN;
            return false;
        }

        public override bool HasAmountOut(out double amountOut) {
            amountOut = double.NaN;
            return false;
        }

        public override bool HasEvalTransforms(out EvalTransforms evalTransforms) {
            evalTransforms = null;
            return false;
        }

        public override bool IsComposite(out CompositeValues composite) {
            composite = CompositeValues.CreateEmpty();
            return false;
        }

        public override bool HasAmountOutComposite(out GDTEvalFailedComposite evalFailed) {
            evalFailed = null;
            return false;
        }

        /// <summary>
        /// Holds no length-valued data, so there is nothing to scale.
        /// </summary>
        public override void Scale(double sLength) {
        }
    }
    /// <summary>
    /// Structure encapsulating composite values for allowed tolerance and measured deviation.
    /// </summary>
    public struct CompositeValues {
        /// <summary>
        /// The overall allowed tolerance.
        /// </summary>
        public double AllowedTolerance { get; }
        /// <summary>
        /// The upper allowed tolerance.
        /// </summary>
        public double AllowedToleranceUpper { get; }
        /// <summary>
        /// The lower allowed tolerance.
        /// </summary>
        public double AllowedToleranceLower { get; }
        /// <summary>
        /// The overall measured deviation.
        /// </summary>
        public double MeasuredDeviation { get; }
        /// <summary>
        /// The upper measured deviation.
        /// </summary>
        public double MeasuredDeviationUpper { get; }
        /// <summary>
        /// The lower measured deviation.
        /// </summary>
        public double MeasuredDeviationLower { get; }

        /// <summary>
        /// Argument order is the tolerance centre, upper and lower, then the deviation centre,
        /// upper and lower.
        /// </summary>
        public CompositeValues(double allowedTolerance, double allowedToleranceUpper, double allowedToleranceLower,
            double measuredDeviation, double measuredDeviationUpper, double measuredDeviationLower) {
            AllowedTolerance = allowedTolerance;
            AllowedToleranceUpper = allowedToleranceUpper;
            AllowedToleranceLower = allowedToleranceLower;
            MeasuredDeviation = measuredDeviation;
            MeasuredDeviationUpper = measuredDeviationUpper;
            MeasuredDeviationLower = measuredDeviationLower;
        }

        /// <summary>
        /// Creates an empty set of composite values with all fields set to NaN.
        /// </summary>
        public static CompositeValues CreateEmpty() {
            // NaN marks every field as absent; a default struct would hold zeros instead.
            return new CompositeValues(double.NaN, double.NaN, double.NaN, double.NaN, double.NaN, double.NaN);
        }
    }

    /// <summary>
    /// Represents transformation data used during GD&amp;T evaluation.
    /// </summary>
    [Blur("EvalTransform", 0)]
    public class EvalTransforms : IBlurSerializable {
        /// <summary>
        /// The combined transformation.
        /// </summary>
        public NTransform Transform { get; }
        /// <summary>
        /// The nominal datum transformation.
        /// </summary>
        public NTransform NominalDatum { get; }
        /// <summary>
        /// The fit from actual datum transformation.
        /// </summary>
        public NTransform FitFromActualDatum { get; }
        /// <summary>
        /// The actual datum transformation.
        /// </summary>
        public NTransform ActualDatum { get; }

        /// <summary>
        /// Stores the four transforms as given, without recomputing the combined Transform from the
        /// other three.
        /// </summary>
        public EvalTransforms(NTransform transform, NTransform nominalDatum, NTransform fitFromActualDatum,
            NTransform actualDatum) {
            Transform = transform;
            NominalDatum = nominalDatum;
            FitFromActualDatum = fitFromActualDatum;
            ActualDatum = actualDatum;
        }

        /// <summary>
        /// Creates <see cref="EvalTransforms"/> by combining transformations.
        /// </summary>
        public static EvalTransforms Create(NTransform nom, NTransform ffa, NTransform act) {
            // The combined transform is computed once, from nom, ffa and the ! operator applied to
            // act, multiplied in that order, and stored alongside its parts.
            NTransform transform = nom * ffa * !act;
            return new EvalTransforms(transform, nom, ffa, act);
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        public EvalTransforms(EvalTransforms e) : this(e.Transform.MakeCopy(), e.NominalDatum.MakeCopy(),
            e.FitFromActualDatum.MakeCopy(), e.ActualDatum.MakeCopy()) {
        }

        /// <summary>
        /// Initializes from a <see cref="BlurSerializer"/>.
        /// </summary>
        protected EvalTransforms(BlurSerializer s) {
            // Read order (combined, nominal datum, fit from actual datum, actual datum) must match
            // Serialize below.
            Transform = (NTransform)s.ReadObject();
            NominalDatum = (NTransform)s.ReadObject();
            FitFromActualDatum = (NTransform)s.ReadObject();
            ActualDatum = (NTransform)s.ReadObject();
        }

        /// <summary>
        /// Serializes this instance.
        /// </summary>
        public void Serialize(BlurSerializer s) {
            // Written in the same order the serializing constructor reads them.
            s.Write(Transform);
            s.Write(NominalDatum);
            s.Write(FitFromActualDatum);
            s.Write(ActualDatum);
        }

        /// <summary>
        /// Scales all transforms by a given length factor.
        /// </summary>
        public void Scale(double sLength) {
            // Each stored transform, including the combined one, goes through ScaleTranslation on
            // its own; Transform is not rebuilt from the scaled parts.
            Transform.ScaleTranslation(sLength);
            NominalDatum.ScaleTranslation(sLength);
            FitFromActualDatum.ScaleTranslation(sLength);
            ActualDatum.ScaleTranslation(sLength);
        }

        /// <summary>
        /// String representation of the transformation data.
        /// </summary>
        public override string ToString() {
            StringBuilder sb = new StringBuilder();
            // Labels each transform and relies on NTransform's own ToString for the values.
            sb.Append($"EvalTransform: {Transform}");
            sb.Append($", EvalNominalDatum: {NominalDatum}");
            sb.Append($", EvalFitFromActualDatum: {FitFromActualDatum}");
            sb.Append($", EvalActualDatum: {ActualDatum}");
            return sb.ToString();
        }
    }
}
