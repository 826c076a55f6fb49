/*
 * Abstract base for composite checks that adds a lower-tier tolerance and three datum flags to the
 * basic tolerance check. Loading handles two layouts: schema 0 stored the lower tier as a bare
 * double before the flags, and schema 1 stores the flags followed by a tolerance object. An old
 * double is held aside and applied only when SetupTolerances creates the lower-tier tolerance from
 * defaults. After an old file is loaded, the lower tier therefore reads as 0 until SetupTolerances
 * runs.
 */
using System;
using GARSALIA.Core;
using GARSALIA.Data.Metrology.Tolerance;

namespace GARSALIA.Data.Metrology
{
    [Blur("GDTCheckCompositeToy", 1)]
    public abstract class GDTCheckCompositeToy : GDTCheckBasicTolToy
    {
        /// <summary>
        /// Holds the double read from schema 0 data; it stays null for newer data and for checks
        /// built in memory.
        /// </summary>
        [Obsolete] private readonly double? _obsoleteSerializedField_ToleranceLowerTier;

        private ISetHighTolerance _toleranceLowerTier;

        /// <summary>
        /// Upper limit of the lower tier, or 0 when no lower-tier tolerance exists yet.
        /// </summary>
        public double ToleranceZoneLowerTier => ToleranceLowerTier?.Upper ?? 0;

        public bool PrimaryDatums { get; set; }
        public bool SecondaryDatums { get; set; }
        public bool TertiaryDatums { get; set; }

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(PrimaryDatums);
            s.Write(SecondaryDatums);
            s.Write(TertiaryDatums);
            s.Write(_toleranceLowerTier);
        }

        protected GDTCheckCompositeToy(BlurSerializer s) : base(s)
        {
            // Example: schema 0 data holds the base fields, a double and three bools; schema 1
            // data holds the base fields, three bools, then the tolerance object.
            bool newVersion = s.GetSavedSchema(this) >= 1;
            if (!newVersion)
            {
                _obsoleteSerializedField_ToleranceLowerTier = s.ReadDouble();
            }
            PrimaryDatums = s.ReadBool();
            SecondaryDatums = s.ReadBool();
            TertiaryDatums = s.ReadBool();
            if (newVersion)
            {
                _toleranceLowerTier = (ISetHighTolerance)s.ReadObject();
            }
        }

        /// <summary> Second tier tolerance </summary>
        public ISetHighTolerance ToleranceLowerTier => _toleranceLowerTier;

        /////////////////////////////////////////
        /// CODE
        ////////////////////////////////////////
        #region code

        public GDTCheckCompositeToy()
        {
        }

        public GDTCheckCompositeToy(GDTCheckCompositeToy source)
        {
            Set(source);
        }

        public override void Set(GDTCheckToy source)
        {
            base.Set(source);
            // Returns early for other check types, so the lower tier and the datum flags keep
            // their current values instead of being reset.
            if (source is not GDTCheckCompositeToy gdtCheckCompositeToy)
            {
                return;
            }

            _toleranceLowerTier = gdtCheckCompositeToy._toleranceLowerTier?.MakeCopy();
            PrimaryDatums = gdtCheckCompositeToy.PrimaryDatums;
            SecondaryDatums = gdtCheckCompositeToy.SecondaryDatums;
            TertiaryDatums = gdtCheckCompositeToy.TertiaryDatums;
        }

        public override string ToString()
        {
            return base.ToString() +
                $", ToleranceLowerTier: {ToleranceZoneLowerTier}" +
                $", PrimaryDatums: {PrimaryDatums}" +
                $", SecondaryDatums: {SecondaryDatums}" +
                $", TertiaryDatums: {TertiaryDatums}";
        }


        public override void SetupTolerances(IDefaultTolerances defaultTolerances)
        {
            base.SetupTolerances(defaultTolerances);

            // Already set
            if (_toleranceLowerTier != null)
            {
                return;
            }

            //SET DEFAULT TOL 
            _toleranceLowerTier = GDTMetroMarshaller.GetDefaultSettingsCopy(this, defaultTolerances);
            // Example: old data that stored 0.02 yields a default-derived tolerance whose Upper is
            // then overwritten with 0.02.
            if (_obsoleteSerializedField_ToleranceLowerTier.HasValue)
            {
                _toleranceLowerTier.Upper = _obsoleteSerializedField_ToleranceLowerTier.Value;
            }
        }


        public void SetToleranceLowerTier(MetrologyBuilding bld, double tolerance)
        {
            SetupDefaultTolerance(bld);
            _toleranceLowerTier.Upper = tolerance;
        }

        #endregion
    }
}
