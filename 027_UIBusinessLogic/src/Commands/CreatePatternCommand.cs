/*
 * Creates a pattern toy under a parent, defaulting to the data node, and copies the given toys
 * into the pattern's features bucket. The new pattern cubby is recorded for undo before the copy
 * runs as a nested command. The nested copy has BlockSweeps set, and this command requests one
 * dirt sweep at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;
using UI.BusinessLogic.Base;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    public class CreatePatternCommand : CommandWithToyResult<PatternToy>
    {
        public CreatePatternCommand(IFacade facade, List<Toy> toysForInput, Cubby? parentCubby = null) : base(facade)
        {
            ToysForInput = toysForInput;
            ParentCubby = parentCubby;
        }

        public override Exception? CanExecuteException => null;

        public List<Toy> ToysForInput { get; }
        public Cubby? ParentCubby { get; }
        /// <summary>
        /// Set before Do to override the default name, which is the localized pattern string
        /// followed by the digit 1.
        /// </summary>
        public string? CustomName { get; set; }

        public override void Do(CancellationToken cancelToken = default)
        {
            var parentToy = ParentCubby?.GetToy() ?? Facade.Building.DataNode;
            // Item1 is the new cubby, used for undo; Item2 is the toy that owns the features
            // bucket.
            var patternToyCubby = Facade.Building.AddPatternToy(parentToy, CustomName ?? $"{Strings.Pattern}{1}");
            
            AddToUndo(patternToyCubby.Item1, cancelToken);
            
            var inputBucket = patternToyCubby.Item2.GetFeaturesBucket();
            
            if (ToysForInput != null && ToysForInput.Any())
            {
                // Each input toy is copied through the first cubby holding it.
                var cmd = new CopyCommand(Facade, ToysForInput.Select(t => t.GetFirstHolderOfMe()), inputBucket) { BlockSweeps = true };
                DoNestedCommand(cmd, cancelToken);
            }

            RequestDirtSweep();
        }

        public override string Description
        {
            get => CommandStrings.Create_Pattern;
            set { }
        }
    }
}
