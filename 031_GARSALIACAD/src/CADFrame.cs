using System;
using GARSALIA.Core;
using GARSALIA.Geometry;

namespace GARSALIA.CAD
{
    // This is a CAD tree node item that holds a NTransform off-hand
    public class CADFrame : CADTreeNode
    {
        // The frame coordinates
        public NTransform Frame { get; } = new NTransform();

        public CADFrame(string name, NTransform frame) : base(name)
        {
            // The frame is copied, so later changes to the caller's transform do not affect this
            // node.
            Frame = frame != null ? new NTransform(frame) : new NTransform();
        }

        // Copy constructor
        public CADFrame(CADFrame rhs) : base(rhs) 
        {
            // A null rhs throws here, unlike the other tree-node copy constructors.
            Frame = rhs.Frame != null ? new NTransform(rhs.Frame) : new NTransform();
        }

        public override string ToString()
        {
            var retVal = base.ToString();
            retVal += $", {Frame}";
            return retVal;
        }

        public override void Log(Action<string> logMethod, string indent = "")
        {
            logMethod($"{indent}CADFrame: Name={Name ?? "null"}, Frame={Frame?.ToString() ?? ""}");
        }

        // Scale all length values
        public override void ScaleLength(double s)
        {
            // Base method
            base.ScaleLength(s);
            // Only the translation is scaled; rotation is unit-free and stays unchanged.
            Frame.ScaleTranslation(s);
        }
    }
}
