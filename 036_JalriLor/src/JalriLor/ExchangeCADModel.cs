/*
 * Wraps a native model handle, held as MFP on the ExchangeCADModelImpl kept in the base
 * CADModelImpl, and forwards each query or edit to JalriLor.Operations. Most methods follow one
 * sequence: check Operations.Init, cast the impl and require a non-zero MFP, make the native call,
 * then call GC.KeepAlive(this) before returning. Methods that change faces or rebuild caches flush
 * cached data first. Lengths cross a units boundary in both directions: inputs in the caller's
 * UnitsProfile are scaled into CAD units, and outputs are scaled back. When a step fails, the
 * method returns a default: null, 0, false, -1, an empty string or an empty object, depending on
 * the method.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GARSALIA.Core;
using GARSALIA.CAD;
using GARSALIA.Geometry;
using GARSALIA.GDT;

namespace JalriLor
{
    public class ExchangeCADModel : CADModel
    {
        /// <summary>
        /// Creates a CADModel from the given file and the given units.
        /// 
        /// Note: cadModelImpl may be any valid object whose lifetime will be equal to this CADModel object
        ///       (e.g. parasolids may pass an instance of some C++ object for this parameter).
        /// </summary>
        public ExchangeCADModel(string fileName, CADModelUnits cadUnits, Object cadModelImpl)
        : base(fileName, cadUnits, cadModelImpl)
        {
        }


        /// <summary>
        /// Always returns null, so no copy is made for this model type and callers must handle a
        /// null result.
        /// </summary>
        public override CADModel MakeDeepCopy()
        {
            return null;
        }

        

        /// <summary>
        /// Passes this model and its MFP to Operations.FlushCachedData. With no
        /// ExchangeCADModelImpl or a zero MFP, nothing is flushed. ReverseFaceNormals,
        /// DeleteFacesFromModel and, optionally, PrepareForAnalysis call it before editing the
        /// native model.
        /// </summary>
        private void FlushCachedData()
        {
            ExchangeCADModelImpl cadModelImpl = CADModelImpl as ExchangeCADModelImpl;
            if (cadModelImpl != null && !(cadModelImpl.MFP == 0))
            {
                JalriLor.Operations.FlushCachedData(this, cadModelImpl.MFP);
            }
            else
            {
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Returns a list of intptr values for exchange entities where the path to the entity is equal to "partialFacePath" 
        /// (or partially equal if the last char of partialFacePath is an asterisk).
        /// 
        /// Note: may return NULL.  If so you should check for size() > 0 before using this.
        /// </summary>
        public override List<IntPtr> GetEntityPointersFromPath(string entityPath)
        {
            // When Operations.Init fails, each method here returns its default before reading
            // CADModelImpl. For this method the default is null.
            if (!Operations.Init())
            {
                GC.KeepAlive(this);
                return null;
            }
            List<IntPtr> result = null;
            ExchangeCADModelImpl cadModelImpl = CADModelImpl as ExchangeCADModelImpl;
            // The impl must be an ExchangeCADModelImpl with a non-zero MFP. Otherwise result stays
            // null, exactly as when Init fails.
            if (cadModelImpl != null && !(cadModelImpl.MFP == 0))
            {
                result = JalriLor.Operations.GetExchangeEntitiesFromPath(cadModelImpl.MFP, entityPath);
                // GC.KeepAlive keeps this model reachable up to this point. The garbage collector
                // then cannot reclaim it while native code still works with the raw MFP handle
                // taken from its impl.
                GC.KeepAlive(this);
            }
            else
            {
                GC.KeepAlive(this);
            }
            return result;
        }


        /// <summary>
        /// Reverses the normals of faces having path names contained in the given array (e.g. inner, outer, unconnected, etc.)
        /// </summary>
        /// <param name="facesToReverse">list of cad entity path names to search for matches in</param>
        public override bool ReverseFaceNormals(List<String> facesToReverse, System.Threading.CancellationToken CancelToken)
        {
            if (!Operations.Init())
            {
                GC.KeepAlive(this);
                return false;
            }
            ExchangeCADModelImpl cadModelImpl = CADModelImpl as ExchangeCADModelImpl;
            if (cadModelImpl != null && !(cadModelImpl.MFP == 0))
            {
                // The flush runs before the edit, so cached data built from the old faces is
                // dropped before the faces change.
                FlushCachedData();
                // The EditFaces result is not checked. A return of true means the edit was issued,
                // not that any face in facesToReverse matched.
                JalriLor.Operations.EditFaces(cadModelImpl.MFP, facesToReverse, FaceEditOperation.FlipNormal);
                GC.KeepAlive(this);
                return true;
            }
            GC.KeepAlive(this);
            return false;
        }

        /// <summary>
        /// Deletes faces having path names contained in the given array (e.g. inner, outer, unconnected, etc.)
        /// </summary>
        /// <param name="facesToDelete">list of cad entity path names to search for matches in</param>
        public override bool DeleteFacesFromModel(List<String> facesToDelete, System.Threading.CancellationToken CancelToken)
        {
            if (!Operations.Init())
            {
                GC.KeepAlive(this);
                return false;
            }
            bool result = false;
            ExchangeCADModelImpl cadModelImpl = CADModelImpl as ExchangeCADModelImpl;
            if (cadModelImpl != null && !(cadModelImpl.MFP == 0))
            {
                FlushCachedData();
                // Unlike ReverseFaceNormals, this returns whatever EditFaces reports. It stays
                // false when there is no usable impl.
                result = JalriLor.Operations.EditFaces(cadModelImpl.MFP, facesToDelete, FaceEditOperation.Delete);
                GC.KeepAlive(this);
            }
            else
            {
                GC.KeepAlive(this);
            }
            return result;
        }

        /// <summary>
        /// Call this function once after loading the CADModel to ensure there are no issues with coincident
        /// faces (e.g. separate shells having faces which are too close to each other), that the file we have
        /// was loaded properly (e.g. not a zero-length or corrupted body), and to generate the face boundary cache
        /// and allow us to inspect the faces internally to generate curvature to get extra zones
        /// </summary>
        public override void PrepareForAnalysis(System.Threading.CancellationToken cancelToken, bool flushCachedData = true, bool generateUniqueIDs = true, bool generateCaches = true)
        {
            // The state is reset to None before any check. An Init failure or a missing impl
            // therefore leaves None, not Fail.
            PrepForAnalysisState = CADModel.AnalysisPrepState.None;

            if (!Operations.Init())
            {
                GC.KeepAlive(this);
                return;
            }
            ExchangeCADModelImpl cadModelImpl = CADModelImpl as ExchangeCADModelImpl;
            if (cadModelImpl != null && !(cadModelImpl.MFP == 0))
            {
                if (flushCachedData)
                {
                    FlushCachedData();
                }
                // The flush, ID generation and cache generation run in this order, each behind its
                // own flag. IDs are generated on a freshly flushed model before caches are built.
                if (generateUniqueIDs)
                {
                    JalriLor.Operations.GenerateUniqueIDsForCAD(cadModelImpl.MFP);
                }
                // The state becomes Success or Fail only through this branch. With generateCaches
                // false, the state stays None even though the earlier steps ran.
                if (generateCaches)
                {
                    if (!JalriLor.Operations.GenerateCachesForModel(this, cadModelImpl.MFP, cancelToken))
                    {
                        PrepForAnalysisState = CADModel.AnalysisPrepState.Fail;
                    }
                    else
                    {
                        PrepForAnalysisState = CADModel.AnalysisPrepState.Success;
                    }
                }
            }
            else
            {
                GC.KeepAlive(this);
            }
        }

        public override int GetNumBrepsAndPolyBreps()
        {
            if (!Operations.Init())
            {
                GC.KeepAlive(this);
                return 0;
            }
            int result = 0;
            ExchangeCADModelImpl cadModelImpl = CADModelImpl as ExchangeCADModelImpl;
            if (cadModelImpl != null && !(cadModelImpl.MFP == 0))
            {
                // The count comes straight from Operations. An Init failure or a missing impl
                // gives 0, which callers cannot tell apart from an empty model.
                result = JalriLor.Operations.GetNumBrepsAndPolyBreps(cadModelImpl.MFP);
                GC.KeepAlive(this);
            }
            else
            {
                GC.KeepAlive(this);
            }
            return result;
        }


        public override int GetNumRepItems()
        {
            if (!Operations.Init())
            {
                GC.KeepAlive(this);
                return 0;
            }
            int result = 0;
            ExchangeCADModelImpl cadModelImpl = CADModelImpl as ExchangeCADModelImpl;
            if (cadModelImpl != null && !(cadModelImpl.MFP == 0))
            {
                result = JalriLor.Operations.GetNumRepItems(cadModelImpl.MFP);
                GC.KeepAlive(this);
            }
            else
            {
                GC.KeepAlive(this);
            }
            return result;
        }

        public override CADModel.FaceBoundaryData GetFaceBoundaryData(UnitsProfile unitsProfile, string entityPath, bool outerLoopOnly, double maxOffAxisDistToAddNewPoint)
        {
            // A default-constructed object is returned on every failure path, so callers never
            // receive null from this method.
            CADModel.FaceBoundaryData faceBoundaryData = new CADModel.FaceBoundaryData();
            if (!Operations.Init())
            {
                GC.KeepAlive(this);
                return faceBoundaryData;
            }
            ExchangeCADModelImpl cadModelImpl = CADModelImpl as ExchangeCADModelImpl;
            if (cadModelImpl != null && !(cadModelImpl.MFP == 0))
            {
                // The boundary comes back in CAD units. Scale then converts it into the caller's
                // profile. For example, with a factor of 1000, a point at 0.002 becomes 2.
                double scaleFromCADToUnitsProfile = GetScaleFromCADToUnitsProfile(unitsProfile);
                // maxOffAxisDistToAddNewPoint and unitsProfile are passed to Operations unchanged,
                // without conversion into CAD units here.
                CADModel.FaceBoundaryData faceBoundaryData2 = new CADModel.FaceBoundaryData(JalriLor.Operations.GetFaceBoundaryData(this, cadModelImpl.MFP, entityPath, outerLoopOnly, unitsProfile, maxOffAxisDistToAddNewPoint));
                faceBoundaryData2.Scale(scaleFromCADToUnitsProfile);
                GC.KeepAlive(this);
                return faceBoundaryData2;
            }
            GC.KeepAlive(this);
            return faceBoundaryData;
        }

        public override List<List<Tuple<int, int>>> GetInternalEdgesForFeature(ICollection<String> entityPaths)
        {
            List<List<Tuple<int, int>>> internalEdgesForFeature = new List<List<Tuple<int, int>>>();
            if (!Operations.Init())
            {
                GC.KeepAlive(this);
                return internalEdgesForFeature;
            }
            ExchangeCADModelImpl cadModelImpl = CADModelImpl as ExchangeCADModelImpl;
            if (cadModelImpl != null && !(cadModelImpl.MFP == 0))
            {
                // On success the list from Operations is returned as is. The empty list built
                // above is returned only when Init fails or there is no usable impl.
                return JalriLor.Operations.GetInternalEdgesForFeature(this, cadModelImpl.MFP, entityPaths);
            }
            GC.KeepAlive(this);
            return internalEdgesForFeature;
        }




        /// <summary>
        /// Attempts to extract GD&amp;T from the shape
        /// </summary>
        /// <param name="unitsProfile">units of saved shapes [length,angle,suffix]</param>
        public override List<GARSALIA.GDT.GDTBase> ExtractGDTFromCAD(UnitsProfile unitsProfile, bool proceedOnIgnorableError)
        {
            // This overload uses ProcessingFlags.FacesAndEdges as the processing flags.
            return ExtractGDTFromCAD(unitsProfile, proceedOnIgnorableError, ProcessingFlags.FacesAndEdges);
        }
        public override List<GARSALIA.GDT.GDTBase> ExtractGDTFromCAD(UnitsProfile unitsProfile, bool proceedOnIgnorableError, ProcessingFlags processingFlags)
        {
            if (!Operations.Init())
            {
                GC.KeepAlive(this);
                // An Init failure returns null, but a missing impl or no extracted items returns
                // an empty list. Callers must handle both.
                return null;
            }
            List<GDTBase> extractedGDT = new List<GDTBase>();
            ExchangeCADModelImpl cadModelImpl = CADModelImpl as ExchangeCADModelImpl;
            if (cadModelImpl != null && !(cadModelImpl.MFP == 0))
            {
                var tempGdt = JalriLor.Operations.ExtractGDTFromCAD(this, cadModelImpl.MFP, proceedOnIgnorableError, processingFlags);
                if (tempGdt != null && tempGdt.Count > 0)
                {
                    // One GDTReuseMgr is shared across the whole batch, so every item's Convert
                    // call works with the same manager.
                    var reuseMgr = new GDTReuseMgr();
                    var cadUnitsProfile = GetCADUnitsProfile();
                    foreach (var item in tempGdt)
                    {
                        // Each item is converted from the model's own CAD units profile to the
                        // caller's unitsProfile before it is added.
                        var gdt = item.Convert(cadUnitsProfile, unitsProfile, reuseMgr);
                        extractedGDT.Add(gdt);
                    }
                    GC.KeepAlive(this);
                    return extractedGDT;
                }
                GC.KeepAlive(this);
                return extractedGDT;
            }

            GC.KeepAlive(this);
            return extractedGDT;
        }


        /// <summary>
        /// Enumerates all the cad paths in this model in-order and also gives the type/index of each node for each path (See CADPathTypes.cs)
        /// </summary>
        public override void EnumerateCADPaths(out List<String> pathsInOrder, out Dictionary<String, int> pathTypes, bool facesOnly = false)
        {
            pathsInOrder = null;
            pathTypes = null;
            // Unlike most methods here, this one does not call Operations.Init. Both out lists
            // stay null when there is no usable impl.
            ExchangeCADModelImpl cadModelImpl = CADModelImpl as ExchangeCADModelImpl;
            if (cadModelImpl != null && !(cadModelImpl.MFP == 0))
            {
                Operations.EnumerateCADPaths(cadModelImpl.MFP, out pathsInOrder, out pathTypes, facesOnly);
                GC.KeepAlive(this);
            }
            else
            {
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// This function returns a collection of tree strings for the given cad model.
        /// </summary>
        public override void DumpModelTree(out List<string> results)
        {
            // Like EnumerateCADPaths, this skips Operations.Init. results is left null unless
            // Operations fills it.
            results = null;
            ExchangeCADModelImpl cadModelImpl = CADModelImpl as ExchangeCADModelImpl;
            if (cadModelImpl != null && !(cadModelImpl.MFP == 0))
            {
                Operations.DumpModelTree(cadModelImpl.MFP, out results);
                GC.KeepAlive(this);
            }
            else
            {
                GC.KeepAlive(this);
            }
        }

        public override NMesh CreateMeshFromCADTessellation(UnitsProfile unitsProfile, CADTessellationParams tessParams, bool forceReTessellationToMatchParams, IntPtr specificBrep, 
                                                                 out NTransform specificBrepTransform, bool includeHidden, out bool oneOrMoreFailed, System.Threading.CancellationToken cancelToken)
        {
            oneOrMoreFailed = false;
            // The out values are set first, so every early return leaves oneOrMoreFailed false and
            // a default transform.
            specificBrepTransform = default(NTransform);
            if (!Operations.Init())
            {
                GC.KeepAlive(this);
                return null;
            }
            NMesh nMesh = null;
            ExchangeCADModelImpl cadModelImpl = CADModelImpl as ExchangeCADModelImpl;
            if (cadModelImpl != null && !(cadModelImpl.MFP == 0))
            {
                // The adjustments below are made on a new params object built from tessParams, not
                // on tessParams itself.
                CADTessellationParams tp = new CADTessellationParams(tessParams);
                // The angle tolerance is converted from the profile's angle units into degrees.
                // For example, 0.5 in radians becomes about 28.65.
                tp.AngleToleranceDeg = UnitOfAngle.Convert(tp.AngleToleranceDeg, unitsProfile.AngleUnits, UnitOfAngle.UnitType.Degrees);
                // The edge-length limit is scaled from profile units into CAD units. If the factor
                // is 0.001, a limit of 5 becomes 0.005.
                tp.MaxTriangleEdgeLength = GetScaleFromUnitsProfileToCAD(unitsProfile) * tp.MaxTriangleEdgeLength;
                nMesh = Operations.CreateMeshFromCADTessellation(cadModelImpl.MFP, tp, forceReTessellationToMatchParams, specificBrep, out specificBrepTransform, includeHidden, out oneOrMoreFailed, cancelToken);
                if (nMesh == null)
                {
                    GC.KeepAlive(this);
                    return null;
                }
                // The mesh comes back in CAD units and is scaled into the caller's profile. This
                // is the reverse of the conversion applied to MaxTriangleEdgeLength.
                nMesh.Scale((double)GetScaleFromCADToUnitsProfile(unitsProfile));
                GC.KeepAlive(this);
                return nMesh;
            }
            GC.KeepAlive(this);
            return nMesh;
        }

        public override int GetCADEntityID(IntPtr entity)
        {
            if (!Operations.Init())
            {
                GC.KeepAlive(this);
                return -1;
            }
            // The entity pointer goes straight to Operations, with no check on CADModelImpl or
            // MFP. -1 means Init failed.
            int result = Operations.GetExchangeEntityID(entity);
            GC.KeepAlive(this);
            return result;
        }

        public override void SetCADEntityID(IntPtr entity, int ID)
        {
            if (!Operations.Init())
            {
                GC.KeepAlive(this);
                return;
            }
            // As in GetCADEntityID, only Init is checked before the entity pointer is used.
            Operations.SetExchangeEntityID(entity, ID);
            GC.KeepAlive(this);
        }

        public override string GetCADEntityName(IntPtr entity)
        {
            if (!Operations.Init())
            {
                GC.KeepAlive(this);
                // An empty string means Init failed. Otherwise the name comes directly from
                // Operations.
                return "";
            }
            string result = Operations.GetExchangeEntityName(entity);
            GC.KeepAlive(this);
            return result;
        }

        public override void SetCADEntityName(IntPtr entity, string name)
        {
            if (!Operations.Init())
            {
                GC.KeepAlive(this);
                return;
            }
            Operations.SetExchangeEntityName(entity, name);
            GC.KeepAlive(this);
        }
    }
}
