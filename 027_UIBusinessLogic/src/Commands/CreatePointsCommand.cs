/*
 * Creates a point under a parent toy for each valid position and normal pair, optionally naming
 * the points from a base name plus a running index, and puts the created cubbies on undo. Do
 * checks its inputs, lets AddPoints build the cubbies through the building facade, and records
 * undo only afterwards, so nothing is put on undo when no point was created.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    public class CreatePointsCommand : CommandWithCubbyResultsBase
    {
        public override Exception CanExecuteException { get { return null; } }

        public CreatePointsCommand(IFacade facade, Toy parent, IReadOnlyList<(NVector3 pt, NVector3 normal)> points, string? baseName = null) 
            : base(facade)
        {
            Parent = parent;
            Points = points;
            BaseName = baseName;
        }

        public Toy Parent { get; }
        public IReadOnlyList<(NVector3 pt, NVector3 normal)> Points { get; }
        public string? BaseName { get; }

        public override void Do(CancellationToken cancelToken = default(CancellationToken))
        {
            // A null parent, a null list or an empty list sets a false result and leaves the
            // building unchanged.
            if (Parent == null || Points == null || Points.Count == 0)
            {
                LastResult = false;
                return;
            }

            var cubbies = AddPoints();

            if (cubbies.Count > 0)
            {
                AddToUndo(cubbies, cancelToken, DeletionMode.Default);
            }
        }

        public override string? Description
        {
            get => CommandStrings.Create_Point;
            set { }
        }

        private List<Cubby> AddPoints()
        {
            var cubbies = new List<Cubby>(Points.Count);
            int counter = 0;

            foreach (var (pt, normal) in Points)
            {
                // Skip invalid points
                if (!pt.IsValid()) continue;

                // The counter advances only for points that are kept, so names stay contiguous:
                // with base name "P" and points valid, invalid, valid, the names are "P0" and
                // "P1". Without a base name, null is passed as the name.
                string? name = (BaseName != null) ? $"{BaseName}{counter}" : null;
                
                var cubby = Facade.Building.AddPoint(Parent, name, pt, normal);
                cubbies.Add(cubby);
                counter++;
            }

            // A dirt sweep is requested only when at least one point was added.
            if (cubbies.Count > 0)
            {
                RequestDirtSweep();
            }
            
            return cubbies;
        }
    }
}
