// Stand-in for DryIoc.Reuse of DryIoc.
namespace DryIoc
{
    /// <summary>
    /// How long a created service lives: a new one per resolve, one per container, or one per open scope.
    /// </summary>
    public sealed class Reuse
    {
        public static readonly Reuse Transient = new Reuse(nameof(Transient));
        public static readonly Reuse Singleton = new Reuse(nameof(Singleton));
        public static readonly Reuse Scoped = new Reuse(nameof(Scoped));

        private Reuse(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public override string ToString() => Name;
    }
}
