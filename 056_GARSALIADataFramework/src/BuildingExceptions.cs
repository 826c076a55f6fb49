/*
 * Declares exception types for invalid changes to the toy structure. Only
 * CircularDependencyException takes its data through a constructor; DuplicateToySibling and
 * AncestorMovedToDescendent expose public fields that a thrower sets afterward, and the rest carry
 * no data.
 */
#region Using Directives

using System;
using System.Collections.Generic;

#endregion

namespace GARSALIA.Data.Framework
{
    /// <summary>Due to compute engines, changes that form a circular dependency cannot be supported.</summary>
    public class CircularDependencyException : Exception
    {
        public CircularDependencyException(HashSet<IDirtManagement> circularThings)
        {
            CircularThings = circularThings;
        }

        /// <summary>
        /// Holds the same set reference the constructor received, so later changes to that set show
        /// through here.
        /// </summary>
        public HashSet<IDirtManagement> CircularThings { get; }
    }

    public class DuplicateToySibling : Exception
    {
        public Thing Parent;
        public Toy Toy;
    }

    public class AncestorMovedToDescendent : Exception
    {
        public Thing destination;
    }

    public class LockedToyMoved : Exception
    {
    }

    public class PrescribedChildMoved : Exception
    {
    }

    public class NotAttachedToParentException : Exception
    {
    }
}
