/*
 * Creates a mesh maker in the building and, when cubbies are supplied, copies the cloud ones into
 * the mesh's input bucket. The mesh cubby is recorded for undo before the copy, which runs as a
 * nested command so it belongs to the same undo step. Input cubbies that do not hold a Cloud are
 * dropped before copying.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Physical_Toys;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    public class CreateMeshCommand : CommandWithToyResult<MeshMaker>
    {
        private readonly string? _customName;

        private readonly List<Cubby>? _inputCubbies;

        public override Exception? CanExecuteException => null;


        public CreateMeshCommand(IFacade facade, string? customName = null, List<Cubby>? inputCubbies = null) : base(facade)
        {
            _customName = customName;
            _inputCubbies = inputCubbies;
        }


        public override void Do(CancellationToken cancelToken = default)
        {
            // Without a custom name, the name is the localized mesh string followed by the digit
            // 1, because the interpolation formats the constant 1.
            var nameMesh = _customName ?? $"{Strings.Mesh}{1}";

            var meshCubby = Building.AddMeshMaker(nameMesh);
            AddToUndo(meshCubby, cancelToken);

            // The cast assumes AddMeshMaker always returns a cubby whose Data is a MeshMaker.
            var mesh = (MeshMaker)meshCubby.Data;

            if (_inputCubbies?.Any() == true)
            {
                // Only clouds are copied, so a selection that holds no Cloud copies an empty list.
                var cubs = ResolveInputCubbies(_inputCubbies);

                var inputBucket = mesh.GetInputBucket();

                var cmd = new CopyCommand(Facade, cubs, inputBucket);

                DoNestedCommand(cmd, cancelToken);
            }

            RequestDirtSweep();
        }

        public override string Description
        {
            get => CommandStrings.Create_Mesh;
            set { }
        }

        /// <summary>
        ///     Keeps only the clouds among the selected cubbies and returns the cubbies that hold them.
        /// </summary>
        private static List<Cubby> ResolveInputCubbies(List<Cubby> selected)
        {
            var selectedToys = selected.Select(cub => cub.GetToy()).ToList();
            // The set removes duplicates, so a cloud selected twice is copied once.
            var ownedSet = new HashSet<Toy>();

            ownedSet.UnionWith(selectedToys.OfType<Cloud>());


            // Get the actual cubbies associated with the toys
            return ownedSet.Select(t => t.GetFirstHolderOfMe()).ToList();
        }
    }
}
