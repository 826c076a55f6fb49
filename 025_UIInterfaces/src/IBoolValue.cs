using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;

namespace UI.Interfaces
{
    /// <summary>
    /// A display property with a value of type bool.
    /// </summary>
    public interface IBoolValue : IEditableDisplayProperty
    {
        /// <summary>
        /// Provides indication that the processor is in the building value cycle when getting the value.  Might be temporary.
        /// </summary>
        bool BuildingValue { get; }

        /// <summary>
        /// Indicates that multiple items are represented but do not have the same value.
        /// </summary>
        bool RepresentsDifferentValues { get; }

        /// <summary>
        /// Command that processes on value changed.
        /// </summary>
        Func<bool, ICommandBase> CommandWhenChanged { get; set; }
    }
}
