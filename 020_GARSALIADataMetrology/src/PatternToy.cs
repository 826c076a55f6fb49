/*
 * Defines a metrology toy for a pattern of features. Its features are held in a features-bucket
 * child, and its GDT checks are held in a GDT-node child. Nominal overrides, custom toleranced
 * criteria, a datum label and characteristic-id settings live on the toy and go through
 * schema-versioned serialization. Outputs and criteria results come from the GDT checks. The
 * nominal value is the largest distance between the features, using nominal positions first and
 * actual positions as a fallback. An optional reporting frame lives in its own prescribed cubby,
 * which is created on set and removed on clear.
 */
namespace GARSALIA.Data.Metrology
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using GARSALIA.Core;
    using GARSALIA.Data.Framework;
    using GARSALIA.Data.Metrology.GDT;
    using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;
    using GARSALIA.Data.Metrology.Tolerance.Criteria;
    using GARSALIA.Geometry;

    [Blur("PatternToy", 6)]
    public class PatternToy : MetrologyBuildingToy, IComputable, IDirtManagement, IToyWithTolerancedCriteriaSet, IGDTBucket, ICalloutTarget, ICanBeDatum, IOverrideCriteriaNominals, IHaveCustomTolerancedCriteriaSet, IDuplicationPostProcessing
    {
        /// <summary>
        /// Backing store for DatumLabel, read first in the serialization constructor and written
        /// first after the base in Serialize.
        /// </summary>
        private string _datumLabel;

        /// <summary>
        /// May be null after loading an old file or after the setter is given null; the
        /// CriteriaNominalOverrides getter replaces null with an empty dictionary.
        /// </summary>
        private Dictionary<CriteriaId, double> criteriaNominalOverrides;

        /// <summary>
        /// Stays null for schema 0 files until CustomTolerancedCriteriaSet is first read, which
        /// then creates an empty list.
        /// </summary>
        private List<ITolerancedCriteriaDouble> _customTolerancedCriteriaSet;

        /// <summary>
        /// Starts as a fresh instance, and the serialization constructor replaces it only for
        /// schema 6 or later.
        /// </summary>
        public CharacteristicsIdSettings CharacteristicsIdSettings { get; } = new CharacteristicsIdSettings();

        #region Overrides of BlurIdClass

        public PatternToy()
        {
        }

        /// <summary>
        /// The reads must follow the order of the saved stream for each schema. Nominal overrides
        /// were saved in three formats: a NominalOverrideSet object below schema 2, a
        /// Criteria-keyed dictionary at schema 2, and a CriteriaId-keyed dictionary from schema 3.
        /// The custom criteria set is absent at schema 0, an obsolete set object at schemas 1 and
        /// 2, and an object list from schema 3.
        /// </summary>
        protected PatternToy(BlurSerializer s)
            : base(s)
        {
            int schema = s.GetSavedSchema<PatternToy>(this);
            var serializeOldDatumLabels = schema < 2;
            var serializeOldCriteriaNominalOverrides = schema < 3;
            var serializeCharacteristicsIdSettings = schema >= 6;

            this._datumLabel = s.ReadString();
            // Files below schema 4 hold a bool that is no longer used. It must still be read so
            // that the reads after it stay aligned.
            if (schema < 4)
            {
                bool obsoleteVal = s.ReadBool();
            }

            if (serializeOldDatumLabels)
            {
                NominalOverrideSet oldNominalOverrideSet =
                    (NominalOverrideSet)s.ReadObject();
                this.criteriaNominalOverrides =
                    oldNominalOverrideSet?.ConvertToDictionary();
            }
            else if (serializeOldCriteriaNominalOverrides)
            {
                var oldCriteriaNominalOverrides =
                    s.ReadDictionary<Criteria, double>();
                // Each legacy Criteria key is wrapped as a CriteriaId, so the rest of the code
                // sees one key type whatever the file's age.
                this.criteriaNominalOverrides = oldCriteriaNominalOverrides?
                    .ToDictionary(
                        o => new CriteriaId(o.Key),
                        o => o.Value);
            }
            else
            {
                this.criteriaNominalOverrides =
                    s.ReadDictionaryObValue<CriteriaId, double>();
            }
            this.Dirty = s.ReadBool();
            this.InvalidComputationReason = s.ReadString();

            // For example, a schema 2 file takes the obsolete-set branch, and a schema 0 file
            // reads nothing here, leaving the list null.
            bool oldFormat = schema >= 1 && schema < 3;
            bool newFormat = schema >= 3;
            if (oldFormat)
            {
                var customTolerancedCriteriaSet =
                    (TolerancedCriteriaSet_obsolete)s.ReadObject();
                this._customTolerancedCriteriaSet
                    = customTolerancedCriteriaSet?.CriteriaList;
            }
            else if (newFormat)
            {
                this._customTolerancedCriteriaSet = s.ReadObjectList<ITolerancedCriteriaDouble>();
            }

            if (schema >= 5)
            {
                this.IsFrozen = s.ReadBool();
            }

            if (serializeCharacteristicsIdSettings)
            {
                this.CharacteristicsIdSettings =
                    (CharacteristicsIdSettings)s.ReadObject();
            }
        }

        /// <summary>
        /// Writes the fields in exactly the order the newest branch of the serialization
        /// constructor reads them. Reordering or adding a field here requires a matching schema
        /// branch there.
        /// </summary>
        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(this._datumLabel);
            s.WriteDictionaryObValue(this.criteriaNominalOverrides);
            s.Write(this.Dirty);
            s.Write(this.InvalidComputationReason);
            s.WriteObjects(this._customTolerancedCriteriaSet);
            s.Write(this.IsFrozen);
            s.Write(this.CharacteristicsIdSettings);
        }

        #endregion

        public bool IsFrozen { get; set; }

        #region Implementation of IComputable

        public bool Dirty { get; set; }

        public string InvalidComputationReason { get; set; }

        #endregion

        #region Implementation of ICanBeDatum

        public string DatumLabel
        {
            get
            {
                return this._datumLabel;
            }
            set
            {
                this._datumLabel = value;
            }
        }

        string ICanBeDatum.Name
        {
            get
            {
                return base.Name;
            }
        }

        #endregion

        /// <summary>
        /// Recomputed from the features bucket on each access rather than cached.
        /// </summary>
        public List<GeometryConstruction> Geometries => GetPatternFeatures();

        public InputBucket GetFeaturesBucket()
        {
            return GetPrescribedChildsToy(PrescribedChild.FeaturesBucket) as InputBucket;
        }

        public InputBucket GetFeaturesBucketOrAdd()
        {
            return GetPrescribedChildsToyOrAdd(PrescribedChild.FeaturesBucket) as InputBucket;
        }

        public GdtNode GetGDTBucket()
        {
            return (GdtNode)GetPrescribedChildsToy(PrescribedChild.GdtNode);
        }

        public GdtNode GetGDTBucketOrAdd()
        {
            return (GdtNode)GetPrescribedChildsToyOrAdd(PrescribedChild.GdtNode);
        }

        /// <summary>
        /// Returns a new list on each call, naming the five GDT check types this toy accepts in its
        /// GDT bucket.
        /// </summary>
        public List<Type> GetValidCheckTypesForGDTBucketHolder()
        {
            return
            [
                typeof(GDTCheckTruePositionToy),
                typeof(GDTCheckDiameterToy),
                typeof(GDTCheckRadiusToy),
                typeof(GDTCheckCompositeTruePositionToy),
                typeof(GDTCheckSymmetryToy)
            ];
        }

        public List<GeometryConstruction> GetPatternFeatures()
        {
            // Takes the toy of each child of the features bucket and keeps only
            // GeometryConstruction instances, so other child types are silently skipped.
            return [.. GetFeaturesBucket().Children.Select(c => c.GetToy()).OfType<GeometryConstruction>()];
        }

        #region Overrides of MetrologyBuildingToy

        /// <summary>
        /// The reporting frame slot starts as an empty cubby and is filled by
        /// SetReportingFrameOfReference; the other two slots get new container toys.
        /// </summary>
        public override Cubby MakePrescribedChild(PrescribedChild pc)
        {
            switch (pc)
            {
                case PrescribedChild.GdtNode:
                    return this.AddPrescribedChild(new GdtNode(), pc, false);
                case PrescribedChild.FeaturesBucket:
                    return this.AddPrescribedChild(new InputBucket(), pc);
                case PrescribedChild.ReportingFrameOfReference:
                    return this.AddEmptyPrescribedCubby(pc);
                default:
                    return base.MakePrescribedChild(pc);
            }
        }

        /// <summary>
        /// Only the features bucket is created up front, while the GDT node appears only when
        /// GetGDTBucketOrAdd is called.
        /// </summary>
        public override void MakeRequiredChildren()
        {
            this.GetFeaturesBucketOrAdd();
        }

        #endregion

        #region Implementation of IComputable

        public string Compute(ComputeInformation a)
        {
            return null;
        }

        /// <summary>
        /// Shared static list, returned as read-only, declaring the features bucket as the only
        /// prescribed input.
        /// </summary>
        private static readonly List<PrescribedChild> _prescribedInputs = [PrescribedChild.FeaturesBucket];

        public IReadOnlyList<PrescribedChild> GetPrescribedInputs()
        {
            return _prescribedInputs;
        }

        public IReadOnlyList<PrescribedChild> GetPrescribedOutputs()
        {
            return PrescribedChildHelper.None;
        }

        /// <summary>
        /// Collects GDT checks anywhere under the GDT bucket, including inside drillable
        /// containers, and returns an empty set when no GDT bucket exists.
        /// </summary>
        public HashSet<Toy> GetOutputs()
        {
            var toReturn = new HashSet<Toy>();
            var gdtBucket = this.GetGDTBucket();
            if (gdtBucket != null)
            {
                toReturn.UnionWith(gdtBucket.GetChildToysOfTypeAndDrillContainers<GeometryConstructionGDTCheck>());
            }
            return toReturn;
        }

        public HashSet<Toy> GetInputs()
        {
            return this.DefaultInputs();
        }

        Toy IComputable.GetPrescribedChildsToy(PrescribedChild pc)
        {
            return this.GetPrescribedChildsToy(pc);
        }

        Cubby IComputable.GetPrescribedChild(PrescribedChild pc)
        {
            return this.GetPrescribedChild(pc);
        }

        #endregion

        #region Implementation of IToyWithTolerancedCriteriaSet

        public GarsaliaThreadSafeDictionary<CriteriaId, ISetHighTolerance>
            CriteriaTolerances
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// The getter never returns null, because a missing dictionary is created empty and stored
        /// on first read.
        /// </summary>
        public Dictionary<CriteriaId, double>
            CriteriaNominalOverrides
        {
            get
            {
                return this.criteriaNominalOverrides ??
                    (this.criteriaNominalOverrides = []);
            }
            set
            {
                this.criteriaNominalOverrides = value;
            }
        }

        /// <summary>
        /// Only direct children of the GDT bucket are used here, unlike GetOutputs, which drills
        /// into containers. The result is null when there is no bucket or no check, and checks
        /// whose GetCriteriaResults gives null are dropped from the list.
        /// </summary>
        public List<ICriteriaDouble> GetCriteriaSetInFrame(NTransform frameOfRef)
        {
            var gdtBucket = this.GetGDTBucket();
            var gdtChecks = gdtBucket?.GetDirectChildToys().OfType<GeometryConstructionGDTCheck>().ToList();

            if (!gdtChecks.HasElements())
            { return null; }

            return new List<ICriteriaDouble>(gdtChecks
                .Select(geometryConstructionGdtCheck => geometryConstructionGdtCheck.GetCriteriaResults())
                .Where(res => res != null));
        }

        #endregion

        public bool HoldsInputsOrOutputs { get { return true; } }

        /// <summary>
        /// Null when the reporting frame cubby does not exist.
        /// </summary>
        public FrameToy ReportingFrame => (FrameToy)this.GetPrescribedChild(PrescribedChild.ReportingFrameOfReference)?.GetToy();

        /// <summary>
        /// Passing null removes the whole cubby rather than leaving it empty. Otherwise the cubby
        /// is reused or created, its toy is replaced, and it is marked dirty so dependents
        /// recompute.
        /// </summary>
        public void SetReportingFrameOfReference(FrameToy frameOfRef)
        {
            if (frameOfRef == null)
            {
                RemoveReportingFrameOfReference();
                return;
            }

            var cubby = this.GetPrescribedChildOrAdd(PrescribedChild.ReportingFrameOfReference);
            cubby.ReplaceToy(frameOfRef);
            cubby.MarkDirty();
        }

        /// <summary>
        /// Does nothing when there is no cubby. Removal goes through the owning building, so it is
        /// skipped if the toy is not in one.
        /// </summary>
        private void RemoveReportingFrameOfReference()
        {
            var cubby = this.GetPrescribedChild(PrescribedChild.ReportingFrameOfReference);
            if (cubby == null)
            { return; }

            var building = this.GetBuilding();
            building?.RemoveCubby(cubby);
        }

        #region Implementation of INominalValueProvider

        /// <summary>
        /// Nominal positions take priority; actual measured positions are used only when the
        /// nominal search yields null.
        /// </summary>
        public double? GetNominalValue()
        {
            double? nominalVal = this.FindMaxDistanceBetweenNominalFeatures();
            return nominalVal ?? this.FindMaxDistanceBetweenActualFeatures();
        }

        private double? FindMaxDistanceBetweenActualFeatures()
        {
            var patternFeatures = this.GetPatternFeatures();

            // Each feature is reduced to its actual physical toy and cast to IPointReducible; the
            // distance search itself is delegated to CircularPatternDimensionToy.
            return CircularPatternDimensionToy.FindMaxDistance(patternFeatures.ToList(),
                physicalToy => physicalToy.GetActualPhysicalToy() as IPointReducible);
        }

        private double? FindMaxDistanceBetweenNominalFeatures()
        {
            var patternFeatures = this.GetPatternFeatures();

            return CircularPatternDimensionToy.FindMaxDistance(patternFeatures.ToList(),
                physicalToy => physicalToy.GetNominalOrComputedNominal() as IPointReducible);
        }

        #endregion

        #region Implementation of IHaveCustomTolerancedCriteriaSet

        public List<ITolerancedCriteriaDouble>
            CustomTolerancedCriteriaSet
        {
            get
            {
                return this._customTolerancedCriteriaSet ??= [];
            }
        }

        #endregion

        /// <summary>
        /// Remaps what the characteristic-id settings relate to, using the lookup from source toys
        /// to their duplicates, so a copied pattern refers to copied toys.
        /// </summary>
        public void DuplicationPostProcessing(
            MetrologyBuildingToy sourceToy,
            Dictionary<MetrologyBuildingToy, MetrologyBuildingToy> sourceToTargetLookup,
            GarsaliaDuplicationUserInfo duplicationOptions)
        {
            this.CharacteristicsIdSettings.UpdateRelatesToForNewContext(
                sourceToTargetLookup);
        }
    }
}
