/*
 * Converts legacy cloud objects in a building into scan passes. Each converter builds a
 * ScanPassToy and puts it, or a new CloudWithInputs container that holds it, in the old toy's
 * place in the tree. It then registers that swap with the serializer passed in, so references to
 * the old object resolve to the replacement. Point data is then repackaged as ScanChunks. The
 * measured-cloud path reads the points from one of three in-memory cloud data layouts. The cloud
 * path reads the points from the cloud and also reads a per-serial .temp binary file with a
 * timestamp, an optional 4x4 transform and optional scan-line index lists, and it renames any
 * .pass file to the new serial number.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.Cloud_Stuff;
using GARSALIA.Data.Metrology.Physical_Toys;

namespace GARSALIA.Data.Metrology
{
    /// <summary>Root object of all digital metrology data. Save this file for future access.</summary>
    public partial class MetrologyBuilding : Building
    {
        public enum PointConversionMode
        {
            NoSelection,
            SetAsNominal,
            SetAsInput,
            CreateEdgePoint,
            AsNominal,
            None
        }

        /// <summary>Converts a legacy measured cloud toy into a scan pass, wrapping it in a cloud container where its holder requires one</summary>
        private ScanPassToy ConvertMeasuredCloudToyToScanPass(MeasuredCloudToy mct, BlurSerializer s)
        {
            // The grandparent of the legacy toy decides which of three placements is used.
            var par = mct.GetParent().GetParent();
            var instrument = (Instrument)mct.GetPrescribedChildsToy(PrescribedChild.Instrument);

            ScanPassToy newScanPass;
            // The grandparent is already a cloud container, so the scan pass replaces the old toy
            // directly and the old toy's children are dropped.
            if (par is CloudWithInputs)
            {
                newScanPass = new ScanPassToy(mct.Name, false, ProviderStubHub.CloudOperations.GetNormalStripeFilterConfiguration(), 0, 0);
                newScanPass.SetInstrument(instrument);
                ReplaceToyKeepingExistingHolders(mct, newScanPass, ToySwapChildrenAction.DropChildren, true);
                s.RegisterSwappedObject(mct, newScanPass);
            }
            else if (par is Construction && (par.GetParent() as Toy)?.GetFirstHolderOfMe().ChildTag == PrescribedChild.LinkInputChild)
            {
                // The grandparent is a construction fed through a link-input slot, so a new
                // container takes the old toy's place and the scan pass is created inside it. The
                // swap is registered to the container, not to the pass.
                var co = new CloudWithInputs(Strings.Cloud + "1", 0, SettingsBucket.PreserveRawDataOnSave);
                co.MakeRequiredChildren();
                ReplaceToyKeepingExistingHolders(mct, co, ToySwapChildrenAction.DropChildren, true);
                s.RegisterSwappedObject(mct, co);
                newScanPass = (ScanPassToy)AddScanPass(co, mct.Name, instrument, 0, 0).Data;
            }
            else
            {
                // In every other case the scan pass replaces the old toy directly, the same way as
                // in the container case.
                newScanPass = new ScanPassToy(mct.Name, false, ProviderStubHub.CloudOperations.GetNormalStripeFilterConfiguration(), 0, 0);
                newScanPass.SetInstrument(instrument);
                ReplaceToyKeepingExistingHolders(mct, newScanPass, ToySwapChildrenAction.DropChildren, true);
                s.RegisterSwappedObject(mct, newScanPass);
            }

            // Only these three data types are converted. Any other type leaves the scan pass with
            // no chunks set.
            switch (mct.CloudData)
            {
                case CloudDataScanLines lines:
                    {
                        // Each legacy line becomes its own chunk with its scanner frame and
                        // points, without intensities or qualities.
                        var theirLines = lines.GetNScannedPointCloudAsReference().Lines;
                        var ourLines = new List<ScanChunk>(theirLines.Count);
                        foreach (var line in theirLines)
                        {
                            ScanChunk newSL = new ScanChunk(true, line.scannerFrame, line.points,
                                null, null, null);
                            ourLines.Add(newSL);
                        }

                        newScanPass.SetChunksForLegacyUseOnly(
                            ourLines,
                            false,
                            mct.TimeStamp ?? DateTime.Now);
                        break;
                    }
                case CloudDataVoxel vox:
                    {
                        var scanDirs = vox.GetAllScanDirections();
                        var scanVectors = new List<NVector3f>(scanDirs.Count);
                        foreach (var nPointFloat in scanDirs)
                        {
                            // Each direction is negated component-wise. For example, (0, 0, 1)
                            // becomes (0, 0, -1).
                            scanVectors.Add(new NVector3f(-nPointFloat.x, -nPointFloat.y, -nPointFloat.z));
                        }

                        // All voxel points and their reversed directions go into a single chunk.
                        var chunk = new ScanChunk(vox.GetAllPoints(), scanVectors, null, null);

                        newScanPass.SetChunksForLegacyUseOnly(
                            [chunk],
                            false,
                            mct.TimeStamp ?? DateTime.Now);
                        break;
                    }
                case CloudDataPoints measuredPointData:
                    {
                        var theDirs = measuredPointData.GetAllScanDirections();
                        List<NVector3f> dirs;
                        if (theDirs != null)
                        {
                            dirs = new List<NVector3f>(theDirs.Count);
                            foreach (var nPointFloat in theDirs)
                            {
                                dirs.Add(new NVector3f(-nPointFloat.x, -nPointFloat.y, -nPointFloat.z));
                            }
                        }
                        else
                        {
                            // If the data has no directions, the chunk gets null rather than an
                            // empty list.
                            dirs = null;
                        }

                        var chunk = new ScanChunk(measuredPointData.GetAllPoints(), dirs, null, null);

                        newScanPass.SetChunksForLegacyUseOnly(
                            [chunk],
                            false,
                            mct.TimeStamp ?? DateTime.Now);
                        break;
                    }
            }

            // The legacy wedge-to-base transform becomes the scan pass's adjustment transform. It
            // is set after the chunks.
            newScanPass.AdjustmentTransform = mct.WedgedCloudToCloudBase;

            return newScanPass;
        }

        /// <summary>Scan pass that was either marked as the input of a construction or replaced as a child of a cloud continer</summary>
        private ScanPassToy ConvertCloudToScanPass(Cloud measuredCloud, BlurSerializer s)
        {
            ScanPassToy newScanPass;
            // The cloud is already inside a container, so it is replaced in place and its children
            // are moved, not dropped. The planar and radial offsets are carried over.
            if (measuredCloud.GetParent().GetParent() is CloudWithInputs)
            {
                newScanPass = new ScanPassToy(measuredCloud.Name, false, ProviderStubHub.CloudOperations.GetNormalStripeFilterConfiguration(), measuredCloud.PlanarOffset, measuredCloud.RadialOffset);
                ReplaceToyKeepingExistingHolders(measuredCloud, newScanPass, ToySwapChildrenAction.MoveChildren, true);
                s.RegisterSwappedObject(measuredCloud, newScanPass);
            }
            else
            {
                //this cub will be removed after the replace
                var cub = measuredCloud.GetFirstHolderOfMe();

                //this cub connects the old input link
                var inputCub = measuredCloud.GetPrescribedChild(PrescribedChild.RawInput);

                //get instrument to replicate in new scanpass
                var instrument = (Instrument)measuredCloud.GetDirectContributors().First();

                //create new cloud container
                var cloudContiner = (CloudWithInputs)AddCloudWithInputs((Toy)measuredCloud.GetParent(), Strings.Cloud + "1", 0, false, SettingsBucket.PreserveRawDataOnSave).Data;

                // The new scan pass gets the old cloud's name, its instrument and its planar and
                // radial offsets.
                newScanPass = (ScanPassToy)AddScanPass(cloudContiner, measuredCloud.Name, instrument, measuredCloud.PlanarOffset, measuredCloud.RadialOffset).Data;

                //disconnect old input link
                RemoveCubby(inputCub);

                //add the scanpass to this cloud container, removing the old link
                ReplaceToyKeepingExistingHolders(measuredCloud, cloudContiner, ToySwapChildrenAction.DropChildren, true);
                // References to the old cloud will resolve to the new container, not to the scan
                // pass inside it.
                s.RegisterSwappedObject(measuredCloud, cloudContiner);

                //remove the cub connecting it to the old input link, now disconnected from the scanpass only
                RemoveCubby(cub);
            }

            newScanPass.Simulated = measuredCloud.Simulated;

            //wrap chunk lists into new ones for a chunk
            var allPoints = measuredCloud.GetAllPointsInCloudFrameAsReference();
            // These lists are read by reference from the old cloud. The intensity and quality
            // lists may be null, and then chunks are built without them.
            var allDirs = measuredCloud.GetAllDirectionsInCloudFrameAsReference();
            var allIntensity = measuredCloud.GetAllIntensitiesAsReference();
            var allQualities = measuredCloud.GetAllQualitiesAsReference();

            //check if cloud has had old temp file so we can move it over to the accepted on save
            var oldFilePath = Path.Combine(ScanPassToy.PassFolder, $"{measuredCloud.SerialNumber}.pass");
            // This flag is later passed to SetChunksForLegacyUseOnly, which tells it that a .pass
            // file now exists under the new serial number.
            var oldFileExists = false;
            if (File.Exists(oldFilePath))
            {
                var newFilePath = Path.Combine(ScanPassToy.PassFolder, $"{newScanPass.SerialNumber}.pass");
                // File.Move throws if a file with the new serial name already exists.
                File.Move(oldFilePath, newFilePath);
                oldFileExists = true;
            }

            //Load raw data, point, dir, intensity, quality, and info abt wedges
            var tempFilePath = Path.Combine(ScanPassToy.PassFolder, $"{measuredCloud.SerialNumber}.temp");
            var chunks = new List<ScanChunk>();

            // The .temp file must exist, because FileMode.Open throws otherwise. The file is
            // deleted only after it has been read in full.
            using (var f = new FileStream(tempFilePath, FileMode.Open))
            {
                using (var bi = new BinaryReader(f))
                {
                    // The file layout starts with a DateTime stored as Int64. Next comes a double
                    // that is either double.MaxValue, meaning no matrix follows, or the first of
                    // 16 row-major matrix values.
                    var time = DateTime.FromBinary(bi.ReadInt64());
                    var tempVal = bi.ReadDouble();
                    if (tempVal != double.MaxValue)
                    {
                        var arr = new double[16];
                        arr[0] = tempVal;
                        for (var i = 1; i < 16; i++)
                        {
                            arr[i] = bi.ReadDouble();
                        }

                        var matrix = NTransform.FromRowMajorArray(arr);
                        var preToCloudTrans = matrix.ToScalingTransform();
                        // An identity result is not applied, so the scan pass keeps the adjustment
                        // transform it already has.
                        if (((NTransform)preToCloudTrans).IsIdentity() == false)
                        {
                            newScanPass.AdjustmentTransform = preToCloudTrans;
                        }
                    }

                    //get dict of info
                    var hasWedgeInfo = bi.ReadByte() == 1;
                    // A flag byte of 1 marks scan-line data. That data is only parsed when the
                    // cloud has directions. Otherwise the rest of the file is ignored and all
                    // points form one chunk.
                    if (hasWedgeInfo && allDirs != null)
                    {
                        //get lines
                        var scanLineNum = bi.ReadInt32();
                        // Each line record is an Int32 count followed by that many Int32 point
                        // indices, and a count of int.MinValue ends the list.
                        while (scanLineNum != int.MinValue)
                        {
                            var lDirs = new List<NVector3>(scanLineNum);
                            var lInts = allIntensity != null ? new List<byte>(scanLineNum) : null;
                            var lQual = allQualities != null ? new List<byte>(scanLineNum) : null;

                            var scannerDir = NVector3.Invalid;

                            for (var i = 0; i < scanLineNum; i++)
                            {
                                var ind = bi.ReadInt32();
                                // A skipped index has already been read, so the stream stays
                                // aligned with the next record.
                                if (ind == -1 || ind >= allPoints.Count)
                                {
                                    continue;
                                }

                                // The scanner direction starts invalid and is set once per line,
                                // from the reversed direction of the line's first usable point.
                                if (double.IsNaN(scannerDir.x))
                                {
                                    var theDir = allDirs[ind];
                                    theDir = theDir.Reverse();

                                    scannerDir = theDir.ToNVector3();
                                }

                                //add obs to list
                                lDirs.Add(allPoints[ind]);

                                //add ints and quals
                                lInts?.Add(allIntensity[ind]);
                                // The points, intensities and qualities stay index-aligned because
                                // all three take the same index.
                                lQual?.Add(allQualities[ind]);
                            }

                            // A line whose indices were all skipped produces no chunk.
                            if (lDirs.Count > 0)
                            {
                                //form chunk
                                var scannerVector = new NTransform(lDirs.Avg(), scannerDir);

                                // The scanner frame sits at the average of the line's points and
                                // faces along the captured direction. For example, the points
                                // (0,0,0) and (2,0,0) place it at (1,0,0).
                                chunks.Add(new ScanChunk(true, scannerVector, lDirs, lInts, lQual, null));
                            }

                            // The next count is read here, which is either another line or the
                            // int.MinValue terminator.
                            scanLineNum = bi.ReadInt32();
                        }
                    }
                    else
                    {
                        //no bundled info, just add what we know
                        chunks.Add(new ScanChunk(allPoints, allDirs, allIntensity, allQualities));
                    }

                    // If every line was empty, the scan pass receives an empty chunk list.
                    newScanPass.SetChunksForLegacyUseOnly(chunks, oldFileExists, time);
                }
            }

            //delete raw data temp file
            File.Delete(tempFilePath);
            // If reading the .temp file threw, execution never reaches the delete above, so the
            // file stays on disk.
            return newScanPass;
        }
    }
}
