/*
 * A named tree node that holds an ordered list of child nodes and can write itself and all its
 * descendants to a log. The constructors and ReplaceChildren copy the given list into a new one,
 * so later changes to the caller's list do not reach the folder, while the child nodes themselves
 * stay shared; a null list becomes an empty one.
 */
using System;
using System.Collections.Generic;
using GARSALIA.Core;

namespace GARSALIA.CAD
{
    // This is a folder within the CAD tree
    public class CADFolder: CADTreeNode
    {
        // The indent level. This one actually has stored tabs
        private const string _indentString = "...";

        // Replaces the children with a copy of the given list
        public void ReplaceChildren(List<CADTreeNode> newChildren)
        {
            Children = newChildren != null ? new List<CADTreeNode>(newChildren) : new List<CADTreeNode>();
        }

        // THe children
        public List<CADTreeNode> Children { get; protected set; } = new List<CADTreeNode>();

        public CADFolder(string name, List<CADTreeNode> children = null) : base(name)
        {
            Children = children != null ? new List<CADTreeNode>(children) : new List<CADTreeNode>();
        }

        // Copy constructor
        public CADFolder(CADFolder rhs) : base(rhs)
        {
            // The new folder gets its own list, but both folders refer to the same child node
            // objects.
            Children = rhs.Children != null ? new List<CADTreeNode>(rhs.Children) : new List<CADTreeNode>();
        }

        public override string ToString()
        {
            var retVal = base.ToString();
            retVal += $", {Children?.Count ?? 0} children";
            return retVal;
        }

        public override void Log(Action<string> logMethod, string indent = "")
        {
            logMethod($"{indent}CADFolder: Name={Name ?? "null"}, {Children?.Count ?? 0} children");

            if (Children.HasElements())
            {
                // The indent grows by "..." per level, so a grandchild's line starts with
                // "......".
                indent += _indentString;
                foreach (var child in Children)
                {
                    child.Log(logMethod, indent);
                }
            }
        }
    }
}
