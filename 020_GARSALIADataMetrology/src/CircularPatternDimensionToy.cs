/*
 * Measures a circular pattern of point-reducible features. Input toys from the features and origin
 * buckets are reduced to DimItem points, a circle fit gives the nominal and actual pattern
 * origins, and the results held in PatternResults feed a criteria list of pair angles, origin
 * coordinates, per-point radii and a diameter. UpdateAndInvalidateOutput keeps one
 * AngularDimensionToy for each input after the first under the outputs node. It records each
 * output's input pair in _inputToOutputDictionary, which GetCriteriaSetInFrame later reads to tie
 * each angle criterion to its output toy. Serialize and the reading constructor must keep the same
 * field order, with schema versions deciding which legacy formats are read and converted. After
 * loading, OnToyAttachedToBuilding may run Compute and then map legacy nominal overrides onto
 * current criteria ids, which needs angle results whose sources are set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.CADAlignment;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;
using GARSALIA.Data.Metrology.Tolerance.Criteria;
using GARSALIA.Fitting;
using GARSALIA.Fitting.Geometry;
using GARSALIA.Geometry;

namespace GARSALIA.Data.Metrology
{
    [Blur( "CircularPatternDimensionToy", 9 )]
    public partial class CircularPatternDimensionToy : MetrologyBuildingToy, IComputable, IDirtManagement, IBlurSerializable, IToyWithTolerancedCriteriaSet, INominalValueProvider, IExposeToy, ICalloutTarget, IOverrideCriteriaNominals, IHaveCustomTolerancedCriteriaSet, IDuplicationPostProcessing
    {

        public CircularPatternDimensionToy() { }
        public override void Serialize( BlurSerializer s )
        {
            // Fields are written in the exact order the reading constructor consumes them, so
            // adding or moving a field needs a matching read guarded by a new schema number in the
            // Blur attribute.
            base.Serialize( s );
            s.Write( _closeCircle );
            s.Write( _radiusFactorForDimensions );
            s.Write( _radiusGrowthFactor );
            s.Write( _relativeAngleDimensions );
            s.WriteDictionaryObValue( criteriaNominalOverrides );
            s.WriteDictionaryObOb( criteriaTolerances );
            s.Write( Dirty );
            s.Write( patternResults );
            s.Write( InvalidComputationReason );
            s.WriteObjects( _customTolerancedCriteriaSet );
            // Only mappings whose output dimension is still attached to a building are saved, so
            // outputs removed from the building leave no references in the stream.
            Dictionary<PatternDimensionInputToOutputMapping, AngularDimensionToy> outputDict = _inputToOutputDictionary
                .Where( p => p.Value.GetBuilding() != null ) // don't save mappings to things that aren't in the building
                .ToDictionary( p => p.Key, p => p.Value );
            s.WriteDictionaryObOb( outputDict );
            // These two come last to match the reads guarded by version 8 and version 9 in the
            // constructor.
            s.Write( IsFrozen );
            s.Write( CharacteristicsIdSettings );
        }

        /// <summary>
        /// Reads what Serialize writes and branches on the saved schema version. For example, a
        /// version 4 file reads and discards the old flag, reads the current override dictionary
        /// and the input-to-output map, and gets its overrides converted. It sets _computeAfterLoad
        /// because 4 is below 5, and it reads no frozen flag or characteristics settings.
        /// </summary>
        protected CircularPatternDimensionToy( BlurSerializer s ) : base( s )
        {
            int version = s.GetSavedSchema( this );
            bool needToConvertObsoleteCriteria = version < 2;
            bool needToReadVersionOne = version < 3;
            bool needToReadLegacyTolerances = version < 3;
            bool needToReadInputOutputDictionary = version >= 4;
            bool customCriteriaVersionAboveTwo = version >= 9;
            // Set for files before version 5 so that OnToyAttachedToBuilding runs Compute once the
            // toy has a building.
            _computeAfterLoad = version < 5;

            // Versions before 7 stored an extra flag, which is read and discarded to keep the
            // stream aligned.
            if ( version < 7 )
                _ = s.ReadBool(); // _drawOutputDimensions

            _closeCircle = s.ReadBool();
            _radiusFactorForDimensions = s.ReadDouble();
            _radiusGrowthFactor = s.ReadDouble();
            _relativeAngleDimensions = s.ReadBool();
            // Versions 0 and 1 store overrides as a NominalOverrideSet, version 2 as a dictionary
            // keyed by Criteria that is wrapped into CriteriaId, and later versions as a
            // CriteriaId dictionary. A null read leaves the field null, which the
            // CriteriaNominalOverrides getter replaces with an empty dictionary.
            if ( needToConvertObsoleteCriteria )
            {
                NominalOverrideSet overrideSet = (NominalOverrideSet) s.ReadObject();
                criteriaNominalOverrides = overrideSet?.ConvertToDictionary();
            }
            else if ( needToReadVersionOne )
            {
                Dictionary<Criteria, double> dict = s.ReadDictionary<Criteria, double>();
                criteriaNominalOverrides = dict?.ToDictionary( o => new CriteriaId( o.Key ), o => o.Value );
            }
            else
                criteriaNominalOverrides = s.ReadDictionaryObValue<CriteriaId, double>();

            // Versions before 3 hold a ToleranceSet, which is converted to the thread-safe
            // dictionary used now.
            if ( needToReadLegacyTolerances )
            {
                ToleranceSet set = (ToleranceSet) s.ReadObject();
                criteriaTolerances = set?.Convert();
            }
            else
                criteriaTolerances = s.ReadGarsaliaThreadSafeDictionaryObOb<CriteriaId, ISetHighTolerance>();

            Dirty = s.ReadBool();
            patternResults = (CircularPatternResults) s.ReadObject();
            InvalidComputationReason = s.ReadString();
            // Version 0 has no criteria set, so the field stays null until
            // CustomTolerancedCriteriaSet creates it. Versions 1 and 2 wrap the list in an
            // obsolete container, and from version 3 the list is read directly.
            bool obsoleteCriteriaVersion = version >= 1 && version < 3;
            bool normalCriteriaVersion = version >= 3;
            if ( obsoleteCriteriaVersion )
            {
                TolerancedCriteriaSet_obsolete outputCriteria = (TolerancedCriteriaSet_obsolete) s.ReadObject();
                _customTolerancedCriteriaSet = outputCriteria?.CriteriaList;
            }
            else if ( normalCriteriaVersion )
            {
                _customTolerancedCriteriaSet = s.ReadObjectList<ITolerancedCriteriaDouble>();
            }
            // Before version 4 the map keeps its empty field initializer, so GetOutputDimension
            // returns null for every pair until the map is filled again.
            if ( needToReadInputOutputDictionary )
            {
                _inputToOutputDictionary = s.ReadDictionaryObOb<PatternDimensionInputToOutputMapping, AngularDimensionToy>();
            }
            // Runs during reading, before the toy has a building, and uses the patternResults just
            // read. Any angle result without sources sets the flag that makes
            // OnToyAttachedToBuilding recompute and convert again.
            if ( version < 6 )
            {
                ConvertLegacyNominalOverrides();
            }

            if ( version >= 8 )
                IsFrozen = s.ReadBool();
            
            if ( customCriteriaVersionAboveTwo )
                CharacteristicsIdSettings = (CharacteristicsIdSettings) s.ReadObject();
        }

        public bool IsFrozen { get; set; }

        public bool Dirty { get; set; }

        public string InvalidComputationReason { get; set; }

        [Obsolete]
        private void ConvertLegacyNominalOverrides()
        {
            // Reading through the property also creates an empty dictionary when the field is
            // null, so the direct field accesses below never see null.
            List<CriteriaId> legacyCriteriaIds = CriteriaNominalOverrides.Keys.ToList();
            if ( !legacyCriteriaIds.Any() )
                return;

            // Cleared at the start of each pass; the angle projection below sets it again whenever
            // an angle result lacks SourceA or SourceB.
            _needToConvertObsoletePatternAngle = false; // set if we can't convert

            List<(CriteriaId oldId, CriteriaId convertedId, double nominal)> convertedCriteria = new List<(CriteriaId oldId, CriteriaId convertedId, double nominal)>();
            foreach ( CriteriaId id in legacyCriteriaIds )
            {
                // A legacy id is tested against both converters independently, so an id that both
                // accept adds two entries.
                if ( CircularPatternAnglesCriteriaId.CanConvert( id, out CircularPatternAnglesCriteriaId converted ) )
                {
                    double nom = criteriaNominalOverrides[id];
                    convertedCriteria.Add( new( id, converted, nom ) );
                }

                if ( CircularPatternPointsCriteriaId.CanConvert( id, out CircularPatternPointsCriteriaId converted2 ) )
                {
                    double nom = criteriaNominalOverrides[id];
                    convertedCriteria.Add( new( id, converted2, nom ) );
                }
            }

            // Angle results without both sources cannot form a current id, so they are dropped
            // here and the flag records that another pass is needed after recomputation.
            List<CircularPatternAnglesCriteriaId> anglesCriteriaIds = patternResults.AngleResults
                .Select<CircularPatternAngles, CircularPatternAnglesCriteriaId>( a =>
                {
                    if ( a.SourceA == null || a.SourceB == null )
                        _needToConvertObsoletePatternAngle = true;
                    return a.SourceA == null || a.SourceB == null ? null : new CircularPatternAnglesCriteriaId( a, SerialNumber );
                } )
                .Where( id => id != null )
                .ToList();

            List<CircularPatternPointsCriteriaId> pointsCriteriaIds = patternResults.PatternPointsResults
                .Select( p => new CircularPatternPointsCriteriaId( p, SerialNumber ) )
                .ToList();

            // when A and B nominal are both overridden, CircularPatternAnglesCriteriaId is produced twice: one for A, one for B
            // The A one is first in the list of overrides, so the second overwrites it, hence the mess below
            foreach ( (CriteriaId oldId, CriteriaId convertedId, double nominal) in convertedCriteria )
            {
                // Points are matched by Equals, while angles below are matched by Name only.
                if ( convertedId is CircularPatternPointsCriteriaId )
                {
                    CircularPatternPointsCriteriaId point = pointsCriteriaIds.FirstOrDefault( id => id.Equals( convertedId ) );
                    if ( point == null )
                        continue;
                    // The old key is removed even when the point already has an override, so the
                    // first nominal mapped to that point wins.
                    criteriaNominalOverrides.Remove( oldId );
                    if ( criteriaNominalOverrides.ContainsKey( point ) )
                        continue;
                    criteriaNominalOverrides.Add( point, nominal );
                }
                else if ( convertedId is CircularPatternAnglesCriteriaId )
                {
                    CircularPatternAnglesCriteriaId testId = anglesCriteriaIds
                        .FirstOrDefault( id => id.Name == convertedId.Name );
                    // When no current angle id has the converted name, the legacy key is left in
                    // place and can be tried again on a later pass.
                    if ( testId != null )
                    {
                        // Example: if overrides stored for A and for B both convert to the same
                        // angle id, the nominal from whichever comes first in convertedCriteria
                        // stays, and both old keys are removed.
                        criteriaNominalOverrides.Remove( oldId );
                        if ( !criteriaNominalOverrides.ContainsKey( testId ) )
                            criteriaNominalOverrides.Add( testId, nominal );
                    }
                }
            }
        }


        // Relationship with plate and output toys

        public override void OnToyAttachedToBuilding( Building building )
        {
            base.OnToyAttachedToBuilding( building );
            // A legacy angle conversion that was skipped forces a recompute, so that the angle
            // results get sources the conversion below can match.
            if ( _needToConvertObsoletePatternAngle )
                _computeAfterLoad = true;
            if ( _computeAfterLoad ) // convert loaded circular pattern to ComputeMeasurement
            {

                // Computes synchronously with no cancellation, handing Compute a ToyRemover for
                // this building to remove any outputs.
                ComputeInformation compInfo = new ComputeInformation( building, new ToyRemover( building ), CancellationToken.None, false );
                Compute( compInfo );
            }

            // Second conversion pass. It runs only when the pass made during reading skipped angle
            // results without sources; it clears the flag and sets it again if sources are still
            // missing.
            if ( _needToConvertObsoletePatternAngle )
                ConvertLegacyNominalOverrides();
        }

        /// <summary>
        /// Get chids on the 'Features' prescribed child toy
        /// </summary>
        public InputBucket GetFeaturesBucket()
        {
            return GetPrescribedChildsToy( PrescribedChild.CircularPatternDimension_Inputs ) as InputBucket;
        }

        /// <summary>
        /// Get chids on the 'Features' prescribed child toy
        /// </summary>
        public InputBucket GetFeaturesBucketOrAdd()
        {
            // The OrAdd variants create the missing child through MakePrescribedChild, while the
            // plain getters return null when the child is missing or is not the expected type.
            return (InputBucket) GetPrescribedChildsToyOrAdd( PrescribedChild.CircularPatternDimension_Inputs );
        }

        /// <summary>
        /// Get chids on the 'Origin' prescribed child toy
        /// </summary>
        public InputBucket GetOriginBucket()
        {
            return GetPrescribedChildsToy( PrescribedChild.CircularPatternDimension_Origin ) as InputBucket;
        }

        /// <summary>
        /// Get chids on the 'Origin' prescribed child toy
        /// </summary>
        public InputBucket GetOriginBucketOrAdd()
        {
            return (InputBucket) GetPrescribedChildsToyOrAdd( PrescribedChild.CircularPatternDimension_Origin );
        }

        /// <summary>
        /// Get chids on the 'DimensionNode' prescribed child toy
        /// </summary>
        public Node GetDimensionNode()
        {
            return GetPrescribedChildsToy( PrescribedChild.CircularPatternDimension_OutputsNode ) as Node;
        }

        /// <summary>
        /// Get chids on the 'DimensionNode' prescribed child toy
        /// </summary>
        public Node GetDimensionNodeOrAdd()
        {
            return (Node) GetPrescribedChildsToyOrAdd( PrescribedChild.CircularPatternDimension_OutputsNode );
        }

        /// <summary>
        /// Chooses how UpdateAndInvalidateOutput pairs inputs: true pairs each item with its
        /// predecessor, false pairs every item with the first. This and the three settings below
        /// are written and read back for every schema version.
        /// </summary>
        private bool _relativeAngleDimensions = true;

        /// <summary>
        /// The setters here only store the value; nothing in them marks the toy dirty or rebuilds
        /// outputs.
        /// </summary>
        public bool RelativeAngleDimensions
        {
            get => _relativeAngleDimensions;
            set
            {
                _relativeAngleDimensions = value;
            }
        }

        private bool _closeCircle = true;

        public bool CloseCircle
        {
            get => _closeCircle;
            set
            {
                _closeCircle = value;
            }
        }

        private double _radiusFactorForDimensions = 1.1;

        public double RadiusFactorForDimensions
        {
            get => _radiusFactorForDimensions;
            set
            {
                _radiusFactorForDimensions = value;
            }
        }

        private double _radiusGrowthFactor = 0.5;

        public double RadiusGrowthFactor
        {
            get => _radiusGrowthFactor;
            set
            {
                _radiusGrowthFactor = value;
            }
        }

        /// <summary>
        /// Created with the toy and read-only. The reading constructor replaces it only for schema
        /// 9 and later, and DuplicationPostProcessing points its relations at duplicated toys.
        /// </summary>
        public CharacteristicsIdSettings CharacteristicsIdSettings { get; } = new CharacteristicsIdSettings();

        /// <summary>
        /// Maps each input pair to its output angle dimension. Keys are built from the two source
        /// toys, so a lookup finds an entry only when a mapping built from the same pair compares
        /// equal.
        /// </summary>
        private Dictionary<PatternDimensionInputToOutputMapping, AngularDimensionToy> _inputToOutputDictionary = new Dictionary<PatternDimensionInputToOutputMapping, AngularDimensionToy>();

        /// <summary>
        /// Flattens one level of drill patterns: each PatternToy among the bucket's children is
        /// replaced by the children of its own features bucket. A PatternToy found inside a pattern
        /// is kept as it is, not expanded.
        /// </summary>
        HashSet<Toy> GetChildrenAndDrillPatterns( InputBucket bucket )
        {
            HashSet<Toy> childToys = bucket.GetChildToysAndDrillContainers();
            List<PatternToy> drillPatterns = childToys.OfType<PatternToy>().ToList();
            childToys.ExceptWith( drillPatterns );

            foreach ( PatternToy drillPattern in drillPatterns )
                childToys.UnionWith( drillPattern.GetFeaturesBucket().GetChildToysAndDrillContainers() );

            return childToys;
        }


        /// <summary>
        /// Resizes the outputs node to one fewer angular dimension than there are inputs. It then
        /// resets each output to invalid with no nominal or actual, marks it dirty in the compute
        /// engine and records its input pair. Example: inputs A, B, C and D give three outputs,
        /// named "A - B", "B - C" and "C - D" when RelativeAngleDimensions is true, and "A - B", "A
        /// - C" and "A - D" when it is false. inputDims must hold at least one item, since the
        /// first one is read directly.
        /// </summary>
        void UpdateAndInvalidateOutput( List<DimItem> inputDims, IRemoveFromBuilding toyRemover )
        {
            // The map is rebuilt from scratch so that pairs from an earlier input set do not
            // remain.
            _inputToOutputDictionary = new Dictionary<PatternDimensionInputToOutputMapping, AngularDimensionToy>();

            Node outputNode = GetDimensionNode();
            List<AngularDimensionToy> outputs = GetOutputsFromNode( outputNode );

            MetrologyBuilding metBuilding = GetMetrologyBuilding();

            // Surplus outputs at the end of the list are removed and the leading ones are reused,
            // so existing output toys are kept rather than replaced.
            if ( outputs.Count > inputDims.Count - 1 ) // remove if too many
                toyRemover.RemoveToys( outputs.Skip( inputDims.Count - 1 ) );

            if ( outputs.Count < inputDims.Count - 1 ) // add more if too few
                for ( int k = outputs.Count; k < inputDims.Count - 1; k++ )
                {
                    AngularDimensionToy newOutput = new AngularDimensionToy();
                    // New outputs go both under the node and into the local list, so the index k -
                    // 1 below finds them.
                    outputNode.AddChild( new Cubby( newOutput ), false, true );
                    outputs.Add( newOutput );
                }

            DimItem prevItem = inputDims[0];
            for ( int k = 1; k < inputDims.Count; k++ )  // update existing outputs
            {
                DimItem curItem = inputDims[k];
                AngularDimensionToy dimAV = outputs[k - 1];

                dimAV.Name = prevItem.Name + " - " + curItem.Name; //new UI name
                // Setting MyComputable also makes GetOutputsFromNode count this output on its next
                // call.
                dimAV.MyComputable = this; //for highlighting when mouse is hovering
                dimAV.Valid = false;
                dimAV.Nominal = null;
                dimAV.Actual = null;

                metBuilding.ComputeEngine.MarkDirty( dimAV, false );

                PatternDimensionInputToOutputMapping map = new PatternDimensionInputToOutputMapping( prevItem.SourceToy, curItem.SourceToy );
                _inputToOutputDictionary.Add( map, dimAV );

                // Advancing prevItem only in relative mode is what switches between consecutive
                // pairs and pairs with the first item.
                if ( RelativeAngleDimensions )
                    prevItem = curItem;
            }
        }

        /// <summary>
        /// Only direct children whose MyComputable is this toy count as outputs, and they are cast
        /// to AngularDimensionToy.
        /// </summary>
        List<AngularDimensionToy> GetOutputsFromNode( Node outputNode )
        {
            return outputNode.GetDirectChildToys().Where( t => t is ICanBeComputableOutput ico && ico.MyComputable == this ).Cast<AngularDimensionToy>().ToList();
        }

        /// <summary>
        /// The features and origin buckets are the prescribed inputs, and the outputs node is the
        /// only prescribed output; the reporting frame is in neither list.
        /// </summary>
        private static readonly List<PrescribedChild> _prescribedInputs = new List<PrescribedChild>() { PrescribedChild.CircularPatternDimension_Inputs, PrescribedChild.CircularPatternDimension_Origin };
        private static readonly List<PrescribedChild> _prescribedOutputs = new List<PrescribedChild>() { PrescribedChild.CircularPatternDimension_OutputsNode };

        Toy IComputable.GetPrescribedChildsToy( PrescribedChild pc ) => GetPrescribedChildsToy( pc );

        Cubby IComputable.GetPrescribedChild( PrescribedChild pc ) => GetPrescribedChild( pc );

        public IReadOnlyList<PrescribedChild> GetPrescribedInputs() => _prescribedInputs;

        public IReadOnlyList<PrescribedChild> GetPrescribedOutputs() => _prescribedOutputs;

        public HashSet<Toy> GetOutputs()
        {
            return this.DefaultComputedDependents();
        }

        public HashSet<Toy> GetInputs()
        {
            return this.DefaultInputs();
        }


        /// <summary>
        /// Set for schema versions before 5 or after a skipped legacy angle conversion, and read in
        /// OnToyAttachedToBuilding.
        /// </summary>
        bool _computeAfterLoad;
        [Obsolete] bool _needToConvertObsoletePatternAngle;

        /// <summary>
        /// Reduces input toys to DimItems. Constructions contribute their actual physical toy and
        /// their nominal or computed nominal, and physical toys outside constructions contribute
        /// themselves as actual with no nominal. A null set gives an empty list with invalidItems
        /// false. If any independent physical toy or construction actual is not point-reducible,
        /// the whole result is empty and invalidItems is true.
        /// </summary>
        static List<DimItem> ExtractDimensionItemsFromInput( HashSet<Toy> inputToys, out bool invalidItems )
        {
            invalidItems = false;
            if ( inputToys == null )
                return new List<DimItem>();

            (HashSet<Construction> constructionSet, HashSet<PhysicalToy> physicalToyOutsideConstruction)
                = DataExtractionHelpers.GetConstructionsAndIndependentPhysicalToys( inputToys );

            // check that construction actuals are point geometry
            bool physicalToysArePointReducible = physicalToyOutsideConstruction.All( p => p is IPointReducible );
            bool allConstructionsAreConstructionSets = constructionSet.All( p => p.GetActual() is IPointReducible );
            if ( !physicalToysArePointReducible || !allConstructionsAreConstructionSets )
            {
                invalidItems = true;
                return new List<DimItem>();
            }

            // Constructions come first in the list, followed by independent physical toys, each
            // group in the order its set enumerates.
            List<DimItem> outputList = constructionSet.Select( construction => new DimItem( construction, construction.GetActualPhysicalToy() as IPointReducible, construction.GetNominalOrComputedNominal() as IPointReducible ) ).ToList();

            outputList.AddRange( physicalToyOutsideConstruction.Select( physicalToy => new DimItem( physicalToy, physicalToy as IPointReducible ) ) );

            // remove invalid items
            for ( int i = 0; i < outputList.Count; i++ )
            {
                DimItem item = outputList[i];
                PhysicalToy actualAsPhysicalT = item.Actual as PhysicalToy;
                PhysicalToy nominalAsPhysicalT = item.Nominal as PhysicalToy;
                if ( actualAsPhysicalT != null && !actualAsPhysicalT.Valid )
                    item.Actual = null;
                if ( nominalAsPhysicalT != null && !nominalAsPhysicalT.Valid )
                    item.Nominal = null;
                if ( actualAsPhysicalT != null && !actualAsPhysicalT.Valid && nominalAsPhysicalT != null && !nominalAsPhysicalT.Valid )
                {
                    outputList.RemoveAt( i );
                    i--;
                }
            }

            return outputList;
        }

        /// <summary>
        /// Removes the toy held in each given cubby through the remover.
        /// </summary>
        private void DeleteOutputDimsAndReturn( List<Cubby> outputDimCubbies, IRemoveFromBuilding toyRemover )
        {
            toyRemover.RemoveToys( outputDimCubbies.Select( c => c.GetToy() ) );
        }

        /// <summary>
        /// Created on first read, so callers get an empty dictionary rather than null, even after
        /// reading a file that had no tolerances.
        /// </summary>
        public GarsaliaThreadSafeDictionary<CriteriaId, ISetHighTolerance> CriteriaTolerances => criteriaTolerances ??= new GarsaliaThreadSafeDictionary<CriteriaId, ISetHighTolerance>();

        GarsaliaThreadSafeDictionary<CriteriaId, ISetHighTolerance> criteriaTolerances;

        /// <summary>
        /// The setter may store null, which the next read replaces with an empty dictionary.
        /// </summary>
        public Dictionary<CriteriaId, double> CriteriaNominalOverrides
        {
            get => criteriaNominalOverrides ??= new Dictionary<CriteriaId, double>();
            set => criteriaNominalOverrides = value;
        }

        Dictionary<CriteriaId, double> criteriaNominalOverrides;

        /// <summary>
        /// Builds the criteria list from PatternResults while holding its lock. The order is one
        /// angle per angle result, the origin's x, y, z and r components in frameOfRef, one radius
        /// per pattern point, and a diameter. Returns null when there are no angle results, even if
        /// point results exist.
        /// </summary>
        public List<ICriteriaDouble> GetCriteriaSetInFrame( NTransform frameOfRef )
        {
            lock ( PatternResults )
            {
                if ( !PatternResults.AngleResults.Any() )
                    return null;
                List<ICriteriaDouble> criteriaList = new List<ICriteriaDouble>();

                foreach ( CircularPatternAngles attributes in PatternResults.AngleResults )
                {
                    // The output dimension is null when no mapping exists for the pair, and it is
                    // passed on as it is.
                    AngularDimensionToy dim = GetOutputDimension( attributes.SourceA, attributes.SourceB );

                    CriteriaAngle angle = new CriteriaAngle( new CircularPatternAnglesCriteriaId( attributes, SerialNumber ) )
                    {
                        Actual = attributes.Angle,
                        Nominal = attributes.NominalAngle
                    };
                    criteriaList.Add( new CriteriaDoubleThatRepresentsToy( dim, angle ) );
                }

                // The actual and nominal origins are split into x, y, z and r length criteria
                // expressed in frameOfRef, using the center component ids.
                CriteriaCoordinate patternOrigin = new CriteriaCoordinate();
                patternOrigin.Actual = PatternResults.PatternOrigin;
                patternOrigin.Nominal = PatternResults.NominalPatternOrigin;

                ComponentIds ids = ComponentIds.CreateCenter();
                patternOrigin.GetComponentCriteriaInFrame( frameOfRef, ids, out CriteriaLength x, out CriteriaLength y,
                    out CriteriaLength z, out CriteriaLength r );
                criteriaList.Add( x );
                criteriaList.Add( y );
                criteriaList.Add( z );
                criteriaList.Add( r );


                // A radius missing on one side is skipped only for that side, so the actual and
                // nominal averages may cover different points.
                List<double> nominalRadisList = new List<double>();
                List<double> radisList = new List<double>();
                foreach ( CircularPatternPoints attribtues in PatternResults.PatternPointsResults )
                {
                    CriteriaLength radius = new CriteriaLength( new CircularPatternPointsCriteriaId( attribtues, SerialNumber ) )
                    {
                        Nominal = attribtues.NominalRadius,
                        Actual = attribtues.Radius
                    };
                    criteriaList.Add( radius );
                    if ( attribtues.Radius.HasValue )
                        radisList.Add( attribtues.Radius.Value );
                    if ( attribtues.NominalRadius.HasValue )
                        nominalRadisList.Add( attribtues.NominalRadius.Value );
                }

                GARSALIA.Fitting.FitResults radiusFit = null;
                if ( radisList.Count > 0 )
                    radiusFit = new GARSALIA.Fitting.FitResults( radisList );

                GARSALIA.Fitting.FitResults nominalRadiusFit = null;
                if ( nominalRadisList.Count > 0 )
                    nominalRadiusFit = new GARSALIA.Fitting.FitResults( nominalRadisList );

                // Lifted arithmetic keeps null when no radius exists; otherwise the Avg of the
                // radii is doubled. Example: an Avg of 20.0 gives a diameter of 40.0.
                double? actual = radiusFit?.Avg;
                actual *= 2;

                double? nominal = nominalRadiusFit?.Avg;
                nominal *= 2;

                CriteriaLength driverHoleDiameter = new CriteriaLength( Criteria.Diameter )
                {
                    Nominal = nominal,
                    Actual = actual
                };
                criteriaList.Add( driverHoleDiameter );

                return criteriaList;
            }
        }

        /// <summary>
        /// Returns null when the pair has no mapping, for example when the map was not in the saved
        /// file.
        /// </summary>
        AngularDimensionToy GetOutputDimension( Toy sourceA, Toy sourceB )
        {
            PatternDimensionInputToOutputMapping map = new PatternDimensionInputToOutputMapping( sourceA, sourceB );
            _inputToOutputDictionary.TryGetValue( map, out AngularDimensionToy dimA );
            return dimA;
        }

        /// <summary>
        /// Null when no reporting frame cubby exists.
        /// </summary>
        public FrameToy ReportingFrame => (FrameToy) GetPrescribedChild( PrescribedChild.CircularPatternDimension_ReportingFrame )?.GetToy();

        /// <summary>
        /// The default reporting frame; which is used by user in reports creation, and other bits of the app
        /// </summary>
        public void SetReportingFrameOfReference( FrameToy frameOfRef )
        {
            // Null clears the reporting frame by removing its cubby instead of leaving an empty
            // one.
            if ( frameOfRef == null )
            {
                RemoveReportingFrameOfReference();
                return;
            }
            Cubby spot = GetPrescribedChildOrAdd( PrescribedChild.CircularPatternDimension_ReportingFrame );
            // The frame replaces the toy in the existing cubby, so there is only ever one
            // reporting frame slot.
            spot.ReplaceToy( frameOfRef, true, ToySwapChildrenAction.MergeOld );
            spot.MarkDirty();
        }

        private void RemoveReportingFrameOfReference()
        {
            Cubby c = GetPrescribedChild( PrescribedChild.CircularPatternDimension_ReportingFrame );
            if ( c == null )
                return;
            // Without a building there is nothing to remove the cubby from, so the call is
            // skipped.
            GetBuilding()?.RemoveCubby( c );
        }

        /// <summary>
        /// The features and origin slots both get an InputBucket and the outputs slot a Node. The
        /// reporting frame gets an empty cubby that SetReportingFrameOfReference fills, and any
        /// other kind goes to the base class.
        /// </summary>
        public override Cubby MakePrescribedChild( PrescribedChild pc )
        {
            switch ( pc )
            {
                case PrescribedChild.CircularPatternDimension_Inputs:
                case PrescribedChild.CircularPatternDimension_Origin:
                    return AddPrescribedChild( new InputBucket(), pc, true );
                case PrescribedChild.CircularPatternDimension_OutputsNode:
                    return AddPrescribedChild( new Node( true ), pc, true );
                case PrescribedChild.CircularPatternDimension_ReportingFrame:
                    return AddEmptyPrescribedCubby( pc );
                default:
                    return base.MakePrescribedChild( pc );
            }
        }

        /// <summary>
        /// Creates the two buckets and the outputs node; the reporting frame is created only when
        /// one is set.
        /// </summary>
        public override void MakeRequiredChildren()
        {
            GetFeaturesBucketOrAdd();
            GetOriginBucketOrAdd();
            GetDimensionNodeOrAdd();
        }

        public List<ITolerancedCriteriaDouble> CustomTolerancedCriteriaSet => _customTolerancedCriteriaSet ??= new List<ITolerancedCriteriaDouble>();

        List<ITolerancedCriteriaDouble> _customTolerancedCriteriaSet;

        /// <summary>
        /// Rebuilds the input-to-output map for a duplicate. Only pairs whose output dimension was
        /// duplicated are kept, each input is swapped for its duplicate when the lookup has one and
        /// kept as the original otherwise, and the output becomes the duplicated dimension.
        /// </summary>
        public void DuplicationPostProcessing( MetrologyBuildingToy sourceToy, Dictionary<MetrologyBuildingToy, MetrologyBuildingToy> sourceToTargetLookup,
            GarsaliaDuplicationUserInfo duplicationOptions )
        {
            CircularPatternDimensionToy source = (CircularPatternDimensionToy) sourceToy;
            _inputToOutputDictionary = new Dictionary<PatternDimensionInputToOutputMapping, AngularDimensionToy>();
            foreach ( KeyValuePair<PatternDimensionInputToOutputMapping, AngularDimensionToy> pair in source._inputToOutputDictionary.Where( pair => sourceToTargetLookup.ContainsKey( pair.Value ) ) )
            {
                if ( !sourceToTargetLookup.TryGetValue( pair.Key.InputA as MetrologyBuildingToy, out MetrologyBuildingToy toyA ) )
                    toyA = pair.Key.InputA as MetrologyBuildingToy;
                if ( !sourceToTargetLookup.TryGetValue( pair.Key.InputB as MetrologyBuildingToy, out MetrologyBuildingToy toyB ) )
                    toyB = pair.Key.InputB as MetrologyBuildingToy;
                PatternDimensionInputToOutputMapping newMap = new PatternDimensionInputToOutputMapping( toyA, toyB );
                _inputToOutputDictionary.Add( newMap, (AngularDimensionToy) sourceToTargetLookup[pair.Value] );
            }

            // Angle results are matched by index with the source's and take its SourceA and
            // SourceB, so this toy's AngleResults must hold at least as many entries as the
            // source's.
            for ( int i = 0; i < source.PatternResults.AngleResults.Count; i++ ) //replaces null Toys with correct ones 
            {
                PatternResults.AngleResults[i].SourceA = source.PatternResults.AngleResults[i].SourceA;
                PatternResults.AngleResults[i].SourceB = source.PatternResults.AngleResults[i].SourceB;
            }

            CharacteristicsIdSettings.UpdateRelatesToForNewContext( sourceToTargetLookup );
        }

        /// <summary>
        /// One input reduced to an actual and a nominal point. SourceToy gives its name and keys
        /// the output mapping, and AngleFromFirst orders items when they are compared.
        /// </summary>
        private class DimItem : IComparable<DimItem>
        {
            public IPointReducible Nominal, Actual;
            public double AngleFromFirst;
            public readonly Toy SourceToy;

            /// <summary>
            /// A source that is an output of a construction takes the construction's name; any
            /// other source uses its own name.
            /// </summary>
            public string Name => ( ( SourceToy as ICanBeComputableOutput )?.MyComputable as Construction )?.Name ?? SourceToy.Name;

            /// <summary>
            /// Cylindric forms of the two points, set by ComputeCylindricRepresentation.
            /// </summary>
            public NVectorCylindric NominalCylindric;
            public NVectorCylindric ActualCylindric;

            /// <summary>
            /// Gets the GUIDs associated with this item.
            /// </summary>
            /// <returns>
            /// A <see cref="Guid"/> array containing the actual and/or nominal GUIDs associated with this item.
            /// If both nominal and actual values are null, a new GUID will be generated and returned.
            /// </returns>
            public Guid[] GetGuids()
            {

                Guid? nominalGuid = ( (Toy) Nominal )?.SerialNumber;
                Guid? actualGuid = ( (Toy) Actual )?.SerialNumber;

                // If both actual and nominal values exist, return both.
                if ( actualGuid.HasValue && nominalGuid.HasValue )
                    return new[] { actualGuid.Value, nominalGuid.Value };
                // If only the actual value exists, return it.
                if ( actualGuid.HasValue )
                    return new[] { actualGuid.Value };
                // If only the nominal value exists, return it.
                if ( nominalGuid.HasValue )
                    return new[] { nominalGuid.Value };
                // Return a new GUID if both are null.
                return new[] { Guid.NewGuid() };
            }

            public DimItem( Toy sourceToy, IPointReducible actual, IPointReducible nominal = null )
            {
                SourceToy = sourceToy;
                Actual = actual;
                Nominal = nominal;
            }

            /// <summary>
            /// Each side is moved into its own frame by its own transform before conversion. A
            /// missing transform or a missing or invalid point leaves that side null.
            /// </summary>
            public void ComputeCylindricRepresentation( NTransform worldToNom, NTransform worldToAct )
            {
                NVector3 nom = Nominal?.GetReduciblePoint() ?? NVector3.Invalid;
                NVector3 act = Actual?.GetReduciblePoint() ?? NVector3.Invalid;

                NominalCylindric = worldToNom != null && nom.IsValid()
                    ? new NVectorCylindric( worldToNom * nom )
                    : null;
                ActualCylindric = worldToAct != null && act.IsValid()
                    ? new NVectorCylindric( worldToAct * act )
                    : null;
            }

            /// <summary>
            /// Compares by AngleFromFirst only, so two items at the same angle compare as equal.
            /// </summary>
            public int CompareTo( DimItem other )
            {
                return AngleFromFirst.CompareTo( other.AngleFromFirst );
            }

            public override string ToString()
            {
                return $"{Name}, angle = {AngleFromFirst}";
            }

        }

        #region Output

        /// <summary>
        /// Holds the computed origins, angle results and point results. The same instance is the
        /// lock object in GetCriteriaSetInFrame.
        /// </summary>
        [Blur( "CircularPatternResults", 2 )]
        public class CircularPatternResults : IBlurSerializable
        {
            public NVector3 PatternOrigin, NominalPatternOrigin;
            public List<CircularPatternAngles> AngleResults = new List<CircularPatternAngles>();
            public List<CircularPatternPoints> PatternPointsResults = new List<CircularPatternPoints>();

            public CircularPatternResults() { }

            public void Serialize( BlurSerializer s )
            {
                s.WriteObjects( AngleResults );
                s.Write( PatternOrigin );
                s.Write( NominalPatternOrigin );
                s.WriteObjects( PatternPointsResults );
            }

            protected CircularPatternResults( BlurSerializer s )
            {
                int version = s.GetSavedSchema( this );
                AngleResults = s.ReadObjectList<CircularPatternAngles>();
                // Version 1 stored the origins in the legacy vector format.
                if ( version < 2 )
                {
                    PatternOrigin = NVector3.ReadLegacyVector( s );
                    NominalPatternOrigin = NVector3.ReadLegacyVector( s );
                }
                else
                {
                    PatternOrigin = s.Read<NVector3>();
                    NominalPatternOrigin = s.Read<NVector3>();
                }

                PatternPointsResults = s.ReadObjectList<CircularPatternPoints>();
            }
        }

        /// <summary>
        /// The angle between two inputs, with their names and source toys; the sources are what
        /// current angle criteria ids and output lookups are built from.
        /// </summary>
        [Blur( "CircularPatternAngles", 3 )]
        public class CircularPatternAngles : IBlurSerializable
        {
            public string NameA, NameB;
            public double? Angle, NominalAngle;
            public Toy SourceA, SourceB;

            public CircularPatternAngles() { }

            public void Serialize( BlurSerializer s )
            {
                s.Write( NameA );
                s.Write( NameB );
                s.Write( Angle );
                s.Write( NominalAngle );
                s.Write( SourceA );
                s.Write( SourceB );
            }

            protected CircularPatternAngles( BlurSerializer s )
            {
                // Version 0 stores a GuidItem and versions 1 and 2 store a GUID array; both are
                // read and discarded. Sources are stored only from version 2, so older results
                // load with null SourceA and SourceB, which ConvertLegacyNominalOverrides detects.
                int version = s.GetSavedSchema( this );
                bool oldGuidItem = version < 1;
                bool oldGuidItemPart2 = version >= 2;
                bool serializeSourceAb = version < 3;
                NameA = s.ReadString();
                NameB = s.ReadString();
                if ( oldGuidItem )
                {
                    GuidItem guidItem = (GuidItem) s.ReadObject();
                    _ = guidItem.GetGuids();
                }
                else if ( serializeSourceAb ) // this legacy GUID = min{A, B}
                    _ = s.ReadArray<Guid>();

                Angle = s.ReadNullable<double>();
                NominalAngle = s.ReadNullable<double>();

                if ( oldGuidItemPart2 )
                {
                    SourceA = (Toy) s.ReadObject();
                    SourceB = (Toy) s.ReadObject();
                }
            }
        }

        /// <summary>
        /// One pattern point's actual and nominal radius, with its name and GUIDs.
        /// </summary>
        [Blur( "CircularPatternPoints", 1 )]
        public class CircularPatternPoints : IBlurSerializable
        {
            public string Name;
            public System.Guid[] Guids;
            public double? Radius, NominalRadius;

            public CircularPatternPoints() { }

            public void Serialize( BlurSerializer s )
            {
                s.Write( Name );
                s.Write( Guids );
                s.Write( Radius );
                s.Write( NominalRadius );
            }

            protected CircularPatternPoints( BlurSerializer s )
            {
                // Version 0 stored a GuidItem; unlike in CircularPatternAngles, its GUIDs are kept
                // here.
                bool oldGuidItemVersion = s.GetSavedSchema( this ) < 1;
                Name = s.ReadString();
                if ( oldGuidItemVersion )
                {
                    GuidItem guidItem = (GuidItem) s.ReadObject();
                    Guids = guidItem.GetGuids();
                }
                else
                    Guids = s.ReadArray<Guid>();
                Radius = s.ReadNullable<double>();
                NominalRadius = s.ReadNullable<double>();
            }
        }

        /// <summary>
        /// The reading constructor may store null here; the property getter then replaces it with
        /// an empty result.
        /// </summary>
        CircularPatternResults patternResults = new CircularPatternResults();

        public CircularPatternResults PatternResults
        {
            get => patternResults ??= new CircularPatternResults();
            private set => patternResults = value;
        }

        /// <summary>
        /// Returns the largest distance between input points, using nominal points first and
        /// falling back to actuals when no nominal distance exists. Example: if only one input has
        /// a nominal point, every nominal distance is null, so the actual distance is returned.
        /// </summary>
        public double? GetNominalValue()
        {
            HashSet<Toy> inputChildToys = new HashSet<Toy>(new List<InputBucket>() { GetFeaturesBucket(), GetOriginBucket() }.SelectMany( i => i.GetChildToysAndDrillContainers() ));
            List<DimItem> inputDims = ExtractDimensionItemsFromInput( inputChildToys, out _ );

            double? maxDistanceNominal = GetMaxDistanceBetweenNominals( inputDims );
            if ( maxDistanceNominal.HasValue )
                return maxDistanceNominal;

            return GetMaxDistanceBetweenActuals( inputDims );
        }

        static double? GetMaxDistanceBetweenActuals( List<DimItem> inputDims )
        {
            return FindMaxDistance( inputDims, dimItem => dimItem.Actual );
        }

        static double? GetMaxDistanceBetweenNominals( List<DimItem> inputDims )
        {
            return FindMaxDistance( inputDims, dimItem => dimItem.Nominal );
        }

        /// <summary>
        /// For each item, GetMaxDistance measures from its point to every other item's point.
        /// Enumerable.Max over nullable doubles skips nulls and returns null for an empty list or
        /// when every value is null. Items are excluded by reference, so two distinct items at the
        /// same position still form a pair.
        /// </summary>
        public static double? FindMaxDistance<TType>( List<TType> inputDims, Func<TType, IPointReducible> getPtReducible )
        {
            return inputDims.Max( i =>
                {
                    return GetMaxDistance( i, inputDims.Where( input => !ReferenceEquals( input, i ) ), getPtReducible );
                }
            );
        }

        /// <summary>
        /// Returns null when the item itself has no point or when no other item has one.
        /// </summary>
        static double? GetMaxDistance<TType>( TType input, IEnumerable<TType> otherInputs, Func<TType, IPointReducible> getPtReducible )
        {
            NVector3? pt = GetPt( input, getPtReducible );
            if ( !pt.HasValue )
                return default;
            List<NVector3> otherPts = GetPts( otherInputs, getPtReducible );
            if ( !otherPts.Any() )
                return default;
            return pt.Value.MaxDistance( otherPts );
        }

        static NVector3? GetPt<TType>( TType input, Func<TType, IPointReducible> getPtReducible )
        {
            return getPtReducible.Invoke( input )?.GetReduciblePoint();
        }

        static List<NVector3> GetPts<TType>( IEnumerable<TType> inputs, Func<TType, IPointReducible> getPtReducible )
        {
            List<NVector3> pts = new List<NVector3>();
            foreach ( TType input in inputs )
            {
                NVector3? pt = GetPt( input, getPtReducible );
                if ( pt.HasValue )
                    pts.Add( pt.Value );
            }

            return pts;
        }

        /// <summary>
        /// Fits a separate circle through the valid actual points and through the valid nominal
        /// points. Each side needs at least three points and a successful Guess and RunFit, or its
        /// origin is NVector3.Invalid. Example: with two valid actuals and four valid nominals,
        /// only the nominal origin can be valid.
        /// </summary>
        private static (NVector3 nominal, NVector3 actual) ComputeOriginFromPattern( List<DimItem> pts )
        {
            CircleFit nominalFit = new CircleFit();
            CircleFit actualFit = new CircleFit();

            foreach ( DimItem dim in pts )
            {
                NVector3 actualPt = dim.Actual?.GetReduciblePoint() ?? NVector3.Invalid;
                if ( actualPt.IsValid() )
                    actualFit.points.Add( new FitPoint { pt = actualPt } );
                NVector3 nominalPt = dim.Nominal?.GetReduciblePoint() ?? NVector3.Invalid;
                if ( nominalPt.IsValid() )
                    nominalFit.points.Add( new FitPoint { pt = nominalPt } );
            }

            Circle nominalPoint = null;
            Circle actualPoint = null;

            if ( actualFit.points.Count >= 3 )
            {
                if ( actualFit.Guess() )
                {
                    if ( actualFit.RunFit() )
                        actualPoint = actualFit.GetGeometryFromParams() as Circle;
                }
            }

            if ( nominalFit.points.Count >= 3 )
            {
                if ( nominalFit.Guess() )
                {
                    if ( nominalFit.RunFit() )
                        nominalPoint = nominalFit.GetGeometryFromParams() as Circle;
                }
            }

            // The tuple is ordered nominal then actual, the reverse of the fitting order above.
            return (nominalPoint?.GetReduciblePoint() ?? NVector3.Invalid, actualPoint?.GetReduciblePoint() ?? NVector3.Invalid);
        }
        #endregion
    }
}
