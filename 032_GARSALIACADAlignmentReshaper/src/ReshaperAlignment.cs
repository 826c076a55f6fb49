using System.Diagnostics;
using System.Linq;
using System.Runtime;
using System.Threading;
using GARSALIA.CADAlignment;
using GARSALIA.Core;
using GARSALIA.Core.ExtensionMethods;
using GARSALIA.Reshaper.Common;
using GARSALIA.Logging;
using valradex;
using valradex.Algo.Approximation;
using valradex.Data;
using valradex.Data.Cloud;
using valradex.Data.Surface;
using valradex.Math;
using valradex.Math.Algebra;
using valradex.Point;

namespace GARSALIA.CADAlignment.Reshaper;

//
// Alignment Procedures.
//
internal class ReshaperAlignment
{
    #region Fields...

    static readonly ILogIt logger = LogItFactory.Instance.GetLogger("ReshaperAlignment");

    #endregion

    #region Public Methods...

    /// <summary>
    /// Builds a library cloud from the given points, keeping their order. The conversion runs in
    /// parallel into a fixed array, but the points are added one at a time in index order, so cloud
    /// index i matches points[i].
    /// </summary>
    public static IMGCloud MakeCorrespondingCloud( IList<NVector3> points )
    {
        IMGCloud targetCloud = new MGCloud();
        // The array is filled by index from many threads. Each slot is written once, so no locking
        // is needed.
        var converted = new MGPointT<double>[points.Count]; // We cannot pass IList to MGCloud.AddPointInMemory().
        System.Threading.Tasks.Parallel.For( 0, points.Count, i =>
        {
            converted[i] = new MGPointT<double>( points[i].x, points[i].y, points[i].z );
        } );

        // Points are appended one by one because the append call is not used from several threads
        // here.
        for( int i = 0; i < points.Count; i++ )
        {
            targetCloud.AddPointInMemory( converted[i] );
        }

        return targetCloud;
    }

    /// <summary>
    /// Builds one cloud per scan, in parallel across scans. Each task fills only its own cloud, so
    /// no cloud is shared between threads. result[i] always holds scans[i], in the same order as
    /// the input.
    /// </summary>
    private MGCloud[] MakeScanClouds( List<NVector3>[] scans )
    {
        var result = new MGCloud[scans.Length];

        System.Threading.Tasks.Parallel.For( 0, scans.Length, i =>
        {
            MGCloud tcloud = new MGCloud();
            result[i] = tcloud;

            foreach( var pt in scans[i] )
            {
                tcloud.AddPointInMemory( new MGPointT<double>( pt.x, pt.y, pt.z ) );
            }
        } );

        return result;
    }

    /// <summary>
    /// Does the same as MakeCorrespondingCloud for the reference side: a parallel conversion, then
    /// a serial append in index order.
    /// </summary>
    private IMGCloud MakeReferenceCloud( IList<NVector3> pts )
    {
        IMGCloud srcCloud = new MGCloud();

        var converted = new MGPointT<double>[pts.Count]; // We cannot pass IList to MGCloud.AddPointInMemory().
        System.Threading.Tasks.Parallel.For( 0, pts.Count, i =>
        {
            var pt = pts[i];
            converted[i] = new MGPointT<double>( pt.x, pt.y, pt.z );
        } );

        for( int i = 0; i < pts.Count; i++ )
        {
            srcCloud.AddPointInMemory( converted[i] );
        }

        return srcCloud;
    }

    /// <summary>
    /// Aligns measured data to the reference and writes the combined rigid transform into trans.
    /// measuredInput is changed in place by every applied matrix. residuals must hold at least 8
    /// entries, and the last pass's errors overwrite those of earlier passes. Returns false on null
    /// input, on an exception, on an inertia failure, or when a pass returns no usable matrix.
    /// </summary>
    public bool MeshAlignment( IMGComp measuredInput, IMGComp referenceInput,
        NScalingTransform trans,
        double offSurfaceFilterForPreciseAlign, double probeRadius, int repeatCount, double[] residuals,
        bool InertiaAlignFirst,
        CancellationToken cancelToken,
       string debugFolderPath = null)
    {
        Stopwatch sw = Stopwatch.StartNew();
        if( measuredInput == null || referenceInput == null )
        {
            return false;
        }

        List<IMMatrix3x4> listOfAlignMatrix = new List<IMMatrix3x4>();
        int retcode = 0;

        // The optional inertia pre-alignment gives a coarse start. When it is skipped, an identity
        // matrix still fills slot 0, so the list always starts with exactly one entry.
        if( InertiaAlignFirst )
        {
            IMMatrix3x4 bestFitMatrix = new MMatrix3x4();
            var progressHandler = new RSProgressCancelHandler( cancelToken, "InertialAlignment", 10, false );
            try
            {
                retcode = ( new MMatrixFitStatic() ).BestFitInertia( bestFitMatrix, referenceInput, measuredInput, progressHandler.GetThermometer() );
            }
            catch( Exception ex )
            {
                logger.Error( $"CAUGHT: MeshAlignment inertial fit: {ex} " );

                return false;
            }

            if( retcode != 0 )
            {
                logger.Trace( $"(RSH)             Best Fit Inertia Failed {retcode}" );
                return false;
            }

            logger.Trace( $"(RSH)             Best Fit Inertia Suceeded" );
            sw.Restart();
            listOfAlignMatrix.Add( bestFitMatrix );
            // The data is moved before the passes start, so every later matrix is relative to the
            // already-moved cloud. The matrices are composed in order further down.
            measuredInput.Transform( bestFitMatrix ); // apply the transform to the data
        }
        else
        {
            IMMatrix3x4 bestFitMatrix = new MMatrix3x4();
            bestFitMatrix.InitIdentity();
            listOfAlignMatrix.Add( bestFitMatrix );
        }

        // This is the distance threshold for pass 0. Passes after the first replace it with
        // offSurfaceFilterForPreciseAlign.
        float offSurfaceFilter = 20;
        // this is the offsurface filter for the initial pass.
        // it was originally 40f that seemed to be bringing in outliers that isnt
        // process excessively long.  Looking on other places, the RSH
        // sample codes it as 20 or 30. 
        // according to rsh api documentation, is the distance, to the surface, the point
        // can reach to be included in the sample
        // Since the incCloud Overload in RSHAPI_Manual_cd/001_rshapi/RSH_HTML_Manual/html/pts_8h.html
        // has a parameter to do this.

        float deltaProbeRadius = (float)probeRadius;

        // This value selects a best fit on all elements. The cloud-to-cloud and multi-scan fits
        // use 1 instead.
        int bestFitType = 0; // best fit on all

        // Only bit 1 is set, so the value is 2.
        uint OptBitMask = 1 << 1;
        // (1<<1) is rotation

        // turn desigated transformation flags by set the related bits
        // (1<<2) is scaling;
        // (1<<3) is shear;
        // (1<<4) is perpectiveness
        // (1<<5) is dimetric
        // (1<<6) is anisotropy
        // (1<<7) is stretching
        // (1<<8) is tapering
        // (1<<9) is 3DScaling, for anisotropy

        // it is described in \RSHAPI_Manual_cd\001_rshapi\RSH_API_Manual_en\3_API_definitions.htm
        uint OptNumber = 63;
        // Pass 0 uses 0. Later passes raise it to 2, together with the narrower filter.
        int Optimize = 0;

        // The debug dump of the measured cloud before any best-fit pass is written only when it is
        // a cloud. If the inertia fit ran, it is already applied at this point.
        if( debugFolderPath != null )
        {
            if( measuredInput is IMGCloud cloudBefore )
            {
                cloudBefore.SaveNSD( Path.Combine( debugFolderPath, "cloud-before-best-fit.nsd" ), null );
                var cldBefore = new MPointCloud( new MGCloud( cloudBefore ) );

                var (beforePoints, beforeDirs) = Operations.ConvertCloudFromReshaper( cldBefore );

                if( beforePoints.HasElements() )
                {
                    File.WriteAllLines( Path.Combine( debugFolderPath, "cloud-before-best-fit.csv" ), beforePoints.Select( pt => $"{pt.x},{pt.y},{pt.z}" ) );
                    if( beforeDirs.HasElements() && beforeDirs.Count == beforePoints.Count )
                    {
                        var beforeLines = ListExtensions.CreateListWithSize<string>( beforePoints.Count );
                        for( int l = 0; l < beforePoints.Count; l++ )
                        {
                            beforeLines[l] = $"{beforePoints[l].x},{beforePoints[l].y},{beforePoints[l].z},{beforeDirs[l].x},{beforeDirs[l].y},{beforeDirs[l].z}";
                        }
                        File.WriteAllLines( Path.Combine( debugFolderPath, "cloud-before-best-fit-with-dirs.csv" ), beforeLines );
                    }
                }
            }
        }

        // repeatCount 0 means no second pass with fine window filter
        // repeatCount of 2 means do a second pass
        // repeatCount of 3 means do three times of second pass on selection subsequent fit
        // i think this is the "precise alignment" though haven't observed 
        // appreciably better alignment, since offsurface filter is half of before on latter passes.
        for( int i = 0; i < repeatCount; i++ )
        {
            // From the second pass on, the caller's filter is used together with the higher
            // optimize setting.
            if( i > 0 )
            {
                offSurfaceFilter = ( float )offSurfaceFilterForPreciseAlign;
                Optimize = 2;
            }
            logger.Trace( $"(RSH)             Best Fit Compute Pass {i}" );
            // The reference comes first and the measured data second. The matrix at index 1 of the
            // result is therefore the one for the measured data.
            List<IMGComp> toFitElements = new List<IMGComp>();
            toFitElements.Add( referenceInput );
            toFitElements.Add( measuredInput );
            List<IMMatrix3x4> bestFitMatrixList = new List<IMMatrix3x4>();
            double[] fittingError = new double[8];
            var progressHandler = new RSProgressCancelHandler( cancelToken, "MeshAlignment", 10, false );
            try
            {
                retcode = ( new MMatrixFitStatic() ).BestFitCompute( toFitElements, /* mesh to scan + the related scanns */
                    bestFitMatrixList, /* no out: array of result matrices which represents alignment */
                    offSurfaceFilter, /* RSH filter parameter */
                    deltaProbeRadius, /* RSH filter ProbeRadius parameter */
                    bestFitType, /* fit TypeOfBestFit which is 0 in ergonomics */
                    Optimize, /* RSH upper limit; default is 2 - 2 on in loop */
                    progressHandler.GetThermometer(), /* progress handle IProgressHandler as IThermometer */
                    OptBitMask, /* RSH optimize flags - position first */
                    fittingError, /* RSH resLists error - return values */
                    OptNumber, /* RSH constraints as the constraints bitmask 0 is no constraint */
                    null, /* RSH MGPointT<double> bc */
                    null  /* RSH MGVectorT<double> dir */
                    );
                // The debug log is appended on every pass, so a reused folder keeps growing across
                // runs.
                if( debugFolderPath != null )
                {
                    File.AppendAllLines( Path.Combine( debugFolderPath, "log.txt" ),
                       new List<string> {
                            $">>> rsh.Also.Approximation.MMatrixFitStatic.BestFitCompute(",
                            $"       ThresDist={offSurfaceFilter}",
                            $"       DeltaProbeRadius={deltaProbeRadius}",
                            $"       BestFitType={bestFitType}",
                            $"       optimize={Optimize}",
                            $"       OptBitMask={OptBitMask}",
                            $"       ConstraintBitMask={OptNumber}",
                            $"    ), returned {retcode}",
                            $"    FittingError = ",
                            $"        {fittingError[0]}",
                            $"        {fittingError[1]}",
                            $"        {fittingError[2]}",
                            $"        {fittingError[3]}",
                            $"        {fittingError[4]}",
                            $"        {fittingError[5]}",
                            $"        {fittingError[6]}",
                            $"        {fittingError[7]}",
                           } );
                    List<string> matrixLines = new List<string>();
                    for( int j = 0; j < bestFitMatrixList.Count; j++ )
                    {
                        IMMatrix3x4 matrix = bestFitMatrixList[j];
                        matrixLines.Add( $"    BestFitMatrix[{j}]" );
                        var translationThis = matrix.GetTranslationVector();
                        matrixLines.Add( $"        translation: {translationThis.X},{translationThis.Y},{translationThis.Z}" );
                        var rotationmatrixThis = matrix.GetRotationMatrix();
                        MGVectorT<double> axisThis = new MGVectorT<double>();
                        Double angleThis = 0;
                        rotationmatrixThis.ToAxisAngle(
                            ref axisThis,
                            ref angleThis );
                        matrixLines.Add( $"        axis angle: axis: {axisThis.X},{axisThis.Y},{axisThis.Z}, angle: {angleThis}" );
                    }

                    File.AppendAllLines( Path.Combine( debugFolderPath, "log.txt" ),
                       matrixLines );
                }
            }
            catch( Exception ex )
            {
                logger.Error( $"CAUGHT: MeshAlignment cloud fit: {ex} " );

                return false;
            }

            logger.Debug( $"(RSH)             Best Fit Compute {sw.Elapsed}" );
            sw.Restart();
            // A failing return code is only logged here and the pass carries on. Its residuals are
            // still copied, and a matrix is applied if one was returned.
            if( retcode != 0 )
            {
                logger.Trace( $"(RSH)             Best Fit Compute Pass {i} Failed" );
                logger.Debug( "Precise Alignment Failed" );
            }

            logger.Trace( $"(RSH)             Best Fit Compute Pass {i} Suceed" );
            for( int idx = 0; idx < 8; idx++ )
            {
                residuals[idx] = fittingError[idx];
                logger.Trace( $"fittingError {idx} {fittingError[idx]} " );
            }
            // When fewer than two matrices come back, the pass adds nothing to the list. The count
            // check below then makes the whole call return false.
            if( bestFitMatrixList.Count() >= 2 )
            {
                // only one matrix returned per best fit pair.
                listOfAlignMatrix.Add( bestFitMatrixList[1] );
                // The data is moved so that the next pass starts from this result.
                measuredInput.Transform( bestFitMatrixList[1] ); // apply the transform to the data for the next pass.
            }
            if( debugFolderPath != null )
            {
                if( measuredInput is IMGCloud cloud )
                {
                    // This check is always true inside the pattern match.
                    if( cloud != null )
                    {
                        cloud.SaveNSD( Path.Combine( debugFolderPath, $"cloud-after-best-fit-{i}.nsd" ), null );
                    }
                    var cld = new MPointCloud( new MGCloud( cloud ) );

                    var (reshPoints, reshDirs) = Operations.ConvertCloudFromReshaper( cld );

                    if( reshPoints.HasElements() )
                    {
                        File.WriteAllLines( Path.Combine( debugFolderPath, $"cloud-after-best-fit-{i}.csv" ), reshPoints.Select( pt => $"{pt.x},{pt.y},{pt.z}" ) );
                        if( reshDirs.HasElements() && reshDirs.Count == reshPoints.Count )
                        {
                            var cloudlines = ListExtensions.CreateListWithSize<string>( reshPoints.Count );
                            for( int l = 0; l < reshPoints.Count; l++ )
                            {
                                cloudlines[l] = $"{reshPoints[l].x},{reshPoints[l].y},{reshPoints[l].z},{reshDirs[l].x},{reshDirs[l].y},{reshDirs[l].z}";
                            }
                            File.WriteAllLines( Path.Combine( debugFolderPath, $"cloud-after-best-fit-with-dirs-{i}.csv" ), cloudlines );
                        }
                    }
                }
            }
        }

        // The list must hold one pre-alignment matrix plus one matrix per pass. For example,
        // repeatCount 3 needs 4 entries.
        if( listOfAlignMatrix.Count != ( repeatCount + 1 ) )
        {
            return false;
        }

        for( int ii = 0; ii < listOfAlignMatrix.Count; ii++ )
        {
            logger.Debug( "(RSH) Matrix " + ii );
            DebugMatrix( listOfAlignMatrix[ii] );
        }

        // Each later matrix is applied onto the running product, starting from the pre-alignment.
        // The result is one transform that is equivalent to all the moves made in sequence.
        IMMatrix3x4 ctmatrix = listOfAlignMatrix[ 0 ];
        IMMatrix3x4 rtmatrix = ctmatrix;
        for( int j = 1; j < listOfAlignMatrix.Count; j++ )
        {
            rtmatrix = listOfAlignMatrix[j].Transform( ctmatrix );
            ctmatrix = rtmatrix;
        }

        MGVectorT<double> translationVector = rtmatrix.GetTranslationVector();
        NVector3 tvector = new NVector3( translationVector.X, translationVector.Y, translationVector.Z );
        trans.SetTranslation( ref tvector );

        IMMatrix3x3 rotationmatrix = rtmatrix.GetRotationMatrix();

        var dirX = rotationmatrix.GetDirX();
        var dirY = rotationmatrix.GetDirY();
        var dirZ = rotationmatrix.GetDirZ();

        // The axes are built from component j of each GetDir vector, which takes the transpose of
        // the direction layout. Each axis is normalized to remove drift from the composition.
        NVector3 xAxis = new NVector3( dirX.X, dirY.X, dirZ.X ).Normalize();
        NVector3 yAxis = new NVector3( dirX.Y, dirY.Y, dirZ.Y ).Normalize();
        NVector3 zAxis = new NVector3( dirX.Z, dirY.Z, dirZ.Z ).Normalize();

        trans.SetAxes( xAxis, yAxis, zAxis );
        if( debugFolderPath != null )
        {
            List<string> lines = new List<string>();
            lines.Add( "totalAlignMatrix");
            lines.Add( $"        translation: {translationVector.X},{translationVector.Y},{translationVector.Z}" );
            MGVectorT<double> axisThis = new MGVectorT<double>();
            Double angleThis = 0;
            rotationmatrix.ToAxisAngle(
                ref axisThis,
                ref angleThis );
            lines.Add( $"        axis angle: axis: {axisThis.X},{axisThis.Y},{axisThis.Z}, angle: {angleThis}" );

            File.AppendAllLines( Path.Combine( debugFolderPath, "log.txt" ), lines );
        }
        return true;
    }

    /// <summary>
    /// Measures the cloud's deviation from the mesh and fills slots 1, 3, 5 and 7 of
    /// residualFormofResults. Deviations outside ±|offSurfaceFilterForPreciseAlign| are dropped
    /// first. If none remain, the array is left untouched and the method still returns true.
    /// </summary>
    public static bool CloudToCADEvaluation( IMGCloud cloud, IMGPolyhedron refPoly, double[] residualFormofResults, double offSurfaceFilterForPreciseAlign )
    {
        int MEMORY_POOL_SIZE = 1000000;
        int MAX_TRI_IN_POOL = 12;
        ProgressDelegate prog = null;
        IMGCloud result = new MGCloud();
        IMMesh mesh = null;
        try
        {
            mesh = new MMesh( new MGPolyhedron( refPoly ) );
            result = cloud.CompareInspectWithMesh( mesh, MEMORY_POOL_SIZE, MAX_TRI_IN_POOL, prog, null, null, 0, null, -2.0 );
        }
        catch( Exception ex )
        {
            logger.Error( "CompareInspectWithMesh - exception caught: " + ex.ToString() );
            return false;
        }
        finally
        {
            // The mesh is disposed on both the success path and the exception path. The comparison
            // result is kept.
            mesh?.Dispose();
        }

        MULongIndex number = result.GetNumber();

        var devVals = new double[number];
        var pts = new MGPointT<double>[number];
        var dirs = new MGVectorT<double>[number];
        double min = 0;
        double max = 0;

        MGCloudExt cloudExt = new MGCloudExt( result );
        cloudExt.GetDeviationValPointsAndNormalTri( devVals, pts, dirs, ref min, ref max );
        // remove deviated points beyond the prequalification window
        var outlierThreshold = Math.Abs( offSurfaceFilterForPreciseAlign );
        // The absolute value of the window is taken, so a negative argument acts like a positive
        // one. The check includes the bound, so a deviation exactly at the bound is kept.
        devVals = devVals.Where( vd => Math.Abs(vd) <= outlierThreshold ).ToArray();


        // populate residual form
        if( devVals.Length > 0 )
        {
            // rms which is root mean square error has been put in [1] position of the result residual list.
            residualFormofResults[1] = devVals.RMS();
            residualFormofResults[3] = devVals.Avg();
            residualFormofResults[5] = devVals.Max();
            // Slot 7 holds the number of points that passed the filter, stored as a double.
            residualFormofResults[7] = devVals.Length;
        }
        return true;
    }

    /// <summary>
    /// Logs the position and axes of a matrix in the same layout used to fill trans. It always
    /// returns true.
    /// </summary>
    private bool DebugMatrix( IMMatrix3x4 matrix )
    {
        MGVectorT<double> translationVector = matrix.GetTranslationVector();
        NVector3 tvector = new NVector3( translationVector.X, translationVector.Y, translationVector.Z );
        logger.Debug( "Alignment Pos  " + tvector.ToString() );

        IMMatrix3x3 rotationmatrix = matrix.GetRotationMatrix();

        var dirX = rotationmatrix.GetDirX();
        var dirY = rotationmatrix.GetDirY();
        var dirZ = rotationmatrix.GetDirZ();

        NVector3 xAxis = new NVector3( dirX.X, dirY.X, dirZ.X ).Normalize();
        NVector3 yAxis = new NVector3( dirX.Y, dirY.Y, dirZ.Y ).Normalize();
        NVector3 zAxis = new NVector3( dirX.Z, dirY.Z, dirZ.Z ).Normalize();

        logger.Debug( "Alignment XAxis  " + xAxis.ToString() );
        logger.Debug( "Alignment YAxis  " + yAxis.ToString() );
        logger.Debug( "Alignment ZAxis  " + zAxis.ToString() );

        return true;
    }

    /// <summary>
    /// Runs a single registration pass between two point lists and writes the moving cloud's
    /// transform into trans. residuals needs at least 8 entries. If fewer than two matrices come
    /// back, trans receives the identity matrix from new MMatrix3x4.
    /// </summary>
    public bool DoCloudToCloudAlignment( IList<NVector3> RefPoints, IList<NVector3> MovePoints,
        NScalingTransform trans,
        double offSurfaceFilterForPreciseAlign, double probeRadius, double[] residuals,
        CancellationToken cancelToken )
    {
        IMGCloud refCloud = MakeReferenceCloud( RefPoints );
        IMGCloud cloud = MakeCorrespondingCloud( MovePoints );
        Stopwatch swTotal = Stopwatch.StartNew();

        Stopwatch sw = Stopwatch.StartNew();
        if( refCloud == null || cloud == null )
        {
            return false;
        }
        int retcode = 0;

        IMMatrix3x4 bestFitMatrix = new MMatrix3x4();

        // Unlike MeshAlignment, this single pass uses the caller's filter directly, with no
        // 20-unit first pass.
        float offSurfaceFilter = ( float )offSurfaceFilterForPreciseAlign;
        // this is the offsurface filter for the initial pass.
        // it was originally 40f that seemed to be bringing in outliers that isnt
        // process excessively long.  Looking on other places, the RSH
        // sample codes it as 20 or 30. 
        // according to rsh api documentation, is the distance, to the surface, the point
        // can reach to be included in the sample
        // Since the ineCloud Overload in RSHAPI_Manual_cd/001_rshapi/RSH_HTML_Manual/html/pts_8h.html
        // has a parameter to do this.

        float deltaProbeRadius = ( float )probeRadius;

        int bestFitType = 1;

        uint OptBitMask = 1 << 1;
        // (1<<1) is rotation

        // turn desigated transformation flags by set the related bits
        // (1<<2) is scaling;
        // (1<<3) is shear;
        // (1<<4) is perpectiveness
        // (1<<5) is dimetric
        // (1<<6) is anisotropy
        // (1<<7) is stretching
        // (1<<8) is tapering
        // (1<<9) is 3DScaling, for anisotropy

        // it is described in \RSHAPI_Manual_cd\001_rshapi\RSH_API_Manual_en\3_API_definitions.htm
        uint OptNumber = 63;
        int Optimize = 2;

        {
            List<IMGComp> toFitElements = new List<IMGComp>();
            // The reference comes first, so index 1 of the result belongs to the moving cloud.
            toFitElements.Add( refCloud );
            toFitElements.Add( cloud );
            List<IMMatrix3x4> bestFitMatrixList = new List<IMMatrix3x4>();
            double[] fittingError = new double[8];
            var progressHandler = new RSProgressCancelHandler( cancelToken, "DoCloudToCloudAlignment", 10, false );
            try
            {
                retcode = ( new MMatrixFitStatic() ).BestFitCompute( toFitElements, /* mesh to scan + the related scanns */
                    bestFitMatrixList, /* no out: array of result matrices which represents alignment */
                    offSurfaceFilter, /* RSH filter parameter */
                    deltaProbeRadius, /* RSH filter ProbeRadius parameter */
                    bestFitType, /* fit TypeOfBestFit which is 0 in ergonomics */
                    Optimize, /* RSH upper limit; default is 2 - 2 on in loop */
                    progressHandler.GetThermometer(), /* progress handle IProgressHandler as IThermometer */
                    OptBitMask, /* RSH optimize flags - position first */
                    fittingError, /* RSH resLists error - return values */
                    OptNumber, /* RSH constraints as the constraints bitmask 0 is no constraint */
                    null, /* RSH MGPointT<double> bc */
                    null  /* RSH MGVectorT<double> dir */
                    );
            }
            catch( Exception ex )
            {
                logger.Error( $"CAUGHT: DoCloudToCloudAlignment: {ex} " );

                return false;
            }

            logger.Debug( $"(RSH)             Best Fit Compute {sw.Elapsed}" );
            sw.Restart();
            if( retcode != 0 )
            {
                logger.Debug( "Precise Alignment Failed" );
                return false;
            }

            for( int idx = 0; idx < 8; idx++ )
            {
                residuals[idx] = fittingError[idx];
            }
            if( bestFitMatrixList.Count() >= 2 )
            {
                // only one matrix returned per best fit pair.
                bestFitMatrix = bestFitMatrixList[1];
            }
        }
        MGVectorT<double> translationVector = bestFitMatrix.GetTranslationVector();
        NVector3 tvector = new NVector3( translationVector.X, translationVector.Y, translationVector.Z );
        trans.SetTranslation( ref tvector );

        IMMatrix3x3 rotationmatrix = bestFitMatrix.GetRotationMatrix();
        var dirX = rotationmatrix.GetDirX();
        var dirY = rotationmatrix.GetDirY();
        var dirZ = rotationmatrix.GetDirZ();

        NVector3 xAxis = new NVector3( dirX.X, dirY.X, dirZ.X ).Normalize();
        NVector3 yAxis = new NVector3( dirX.Y, dirY.Y, dirZ.Y ).Normalize();
        NVector3 zAxis = new NVector3( dirX.Z, dirY.Z, dirZ.Z ).Normalize();

        trans.SetAxes( xAxis, yAxis, zAxis );
        // The clouds are disposed only on the success path. The early returns leave them to the
        // garbage collector.
        refCloud.Dispose();
        cloud.Dispose();

        return true;
    }

    /// <summary>
    /// Registers every scan against the others. Each scan gets its own transform, in input order.
    /// residuals must hold at least 4 entries per scan, for example 12 for 3 scans.
    /// </summary>
    public bool DoMultiScanAlignment( List<NVector3>[] scans, out List<NScalingTransform> trans, double offSurfaceFilterForPreciseAlign
                        , double[] residuals, CancellationToken cancelToken )
    {
        trans = new List<NScalingTransform>();
        MGCloud[] scanClouds = MakeScanClouds( scans );
        if( scanClouds.Any( cld => cld == null ) )
        {
            return false;
        }
        int retCode;

        float offSurfaceFilter = ( float )offSurfaceFilterForPreciseAlign;

        // Selects registration mode, so no scan is the reference and one matrix is expected per
        // scan.
        int bestFitType = 1; // 1 registration, 0 2 way indirect BestFitConstr

        uint OptBitMask = 1 << 1;
        uint OptNumber = 63;
        int Optimize = 2;

        List<IMGComp> toFitElements = new List<IMGComp>(scanClouds.Length);
        toFitElements.AddRange( scanClouds );
        List<IMMatrix3x4> bestFitMatrixList = new List<IMMatrix3x4>();

        // Four error values are kept per scan, so the buffer grows with the number of scans.
        int nAligns = scanClouds.Length * 4;
        double[] fittingError = new double[nAligns];

        var progressHandler = new RSProgressCancelHandler( cancelToken, "DoMultiScanAlignment", 10, false );
        try
        {
            retCode = ( new MMatrixFitStatic() ).BestFitCompute( toFitElements, /* mesh to scan + the related scanns */
                bestFitMatrixList, /* no out: array of result matrices which represents alignment */
                offSurfaceFilter, /* RSH filter parameter */
                0,
                bestFitType, /* fit TypeOfBestFit which is 0 in ergonomics */
                Optimize, /* RSH upper limit; default is 2 - 2 on in loop */
                progressHandler.GetThermometer(), /* progress handle IProgressHandler as IThermometer */
                OptBitMask, /* RSH optimize flags - position first */
                fittingError, /* RSH resLists error - return values */
                OptNumber, /* RSH constraints as the constraints bitmask 0 is no constraint */
                null, /* RSH MGPointT<double> bc */
                null  /* RSH MGVectorT<double> dir */
                );
        }
        catch( Exception ex )
        {
            logger.Error( $"CAUGHT: DoMultiScanAlignment: {ex} " );

            return false;
        }

        if( retCode != 0 )
        {
            logger.Debug( "Precise Scan Registration Failed" );
            return false;
        }

        for( int idx = 0; idx < nAligns; idx++ )
        {
            residuals[idx] = fittingError[idx];
        }
        // Exactly one matrix per scan is required, or the transforms could not be paired with the
        // scans by index.
        if( bestFitMatrixList.Count != scanClouds.Length )
        {
            return false;
        }

        foreach( var mtx in bestFitMatrixList )
        {
            var tr = new NScalingTransform();

            MGVectorT < double> translationVector = mtx.GetTranslationVector();
            NVector3 tvector = new NVector3( translationVector.X, translationVector.Y, translationVector.Z );
            tr.SetTranslation( ref tvector );
            IMMatrix3x3 rotationmatrix = mtx.GetRotationMatrix();
            var dirX = rotationmatrix.GetDirX();
            var dirY = rotationmatrix.GetDirY();
            var dirZ = rotationmatrix.GetDirZ();

            NVector3 xAxis = new NVector3( dirX.X, dirY.X, dirZ.X ).Normalize();
            NVector3 yAxis = new NVector3( dirX.Y, dirY.Y, dirZ.Y ).Normalize();
            NVector3 zAxis = new NVector3( dirX.Z, dirY.Z, dirZ.Z ).Normalize();

            tr.SetAxes( xAxis, yAxis, zAxis );

            // The inverse of each transform is stored, not the fitted matrix itself.
            trans.Add( !tr );
        }

        foreach( var cld in scanClouds )
        {
            cld.Dispose();
        }
        return true;
    }

    #endregion
}
