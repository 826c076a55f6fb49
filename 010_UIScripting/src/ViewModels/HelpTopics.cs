using System.Collections.Generic;
using System;

namespace UI.Scripting.ViewModels
{
    /// <summary>
    /// A HelpTopic is either a category node, which holds ChildTopics, or a command entry whose
    /// ScriptCommand type supplies its help content.
    /// </summary>
    public class HelpTopic
    {
        /// <summary>
        /// Gets and Sets the TopicName
        /// </summary>
        public string? TopicName { get; set; }
        /// <summary>
        /// Gets and Sets the Description
        /// </summary>
        public string? Description { get; set; }
        /// <summary>
        /// Gets and Sets the Category
        /// </summary>
        public string? CategoryName { get; set; }
        /// <summary>
        /// Gets and Sets whether this is a command category
        /// </summary>
        public bool IsCategory { get; set; }
        /// <summary>
        /// Gets and Sets whether this is a command type (rather than a command category)
        /// </summary>
        public bool IsCommandType { get; set; }
        /// <summary>
        /// Gets and Sets the nested topics type list.
        /// </summary>
        public List<HelpTopic>? ChildTopics { get; set; }
        /// <summary>
        /// Gets and Sets the type of command used for the help
        /// </summary>
        public Type? ScriptCommand { get; set; }
    }
    /// <summary>
    /// TopicAttributes holds one property row of a command's help. Every field is preformatted text
    /// ready for display.
    /// </summary>
    public class TopicAttributes
    {
        /// <summary>
        /// Gets and Sets the property declaration syntax based on language
        /// </summary>
        public string? Declaration { get; set; }
        /// <summary>
        /// Gets and Sets the property attribute state
        /// </summary>
        public string? AttrState { get; set; }
        /// <summary>
        /// Gets and Sets the property description
        /// </summary>
        public string? Description { get; set; }
        /// <summary>
        /// Gets and Sets the property default value
        /// </summary>
        public string? DefaultValue { get; set; }
        /// <summary>
        /// Gets and Sets the property allowable values
        /// </summary>
        public string? AllowableValues { get; set; }
        /// <summary>
        /// Gets and Sets whether this is for a command type attribute
        /// </summary>
        public bool IsCommandType { get; set; }
    }
}
