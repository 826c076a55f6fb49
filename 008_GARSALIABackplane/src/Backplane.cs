/*
 * Routes batches of instrument packets into the metrology building. Each packet is dispatched by
 * its runtime type: it is either forwarded unchanged to its connector's outgoing queue or turned
 * into building content such as scan passes, measured points, meshes or imported features. Probe
 * and scan handlers share per-connector state: DestinationScanPass, DestinationCloud,
 * ScanningInProcess and the update latches, plus the single OffsetTransform. The first chunk for a
 * cloud opens a scan pass lazily, and FinishScanPassIfApplicable closes it when a stop signal or
 * buffer action arrives. Handlers that dirty building content set a flag, so InstDataInHandler
 * requests one compute sweep after the whole batch rather than one per packet.
 */
using GARSALIA.Core;
using GARSALIA.Geometry;
using GARSALIA.Instruments;
using GARSALIA.Logging;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using static GARSALIA.Backplane.Backplane;
using Framework = GARSALIA.Data.Framework;
using Import = GARSALIA.Data.Metrology.Import;
using Metrology = GARSALIA.Data.Metrology;

namespace GARSALIA.Backplane
{
    public partial class Backplane : IDisposable
    {
        /// <summary>
        /// Receives the cubbies HandleMeasFile added for one file; the list is empty when, for
        /// example, a binary STL fails to import.
        /// </summary>
        public delegate void ImportedGeometryHandler(List<Framework.Cubby> addedCubbies);

        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("Backplane");

        /// <summary>
        /// Building that every handler writes into; assigned once in the constructor and never
        /// replaced.
        /// </summary>
        internal readonly Metrology.MetrologyBuilding bld;

        /// <summary>
        /// Set by FinishScanPassIfApplicable and by probe point placement whenever they mark
        /// content dirty. InstDataInHandler reads it after the loop, requests a single sweep and
        /// clears it, so a batch of any size yields at most one sweep from this flag.
        /// </summary>
        private bool _sweepNeededAtEndOfBatch;

        /// <summary>
        /// Connectors registered through AddInstrumentConnection; RemoveInstrumentConnection and
        /// Dispose are the places that call ShutDown on them.
        /// </summary>
        private List<InstrumentConnector> Connectors { get; } = new List<InstrumentConnector>();

        /// <summary>
        /// Handed to the building in the constructor as its changed-thing destination, so consumers
        /// see building changes mixed with the general messages this class enqueues itself, such as
        /// the hidden-metadata and STL-failure messages.
        /// </summary>
        public NQueue<Framework.BuildingNotification> BuildingChangeQueueOut { get; } =
            new NQueue<Framework.BuildingNotification>(null, "Bld Change OUT");

        /// <summary>
        /// Right-multiplied onto every 6-DoF probe pose before points, probing directions and probe
        /// frames are derived. It is shared by all connectors and replaced only by an
        /// InstPakOffsetTransformChanged packet, so a change affects packets handled after that
        /// one, including later packets in the same batch.
        /// </summary>
        private NTransform OffsetTransform = new NTransform();

        /// <summary>
        /// Raised at the very end of HandleMeasFile, after the file deletion attempt and after the
        /// completion notification has been queued.
        /// </summary>
        public event ImportedGeometryHandler OnImportedGeometryComplete;

        public Backplane(Metrology.MetrologyBuilding theBuilding)
        {
            bld = theBuilding;

            // From here on, building notifications land in BuildingChangeQueueOut, which Dispose
            // later disposes.
            bld.SetChangedThingQueueDestination( BuildingChangeQueueOut );
        }

        /// <summary>
        /// The backplane handles inbound packets. Lots of decisions happen there. 
        /// Use these handlers to do additional stuff having received specific packet types.
        /// </summary>
        /// <param name="packets"></param>
        public void InstDataInHandler(List<InstPak> packets)
        {
            // Packets are handled strictly in list order. That order matters because latch packets
            // set connector flags that later packets in the same batch read, and target-changing
            // packets commit the open scan pass before the target switches.
            foreach (var pak in packets)
            {
                switch(pak)
                {
                    case InstPakProbeMeasurement s:
                        // Depending on the resolved measurement target, the points go either into
                        // a cloud's scan pass or become individual measured points.
                        HandleProbeMeasurementWithPlacement(s); break;
                    case InstPakProbeMeasurementAsUpdateLatch s:
                        // Only sets the connector flag; nothing is forwarded or placed here.
                        s.Connector.AllowLastUpdateAsMeasurement = true; break;
                    case InstPakProbeUpdate s:
                        HandleProbeUpdate(s); break;
                    case InstPakProbeUpdateLatch s:
                        // Arms the latch that HandleProbeUpdate requires; it disarms after the
                        // first update that yields a position.
                        s.Connector.AllowUpdatesLatch = true; break;
                    case InstPakStatusChanged s:
                        // Status, power, connection, dialog and next-feature packets are passed
                        // straight back to the connector's outgoing queue unchanged.
                        s.Connector.AddToOutgoingQueue(s); break;
                    case InstPakPowerSourceUpdate s:
                        s.Connector.AddToOutgoingQueue(s); break;
                    case InstPakConnectionAttributesUpdate s:
                        s.Connector.AddToOutgoingQueue(s); break;
                    case InstPakPopUIwithOkButton s:
                        s.Connector.AddToOutgoingQueue(s); break;
                    case InstPakNextFeature s:
                        s.Connector.AddToOutgoingQueue(s); break;
                    case InstPakScanMeasurement s:
                        HandleScanMeasurement(s); break;
                    case InstPakScanUpdate s:
                        HandleScanUpdate(s); break;
                    case InstPakMeshData s:
                        HandleMeshData(s); break;
                    case InstPakScanSignal s:
                        HandleScanSignal(s); break;
                    case InstPakPointScanSignal s:
                        // Forwarded without touching ScanningInProcess, unlike InstPakScanSignal,
                        // which HandleScanSignal uses to gate incoming scan chunks.
                        s.Connector.AddToOutgoingQueue(s); break;
                    case InstPakPointProbingSignal s:
                        HandleProbeSignal(s); break;
                    case InstPakSetNewFeatureAsMeasurementTarget s:
                        // The open pass is committed first. Without this, HandleScanMeasurement
                        // would keep appending later chunks to the old pass, because it reuses any
                        // non-null DestinationScanPass.
                        HandleCommitScanBufferWithPlacement(s.Connector);
                        s.Connector.MeasurementPlacement.SetNewFeatureAsMeasurementTarget(
                            s.Behavior, s.CreateCloudForMeasurementTarget); break;
                    case InstPakSetNewCloudAsMeasurementTarget s:
                        HandleCommitScanBufferWithPlacement(s.Connector);
                        s.Connector.MeasurementPlacement.SetNewCloudAsMeasurementTarget(); break;
                    case InstPakClearMeasurementTarget s:
                        HandleCommitScanBufferWithPlacement(s.Connector);
                        s.Connector.MeasurementPlacement.ClearMeasurementTarget(); break;
                    case InstPakScanBufferAction s:
                        // A plain buffer action only commits: the pass is closed and the lens
                        // receives a buffer count of -1.
                        HandleCommitScanBufferWithPlacement(s.Connector); break;
                    case InstPakModelUpdate s:
                        HandleModelUpdate(s); break;
                    case InstPakWeatherReport s:
                        s.Connector.AddToOutgoingQueue(s);
                        break;
                    case InstPakPopBubbleLevelUI s:
                        s.Connector.AddToOutgoingQueue(s); break;
                    case InstPakLevelData s:
                        s.Connector.AddToOutgoingQueue(s); break;
                    case InstPakLevelMeasurement s:
                        HandleLevelMeasurement(s); break;
                    case InstPakProbeButton s:
                        s.Connector.AddToOutgoingQueue( s); break;
                    case InstPakProbeTipChange s:
                        s.Connector.AddToOutgoingQueue(s); break;
                    case InstPakMeasureProfileChange s:
                        s.Connector.AddToOutgoingQueue(s); break;
                    case InstPakOffsetTransformChanged s:
                        // Reads the parameter named "Offset Transform" and replaces the shared
                        // OffsetTransform for every connector.
                        ActionParamNTransform ap =  s.contents.GetParameterByName("Offset Transform") as ActionParamNTransform;
                        OffsetTransform = ap.value;
                        break;
                    case InstPakMeasurementFile s:
                        // The import, the file deletion and the event all run synchronously on the
                        // thread that handles this batch.
                        HandleMeasFile(s.filePath, s.measuredFileType, s.Connector);
                        break;
                    default:
                        // Unrecognised packet types are logged and dropped; nothing is forwarded
                        // for them.
                        logger.Warn($"Backplane.OnInstrumentPacketReceived - UNKNOWN PACKET! {pak.GetType()}");
                        break;
                }
            }

            // Runs once after the whole batch, so many probe points or pass completions in one
            // batch cost a single sweep request.
            if (_sweepNeededAtEndOfBatch)
            {
                bld.ComputeEngine.RequestSweep();
                _sweepNeededAtEndOfBatch = false;
            }
        }

        public void AddInstrumentConnection(InstrumentConnector connector)
        {
            // Registers the connector so that RemoveInstrumentConnection or Dispose can later shut
            // it down.
            Connectors.Add(connector);
        }

        public void RemoveInstrumentConnection(InstrumentConnector connector)
        {
            // ShutDown is called only when the connector was actually in the list, so removing an
            // unregistered connector does nothing at all.
            if (Connectors.Remove(connector))
            {
                connector.ShutDown();
            }
        }

        /// <summary>
        /// Adds a pass named Pass_Noun plus "1" under parentCloud for the connector's instrument
        /// and records both the pass and the cloud on the connector. They stay the open destination
        /// until FinishScanPassIfApplicable clears them. Scan callers pass zero offsets, while the
        /// probe path passes the placement's planar and radial target offsets.
        /// </summary>
        private static Metrology.Cloud_Stuff.ScanPassToy AddNewDestinationScanPass(Metrology.MetrologyBuilding bld, InstrumentConnector connector, double planarOffset, double radialOffset, Metrology.Physical_Toys.CloudWithInputs parentCloud, bool isSimulated)
        {
            var scanPass = (Metrology.Cloud_Stuff.ScanPassToy)bld
                .AddScanPass(parentCloud, Metrology.Strings.Pass_Noun + "1", connector.BuildingInstrument, planarOffset, radialOffset)
                .GetToy();
            scanPass.Simulated = isSimulated;
            connector.DestinationScanPass = scanPass;
            connector.DestinationCloud = parentCloud;
            return scanPass;
        }

        private void HandleProbeSignal( InstPakPointProbingSignal pak )
        {
            IMeasurementPlacement measPlace = pak.Connector.MeasurementPlacement;

            // Only ProbeScanStarted is treated as a start; any other signal value ends the probe
            // scan.
            if (pak.signal == InstPakPointProbingSignal.Signal.ProbeScanStarted)
            {
                measPlace.OnBeginProbeScan();
                return;
            }

            // Closing the pass first means placement sees OnScanPassPlaced before OnEndProbeScan.
            FinishScanPassIfApplicable(pak.Connector);
            measPlace.OnEndProbeScan();
        }

        /// <summary>
        /// Does nothing when no pass is open, so repeated stop signals or buffer actions are
        /// harmless. Otherwise it tells placement about the pass, finishes receiving, marks the
        /// cloud dirty and clears both connector fields. The next chunk then opens a fresh pass,
        /// and the sweep is deferred to the end of the batch.
        /// </summary>
        private void FinishScanPassIfApplicable( InstrumentConnector connector )
        {
            var scanPass = connector.DestinationScanPass;
            if (scanPass == null)
            {
                return;
            }
            connector.MeasurementPlacement.OnScanPassPlaced(scanPass);
            scanPass.FinishReceiving();
            bld.ComputeEngine.MarkDirty(connector.DestinationCloud);
            connector.DestinationScanPass = null;
            connector.DestinationCloud = null;
            _sweepNeededAtEndOfBatch = true;
        }

        private void HandleProbeMeasurementWithPlacement(InstPakProbeMeasurement pak)
        {
            var ptData = pak.data.pointData;
            // An empty point list returns before forwarding and before UpdateProbe, so the packet
            // has no effect at all.
            if (!ptData.Any())
            {
                return;
            }

            var connector = pak.Connector;
            bool isSimulated = pak.data.Simulated;

            // This dev-flag branch bypasses placement, entitlement checks, forwarding and the live
            // probe update entirely.
            if (DevFlags.Check(DevFlags.Flags.ENABLE_GELSIGHT_PROBING_MEASUREMENT))
            {
                HandleProbeMeasurementFromGelSight(connector, ptData);
                return;
            }

            var instrument = connector.BuildingInstrument;
            var measPlace = connector.MeasurementPlacement;
            var offsets = measPlace.GetMeasuredPointTargetOffsets();

            // Climbs past any IDrillableContainer parents. A target nested inside two containers
            // resolves to the first ancestor that is not one, and only if that ancestor is a
            // CloudWithInputs are the points streamed into a cloud.
            Framework.Toy placementParentTarget = (Framework.Toy)(measPlace.MeasurementTarget);
            while (placementParentTarget is Framework.IDrillableContainer)
            {
                placementParentTarget = (Framework.Toy)placementParentTarget.GetParent();
            }

            var ourCloud = placementParentTarget as Metrology.Physical_Toys.CloudWithInputs;
            if (ourCloud != null)
            {
                // When cloud operations are blocked, an error is logged and an entitlement issue
                // is queued. The packet itself is not forwarded and no probe update happens.
                if (Metrology.ProviderStubHub.Entitlement.IsBlockingCloudOperations)
                {
                    logger.Error("Cloud Probing Not Allowed!");
                    connector.AddToOutgoingQueue(new InstPakEntitlementIssue { issue = EntitlementIssues.ScanningBlocked });
                    return;
                }

                // The first probe point for a cloud opens a scan pass. A pass that has already
                // left the building makes the whole packet drop, again without a probe update.
                if (connector.DestinationScanPass is null)
                {
                    connector.DestinationScanPass = AddNewDestinationScanPass(bld, connector, offsets.Offset, offsets.OffsetRadial, ourCloud, isSimulated);
                }
                else if (connector.DestinationScanPass.GetBuilding() == null)
                {
                    return;
                }

                // Forwarded before the points are converted, once the cloud destination is known
                // to be usable.
                connector.AddToOutgoingQueue(pak);

                List<NVector3> points = new List<NVector3>();
                List<NVector3f> normals = null;

                foreach (var pm in ptData)
                {
                    if (pm.point6d != null)
                    {
                        // The translation of pose times OffsetTransform becomes the point, and the
                        // reversed Z axis becomes its normal.
                        var xform = pm.point6d * OffsetTransform;
                        points.Add(xform.GetTranslation());
                        // The normals list is created lazily, so a batch with no direction data
                        // gives a chunk with null normals. In a mixed batch a point without a
                        // direction gets an invalid normal, so the lists stay parallel.
                        normals = normals ?? Enumerable.Repeat(NVector3f.Invalid, points.Count - 1).ToList();
                        normals.Add(( xform.GetZAxis().Reverse() ).ToNVector3f());
                    }
                    else
                    {
                        points.Add(pm.point3d);
                        // Example: a batch of a 3D point without direction, then a 6D point, then
                        // a 3D point without direction. The first adds no normal. The second
                        // creates a list holding one Invalid entry and then adds its normal. The
                        // third adds Invalid because the list now exists, which gives three
                        // normals for three points.
                        if (pm.probingDirection.IsValid() || normals != null)
                        {
                            normals = normals ?? Enumerable.Repeat(NVector3f.Invalid, points.Count - 1).ToList();
                            normals.Add(pm.probingDirection.IsValid() ? pm.probingDirection.Reverse().ToNVector3f() : NVector3f.Invalid);
                        }
                    }
                }

                // Points are collected in instrument units and converted as a whole chunk by
                // InstrumentToBuildingLengthUnits before being appended to the pass.
                var chunk = new ScanChunk(points, normals, null, null);
                chunk.Scale(connector.InstrumentToBuildingLengthUnits);
                connector.DestinationScanPass.AddChunk(chunk);
                // Placement receives the number of points in this packet, not a running total.
                connector.MeasurementPlacement.OnProbedCloudPointPlaced(points.Count);
            }
            else
            {
                // The point path uses the target exactly as placement reports it, not the climbed
                // parent from above.
                Framework.Toy placementTarget = (Framework.Toy)(measPlace.MeasurementTarget);
                var pointsPlaced = new List<Metrology.PointToy>();

                if (placementTarget is Metrology.Instruments.MeasurementTriggerToy trigger)
                {
                    // Each probe point becomes a building-unit observation with the current
                    // offsets and OffsetTransform applied.
                    var obs = ptData
                        .Select(pm => MakeObservationFromProbeMeasurement(connector, pm, offsets, OffsetTransform))
                        .ToList();

                    // The trigger receives all observations together and returns whatever point
                    // toys it chose to add; each one inherits the packet's simulated flag.
                    var addedToys = trigger.OnObservationUpdate(bld, obs, instrument);
                    addedToys.ForEach(targ => targ.Simulated = isSimulated);
                    pointsPlaced.AddRange(addedToys);
                    connector.MeasurementPlacement.OnPointsTriggered(pointsPlaced);
                }
                else
                {
                    foreach (var pak_data in ptData)
                    {
                        var obs = MakeObservationFromProbeMeasurement(connector, pak_data, offsets, OffsetTransform);
                        // For each point, placement chooses the feature and geometry type. A false
                        // result or a null feature skips that point silently.
                        if (measPlace.GetMeasuredPointPlacement(obs, out var feature, out var geomType))
                        {
                            if (feature is null)
                            {
                                continue;
                            }

                            Metrology.Observation replacedObservation = null;

                            // If the feature offers a point whose observation can be replaced, the
                            // new observation replaces it and placement is told the old and new
                            // observations. Otherwise a new measurement is added, and a failed add
                            // skips the point.
                            var pointToy = Metrology.MetrologyBuilding.GetCandidateForObservationReplacement(feature);

                            if (pointToy is null)
                            {
                                pointToy = bld.AddMeasurement(feature, geomType, obs, instrument)?.Data as Metrology.TargetToy;
                                if (pointToy is null)
                                {
                                    continue;
                                }
                            }
                            else
                            {
                                replacedObservation = pointToy.ReplaceObservation(bld, obs, true);
                                connector.MeasurementPlacement.OnObservationReplaced(pointToy, replacedObservation, obs);
                            }

                            pointToy.Simulated = isSimulated;
                            pointsPlaced.Add(pointToy);

                            // The second argument tells placement whether this point replaced an
                            // earlier observation.
                            measPlace.OnMeasuredPointPlaced(pointToy, replacedObservation != null);

                            // Feature bounds computed immediately, because there can be a stream of points involved. Need to make sure it's not thrown off by a mere 50ms hiccup.
                            pointToy.Compute(new Framework.ComputeInformation(bld, null, CancellationToken.None, false));
                        }
                    }
                }

                // The packet is forwarded, the points marked dirty and the sweep flag set only
                // when at least one point was placed.
                if (pointsPlaced.Any())
                {
                    connector.AddToOutgoingQueue(pak);
                    bld.ComputeEngine.MarkDirty(pointsPlaced);
                    _sweepNeededAtEndOfBatch = true;
                }
            }

            // Reached after both cloud and point placement. The last point of the packet also
            // drives the live probe position, and a fresh InstPakProbeUpdate is queued when a
            // position could be computed.
            if( UpdateProbe(connector, pak.data) )
            {
                connector.AddToOutgoingQueue(new InstPakProbeUpdate());
            }
        }

        /// <summary>
        /// Packets with a null connector or null data are ignored, and so is every update while the
        /// latch is unarmed. A successful update disarms the latch, while an update that yields no
        /// position leaves it armed for the next one.
        /// </summary>
        private void HandleProbeUpdate(InstPakProbeUpdate pak)
        {
            var connector = pak.Connector;

            if (connector is null || pak.data is null)
            {
                return;
            }

            if( !connector.AllowUpdatesLatch )
            {
                return;
            }

            if (UpdateProbe(connector, pak.data))
            {
                connector.AllowUpdatesLatch = false;
                connector.AddToOutgoingQueue(new InstPakProbeUpdate());
            }
        }

        /// <summary>
        /// Returns the new mesh cubby, or null when the connector or mesh data is missing. The mesh
        /// is scaled into building units in place and stored as world data. It is then moved by the
        /// instrument's InstTrans, and the connector's InstrumentChangeQueueOut, not its outgoing
        /// queue, is told about the new destination. HandleMeasFile reuses this method for STL
        /// imports.
        /// </summary>
        private Framework.Cubby HandleMeshData(InstPakMeshData pak)
        {
            var inst_meas = pak.data;
            var connector = pak.Connector;

            if (connector is null || inst_meas.meshData is null)
            {
                return null;
            }

            inst_meas.meshData.Scale(connector.InstrumentToBuildingLengthUnits);

            var added_cubby = bld.AddMesh(Metrology.Strings.Mesh, pak.Connector.BuildingInstrument);
            var mesh = (Metrology.MeshToy)added_cubby.GetToy();
            mesh.SetMeshDataInWorld(inst_meas.meshData);
            mesh.TransformToy(pak.Connector.BuildingInstrument.InstTrans);

            connector.InstrumentChangeQueueOut.Enqueue(new InstPakMadeNewMeshDestination { newDestination = added_cubby });

            return added_cubby;
        }

        private void HandleScanMeasurement(InstPakScanMeasurement pak)
        {
            var inst_meas = pak.data;
            var connector = pak.Connector;

            // Chunks arriving before a ScanStarted signal, or after ScanStopped, are dropped.
            if (connector is null || !connector.ScanningInProcess)
            {
                return;
            }

            var scanChunk = inst_meas.ScanChunk;
            var instrument = connector.BuildingInstrument;
            var scanPass = connector.DestinationScanPass;
            if (scanPass is null)
            {
                // When cloud operations are blocked, the lens is told to clear its buffer and an
                // entitlement issue is reported; no pass is created.
                if(Metrology.ProviderStubHub.Entitlement.IsBlockingCloudOperations)
                {
                    connector.AddToOutgoingQueue(new InstPakScanBufferAction { operation = InstPakScanBufferAction.Operation.Clear });
                    connector.AddToOutgoingQueue(new InstPakEntitlementIssue { issue = EntitlementIssues.ScanningBlocked });
                    return;
                }

                // Without a parent from placement the chunk is dropped. The parent is then cast to
                // CloudWithInputs, so placement must return a cloud.
                if (!connector.MeasurementPlacement.GetScanPassPlacement(out var parent) || parent is null)
                {
                    return;
                }

                connector.DestinationCloud = (Metrology.Physical_Toys.CloudWithInputs)parent;

                // Only for a cloud with no nested inputs yet. A scanline chunk carrying qualities
                // or intensities while the FilterMeltaRio setting is on queues a five-second
                // message.
                if (connector.DestinationCloud.GetInputCloudsAndScanPassesNested().Count == 0)
                {
                    if (scanChunk.IsScanline && bld.SettingsBucket.FilterMeltaRio)
                    {
                        if (scanChunk.HasQualities || scanChunk.HasIntensities)
                        {
                            var msg = new Framework.GeneralMessage(Metrology.Strings.CloudMetadataWillBeHidden, TimeSpan.FromSeconds(5));
                            BuildingChangeQueueOut.Enqueue(msg);
                        }
                    }
                }

                // Scan passes always use zero planar and radial offsets.
                scanPass = AddNewDestinationScanPass(bld, connector, 0, 0, connector.DestinationCloud, inst_meas.Simulated);
            }
            else
            {
                // A pass that is no longer attached to a building drops the chunk without
                // forwarding it.
                if( scanPass.GetBuilding() == null)
                {
                    return;
                }
            }

            // The packet is forwarded before its chunk is scaled and added to the pass.
            pak.Connector.AddToOutgoingQueue(pak);

            scanChunk.Scale(connector.InstrumentToBuildingLengthUnits);
            scanPass.AddChunk(scanChunk);

            if (scanChunk.IsScanline)
            {
                // We can't query the scan filter outside of the lens,
                // because it keeps both filtered and unfiltered meltario. Thus we send a PointCount
                // from the lens, and the -1 (=undecided) case is handled below

                int pointCount;
                if (scanPass.StripeFilterEnabled)
                {
                    pointCount = scanPass.PointCount;
                }
                else
                {
                    pointCount = scanPass.RawPointCount;
                }
                connector.AddToOutgoingQueue(new InstPakScanBufferUpdate(pointCount));

                // Only scanline chunks update the instrument's last frame and last chunk here;
                // other chunk kinds are stored in the pass only.
                instrument.LastFrameUpdate = scanChunk.ScannerTransform;
                instrument.LastScanChunk = scanChunk;

                // Let the lens know to send a scan update for UI rendering
                connector.AddToOutgoingQueue(new InstPakScanUpdate());
            }
        }

        /// <summary>
        /// Ignores a null connector. Otherwise it clears the instrument's last chunk, closes any
        /// open pass and always sends -1, the undecided count, even when no pass was open.
        /// </summary>
        private void HandleCommitScanBufferWithPlacement(InstrumentConnector connector)
        {
            if (connector is null)
            {
                return;
            }

            connector.BuildingInstrument.LastScanChunk = null;

            // May or may not have been the case that ScanStopped arrived prior to buffer clear
            FinishScanPassIfApplicable(connector);

            connector.AddToOutgoingQueue(new InstPakScanBufferUpdate(-1));
        }

        /// <summary>
        /// Update chunks are scaled and kept as the instrument's LastScanChunk but never added to
        /// any pass. When the chunk has no ScannerTransform, the frame is left as is and nothing is
        /// forwarded.
        /// </summary>
        private static void HandleScanUpdate(InstPakScanUpdate pak)
        {
            var instrument = pak.Connector.BuildingInstrument;
            var scanChunk = pak.data.ScanChunk;
            scanChunk.Scale(pak.Connector.InstrumentToBuildingLengthUnits);
            instrument.LastScanChunk = scanChunk;

            var xform = scanChunk.ScannerTransform;

            if (xform is null)
            {
                return;
            }

            instrument.LastFrameUpdate = xform;
            pak.Connector.AddToOutgoingQueue(new InstPakScanUpdate());
        }

        /// <summary>
        /// Maps ScanStarted and ScanStopped onto ScanningInProcess, which gates
        /// HandleScanMeasurement; other signal values leave the flag unchanged, and the packet is
        /// forwarded in every case.
        /// </summary>
        private static void HandleScanSignal(InstPakScanSignal pak)
        {
            if (pak.Connector is not null)
            {
                if(pak.signal == InstPakScanSignal.Signal.ScanStarted)
                {
                    pak.Connector.ScanningInProcess = true;
                }
                else if (pak.signal == InstPakScanSignal.Signal.ScanStopped)
                {
                    pak.Connector.ScanningInProcess = false;
                }
            }
            pak.Connector.AddToOutgoingQueue(pak);
        }

        /// <summary>
        /// Each file type queues a begin notification tagged with filePath, then imports the file.
        /// Afterwards the file is deleted and a completion notification with the same path is
        /// queued, followed by the event. An unknown type throws before the deletion, so that file
        /// stays on disk and the event is not raised.
        /// </summary>
        private void HandleMeasFile(string filePath, MeasuredFileType fileType, InstrumentConnector connector)
        {
            List<Framework.Cubby> addedCubbies = new();

            Framework.GeneralMessage notifyBegin;
            switch (fileType)
            {
                case MeasuredFileType.geometry:
                    notifyBegin = new Framework.GeneralMessage(string.Format(Metrology.Strings.ImportingGeometry, filePath), TimeSpan.Zero, false, filePath);
                    bld.AddNotificationToQueue(notifyBegin);

                    // assume that they will come in such a way that we want them to be appended. They will barf onto the working frame.
                    addedCubbies.AddRange(CreateFeatureFromMeasuredData(filePath, connector.BuildingInstrument));
                    break;

                case MeasuredFileType.pointcloud:
                    notifyBegin = new Framework.GeneralMessage(string.Format(Metrology.Strings.ImportingCloud, filePath), TimeSpan.Zero, false, filePath);
                    bld.AddNotificationToQueue(notifyBegin);

                    // Point cloud files are parsed as space-delimited X Y Z I J K in millimetres
                    // and imported as measurements of the connector's instrument. They use a
                    // default-constructed transform, and the returned list replaces the empty one.
                    addedCubbies = bld.ImportFile(
                        filePath,
                        new Import.FileParseDetails
                        {
                            ImportType = Import.ImportType.CloudPoints,
                            FileUnits = new UnitsProfile { LengthUnits = UnitOfLength.UnitType.Millimeters },
                            DelimeterType = Import.DelimeterType.Space,
                            FieldsToImport = new List<Import.ImportField> { Import.ImportField.X, Import.ImportField.Y, Import.ImportField.Z, Import.ImportField.I, Import.ImportField.J, Import.ImportField.K }
                        },
                        new Import.ImportTargetOptions
                        {
                            ImportAsMeasurements = true,
                            MeasurementInstrument = connector.BuildingInstrument
                        },
                        new NTransform()
                    );
                    // The sweep is requested immediately instead of through the end-of-batch flag.
                    bld.ComputeEngine.RequestSweep();
                    break;

                case MeasuredFileType.mesh:
                    notifyBegin = new Framework.GeneralMessage(string.Format(Metrology.Strings.ImportingMesh, filePath), TimeSpan.Zero, false, filePath);
                    bld.AddNotificationToQueue(notifyBegin);

                    var mesh = new NMesh();
                    // A successful binary STL load is wrapped in a synthetic mesh packet.
                    // HandleMeshData then applies the same scaling, instrument transform and
                    // destination notice as live mesh data. A failed load queues a five-second
                    // message and adds nothing.
                    if(mesh.ImportBinarySTL(filePath))
                    {
                        var meshPak = new InstPakMeshData
                        {
                            Connector = connector,
                            data = new Measurement(false) { meshData = mesh }
                        };
                        addedCubbies.Add(HandleMeshData(meshPak));
                    }
                    else
                    {
                        var message_notification = new Framework.GeneralMessage($"Could not Import Binary STL {filePath}", TimeSpan.FromSeconds(5));
                        BuildingChangeQueueOut.Enqueue(message_notification);
                    }
                    break;

                default: throw new InvalidOperationException("Tried to process an invalid measurement file!");
            }

            // Deletion failures are swallowed so that the completion notification and the event
            // still happen.
            try
            {
                File.Delete(filePath);
            }
            catch { }

            // An empty text, the same filePath and the trailing true mark this as the completion
            // counterpart of the begin notification.
            var notifyComplete = new Framework.GeneralMessage(string.Empty, TimeSpan.Zero, false, filePath, true);
            bld.AddNotificationToQueue(notifyComplete);

            OnImportedGeometryComplete?.Invoke(addedCubbies);
        }

        /// <summary>
        /// The instrument's kinematic model is replaced only when the packet carries transforms;
        /// the packet is forwarded either way.
        /// </summary>
        private void HandleModelUpdate(InstPakModelUpdate pak)
        {
            if (pak.transforms != null)
            {
                var frames = pak.transforms.ToList();
                pak.Connector.BuildingInstrument.LastKinematicModel = frames;
            }
            pak.Connector.AddToOutgoingQueue(pak);
        }


        /// <summary>
        /// Builds an observation from the 3D point, the directions, humidity and RMS, and Scale
        /// converts its lengths to building units. Temperature goes through the connector's
        /// conversion and pressure is multiplied by the connector's factor, each only when present.
        /// A 6D pose overrides the point with the translation of the scaled pose times
        /// offsetTransform and rotates the probing direction by offsetTransform.
        /// </summary>
        private static Metrology.ObservationXyz MakeObservationFromProbeMeasurement(InstrumentConnector connector, ProbeMeasurement meas, Metrology.TargetOffsets offsets, NTransform offsetTransform)
        {
            var obs = new Metrology.ObservationXyz
            {
                Measurement = meas.point3d,
                ProbingDirection = meas.probingDirection,
                ApproachDirection = meas.approachVector,
                Humidity = meas.humidity,
                SamplingRms = meas.rms,
            };

            obs.Scale(connector.InstrumentToBuildingLengthUnits);
            
            if (meas.temperature != null)
            {
                obs.Temperature = connector.ConvertToBuildingTemperature(meas.temperature.Value);
            }

            if (meas.pressure != null)
            {
                obs.Pressure = connector.InstrumentToBuildingPressureUnits * meas.pressure.Value;
            }

            if (meas.timeStamp != null)
            {
                obs.TimeStamp = meas.timeStamp.Value;
            }

            obs.Offsets = offsets;

            if (meas.point6d != null)
            {
                var transformMeas = new NTransform(meas.point6d);
                transformMeas.ScaleTranslation(connector.InstrumentToBuildingLengthUnits);
                // Example: a pose translation of (100, 0, 0) with a length factor of 0.001 becomes
                // (0.1, 0, 0) before offsetTransform is applied on the right.
                obs.Measurement = (transformMeas * offsetTransform).GetTranslation();
                obs.ProbingDirection = offsetTransform.MultiplyRot(obs.ProbingDirection);
            }

            return obs;
        }

        /// <summary>
        /// Uses a copy of the 6D pose when one exists. Otherwise it builds a transform from
        /// point3d, normalized point3d and the unit Z vector. The translation is then scaled to
        /// building units and offsetTransform is applied on the right.
        /// </summary>
        private static NTransform MakeProbeTransformFromProbeMeasurement(InstrumentConnector connector, ProbeMeasurement meas, NTransform offsetTransform)
        {
            var xformProbe = meas.point6d?.MakeCopy() ?? new NTransform(meas.point3d, meas.point3d.Normalize(), new NVector3(0, 0, 1));
            xformProbe.ScaleTranslation(connector.InstrumentToBuildingLengthUnits);
            return xformProbe * offsetTransform;
        }

        /// <summary>
        /// Only the last point of the measurement counts. False is returned for an empty list, for
        /// a last item that is not a ProbeMeasurement, or when the building cannot compute a
        /// position. On success the instrument's position and frame and the connector's
        /// LastUpdatesMeasurement are all replaced.
        /// </summary>
        private bool UpdateProbe(InstrumentConnector connector, Measurement instMeas)
        {
            if (instMeas.pointData.LastOrDefault() is not ProbeMeasurement last_meas)
            {
                return false;
            }

            var instrument = connector.BuildingInstrument;

            var offsets = connector.MeasurementPlacement.GetMeasuredPointTargetOffsets();
            var obs = MakeObservationFromProbeMeasurement(connector, last_meas, offsets, OffsetTransform);

            if (!bld.ComputePositionUpdate(obs, instrument, out var targetTmp))
            {
                return false;
            }

            instrument.LastPositionUpdate = targetTmp;
            connector.LastUpdatesMeasurement = instMeas;
            instrument.LastFrameUpdate = MakeProbeTransformFromProbeMeasurement(connector, last_meas, OffsetTransform);
            return true;
        }

        /// <summary>
        /// For each point with a 6D pose, it optionally sleeps and then imports the file named on
        /// the command line as comma-delimited XYZ millimetres. The cloud is placed by that point's
        /// probe transform and a sweep is demanded at once. Points without a pose are skipped, and
        /// the command line is parsed again on every call.
        /// </summary>
        private void HandleProbeMeasurementFromGelSight(InstrumentConnector connector, List<ProbeMeasurement> ptData)
        {
            var (filepath, sleep_ms) = GetCommandLineArgsForGelSightParams();
            foreach (var pm in ptData)
            {
                if (pm.point6d != null)
                {
                    var xform = MakeProbeTransformFromProbeMeasurement(connector, pm, OffsetTransform);
                    if(sleep_ms > 0)
                    {
                        Thread.Sleep(sleep_ms);
                    }

                    bld.ImportFile(
                        filepath,
                        new Import.FileParseDetails
                        {
                            ImportType = Import.ImportType.CloudPoints,
                            FileUnits = new UnitsProfile { LengthUnits = UnitOfLength.UnitType.Millimeters },
                            DelimeterType = Import.DelimeterType.Comma,
                            FieldsToImport = new List<Import.ImportField> { Import.ImportField.X, Import.ImportField.Y, Import.ImportField.Z }
                        },
                        new Import.ImportTargetOptions
                        {
                            ImportAsMeasurements = true,
                            MeasurementInstrument = connector.BuildingInstrument
                        },
                        xform
                    );
                    bld.ComputeEngine.DemandSweep();
                }
            }
        }

        /// <summary>
        /// Returns (null, int.MinValue) when the flag argument is absent or the named file does not
        /// exist. The argument after the flag supplies the path after its first '=', and the one
        /// after that supplies the sleep time. For example, "file=points.csv sleep=200" gives
        /// ("points.csv", 200). Without a sleep argument the value stays int.MinValue, so the
        /// caller never sleeps.
        /// </summary>
        private (string, int) GetCommandLineArgsForGelSightParams()
        {
            var commandLineArgs = Environment.GetCommandLineArgs().ToList();
            string filepath = string.Empty;
            int sleep_ms = int.MinValue;
            int cmdLineArg = commandLineArgs.FindIndex(s => s.Equals("-dev:ENABLE_GELSIGHT_PROBING_MEASUREMENT"));
            if (cmdLineArg < 0)
            {
                return (null, int.MinValue);
            }

            if (commandLineArgs.Count > cmdLineArg + 1)
            {
                filepath = commandLineArgs[cmdLineArg + 1].Split('=')[1];
                if (!File.Exists(filepath))
                {
                    return (null, int.MinValue);
                }
            }

            if (commandLineArgs.Count > cmdLineArg + 2)
            {
                sleep_ms = Convert.ToInt32(commandLineArgs[cmdLineArg + 2].Split('=').Last());
            }

            return (filepath, sleep_ms);
        }

        /// <summary>
        /// Reads one feature per line. A type letter comes first, then space-separated fields: 1 to
        /// 3 give a millimetre position and 4 to 6 a normal, both mapped from the working frame to
        /// world. The fields after that depend on the type. Each feature becomes a construction
        /// under a Circles or Slots node, created on first use, and its geometry toy goes into that
        /// construction's input bucket.
        /// </summary>
        private List<Framework.Cubby> CreateFeatureFromMeasuredData(string filePath, Metrology.Instrument instrument)
        {
            List<Framework.Cubby> addedCubbies = new();

            using (var reader = new StreamReader(File.OpenRead(filePath), Encoding.UTF8, true))
            {
                do
                {
                    // Reads line by line until end of stream; a null line is skipped.
                    string line = reader.ReadLine();
                    if (line != null)
                    {
                        char elementType = line[0]; // 'g' or 's' or 'c' or 'r'
                        var dims = line.Split(' ').ToList();

                        // feature is assumed to give millimeters
                        double x = Convert.ToDouble(dims[1], CultureInfo.InvariantCulture).Convert(UnitOfLength.UnitType.Millimeters, UnitOfLength.UnitType.Meters);
                        double y = Convert.ToDouble(dims[2], CultureInfo.InvariantCulture).Convert(UnitOfLength.UnitType.Millimeters, UnitOfLength.UnitType.Meters);
                        double z = Convert.ToDouble(dims[3], CultureInfo.InvariantCulture).Convert(UnitOfLength.UnitType.Millimeters, UnitOfLength.UnitType.Meters);
                        var v0 = new NVector3(x, y, z);
                        v0 = v0.MapPointToWorld(bld.Converter.WorkingFrame);

                        double fnx = Convert.ToDouble(dims[4], CultureInfo.InvariantCulture);
                        double fny = Convert.ToDouble(dims[5], CultureInfo.InvariantCulture);
                        double fnz = Convert.ToDouble(dims[6], CultureInfo.InvariantCulture);
                        var normal = new NVector3(fnx, fny, fnz).Normalize();
                        normal = normal.MapDirectionToWorld(bld.Converter.WorkingFrame);

                        var baseTransform = new NTransform();

                        Metrology.Construction constructionToy;
                        Framework.Toy geomToy;
                        Metrology.InputBucket bucket;
                        Framework.Cubby added_cubby;

                        switch (elementType)
                        {
                            // Circle
                            case 'c':
                            {
                                // Looks up the node by name among the data node's direct children,
                                // so every circle from every file shares one node.
                                var circles = bld.Context.DataNode.GetDirectChildToysOfType<Metrology.Node>().FirstOrDefault(n => n.Name == Metrology.Strings.Circles);
                                if (circles == null)
                                {
                                    circles = (Metrology.Node)bld.AddNode(bld.Context.DataNode, Metrology.Strings.Circles).GetToy();
                                }

                                baseTransform.SetOriginAndZAxis(v0, normal);

                                var circleBehavior = new Metrology.CircleBehavior();
                                added_cubby = bld.AddConstruction(circles, circleBehavior.DescriptiveName + "1", circleBehavior);
                                constructionToy = (Metrology.Construction)added_cubby.GetToy();
                                var constructionCircle = new Metrology.CircleToy { Name = circleBehavior.DescriptiveName + "Geom" };
                                geomToy = constructionCircle;
                                var circleGeom = (Circle)constructionCircle.GetGeometry();
                                circleGeom.Transform = baseTransform;

                                // Field 7 is the radius, converted from millimetres to metres.
                                circleGeom.Radius = Convert.ToDouble(dims[7], CultureInfo.InvariantCulture).Convert(UnitOfLength.UnitType.Millimeters, UnitOfLength.UnitType.Meters);
                                constructionCircle.SetContributor(instrument);

                                break;
                            }

                            // Gap
                            case 'g':
                            case 's':
                            case 'r':
                            {
                                var slots = bld.Context.DataNode.GetDirectChildToysOfType<Metrology.Node>().FirstOrDefault(n => n.Name == Metrology.Strings.Slots);
                                if(slots == null)
                                {
                                    slots = (Metrology.Node)bld.AddNode(bld.Context.DataNode, Metrology.Strings.Slots).GetToy();
                                }

                                var slotBehavior = new Metrology.SlotBehavior();
                                added_cubby = bld.AddConstruction(slots, slotBehavior.DescriptiveName + "1", slotBehavior);
                                constructionToy = (Metrology.Construction)added_cubby.GetToy();
                                var slotSettings = ((Metrology.SlotBehaviorSettings)((Metrology.Construction)added_cubby.GetToy()).Behavior.Settings);

                                var constructionSlot = new Metrology.SlotToy { Name = slotBehavior.DescriptiveName + "Geom" };
                                geomToy = constructionSlot;
                                var slotGeom = (Slot)constructionSlot.GetGeometry();

                                // Fields 7 to 9 give the clock direction, normalized and mapped to
                                // world, which fixes the slot's X axis around the normal.
                                double dx = Convert.ToDouble(dims[7], CultureInfo.InvariantCulture);
                                double dy = Convert.ToDouble(dims[8], CultureInfo.InvariantCulture);
                                double dz = Convert.ToDouble(dims[9], CultureInfo.InvariantCulture);
                                var clockDir = new NVector3(dx, dy, dz).Normalize();
                                clockDir = clockDir.MapDirectionToWorld(bld.Converter.WorkingFrame);
                                baseTransform.SetOriginZAxisAndClockX(v0, normal, clockDir);

                                switch(elementType)
                                {
                                    case 'g':
                                        slotSettings.SlotType = slotGeom.SlotType = Slot.TypeOfSlot.Gap;
                                        double length = Convert.ToDouble(dims[10], CultureInfo.InvariantCulture).Convert(UnitOfLength.UnitType.Millimeters, UnitOfLength.UnitType.Meters);
                                        double width = Convert.ToDouble(dims[11], CultureInfo.InvariantCulture).Convert(UnitOfLength.UnitType.Millimeters, UnitOfLength.UnitType.Meters);
                                        // The stored length includes the width. Example: length 10
                                        // and width 2 millimetres give Length 0.012 and Width
                                        // 0.002 metres.
                                        length += width;
                                        slotGeom.Length = length;
                                        slotGeom.Width = width;
                                        break;

                                    case 's':
                                        slotSettings.SlotType = slotGeom.SlotType = Slot.TypeOfSlot.Step;
                                        slotGeom.Length = Convert.ToDouble(dims[10], CultureInfo.InvariantCulture).Convert(UnitOfLength.UnitType.Millimeters, UnitOfLength.UnitType.Meters);
                                        // Step slots from 's' lines are square: field 10 sets both
                                        // length and width.
                                        slotGeom.Width = slotGeom.Length;
                                        break;

                                    case 'r':
                                        slotSettings.SlotType = slotGeom.SlotType = Slot.TypeOfSlot.Step;
                                        // Lines with fewer than 15 fields read length and width
                                        // from fields 10 and 11, while longer lines read them from
                                        // fields 13 and 14.
                                        if(dims.Count < 15)
                                        {
                                            slotGeom.Length = Convert.ToDouble(dims[10], CultureInfo.InvariantCulture).Convert(UnitOfLength.UnitType.Millimeters, UnitOfLength.UnitType.Meters);
                                            slotGeom.Width = Convert.ToDouble(dims[11], CultureInfo.InvariantCulture).Convert(UnitOfLength.UnitType.Millimeters, UnitOfLength.UnitType.Meters);
                                        }
                                        else
                                        {
                                            slotGeom.Length = Convert.ToDouble(dims[13], CultureInfo.InvariantCulture).Convert(UnitOfLength.UnitType.Millimeters, UnitOfLength.UnitType.Meters);
                                            slotGeom.Width = Convert.ToDouble(dims[14], CultureInfo.InvariantCulture).Convert(UnitOfLength.UnitType.Millimeters, UnitOfLength.UnitType.Meters);
                                        }
                                        break;
                                }
                                slotGeom.Transform = baseTransform;
                                constructionSlot.SetContributor(instrument);
                                break;
                            }

                            default:
                                // Any other letter jumps to the loop condition, so that line adds
                                // nothing and the file continues.
                                continue;
                        }

                        // The geometry toy is placed in the construction's input bucket, and the
                        // construction's cubby is what gets reported.
                        bucket = constructionToy.GetInputBucket();
                        bld.AddCubby(bucket, geomToy);

                        addedCubbies.Add(added_cubby);
                    }
                } while (!reader.EndOfStream);

                // One sweep is requested after all lines, even when no feature was added.
                bld.ComputeEngine.RequestSweep();

                return addedCubbies;
            }
        }

        /// <summary>
        /// Disposes the outgoing queue, then shuts down every registered connector; the list itself
        /// is not cleared.
        /// </summary>
        public void Dispose()
        {
            BuildingChangeQueueOut.Dispose();

            foreach (var connector in Connectors)
            {
                connector.ShutDown();
            }
        }
    }
}
