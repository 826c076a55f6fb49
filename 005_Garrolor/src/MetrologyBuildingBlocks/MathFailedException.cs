using System;

namespace Garrolor.MetrologyBuildingBlocks
{
    /// <summary>
    /// An exception used by the MetrologyBuildingBlocks library.
    /// </summary>
    public class MathFailedException : Exception
    {
        /// <summary>
        /// The message is held here and returned by the Message override, because the base
        /// constructor is never given it.
        /// </summary>
        private String myMessage;

        /// <summary>
        /// Detailed error message.
        /// </summary>
        public override string Message
        {
            get
            {
                return myMessage;
            }
        }
        
        internal MathFailedException(String errorMessage)
        {
            myMessage = errorMessage;
        }
    }
}
