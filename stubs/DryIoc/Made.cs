// Stand-in for DryIoc.Made of DryIoc.
using System.Reflection;

namespace DryIoc
{
    /// <summary>
    /// Says how a reflection factory makes its service: here, which constructor it calls.
    /// </summary>
    public sealed class Made
    {
        private Made(ConstructorInfo constructor)
        {
            Constructor = constructor;
        }

        public ConstructorInfo Constructor { get; }

        public static Made Of(ConstructorInfo constructor) => new Made(constructor);
    }
}
