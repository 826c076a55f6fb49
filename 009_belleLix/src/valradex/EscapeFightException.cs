/*
 * Defines exceptions where MEscapeException and MNotEnoughMemory both derive from
 * MCriticalException, so a single catch handles both.
 */
namespace valradex
{
    public class MCriticalException : System.Exception
    {
        public MCriticalException()
        {

        }
    }

    public class MEscapeException : MCriticalException
    {

        public MEscapeException() { }
    }

    public class MNotEnoughMemory : MCriticalException
    {

        public MNotEnoughMemory() { }
    }

}
