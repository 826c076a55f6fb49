// Stand-in for RshDllNet: result codes of the kernel's extension calls (the *Ext classes).
namespace valradex
{
    public enum ExtensionResultCode : short
    {
        EXT_OK = 0,
        EXT_BADARG,
        EXT_NOVECTORS,
        EXT_FAILED
    }
}
