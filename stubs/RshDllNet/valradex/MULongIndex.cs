// Stand-in for RshDllNet: the kernel's 64-bit unsigned index.
namespace valradex
{
    /// <summary>
    /// Unsigned 64-bit index as the kernel counts points and packets.
    /// </summary>
    public readonly struct MULongIndex
    {
        private readonly ulong _value;

        public MULongIndex(ulong value) => _value = value;

        public static implicit operator long(MULongIndex index) => (long)index._value;

        public static implicit operator MULongIndex(long value) => new((ulong)value);

        public override string ToString() => _value.ToString();
    }
}
