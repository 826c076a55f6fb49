// Stand-in for RshDllNet: an in/out parameter box of the kernel.
namespace valradex
{
    /// <summary>
    /// A value the kernel reads or fills in; reads as its value.
    /// </summary>
    public class MTokenParam<T>
    {
        public T Value;

        public MTokenParam(T value = default) => Value = value;

        public static implicit operator T(MTokenParam<T> param) => param.Value;
    }
}
