/*
 * Watches live instrument observations and, each time an observation crosses one of the trigger
 * surfaces in its trigger bucket, stores a target point at the crossing under an output node.
 * _lookup holds, for each trigger, the last signed distance per instrument and the output cubby
 * its points go to. UpdateTriggerToOutputCache rebuilds that map from the trigger bucket and the
 * output node, pairing by ChildTag unless the mode is AllTogether. OnObservationUpdate works under
 * _triggerLock and also tracks each instrument's update rate. When the rate crosses the threshold,
 * SetValid marks the toy dirty, so Compute reports or clears the rate message. EndMeasuring drops
 * an instrument's stored state.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Fitting;
using GARSALIA.Geometry;
using GARSALIA.Logging;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GARSALIA.Data.Metrology.Instruments
{
	[Blur( "MeasurementTriggerToy", 2 )]
	public class MeasurementTriggerToy : MetrologyBuildingToy, IComputable, IMeasurementTarget, IDuplicationPostProcessing
	{
		/// <summary>
		/// The trigger-surface projection of a world point, with the signed distance of that point
		/// along the surface normal.
		/// </summary>
		struct PointAndError
		{
			public PointAndError( NVector3 pt, double error )
			{
				Point = pt;
				Error = error;
			}

			public NVector3 Point { get; }
			public double Error { get; }
		}

		/// <summary>
		/// Per trigger: the last projection seen from each instrument, and the output cubby where
		/// crossing points are stored.
		/// </summary>
		class ProjectionResult
		{
			public readonly Dictionary<Instrument, PointAndError> LastProjResult = new Dictionary<Instrument, PointAndError>();
			public Cubby OutputCubby { get; set; }
		}

		/// <summary>
		/// Ring buffer of the last BufferCount update intervals in milliseconds, with their running
		/// Total; LastCount is -1 until the first tick is recorded.
		/// </summary>
		class RollingAverageInfo
		{
			public RollingAverageInfo()
			{
				Deltas = new int[BufferCount];
			}

			public int CurrentIndex { get; set; }

			public int Total { get; set; }

			public int LastCount { get; set; } = -1;

			public int[] Deltas { get; }
		}

		private Dictionary<Instrument, RollingAverageInfo> _rollingAverageInfo;
		private Dictionary<IProjectionTarget, ProjectionResult> _lookup;
		/// <summary>
		/// Starts at int.MinValue. After deserialization it is raised to one past the highest
		/// trigger ChildTag.
		/// </summary>
		private int _bucketId;

		private object _triggerLock;
		private const int BufferCount = 5;
		private const int MinUpdateIntervalMs = 10;

		/// <summary>
		/// Write order must match the reads in the deserializing constructor: OutputMode, then
		/// Dirty and InvalidComputationReason (schema 1 and later), then IsFrozen (schema 2 and
		/// later).
		/// </summary>
		public override void Serialize( BlurSerializer s )
		{
			base.Serialize( s );
			s.Write( OutputMode );
			s.Write( Dirty );
			s.Write( InvalidComputationReason );
			s.Write( IsFrozen );
		}

		public MeasurementTriggerOutputMode OutputMode { get; set; } = MeasurementTriggerOutputMode.SortedByTrigger;
		private bool _valid = true;

		protected MeasurementTriggerToy( BlurSerializer s ) : base( s )
		{
			var version = s.GetSavedSchema( typeof( MeasurementTriggerToy ) );
			CommonInit();

			OutputMode = s.Read<MeasurementTriggerOutputMode>();
			if( version > 0 )
			{
				Dirty = s.ReadBool();
				InvalidComputationReason = s.ReadString();
			}

			// Deferred until deserialization completes, so that the trigger cubbies exist. For
			// example, trigger tags 3 and 7 leave BucketId at 8.
			s.OnDeserializationComplete( () =>
			{
				foreach( var item in GetCurrentTriggerCubbies() )
				{
					var tag = item.ChildTag;
					if( (int)tag >= BucketId )
					{
						BucketId = (int)tag + 1;
					}
				}

				UpdateTriggerToOutputCache();
			} );

			if( version >= 2 )
			{
				// Read after the deferred callback is registered, in the same stream position that
				// Serialize writes it.
				IsFrozen = s.ReadBool();
			}
		}

		public bool IsFrozen { get; set; }
		public bool Dirty { get; set; }
		public string InvalidComputationReason { get; set; }
		override public string DescriptiveName { get; }
		public int BucketId
		{
			get
			{
				return _bucketId;
			}
			set
			{
				_bucketId = value;
			}
		}

		public MeasurementTriggerToy() : base()
		{
			CommonInit();
		}

		private void CommonInit()
		{
			BucketId = int.MinValue;
			_triggerLock = new object();
			_lookup = new Dictionary<IProjectionTarget, ProjectionResult>();
			_rollingAverageInfo = new Dictionary<Instrument, RollingAverageInfo>();
		}

		/// <summary>
		/// While the update rate is marked too high it returns the rate message; otherwise it
		/// refreshes the trigger-to-output cache and returns null.
		/// </summary>
		public string Compute( ComputeInformation _ )
		{
			if( !_valid )
				return Strings.UpdateRateTooHighMessage;
			UpdateTriggerToOutputCache();
			return null;
		}

		public void UpdateTriggerToOutputCache()
		{
			lock( _triggerLock )
			{
				// point at the right output in the _lookup
				var triggers = GetCurrentTriggerCubbies();

				// remove invalid entries
				if( _lookup.Any() )
				{
					// Drops cached entries for triggers that have left the bucket, together with
					// their per-instrument history.
					var validTriggers = new HashSet<IProjectionTarget>( triggers.Select( ( cub ) => (IProjectionTarget)cub.GetToy() ) );

					// remove any trigger toys that are no longer valid
					foreach( var item in _lookup.Keys.ToList() )
					{
						if( !validTriggers.Contains( item ) )
							_lookup.Remove( item );
					}
				}

				// With no triggers, the pruning above has already emptied _lookup.
				if( !triggers.Any() ) return;

				// now update the output pointers
				foreach( var trig in triggers )
				{
					IProjectionTarget triggerToy = (IProjectionTarget)trig.GetToy();
					ProjectionResult projRes;

					if( _lookup.ContainsKey( triggerToy ) )
					{
						projRes = _lookup[triggerToy];
					}
					else
					{
						projRes = new ProjectionResult();
						_lookup.Add( triggerToy, projRes );
					}

					// In AllTogether mode every trigger shares the output node's own cubby; otherwise a
					// trigger pairs with the output cubby that has the same ChildTag, or with null
					// if none has it.
					if( OutputMode == MeasurementTriggerOutputMode.AllTogether )
					{
						// Existing entries keep their LastProjResult; only the output cubby is
						// refreshed.
						projRes.OutputCubby = GetOutputNode().GetFirstHolderOfMe();
					}
					else
					{
						projRes.OutputCubby = GetOutputCubbies().FirstOrDefault( ( Cubby cub ) => cub.ChildTag == trig.ChildTag );
					}
				}
			}
		}

		public InputBucket GetTriggersBucket()
		{
			return (InputBucket)GetPrescribedChildsToy( PrescribedChild.TriggerBucket );
		}

		public InputBucket GetTriggersBucketOrAdd()
		{
			return (InputBucket)GetPrescribedChildsToyOrAdd( PrescribedChild.TriggerBucket );
		}

		public override Cubby MakePrescribedChild( PrescribedChild pc )
		{
			switch( pc )
			{
			case PrescribedChild.TriggerBucket:
				return AddPrescribedChild( new InputBucket(), pc, true );
			case PrescribedChild.TriggerOutput:
				return AddPrescribedChild( new Node( true ), pc, true );
			}

			return base.MakePrescribedChild( pc );
		}

		public override string GetDefaultNameForPrescribedChild( PrescribedChild pc )
		{
			switch( pc )
			{
			case PrescribedChild.TriggerBucket:
				return Strings.Triggers;
			case PrescribedChild.TriggerOutput:
				return Strings.Output;
			}
			return base.GetDefaultNameForPrescribedChild( pc );
		}

		public IReadOnlyList<PrescribedChild> GetPrescribedInputs()
		{
			return PrescribedChildHelper.Inputs;
		}

		public IReadOnlyList<PrescribedChild> GetPrescribedOutputs()
		{
			return PrescribedChildHelper.Actual;
		}

		public HashSet<Toy> GetOutputs()
		{
			return this.DefaultComputedDependents();
		}

		public HashSet<Toy> GetInputs()
		{
			return this.DefaultInputs();
		}

		public Node GetOutputNode()
		{
			return (Node)GetPrescribedChildsToy( PrescribedChild.TriggerOutput );
		}

		public Node GetOutputNodeOrAdd()
		{
			return (Node)GetPrescribedChildsToyOrAdd( PrescribedChild.TriggerOutput );
		}

		public override void MakeRequiredChildren()
		{
			GetTriggersBucketOrAdd();
			GetOutputNodeOrAdd();
		}

		/// <summary>
		/// Renames each per-trigger output folder after its renamed trigger; in AllTogether mode there is
		/// one shared folder, so there is nothing to do.
		/// </summary>
		public void UpdateOutputFolderForRenamedTriggerIfApplicable( List<Toy> renamedToys )
		{
			// we don't need to worry about anything except if it has a filter that forces them into
			// different folders
			if( OutputMode == MeasurementTriggerOutputMode.AllTogether )
				return;

			// are any of proj targets in this building to renamed list
			var projTargets = new HashSet<Toy>( GetCurrentTriggerCubbies().Select( ( cub ) => cub.GetToy() ) );

			var bld = GetBuilding();
			foreach( var item in renamedToys )
			{
				if( projTargets.Contains( item ) )
				{
					Cubby outputCubby;
					lock( _triggerLock )
					{
						// Locked because the lookup reads _lookup, which observation updates
						// modify.
						outputCubby = GetOutputNodeForTrigger( item );
					}
					var outputToy = outputCubby?.GetToy();
					if( outputToy == null )
						return;
					bld.RenameToyAugmentIfNeeded( outputToy, item.Name );
				}
			}
		}

		public List<Cubby> GetOutputCubbies()
		{
			// Output cubbies are the output node's children whose ChildTag is negative.
			return GetOutputNode().GetChildCubbies().Where( ( cub ) => (int)cub.ChildTag < 0 ).ToList();
		}

		public List<Cubby> GetCurrentTriggerCubbies()
		{
			InputBucket triggersBucket = GetTriggersBucket();
			if( triggersBucket is null )
				return [];
			// Returns an empty list when there is no trigger bucket, and leaves out bucket
			// children that CanBeATrigger rejects.
			return triggersBucket.GetChildCubbies().Where( ( cub ) => CanBeATrigger( cub.GetToy() ) ).ToList();
		}

		/// <summary>
		/// Prefers the cached cubby. Otherwise it finds the trigger's cubby in the bucket and
		/// returns the output cubby with the same ChildTag, or null.
		/// </summary>
		public Cubby GetOutputNodeForTrigger( Toy triggerToy )
		{
			if( _lookup.TryGetValue( (IProjectionTarget)triggerToy, out var projRes ) )
			{
				if( projRes.OutputCubby is not null )
					return projRes.OutputCubby;
			}

			var allTriggers = GetCurrentTriggerCubbies();
			var allNodes = GetOutputCubbies();

			var trigCub = allTriggers.FirstOrDefault( aCub => aCub.GetToy() == triggerToy );
			if( trigCub != null )
			{
				return allNodes.FirstOrDefault( c => c.ChildTag == trigCub.ChildTag );
			}
			return null;
		}

		/// <summary>
		/// Accepts any IProjectionTarget except the eight listed toy types.
		/// </summary>
		public static bool CanBeATrigger( Toy candidate )
		{
			return candidate is IProjectionTarget &&
					candidate is not ArcToy &&
					candidate is not CircleToy &&
					candidate is not LineToy &&
					candidate is not PointGroupToy &&
					candidate is not EllipseToy &&
					candidate is not FrameToy &&
					candidate is not PointToy &&
					candidate is not SlotToy;
		}


		///////////////
		// IMeasurementTarget
		///////////////

		public MetrologyBuildingToy GetMeasurementTarget()
		{
			return null; // we want it to be remembered
		}

		public HashSet<MetrologyBuildingToy> GetMeasuredToys()
		{
			return GetMeasuredToysInternal();
		}

		public int GetMeasurementCount()
		{
			return GetMeasuredToys().Count;
		}

		/// <summary>
		/// In AllTogether mode the targets sit directly under the output node; otherwise they sit
		/// under each per-trigger output cubby's toy.
		/// </summary>
		protected override void AppendMeasuredToys( HashSet<MetrologyBuildingToy> measuredToys, RecursionSafetyFast recursionSafety )
		{
			if( OutputMode == MeasurementTriggerOutputMode.AllTogether )
			{
				measuredToys.UnionWith( GetOutputNode().GetDirectChildToys().OfType<TargetToy>() );
			}
			else
			{
				measuredToys.UnionWith( GetOutputCubbies().SelectMany( ( cub ) => cub.GetToy().GetDirectChildToys().OfType<TargetToy>() ) );
			}
		}

		public bool SinglePointMeasurement { get { return false; } }
		public bool CanUseTargets { get { return true; } }
		public bool CanUseClouds { get { return false; } }

		/// <summary>
		/// Dropping the last projections keeps a later session from interpolating against a stale
		/// point, and dropping the rate buffer restarts the rate tracking.
		/// </summary>
		public void EndMeasuring( Instrument inst )
		{
			lock( _triggerLock )
			{
				// see if there's a last one that's still around
				// remove it, don't need it
				foreach( var item in _lookup.Values.Where( ( projResult ) => projResult.LastProjResult.ContainsKey( inst ) ) )
					item.LastProjResult.Remove( inst );

				_rollingAverageInfo.Remove( inst );
			}

			SetValid( true );
		}

		/// <summary>
		/// Acts only on a change. It marks this toy dirty and requests a sweep, so that Compute
		/// runs again and reports or clears the rate message.
		/// </summary>
		private void SetValid( bool valid )
		{
			if( valid == _valid )
				return;
			_valid = valid;

			var bld = GetBuilding();
			if( bld is null )
				return;
			bld.ComputeEngine.MarkDirty( this, false );
			bld.ComputeEngine.RequestSweep();
		}

		/// <summary>
		/// Projects each observation onto every trigger; where the signed distance to a trigger
		/// changes sign since this instrument's last observation, a point is stored at the
		/// interpolated crossing. Returns the points added.
		/// </summary>
		public List<TargetToy> OnObservationUpdate( MetrologyBuilding bld, List<ObservationXyz> observations, Instrument inst )
		{
			var triggered = new List<TargetToy>();
			if( IsFrozen || !observations.Any() )
				return triggered;

			bool rateOk;
			lock( _triggerLock )
			{
				// The rate is sampled once per call, not once per observation.
				rateOk = TrackUpdateRate( inst );
				// Builds the cache on first use, if nothing has filled it yet.
				if( !_lookup.Any() )
					UpdateTriggerToOutputCache();

				foreach( var ob in observations )
				{
					// Observations are in the instrument frame; the crossing test is done in world
					// coordinates.
					var worldPt = ob.Measurement.MapPointToWorld( inst.Transform );
					foreach( var (target, projRes) in _lookup )
					{
						// A failed projection is skipped and leaves the previous value in place
						// for this trigger.
						var proj = target.ProjectPoint( worldPt, NVector3f.Invalid );
						if( proj is null )
							continue;
						// The error is the signed distance (world point minus projection) dotted
						// with the normal, so its sign tells which side of the surface the point
						// is on.
						var current = new PointAndError( proj.point, (worldPt - proj.point).Dot( proj.normal ) );
						if( projRes.LastProjResult.TryGetValue( inst, out var last ) &&
							( last.Error < 0 ) != ( current.Error < 0 ) )
						{
							// The signs differ, so the denominator is never zero. For example,
							// last 2 and current -1 give t = 2/3, placing the point two thirds of
							// the way from last to current. Zero counts as non-negative.
							var t = last.Error / ( last.Error - current.Error );
							var surfacePoint = last.Point + ( current.Point - last.Point ) * t;
							// A new ObservationXyz is passed because StoreTriggeredPoint
							// overwrites its Measurement.
							StoreTriggeredPoint( bld, new ObservationXyz( ob ), (Toy)target, surfacePoint, inst, triggered );
						}
						projRes.LastProjResult[inst] = current;
					}
				}
			}
			// Applied outside the lock, because SetValid reaches into the building's compute
			// engine.
			SetValid( rateOk );
			return triggered;
		}

		/// <summary>
		/// Keeps the last BufferCount update intervals (ms) of an instrument; false while their
		/// average is below MinUpdateIntervalMs.
		/// </summary>
		private bool TrackUpdateRate( Instrument inst )
		{
			if( !_rollingAverageInfo.TryGetValue( inst, out var info ) )
			{
				_rollingAverageInfo[inst] = info = new RollingAverageInfo();
				Array.Fill( info.Deltas, MinUpdateIntervalMs );
				info.Total = MinUpdateIntervalMs * BufferCount;
			}
			// Masking keeps the tick non-negative, so it never collides with the -1 sentinel;
			// masking the difference keeps the interval non-negative across a wrap.
			int now = Environment.TickCount & int.MaxValue;
			if( info.LastCount >= 0 )
			{
				int delta = ( now - info.LastCount ) & int.MaxValue;
				// Replaces the oldest interval in the running total. Starting from five 10 ms
				// entries (total 50), a 2 ms interval gives 50 + 2 - 10 = 42, which is below 50,
				// so the call returns false.
				info.Total += delta - info.Deltas[info.CurrentIndex];
				info.Deltas[info.CurrentIndex] = delta;
				info.CurrentIndex = ( info.CurrentIndex + 1 ) % BufferCount;
			}
			info.LastCount = now;
			return info.Total >= MinUpdateIntervalMs * BufferCount;
		}

		private void StoreTriggeredPoint( MetrologyBuilding bld, ObservationXyz ob, Toy trigger, NVector3 surfacePoint, Instrument inst, ICollection<TargetToy> triggeredPoints )
		{
			// No point is stored for a trigger that has no matching output cubby.
			var cub = GetOutputNodeForTrigger( trigger );
			if( cub == null ) return;
			var node = cub.GetToy();

			// transform back to part frame
			ob.Measurement = surfacePoint.MapPointFromWorld( inst.Transform );
			TargetToy data = (TargetToy)bld.AddMeasurement( node, "pt", ob, inst, true ).Data;

			// assigned the name of the trigger followed by a number
			bld.RenameToyAugmentIfNeeded( data, trigger.Name + "1" );

			// we don't want this flagged as directly measured
			data.DirectlyMeasured = false;

			triggeredPoints.Add( data );
		}
		/// <summary>
		/// Copies BucketId and gives each source trigger key an empty ProjectionResult. No last
		/// projections or output cubbies carry over, so output lookups fall back to the ChildTag
		/// search.
		/// </summary>
		public void DuplicationPostProcessing( MetrologyBuildingToy sourceToy, Dictionary<MetrologyBuildingToy, MetrologyBuildingToy> sourceToTargetLookup, GarsaliaDuplicationUserInfo duplicationOptions )
		{
			var sourceTrigger = (MeasurementTriggerToy)sourceToy;
			BucketId = sourceTrigger.BucketId;

			_lookup = new Dictionary<IProjectionTarget, ProjectionResult>(); // we can't copy it -- its targets don't exist in the new building
			foreach( var item in sourceTrigger._lookup )
				_lookup.Add( item.Key, new ProjectionResult() );
		}

		// explicit hiders for things we don't support.
		Toy IComputable.GetPrescribedChildsToy( PrescribedChild pc )
		{
			return base.GetPrescribedChildsToy( pc );
		}

		Cubby IComputable.GetPrescribedChild( PrescribedChild pc )
		{
			return base.GetPrescribedChild( pc );
		}
	}
}
