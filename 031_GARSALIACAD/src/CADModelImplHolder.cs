using System;
using GARSALIA.Core;

namespace GARSALIA.CAD
{
    // This is for holding the unmanaged C++ CAD model reference
    public class CADModelImplHolder : CADTreeNode
    {
        // The intptr reference for the unmanaged model
        public IntPtr Impl { get; protected set; } = IntPtr.Zero;

        public CADModelImplHolder(string name, IntPtr impl) : base(name)
        {
            Impl = impl;
        }

        // Copy constructor
        public CADModelImplHolder(CADModelImplHolder rhs) : base(rhs)
        {
            // The handle is copied, not duplicated; both holders point to the same unmanaged
            // model.
            Impl = rhs?.Impl ?? IntPtr.Zero;
        }

        public override string ToString()
        {
            var retVal = base.ToString();
            retVal += $", Impl={Impl}";
            return retVal;
        }

        public override void Log(Action<string> logMethod, string indent = "")
        {
            logMethod($"{indent}CADModelImpl: Name={Name ?? "null"}, Impl={Impl}");
        }
    }
}
