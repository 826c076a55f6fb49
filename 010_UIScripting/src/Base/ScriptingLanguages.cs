/*
 * Enumerates the scripting languages a service can report supporting; Python is its only member.
 */
namespace UI.Scripting.Base
{
    public enum ScriptingLanguages
    {
        Python
    }
}
