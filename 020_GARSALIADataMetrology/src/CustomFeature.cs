using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.Tolerance.Criteria;

namespace GARSALIA.Data.Metrology
{
    /// <summary>
    /// Schema 3 data adds CharacteristicsIdSettings; the reader below also handles schemas 0 to 2.
    /// </summary>
    [Blur("CustomFeature", 3)]
    public class CustomFeature : MetrologyBuildingToy, IToyWithTolerancedCriteriaSet, IHaveCustomTolerancedCriteriaSet, IDirtManagement, IDuplicationPostProcessing
    {
        public CharacteristicsIdSettings CharacteristicsIdSettings { get; } = new CharacteristicsIdSettings();

        #region Constructors

        public CustomFeature()
        {
            _customTolerancedCriteriaSet = new List<ITolerancedCriteriaDouble>();
        }

        #endregion

        #region Serialization

        /// <summary>
        /// The write order of criteria, Dirty and settings must match the versioned read in the
        /// serializing constructor.
        /// </summary>
        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.WriteObjects(_customTolerancedCriteriaSet);
            s.Write(Dirty);
            s.Write(CharacteristicsIdSettings);
        }

        protected CustomFeature(BlurSerializer s) : base(s)
        {
            var savedSchemaVersion = s.GetSavedSchema<CustomFeature>(this);
            // Schema 0 stored a wrapper object whose inner criteria list is taken out here.
            if (savedSchemaVersion < 1)
            {
                TolerancedCriteriaSet_obsolete tolerancedCriteriaSetObsolete = (TolerancedCriteriaSet_obsolete)s.ReadObject();
                _customTolerancedCriteriaSet = tolerancedCriteriaSetObsolete.CriteriaList;
            }
            else
            {
                _customTolerancedCriteriaSet = s.ReadObjectList<ITolerancedCriteriaDouble>();
            }

            // The Dirty flag exists only from schema 2 on; older data leaves it false.
            if (savedSchemaVersion > 1)
            {
                Dirty = s.ReadBool();
            }

            // Before schema 3 the settings keep the default instance from the initializer.
            if (savedSchemaVersion >= 3)
            {
                CharacteristicsIdSettings = (CharacteristicsIdSettings)s.ReadObject();
            }
        }

        #endregion

        public override string DescriptiveName
        {
            get { return Strings.Custom_Feature; }
        }

        #region IDirtManagement Implementation
        public bool Dirty { get; set; }

        #endregion

        /// <remarks>
        /// Only Points use Char Values.  Return null.
        /// </remarks>
        public GarsaliaThreadSafeDictionary<CriteriaId, ISetHighTolerance> CriteriaTolerances => null;

        /// <remarks>
        /// Notice in this default implementation of GetCriteriaSet the list of toys to attempt via reflection done is Empty.
        /// Because this feature has no natural concept of the criteria 'resulting from the 'live' points'.   Instead this Feature
        /// is made up of ToleranceMarkerToys that all take users globally defined criteria that do not rely on Linkages to things.
        /// </remarks>
        public List<ICriteriaDouble> GetCriteriaSetInFrame(NTransform frameOfRef)
        {
            return new List<ICriteriaDouble>();
        }

        #region Manage PrescribedChildren

        /// <summary>
        /// The reporting frame slot is created empty; the frame itself is placed later by
        /// SetReportingFrameOfReference.
        /// </summary>
        public override Cubby MakePrescribedChild(PrescribedChild pc)
        {
            if (pc == PrescribedChild.CustomFeatureReportingFrame)
            {
                return base.AddEmptyPrescribedCubby(pc);
            }

            return base.MakePrescribedChild(pc);
        }

        #region Manage Reporting Frame
        public FrameToy ReportingFrame => (FrameToy)GetPrescribedChild(PrescribedChild.CustomFeatureReportingFrame)?.GetToy();

        public void SetReportingFrameOfReference(FrameToy frameOfRef)
        {
            // Passing null removes the frame slot instead of leaving an empty slot.
            if (frameOfRef == null)
            {
                RemoveReportingFrameOfReference();
                return;
            }

            var frameRelationshipCubby = GetPrescribedChildOrAdd(PrescribedChild.CustomFeatureReportingFrame);

            // Replacing the toy destroys the old frame's children in that slot.
            frameRelationshipCubby.ReplaceToy(frameOfRef, true, ToySwapChildrenAction.DestroyChildren);
            frameRelationshipCubby.MarkDirty();
        }

        private void RemoveReportingFrameOfReference()
        {
            var currentFrameCubby = GetPrescribedChild(PrescribedChild.CustomFeatureReportingFrame);
            if (currentFrameCubby == null)
                return;

            // Without a building, the slot is left in place.
            GetBuilding()?.RemoveCubby(currentFrameCubby);
        }

        #endregion
        #endregion
        public double? GetNominalValue()
        {
            return null;
        }

        List<ITolerancedCriteriaDouble> _customTolerancedCriteriaSet;

        public List<ITolerancedCriteriaDouble> CustomTolerancedCriteriaSet
        {
            get
            {
                // Lazily restores the list if deserialization left it null.
                return _customTolerancedCriteriaSet ?? (_customTolerancedCriteriaSet = new List<ITolerancedCriteriaDouble>());
            }
        }

        public void DuplicationPostProcessing(
            MetrologyBuildingToy sourceToy, 
            Dictionary<MetrologyBuildingToy, MetrologyBuildingToy> sourceToTargetLookup, 
            GarsaliaDuplicationUserInfo duplicationOptions)
        {
            // Update Characteristic IdSettings to have the new guid relations of the workpiece-dimensions copies, cannot refer to the originals.
            // Leave external PMI things referring to their original External IDs intact.
            CharacteristicsIdSettings.UpdateRelatesToForNewContext(sourceToTargetLookup);
        }
    }
}
