/*
 * A tree node that refers to a CADModel without copying it, so copies of the holder share the same
 * model instance.
 */
using System;
using GARSALIA.Core;

namespace GARSALIA.CAD
{
    // This is a CAD tree node item that holds a CADModel off-hand
    public class CADModelHolder : CADTreeNode
    {
        // The model
        public CADModel Model { get; protected set; }

        public CADModelHolder(string name, CADModel model) : base(name)
        {
            Model = model;
        }

        // Copy constructor
        public CADModelHolder(CADModelHolder rhs) : base(rhs)
        {
            // A null rhs gives an empty name from the base constructor and a null Model.
            Model = rhs?.Model;
        }

        public override string ToString()
        {
            var retVal = base.ToString();
            retVal += $", Model=" + (Model?.FileName ?? "null");
            return retVal;
        }

        public override void Log(Action<string> logMethod, string indent = "")
        {
            // Only the node name is logged, not the model's file name.
            logMethod($"{indent}CADModel: Name={Name ?? "null"}");
        }
    }
}
