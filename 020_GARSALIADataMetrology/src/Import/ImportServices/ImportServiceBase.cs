/*
 * Drives the import of parsed results into the building tree one at a time and leaves the
 * per-shape work to CreateCubbies. ImportData can first create a container named after the source.
 * It then places each result under a group node found or created by GroupName, picks a name unique
 * among its siblings, and calls CreateCubbies. Subclasses then call AddPhysicalToy, which
 * positions the toy and attaches it under _effectiveParent. That shared field is the hand-off
 * between the loop and AddPhysicalToy.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;

namespace GARSALIA.Data.Metrology.Import.ImportServices;

/// <summary>
/// OfType filters the mixed Results list down to T, so entries of other result types are skipped.
/// </summary>
public abstract class ImportServiceBase<T> where T : ImportResultBase
{
    private readonly CancellationToken _cancelToken;
    protected readonly IUpdateProgress? _updateProgress;

    /// <summary>
    /// The node the next toy attaches to. It is reset for each import and moved by the loop as
    /// group names change.
    /// </summary>
    protected Cubby? _effectiveParent;

    public abstract string DefaultNamePrefix { get; }

    protected ImportServiceBase(CancellationToken cancelToken = default, IUpdateProgress? updateProgress = null)
    {
        _cancelToken = cancelToken;
        _updateProgress = updateProgress;
    }

    /// <summary>
    /// Returns the container, if one is made, followed by the subclass cubbies in input order.
    /// Group nodes are not included.
    /// </summary>
    public virtual List<Cubby> ImportData(
        MetrologyBuilding building,
        NTransform importFrame,
        ImportResults dataToImport,
        ImportTargetOptions targetOptions,
        Cubby? parent = null,
        bool addUnderNode = false)
    {
        List<Cubby> importedCubbies = [];
        Dictionary<string, Cubby> groupLookup = [];
        _effectiveParent = null;

        // Replaces the caller's parent with a new container: a point group for ungrouped point
        // imports, or a plain node otherwise.
        if (addUnderNode)
        {
            if (dataToImport.ImportType == ImportType.Points && !dataToImport.ShouldGroupData)
                parent = building.AddPointGroup(dataToImport.SourceName);
            else
                parent = building.AddNode(dataToImport.SourceName);
            Building.GiveToyUniqueNameUsingThingAugmenter(parent.GetToy(), dataToImport.SourceName);
            importedCubbies.Add(parent!);
        }

        var allImportResults = dataToImport.Results.OfType<T>().ToList();
        // The first result alone decides whether names are used, and an empty list counts as
        // named.
        bool hasNames = !allImportResults.Any() || allImportResults[0].Name is not null;
        // When a fresh container is made for unnamed results, the index-based names go in without
        // a sibling check.
        bool addUnderParent = !addUnderNode || hasNames;
        HashSet<string>? namesAlreadyInUse = null;


        for (int i = 0; i < allImportResults.Count; i++)
        {
            var importResult = allImportResults[i];
            // Cancellation returns what has been made so far. Progress starts at half: with 4
            // results, the first reports 4/8 and the last 7/8.
            if (_cancelToken.IsCancellationRequested)
                return importedCubbies;

            //Update the progress
            _updateProgress?.UpdateProgress((ulong)(i + allImportResults.Count), (ulong)(allImportResults.Count * 2)); // results get added later in a separate non-threaded call


            if (!string.IsNullOrEmpty(importResult.GroupName))
            {
                // Going back to a known group rebuilds its name set from its current children,
                // which include toys added earlier in this run.
                if (groupLookup.TryGetValue(importResult.GroupName, out var cubby))
                {
                    _effectiveParent = cubby;
                    if (addUnderParent)
                        namesAlreadyInUse = new HashSet<string>(_effectiveParent.Data.GetDirectChildToys().Select(t => t.Name));
                }
                else
                {
                    // New groups are created under parent, so parent must be non-null whenever
                    // group names appear.
                    _effectiveParent = dataToImport.ImportType == ImportType.Points
                        ? building.AddPointGroup(parent!, importResult.GroupName)
                        : building.AddNode(parent!, importResult.GroupName);
                    groupLookup.Add(importResult.GroupName, _effectiveParent);
                    if (addUnderParent)
                        namesAlreadyInUse = new HashSet<string>();
                }
            }
            else if (parent != _effectiveParent) //no group name
            {
                //This is a new node with no group name, so set the effective parent back to the parent
                if (addUnderParent)
                    namesAlreadyInUse = new HashSet<string>(parent!.Data.GetDirectChildToys().Select(t => t.Name));
                _effectiveParent = parent;
            }


            string resultName;

            // An unnamed result gets the prefix plus a 1-based index, so prefix P at i = 2 gives
            // P3.
            if (!hasNames || importResult.Name == string.Empty)
            {
                resultName = $"{DefaultNamePrefix}{i + 1}";
            }
            else
            {
                resultName = Building.PurifyName(importResult.Name);
            }

            if (addUnderParent)
            {
                // The name is incremented until it is free, then reserved so later siblings skip
                // it.
                while (namesAlreadyInUse!.Contains(resultName))
                    resultName = resultName.IncrementName(1);
                namesAlreadyInUse.Add(resultName);
            }


            importedCubbies.AddRange(CreateCubbies(importResult, building, importFrame, dataToImport.FileUnits, dataToImport.ImportType, targetOptions, resultName));
        }

        return importedCubbies;
    }

    /// <summary>
    /// Builds the cubbies for one result under the given name.
    /// </summary>
    protected abstract List<Cubby> CreateCubbies(T importResult, MetrologyBuilding building, NTransform importFrame, UnitsProfile fileUnits, ImportType importType, ImportTargetOptions targetOptions, string name);

    protected List<Cubby> AddPhysicalToy(PhysToyImportResultsBase importResult, PhysicalToy physToy, UnitsProfile fileUnits, NTransform importFrame, DisplayConverter converter, ImportTargetOptions targetOptions)
    {
        NTransform newTransform = new NTransform();
        // The position is converted to building units first, then moved by the import frame.
        NVector3 point = importResult.Point.Convert(fileUnits.LengthUnits, converter.BuildingUnits.LengthUnits);

        point = importFrame * point;


        NAngleVector angleVector = importResult.AngleVector;
        if (importResult.HasNormal)
        {
            var normal = importFrame.MultiplyRot(importResult.Normal).Normalize();
            newTransform.SetOriginAndZAxis(point, normal);
        }
        // Because && binds before ||, this runs whenever angles exist, overriding a normal-based
        // rotation. It also runs when neither angles nor a normal is given, using default angles.
        if (!importResult.HasNormal && angleVector == null || angleVector != null)
        {
            if (angleVector == null)
                angleVector = new NAngleVector();

            newTransform.SetTranslation(ref point);
            // Convert is called on a copy, not on the result's own vector.
            NAngleVector angleVectorTMP = new NAngleVector(angleVector.rX, angleVector.rY, angleVector.rZ);
            angleVectorTMP.Convert(fileUnits, converter.BuildingUnits);
            NTransform cubbyRotationTransform = new NTransform(angleVectorTMP.rX, angleVectorTMP.rY, angleVectorTMP.rZ);
            NTransform cloudContribution = new NTransform();
            // The rotation is the import frame's rotation composed with the file's angles.
            cloudContribution.MultiplyRot(importFrame, cubbyRotationTransform);
            newTransform.SetRotation(cloudContribution.GetRotation());
        }


        physToy.Transform = newTransform;


        var cubby = new Cubby(physToy);
        // _effectiveParent must already be set by ImportData or by the caller.
        _effectiveParent!.Data.AddChild(cubby);

        return [cubby];
    }
}
