using System;

namespace Garrolor.MetrologyFiltering
{
    /// <summary>
    /// An exception used by the MetrologyFiltering library.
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
