using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;
using GARSALIA.Data.Metrology.Constructions;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Data.Metrology.Projection;
using System.Collections.Generic;
using System.Linq;

namespace GARSALIA.Data.Metrology
{
    /// <summary>
    /// Defines a construction behavior that creates an output Point Toy for each input Point Toy,
    /// either projected to a reference or offset along a normal.
    /// </summary>
    /// <remarks>It supports serialization for session persistence and duplication post-processing.</remarks>
    [Blur("PointGroupBehavior", 0)]
    public partial class PointProjectorBehavior : ConstructionBehavior
    {
        /// <summary>
        /// The destination point controlled by the PointProjectorBehavior.
        /// For each input PointToy, a corresponding destination PointToy is created.
        /// If the input is destroyed, the corresponding destination PointToy is destroyed
        /// </summary>
        private Dictionary<PointToy, PointToy> _sourceToDestDictionary;

        /// <summary>
        /// The construction methods that this behavior offers
        /// </summary>
        private static readonly HashSet<ConstructionMethod> AvailableConstructionMethods = new HashSet<ConstructionMethod>
        {
            ConstructionMethod.ProjectToReference,
            ConstructionMethod.OffsetAlongNormal,
        };

        /// <summary>Initializes a new instance of the <see cref="PointProjectorBehavior" /> class.</summary>
        public PointProjectorBehavior()
        {
            // A new behavior starts with projection to a reference as its construction method.
            _desiredConstructionMethod = ConstructionMethod.ProjectToReference;
            _settings = new PointProjectorBehaviorSettings();
            _sourceToDestDictionary = new Dictionary<PointToy, PointToy>();
        }

        /// <summary>
        /// Initializes a new instance of the PointProjectorBehavior class by copying the properties of another
        /// instance.
        /// </summary>
        /// <remarks>The new instance will not copy all internal data from the source, such as the source-to-destination
        /// dictionary, which is initialized as a new empty collection.</remarks>
        /// <param name="other">The PointProjectorBehavior instance to copy.</param>
        public PointProjectorBehavior(PointProjectorBehavior other)
            : base(other)
        {
            // The copy starts with an empty mapping because the source's points belong to the
            // source. DuplicationPostProcessing rebuilds the mapping from the duplicated toys.
            _sourceToDestDictionary = new Dictionary<PointToy, PointToy>();
        }

        /// <summary>Initializes a new instance of the <see cref="PointProjectorBehavior" /> class from serialized data.</summary>
        /// <param name="s">The BlurSerializer instance used for persistence.</param>
        protected PointProjectorBehavior(BlurSerializer s)
            : base(s)
        {
            // This read must mirror the WriteDictionaryObOb call in Serialize, in the same
            // position after the base data.
            _sourceToDestDictionary = s.ReadDictionaryObOb<PointToy, PointToy>();
        }

        /// <summary>
        /// Serializes the current object's state using the specified serializer.
        /// </summary>
        /// <remarks>Only destination points with non-null building references are included in the serialized output.</remarks>
        /// <param name="s">The BlurSerializer instance used to write the object's data.</param>
        public override void Serialize(BlurSerializer s)
        {
            // The base data is written first, so the constructor that reads from a serializer
            // reads the dictionary after the base.
            base.Serialize(s);
            //You can NEVER change this serialization behavior because it will break backwards compatibility
            Dictionary<PointToy, PointToy> sourceToDestDictionaryNoNulls = _sourceToDestDictionary
                        .Where(p => p.Value.GetBuilding() != null)
                        .ToDictionary(p => p.Key, p => p.Value);
            // Only pairs whose destination point has a building are saved, so a session never
            // stores a mapping to a removed output.
            s.WriteDictionaryObOb(sourceToDestDictionaryNoNulls);
        }

        /// <summary>
        /// Gets the associated PointProjectorBehaviorSettings for the current instance.
        /// </summary>
        /// <remarks>Use this property to access or modify the settings that control the behavior of the point
        /// projector.</remarks>
        public PointProjectorBehaviorSettings PointProjectorBehaviorSettings => (PointProjectorBehaviorSettings)Settings;

        /// <summary>
        /// Gets a descriptive name for the point projector used by this instance.
        /// </summary>
        public override string DescriptiveName => Strings.Point_Projector;

        /// <summary>
        /// Gets the set of construction methods that are selectable for point projection.
        /// </summary>
        public override HashSet<ConstructionMethod> SelectableConstructionMethods => AvailableConstructionMethods;

        /// <summary>
        /// Updates the output points and cloud based on the specified input points.
        /// </summary>
        /// <remarks>This method synchronizes the output representation with the current set of input points,
        /// reusing output points where possible and removing any that are no longer needed. If an output cloud is wanted,
        /// it is created or cleared; otherwise, any existing output cloud is removed.</remarks>
        /// <param name="inputPoints">The list of input points to be processed and mapped to output points.</param>
        /// <param name="hasClouds">Indicates whether an output cloud should exist.</param>
        /// <param name="construction">The construction context, including references to input and output containers and the current construction
        /// method.</param>
        /// <param name="toyRemover">The object responsible for removing output toys that are no longer needed.</param>
        private void UpdateAndInvalidateOutput(List<PointToy> inputPoints, bool hasClouds, Construction construction, IRemoveFromBuilding toyRemover)
        {
            // Get whatever it is that we will use for the output container
            Node outputContainer = (Node) construction.GetActualOrAdd();

            // Every input maps to itself at first so the dictionary has one slot per input; the
            // loop below replaces each value with its output point. ToDictionary throws on a
            // duplicate input point, so the list must hold each point once.
            Dictionary<PointToy, PointToy> computedPointSet = inputPoints.ToDictionary(pt => pt);

            //Create additional output toys as needed
            foreach (PointToy inputPt in inputPoints)
            {
                PointToy outputPt;

                // An input that already has an output reuses it, so the output keeps its identity
                // and any references to it across updates; only new inputs get a new point.
                if (!_sourceToDestDictionary.ContainsKey(inputPt))
                {
                    // The new point's MyComputable is the construction, so the construction is
                    // what computes it.
                    outputPt = new PointToy
                    {
                        MyComputable = construction
                    };
                    // The output is added under the actual container, whose name may be augmented
                    // if it clashes with an existing child name.
                    outputContainer.AddChildAugmentToyNameIfNeeded(new Cubby(outputPt));
                    _sourceToDestDictionary[inputPt] = outputPt;
                }
                else
                {
                    outputPt = _sourceToDestDictionary[inputPt];
                }

                // The output takes the input's name on every update, so renaming an input renames
                // its output at the next update.
                outputPt.Name = inputPt.Name;
                // The output is marked invalid so it gets recomputed; its position is not set
                // here.
                outputPt.Valid = false;

                computedPointSet[inputPt] = outputPt;
            }

            // Only direct PointToy children are compared, so the cloud and other child types are
            // never candidates for deletion here.
            List<PointToy> currentPointSet = outputContainer.GetDirectChildToys().OfType<PointToy>().ToList();
            HashSet<PointToy> shouldBeThere = new HashSet<PointToy>(computedPointSet.Values);

            // Any point under the container that no current input maps to is removed, such as the
            // output of an input that has left the list. The query is lazy and is only evaluated
            // inside RemoveToys.
            IEnumerable<PointToy> outputPointsForDeletion =
                from t in currentPointSet
                where !shouldBeThere.Contains(t)
                select t;

            // Removed outputs stay as values in the source-to-destination dictionary; Serialize
            // skips entries whose destination has no building.
            toyRemover.RemoveToys(outputPointsForDeletion);

            // At most one cloud is expected under the container, found by its type.
            Cloud outputCloud = outputContainer.GetSpecificSingleChild<Cloud>();

            if (hasClouds)
            {
                if (outputCloud == null)
                {
                    // Create Cloud
                    outputCloud = new Cloud("Projection Cloud", CloudType.Output);
                    outputCloud.Valid = false;
                    outputCloud.MyComputable = construction;
                    outputContainer.AddChildAugmentToyNameIfNeeded(new Cubby(outputCloud));
                }
                else
                {
                    // An existing cloud is reused and emptied rather than replaced, so it keeps
                    // its identity and its place in the container.
                    outputCloud.Clear();
                    // Some cast methods will seem off if points are offset
                    // while the proj normal/ray/whatever is supposed to be on the input svcts still
                    // go ahead and zero the transform
                    outputCloud.Transform = new NTransform();
                }
            }
            else
            {
                // With clouds turned off, an existing cloud is removed through the same remover as
                // the points.
                if (outputCloud != null)
                {
                    toyRemover.RemoveToys(outputCloud.Yield());
                }
            }
        }

        /// <summary>
        /// Creates a new instance of the container toy for the point projector.
        /// </summary>
        /// <returns>A new MetrologyBuildingToy instance representing the point projector container.</returns>
        public override MetrologyBuildingToy MakeToy()
        {
            // The container is a Node, and UpdateAndInvalidateOutput casts the actual container to
            // Node, so the two must agree.
            return new Node(true);
        }

        /// <summary>
        /// Creates and assigns prescribed input containers to the specified construction.
        /// </summary>
        /// <remarks>This method should be called to initialize the input containers required for the
        /// construction process. It ensures that all necessary prescribed children are present and properly
        /// configured.</remarks>
        /// <param name="construction">The construction instance for which input containers will be created.</param>
        public override void MakeInputContainers(Construction construction)
        {
            // The base inputs are made first; then the point container and the plane are added as
            // prescribed children of the input bucket.
            base.MakeInputContainers(construction);

            InputBucket input = construction.GetInputBucket();
            input.MakePrescribedChild(PrescribedChild.InputPointContainer);
            input.MakePrescribedChild(PrescribedChild.InputPlane);
        }

        /// <summary>
        /// Retrieves the input bucket containing the point projectors measurement target.
        /// </summary>
        /// <param name="construction">The construction instance from which to retrieve the measurement target bucket.</param>
        /// <returns>The MetrologyBuildingToy instance representing the point projector measurement target.</returns>
        public override MetrologyBuildingToy GetMeasurementTarget(Construction construction)
        {
            // The measurement target is the prescribed input point container, not the whole input
            // bucket.
            return (InputBucket)construction.GetInputBucket().GetPrescribedChildsToy(PrescribedChild.InputPointContainer);
        }

        /// <summary>
        /// Performs post-duplication processing to map source point toys to their corresponding duplicated point
        /// toys.
        /// </summary>
        /// <remarks>This method updates the internal dictionary that associates source points with their
        /// duplicated counterparts after a duplication operation. Additional post-processing actions can be performed by overriding this method
        /// in derived classes.</remarks>
        /// <param name="sourceBehavior">The original behavior instance from which the duplication was performed. Must be a PointProjectorBehavior.</param>
        /// <param name="sourceToTargetLookup">A dictionary mapping original MetrologyBuildingToy objects to their corresponding duplicated instances. Used
        /// to determine which source points were duplicated.</param>
        /// <param name="duplicationOptions">The duplication settings and options that control how the duplication was performed.</param>
        public override void DuplicationPostProcessing(ConstructionBehavior sourceBehavior, Dictionary<MetrologyBuildingToy, MetrologyBuildingToy> sourceToTargetLookup, GarsaliaDuplicationUserInfo duplicationOptions)
        {
            // The cast throws if the source is not a PointProjectorBehavior, so duplication must
            // pair behaviors of the same type.
            PointProjectorBehavior pointProjector = (PointProjectorBehavior)sourceBehavior;

            // The mapping is rebuilt from scratch; any mapping this instance held before is
            // discarded.
            _sourceToDestDictionary = new Dictionary<PointToy, PointToy>();

            // Only pairs whose destination point was duplicated are kept. A pair whose output was
            // not part of the duplication is dropped, and UpdateAndInvalidateOutput will make a
            // new output for that input.
            foreach (KeyValuePair<PointToy, PointToy> pair in pointProjector
                .                                           _sourceToDestDictionary
                .                                           Where(pair => sourceToTargetLookup.ContainsKey(pair.Value)))
            {
                // The key stays the source's input point; only the destination is swapped for its
                // duplicate.
                _sourceToDestDictionary.Add(pair.Key, (PointToy)sourceToTargetLookup[pair.Value]);
            }

            // The base processing runs after the mapping is rebuilt, so this behavior's mapping is
            // already in place when the base code runs.
            base.DuplicationPostProcessing(sourceBehavior, sourceToTargetLookup, duplicationOptions);
        }
    }
}
