// Stand-in for RshDllNet: kernel identifier enum (its values are the kernel's; none is named by the callers).
namespace valradex.Data.Feature.TALLEVO
{
    public enum MInputParameterId
    {
    }
}
