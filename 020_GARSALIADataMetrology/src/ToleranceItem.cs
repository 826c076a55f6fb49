/*
 * Legacy pairing of a criteria tag with its tolerance, which is loaded but never written. When the
 * stored schema version is below 1, loading replaces the old tolerance with a new one of the kind
 * the tag's behavior calls for, filled from the old values and marked as user defined.
 */
using System;
using System.Diagnostics;
using GARSALIA.Core;
using GARSALIA.Core.Tolerance;
using GARSALIA.Data.Metrology.Tolerance;
using GARSALIA.Data.Metrology.Tolerance.ToleranceSettings;

namespace GARSALIA.Data.Metrology
{
    [Blur("ToleranceItem", classSerializationVersion: 1)]
    [DebuggerDisplay("Tag = {" + nameof(Tag) + "}, Tolerance = {" + nameof(Tolerance) + "}")]
    [Obsolete]
    public class ToleranceItem : IBlurSerializable
    {
        public void Serialize(BlurSerializer s) { throw new InvalidOperationException(); }

        protected ToleranceItem(BlurSerializer s)
        {
            Tag = s.Read<Criteria>();
            Tolerance = (ISetHighTolerance)s.ReadObject();

            if (s.GetSavedSchema<ToleranceItem>(this) < 1)
                UpdateLegacyTolerance();
        }

        public Criteria Tag { get; }

        public ISetHighTolerance Tolerance { get; private set; }

        public ToleranceItem(ToleranceItem source) : this(source.Tag, source.Tolerance) { }

        public ToleranceItem(Criteria tag, ISetHighTolerance tol)
        {
            Tag = tag;
            Tolerance = tol;
        }

        private ISetHighTolerance UpdateLegacyTolerance()
        {
            if (Tolerance == null)
                return null;

            ToleranceType toleranceType = CriteriaBehavior.GetBehavior(Tag).ToleranceType;
            ISetHighTolerance tol = DefaultTolerances.CreateUsingDefaults(0.005).GetToleranceCopy(toleranceType);

            // A tolerance that already has the expected type needs no conversion and is kept.
            if (Tolerance.GetType() == tol.GetType())
                return Tolerance;

            // The legacy tolerance must be a SetToleranceDeviation; any other type makes this cast
            // throw InvalidCastException and loading fails.
            var tolerance = (SetToleranceDeviation)Tolerance;

            // Each check applies when the new tolerance implements that type, so more than one of
            // them may fill it.
            if (tol is IToleranceSettings into)
                into.ToleranceDefinedBy = ToleranceDefinedBy.User;
            if (tol is ToleranceDeviationSettings settings)
                settings.SetUserDefined(tolerance);
            if (tol is FormAndPositionToleranceSettings formSettings)
                formSettings.SetUserDefined(tolerance);
            if (tol is SetToleranceDeviation tolDev)
                tolDev.Set(tolerance);

            Tolerance = tol;

            return tol;
        }
    }
}
