using System;

namespace UI.BusinessLogic.Scripting
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ScriptingExample : Attribute
    {
        /// <summary>
        /// Provides example code for the decorated class.
        /// </summary>
        /// <param name="exampleCode"></param>
        public ScriptingExample(string exampleCode)
        {
            ExampleCode = exampleCode;
        } 
        
        public string ExampleCode { get; set; }
    }

    /// <summary>
    /// Marker used to keep scripting test classes out of scans over all scriptable types.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ScriptTestClass : Attribute
    {
        /// <summary>
        /// A marker for classes that are scripting tests, these tests break other tests that
        /// scan all classes in assemblies that are ScriptableTypes.
        /// </summary>
        public ScriptTestClass()
        {
        }
    }
}
