/*
 * Backed by long so codes above the int range, such as 0x80070057, fit.
 */
namespace UI.WpfCore.Services.FolderBrowserSupport;

internal enum HRESULT : long
{
    S_OK = 0,
    S_FALSE = 1,
    E_INVALIDARG = 0x80070057,
    E_OUTOFMEMORY = 0x8007000E,

    ERROR_CANCELLED = 0x800704C7
}
