/*
 * Builds one new cloud from point selections taken from existing clouds and adds it to the data
 * tree as an undoable command. Do first rethrows the licence check from CanExecuteException, then
 * merges the selections per source cloud and creates the cloud once. It then wraps that same cloud
 * in a new cubby under the data root or under each given parent cubby, registering each cubby for
 * undo. Finally it marks the cloud dirty in the compute engine and requests a dirt sweep.
 */
using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Instruments.Interface;
using GARSALIA.Meshing;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;
using System.Linq;
using GARSALIA.Core;
using System;
using System.Collections.Generic;
using System.Threading;

namespace UI.BusinessLogic.Commands
{
    public class CreateCloudFromPointsCommand : CommandWithToyResult<Cloud>
    {
        /// <inheritdoc />
        public override Exception CanExecuteException
        {
            get
            {
                // When the entitlement blocks cloud operations this returns a failure exception
                // instead of null, and Do throws it before any tree change.
                if(ProviderStubHub.Entitlement.IsBlockingCloudOperations)
                    return new CommandFailureException(BuildingStrings.License_does_not_include_cloud_operations);

                return null;
            }
        }

        public List<Cubby> ParentCubbies { get;}
        public List<CloudSelection> CloudSelectionsToAdd { get;}

        public CreateCloudFromPointsCommand(IFacade facade, List<CloudSelection> cloudSelectionsToAdd, List<Cubby> parentCubbies = null) : base(facade)
        {
            CloudSelectionsToAdd = cloudSelectionsToAdd;
            ParentCubbies = parentCubbies;
        }

        /// <inheritdoc />
        public override void Do(CancellationToken cancelToken = default)
        {
            if (CanExecuteException != null) throw CanExecuteException;

            // With no selections nothing is created, so undo is turned off rather than left with
            // an empty record.
            if (!CloudSelectionsToAdd.Any())
            {
                CanUndo = false;
                return;
            }

            // Selections of the same cloud are merged: indices {1,2} and {2,5} become one entry
            // {1,2,5}, so each source cloud appears once and repeated indices collapse.
            var combinedSelections = new Dictionary<Cloud, HashSet<int>>();
            foreach (var selection in CloudSelectionsToAdd)
            {
                var cloud = selection.Cloud;
                var indices = selection.SelectedIndices;

                if (combinedSelections.TryGetValue(cloud, out var existingIndices))
                {
                    existingIndices.UnionWith(indices);
                    continue;
                }

                combinedSelections.Add(cloud, indices.ToHashSet());
            }

            var newCloud = Cloud.MakeCloudFromExistingClouds(Strings.Cloud1, combinedSelections);
            if (ParentCubbies == null)
            {
                var cubby = new Cubby(newCloud);
                Building.DataNode.AddChild(cubby);
                AddToUndo(cubby, cancelToken);
            }
            else
            {
                // Each parent gets its own cubby, but all of them hold the same newCloud instance.
                foreach (var cubby in ParentCubbies)
                {
                    var cloudCubby = new Cubby(newCloud);
                    cubby.Data.AddChild(cloudCubby);
                    AddToUndo(cloudCubby, cancelToken);
                }
            }

            Building.ComputeEngine.MarkDirty(newCloud);

            RequestDirtSweep();
        }

        public override string Description { get => CommandStrings.Create_Cloud; set { } }
    }
}
