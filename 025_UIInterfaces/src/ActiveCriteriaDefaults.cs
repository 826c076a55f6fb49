/*
 * Holds one shared, read-only table that marks seventeen criteria as active, and hands out a new,
 * changeable copy of it on every read.
 */
using GARSALIA.Data.Metrology;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace UI.Interfaces
{
    public static class ActiveCriteriaDefaults
    {
        /// <summary>
        /// Each get copies the read-only table into a new Dictionary. Callers can add or flip
        /// entries in their copy without touching the shared defaults or other callers' copies.
        /// </summary>
        public static Dictionary<Criteria, bool> AllGDTCriteriaActive { get { return new Dictionary<Criteria, bool>(_allGDTCriteriaActive); } }
        private static Dictionary<Criteria, bool> CreateGDTActive()
        {
            return new Dictionary<Criteria, bool>
            {
                { Criteria.ZonePositionalTarget, true },
                { Criteria.SingleAngle, true },
                { Criteria.AnglePlanar, true },
                { Criteria.AngleLine, true },
                { Criteria.AngleMixed, true },
                { Criteria.SingleProfile, true },
                { Criteria.GDTSurfaceProfile, true },
                { Criteria.GDTLineProfile, true },
                { Criteria.ProfileForAccuracyOfTheTangent, true },
                { Criteria.ProfileForDirectionOfTheUnitNormal, true },
                { Criteria.GDTFlatness, true },
                { Criteria.GDTPerpendicularity, true },
                { Criteria.GDTTruePosition, true },
                { Criteria.GDTSymmetry, true },
                { Criteria.GDTParallelism, true },
                { Criteria.GDTCircularRunout, true },
                { Criteria.GDTTotalRunout, true }
            };
        }

        /// <summary>
        /// Built once when the type is initialized. The dictionary from CreateGDTActive is
        /// referenced only by this wrapper, so the defaults cannot change later.
        /// </summary>
        private static readonly ReadOnlyDictionary<Criteria, bool> _allGDTCriteriaActive = new(CreateGDTActive());
    }
}
