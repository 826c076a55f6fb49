/*
 * Base for GDT check toys whose owning feature is their grandparent and which take part in
 * dependency-driven computation. From the owner a check derives its inputs (the default inputs
 * plus the owner) and its outputs. The outputs are the sibling checks and, when the owner carries
 * a datum label, the checks that use the owner as datum A, B or C. The datum nodes and the
 * direction feature bucket are prescribed children built by MakePrescribedChild. Compute flags the
 * check when any computable input is invalid, and serialization stores Dirty,
 * InvalidComputationReason and IsFrozen after the base data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;
using GARSALIA.Data.Metrology.GDT;

namespace GARSALIA.Data.Metrology
{
    [Blur("GeometryConstructionGDTCheck", serializerSchema: 2)]
    public abstract class GeometryConstructionGDTCheck : 
        MetrologyBuildingToy,
        IComputable,
        ITriggerToyUpdate
    {
        /// <summary>
        /// Only the three datum slots are reported as prescribed inputs; the direction feature
        /// bucket is not among them.
        /// </summary>
        private static readonly List<PrescribedChild> _prescribedInputs = new List<PrescribedChild>
                                                                    { PrescribedChild.DatumA,
                                                                      PrescribedChild.DatumB,
                                                                      PrescribedChild.DatumC };
        public abstract CriteriaGDT GetCriteriaResults();

        protected GeometryConstructionGDTCheck()
        {
        }

        protected GeometryConstructionGDTCheck(BlurSerializer s)
            : base(s)
        {
            // Schema 1 and later data start directly with Dirty, and only schema 2 and later data
            // carry IsFrozen, so older data leaves it false.
            int schema = s.GetSavedSchema(typeof(GeometryConstructionGDTCheck));

            if (schema < 1)
            { // Schema 0 wrote an extra flag that is skipped here
                s.ReadBool();
            }

            this.Dirty = s.ReadBool();
            this.InvalidComputationReason = s.ReadString();

            if (schema >= 2)
            {
                this.IsFrozen = s.ReadBool();
            }
        }
        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);

            s.Write(this.Dirty);
            s.Write(this.InvalidComputationReason);
            // IsFrozen is always written, so the output follows the schema-2 layout that the
            // reader expects.
            s.Write(this.IsFrozen);
        }
        public bool IsFrozen { get; set; }
        public bool Dirty { get; set; }
        public String InvalidComputationReason { get; set; }

        /// <summary>
        /// Returns a one-item list when the owner is a GeometryConstruction and the pattern's
        /// features when it is a PatternToy. It returns null otherwise, including when there is no
        /// owner.
        /// </summary>
        public List<GeometryConstruction> GetGeometryConstructionsForCheck()
        {
            var feature = GetOwningFeature();

            List<GeometryConstruction> features = null;
            if(feature is GeometryConstruction)
            {
                var listTemp = new List<GeometryConstruction>();
                listTemp.Add((GeometryConstruction)feature);
                features = listTemp;
            }
            else if(feature is PatternToy)
            {
                features = ((PatternToy)feature).GetPatternFeatures();
            }

            return features;
        }
        /// <summary>
        /// The result is cast to Node, matching the Node that MakePrescribedChild builds for each
        /// datum slot.
        /// </summary>
        public Node GetDatumBucketPrimary()
        {
            return (Node)this.GetPrescribedChildsToy(PrescribedChild.DatumA);
        }
        public Node GetDatumBucketPrimaryOrAdd()
        {
            return (Node)this.GetPrescribedChildsToyOrAdd(PrescribedChild.DatumA);
        }
        public Node GetDatumBucketSecondary()
        {
            return (Node)this.GetPrescribedChildsToy(PrescribedChild.DatumB);
        }
        public Node GetDatumBucketSecondaryOrAdd()
        {
            return (Node)this.GetPrescribedChildsToyOrAdd(PrescribedChild.DatumB);
        }
        public Node GetDatumBucketTertiary()
        {
            return (Node)this.GetPrescribedChildsToy(PrescribedChild.DatumC);
        }
        public Node GetDatumBucketTertiaryOrAdd()
        {
            return (Node)this.GetPrescribedChildsToyOrAdd(PrescribedChild.DatumC);
        }

        /// <summary>
        /// The result is cast to InputBucket, the type MakePrescribedChild creates for this slot.
        /// </summary>
        public InputBucket GetDirectionFeaturesBucket()
        {
            return (InputBucket)this.GetPrescribedChildsToy(PrescribedChild.DirectionFeaturesBucket);
        }
        public InputBucket GetDirectionFeaturesBucketOrAdd()
        {
            return (InputBucket)this.GetPrescribedChildsToyOrAdd(PrescribedChild.DirectionFeaturesBucket);
        }
        /// <summary>
        /// The argument is ignored; the owning feature is returned, or null when there is none.
        /// </summary>
        public Toy ToUpdateAfterBatch(Cubby instanceToConsider = null)
        {
            return (Toy)GetOwningFeature();
        }

        /// <summary>
        /// Datum slots get a Node built with true and are added with a false flag, and the
        /// direction slot gets a plain InputBucket. Any other tag falls back to the base class.
        /// </summary>
        public override Cubby MakePrescribedChild(PrescribedChild pc)
        {
            switch (pc)
            {
                case PrescribedChild.DatumA:
                case PrescribedChild.DatumB:
                case PrescribedChild.DatumC:
                    return this.AddPrescribedChild(new Node(true), pc, false);
                case PrescribedChild.DirectionFeaturesBucket:
                    return this.AddPrescribedChild(new InputBucket(), pc);
                default:
                    return base.MakePrescribedChild(pc);
            }
        }

        public virtual string Compute(Framework.ComputeInformation computeInfo)
        {
            // Any input that is IComputable with a non-null reason, even an empty string, makes
            // this return the invalid-dependency message; otherwise it returns null.
            if (this.GetInputs().Any((input) =>
                input is IComputable && (input as IComputable).InvalidComputationReason != null))
            {
                return Strings.OneOrMoreDependentFeaturesIsInvalid;
            }
            return null;
        }
        public IReadOnlyList<PrescribedChild> GetPrescribedInputs()
        {
            return _prescribedInputs;
        }
        public IReadOnlyList<PrescribedChild> GetPrescribedOutputs()
        {
            return PrescribedChildHelper.None;
        }

        /// <summary>
        /// Collects every other check in the owner's GDT child bucket, plus the datum-referencing
        /// checks when the owner is a labelled datum. Returns an empty set when there is no owner.
        /// </summary>
        public virtual HashSet<Toy> GetOutputs()
        {
            var outputs = new HashSet<Toy>();

            var owningFeature = GetOwningFeature();
            if(owningFeature == null)
            {
                return outputs;
            }

            var gdtChecks =
                owningFeature
                .GetPrescribedChild(PrescribedChild.GDTChildsBucket)
                .GetToy()
                .GetDirectChildToys()
                .OfType<GeometryConstructionGDTCheck>()
                .ToList();

            // Removing itself keeps a check from listing itself as its own output.
            gdtChecks.Remove(this);

            outputs.UnionWith(gdtChecks);

            var checkIAmDatum = owningFeature as GDT.ICanBeDatum;

            // Owners that are not ICanBeDatum, or whose DatumLabel is null or empty, add no datum
            // dependents.
            if(checkIAmDatum != null && !string.IsNullOrEmpty(checkIAmDatum.DatumLabel))
            {
                foreach(var cubbyWhoHoldsMe in ((Toy)owningFeature).GetCubbiesWhoHoldMe())
                {
                    // For each cubby holding the owner, the holder of that cubby's parent toy
                    // shows which slot it sits in. A DatumA, DatumB or DatumC tag means that
                    // holder's parent is a check using the owner as a datum.
                    var theBucketWhoHoldsMe = cubbyWhoHoldsMe.Parent.GetToy().GetFirstHolderOfMe();
                    switch(theBucketWhoHoldsMe.ChildTag)
                    {
                        case PrescribedChild.DatumA:
                        case PrescribedChild.DatumB:
                        case PrescribedChild.DatumC:
                            // The explicit cast throws if that parent is not a
                            // GeometryConstructionGDTCheck, and the HashSet drops duplicates when
                            // one check holds the owner in several slots.
                            outputs.Add((GeometryConstructionGDTCheck)theBucketWhoHoldsMe.Parent);
                            break;
                    }
                }
            }

            return outputs;
        }
        public HashSet<Toy> GetInputs()
        {
            // The inputs are the default inputs plus the owning feature, added only when it is a
            // Toy.
            var inputs = this.DefaultInputs();
            Toy owningFeature = GetOwningFeature() as Toy;
            if (owningFeature != null)
            {
                inputs.Add(owningFeature);
            }

            return inputs;
        }

        public IComputable GetOwningFeature()
        {
            // Returns null when either parent is missing or the grandparent is not IComputable.
            return GetParent()?.GetParent() as IComputable;
        }
    }
}
