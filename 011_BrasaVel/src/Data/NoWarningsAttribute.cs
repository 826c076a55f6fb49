/*
 * Marks a property; it carries no values, so only its presence matters.
 */
namespace BrasaVel.Data
{
    [global::System.AttributeUsage(System.AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class NoWarningsAttribute : System.Attribute
    {
        public NoWarningsAttribute()
        {
        }
    }
}
