/*
 * Builds the content of a scripting help window from reflection over the exposed script command
 * types and the data object types known to the code completion service. Construction groups these
 * types into category topics, each holding child topics, and stores them in ScriptTopics. Setting
 * SelectedHelpTopic to a child topic resolves it against that tree, then GenerateTopicContent asks
 * the code completion and constructor services about the type. Their results are turned into
 * ConstructorText and a flat TopicAttributes list of section headers and rows, with flags telling
 * the view which sections exist. Types are written in script form (str, int, float, bool,
 * List[...], Dictionary[...]) by FormatPropertyType, and SetFacade and SetShaper supply the facade
 * and shaper that content generation passes to the services.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using BrasaVel.Data;
using System.Composition;
using UI.BusinessLogic;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.Scripting;
using UI.Interfaces;
using UI.Interfaces.UI;
using UI.Scripting.Interfaces.Services;
using UI.Localization;
using UI.Scripting.Interfaces;
using UI.Scripting.Services;
using System.Reflection;
using UI.BusinessLogic.Helpers;

namespace UI.Scripting.ViewModels;

/// <summary>
/// Exported to the System.Composition container under IScriptHelpViewModel. All state derived from
/// a selection (constructor text, attribute rows and section flags) is rebuilt as a whole on each
/// successful selection.
/// </summary>
[Export(typeof(IScriptHelpViewModel))]
public class ScriptHelpViewModel : ViewBoss, IScriptHelpViewModel, IDriveDialog
{

    #region Private Member Declarations
    /// <summary>
    /// Shaper instance.
    /// </summary>
    private ILanguageShaper _shaper;
    /// <summary>
    /// Help topic declaration
    /// </summary>
    private HelpTopic _selectedTopic;
    #endregion

    #region Public Properties
    /// <summary>
    /// Constructor text for a selected help topic.
    /// </summary>
    public string ConstructorText { get; private set; }
    /// <summary>
    /// Example text for a selected help topic.
    /// </summary>
    public string TopicExample { get; private set; }
    /// <summary>
    /// Attribtes of a selected help topic.
    /// </summary>
    public ObservableCollection<TopicAttributes> TopicAttributes { get; private set; } = new ObservableCollection<TopicAttributes>();
    /// <summary>
    /// Topics available within the script tool. Topics are comprised of categories and children as <see cref="HelpTopic"/>.
    /// </summary>
    /// <example>CAD -> addGeometry, addPoint, deleteGeometry</example>
    /// <example>Instruments -> addInstrument, deleteInstrument</example>
    public ObservableCollection<HelpTopic> ScriptTopics { get; private set; }
    /// <summary>
    /// Indicates if a help topic is selected. True if any topic is selected.
    /// </summary>
    public bool HasSelectedTopic
    {
        // Becomes true only once the setter has resolved a child topic. GenerateTopicContent
        // raises its change notification.
        get { return _selectedTopic != null; }
    }
    /// <summary>
    /// Indicates if a help topic has a example. True if example is not empty.
    /// </summary>
    public bool HasTopicExample
    {
        // An example made only of whitespace counts as no example.
        get { return !string.IsNullOrWhiteSpace(TopicExample); }
    }
    /// <summary>
    /// Indicates if a help topic has methods. Used for UI binding. True if methods are found in selected topic.
    /// </summary>
    public bool HasMethods { get; private set; }
    /// <summary>
    /// Indicates if a help topic has properties. Used for UI binding. True if properties are found in selected topic.
    /// </summary>
    public bool HasProperties { get; private set; }
    /// <summary>
    /// Indidcates if a help topic has outputs. Used for UI binding. True if outputs are found in selected topic.
    /// </summary>
    public bool HasOutputs { get; private set; }
    /// <summary>
    /// Indidcates if a help topic has parameters. Used for UI binding. True if parameters are found in selected topic.
    /// </summary>
    public bool HasParameters { get; private set; }
    #endregion

    #region Constructors
    /// <summary>
    /// The container builds the instance through this constructor. ScriptTopics is filled only
    /// here, from whatever the command repository and completion map hold at construction.
    /// </summary>
    [ImportingConstructor]
    /// <summary>
    /// Default constructor.
    /// </summary>
    public ScriptHelpViewModel(IFacade facade) : base(new WindowParameters()) {
        // When no command qualifies, GetHelpContent returns early and ScriptTopics stays null.
        GetHelpContent();
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Sets reference Facade object.
    /// </summary>
    /// <param name="facade"></param>
    public void SetFacade(IFacade facade)
    {
        // Facade is a base class member. GenerateTopicContent reads it when it creates its
        // CodeCompletionService and again when it calls FormatAttributesText.
        this.Facade = facade;
    }
    /// <summary>
    /// Sets reference to shaper object.
    /// </summary>
    /// <param name="shaper"></param>
    public void SetShaper(object shaper)
    {
        // A direct cast throws InvalidCastException for an object that does not implement
        // ILanguageShaper. A null argument is stored as null.
        _shaper = (ILanguageShaper)shaper;
    }
    #endregion

    #region Selected Help Topic
    /// <summary>
    /// Selectable topics from the help window.
    /// </summary>
    public HelpTopic SelectedHelpTopic
    {
        get { return _selectedTopic; }
        set
        {
            // Only child topics are handled, so selecting a category topic changes nothing and
            // raises no notification.
            if (!value.IsCategory)
            {
                // Cleared first, so a failed lookup leaves no selection instead of the previous
                // one.
                _selectedTopic = null;
                // Finds the category whose TopicName equals the value's CategoryName, then its
                // child with the same TopicName, using ordinal string equality. For example, a
                // value with CategoryName "CAD" and TopicName "addPoint" resolves to the addPoint
                // child of the CAD category.
                HelpTopic selectedTopic = ScriptTopics.FirstOrDefault(t =>
                    t.IsCategory &&
                    t.TopicName.Equals(value.CategoryName))?.ChildTopics.Find(ct =>
                    ct.TopicName.Equals(value.TopicName));

                if (selectedTopic == null)
                {
                    // Raises no notification on this path, although the selection is now null.
                    return;
                }

                _selectedTopic = selectedTopic;
                // GenerateTopicContent reads SelectedHelpTopic, so _selectedTopic must be assigned
                // before this call.
                GenerateTopicContent();
                // Raised after generation, so the bindings read text and attributes that are
                // already complete.
                RaisePropertyChanged("SelectedHelpTopic");
                RaisePropertyChanged("TopicAttributes");
            }
        }
    }
    #endregion

    #region Title Declaration
    /// <summary>
    /// Title of window.
    /// </summary>
    public override string Title
    {
        // A fixed string that does not depend on the selected topic.
        get { return "Inspire Scripting Help"; }
    }
    #endregion

    #region Help Topics
    /// <summary>
    /// Gets the script command topics.
    /// </summary>
    private void GetHelpContent()
    {
        // Get all commands exposed to scripting
        List<Type> cmdList = ScriptingCommandRepository.AllCommands.Values.ToList();

        // CategoryComparer orders the keys. Since allTopics is filled by enumerating this
        // dictionary, that order also becomes the order of the command categories in ScriptTopics.
        SortedDictionary<string, List<Type>> cmdListByCategory = new SortedDictionary<string, List<Type>>(new CategoryComparer());
        // Collects commands that carry ExposeToScripting but no CategoryAttribute.
        List<Type> uncategorizedCmdList = new List<Type>();

        // Repository types without ExposeToScripting never match the pattern below and are left
        // out of the help.
        foreach (Type Cmd in cmdList)
        {
            if (Cmd.GetCustomAttribute(typeof(ExposeToScripting)) is ExposeToScripting attr) // Has ExposeToScripting attribute
            {
                if (attr.HideFromUI == true) // Don't add if HideFromUI.
                {
                    continue;
                }

                if (Cmd.GetCustomAttribute(typeof(DeprecatedAttribute)) != null) // Don't add if deprecated.
                {
                    continue;
                }

                // The System.ComponentModel CategoryAttribute; its Category string becomes the
                // dictionary key.
                System.Attribute? catAttr = Cmd.GetCustomAttribute(typeof(CategoryAttribute));

                if (catAttr is CategoryAttribute categoryAttr) // Has Category attribute
                {
                    // FirstOrDefault on the pairs yields a default KeyValuePair with a null Value
                    // when no key matches, so a null catList means the category has not been seen
                    // yet.
                    List<Type> catList = cmdListByCategory
                        .FirstOrDefault(kvp => kvp.Key.Equals(categoryAttr.Category))
                        .Value;

                    if (catList != null)
                    {
                        catList.Add(Cmd);
                    }
                    else
                    {
                        // The first command of a category creates its list.
                        cmdListByCategory[categoryAttr.Category] = new List<Type>{Cmd};
                    }
                }
                else
                {
                    uncategorizedCmdList.Add(Cmd);
                }
            }
        }

        // Returning here also skips the Data Types block below, so no topics are built when no
        // command qualifies.
        if (!cmdListByCategory.Any() && !uncategorizedCmdList.Any())
        {
            return;
        }

        // Commands without a Category attribute are gathered under "Miscellaneous". An existing
        // "Miscellaneous" list from a CategoryAttribute is kept, and the uncategorized commands
        // are added to it.
        if (uncategorizedCmdList.Any())
        {
            if (!cmdListByCategory.ContainsKey("Miscellaneous"))
            {
                cmdListByCategory["Miscellaneous"] = new List<Type>();
            }
            // The uncategorized commands are appended after any commands whose attribute named
            // Miscellaneous, so those come first in a shared list.
            cmdListByCategory.FirstOrDefault(kvp => kvp.Key.Equals("Miscellaneous")).Value.AddRange(uncategorizedCmdList);
        }

        /* Command topics */
        List<HelpTopic> allTopics = new List<HelpTopic>();
        // Each key becomes one category topic. Its children keep the order in which commands were
        // collected and, unlike the data types below, are not sorted.
        foreach (KeyValuePair<string, List<Type>> kvp in cmdListByCategory)
        {
            HelpTopic category = new HelpTopic
            {
                TopicName = kvp.Key,
                IsCategory = true
            };

            List<HelpTopic> cat = new List<HelpTopic>();

            foreach (Type scriptCommand in kvp.Value)
            {
                // Every type in the dictionary passed the ExposeToScripting test above, so this
                // cast finds the attribute.
                ExposeToScripting exp = (ExposeToScripting)scriptCommand.GetCustomAttribute(typeof(ExposeToScripting));
                // IsCommandType true marks a command. GenerateTopicContent passes this flag to
                // FormatAttributesText, which copies it onto every row it builds.
                cat.Add(new HelpTopic
                {
                    TopicName = scriptCommand.Name,
                    Description = exp.Description,
                    CategoryName = kvp.Key,
                    ScriptCommand = scriptCommand,
                    IsCommandType = true
                });
            }

            category.ChildTopics = cat;
            allTopics.Add(category);
        }

        /* Data object topics */
        Dictionary<Type, List<Services.ScriptAttribute>> InObjToAttrMap = CodeCompletionService.InObjectMapToScriptAttribute;
        // The keys of this static map are data object types; their attribute lists are not read
        // here.
        if (InObjToAttrMap.Any())
        {
            // The key is added after allTopics was built from the dictionary, so it creates no
            // second category. Data Types is appended after every command category, whatever order
            // the comparer gives.
            cmdListByCategory["Data Types"] = new List<Type>();
            List<Type> dataTypes;
            cmdListByCategory.TryGetValue("Data Types", out dataTypes);

            HelpTopic category = new HelpTopic
            {
                TopicName = "Data Types",
                IsCategory = true
            };

            List<HelpTopic> cat = new List<HelpTopic>();

            foreach (var inObj in InObjToAttrMap)
            {
                // Data types need ExposeToScripting and must not be hidden. No deprecation check
                // is made for them.
                ExposeToScripting? exp = inObj.Key.GetCustomAttribute<ExposeToScripting>();
                if (exp != null && !exp.HideFromUI)
                {
                    cat.Add(new HelpTopic
                    {
                        TopicName = inObj.Key.Name,
                        Description = exp.Description,
                        CategoryName = "Data Types",
                        ScriptCommand = inObj.Key,
                        IsCommandType = false
                    });
                }
            }

            // Children are sorted by name with culture-sensitive CompareTo, unlike the command
            // children.
            cat.Sort((a, b) => a.TopicName.CompareTo(b.TopicName));

            category.ChildTopics = cat;
            // The category is added even when every data type was filtered out, which leaves it
            // with no children.
            allTopics.Add(category);
        }

        if (!cmdListByCategory.Any() && !uncategorizedCmdList.Any() && !InObjToAttrMap.Any())
        {
            return;
        }

        // Assigned without a change notification; this runs during construction, before any
        // binding reads it.
        ScriptTopics = new ObservableCollection<HelpTopic>(allTopics);
    }
    #endregion

    #region Constructor And Help Attributes
    /// <summary>
    /// Generates constructor and attributes for a given help topic.
    /// </summary>
    private void GenerateTopicContent()
    {
        // Reads _selectedTopic through the getter, so this is always the resolved tree instance.
        HelpTopic? topic = SelectedHelpTopic;

        if (topic == null)
        {
            return;
        }

        // Get required instances for data population
        object? scriptCommandInst = Activator.CreateInstance(topic.ScriptCommand);

        // A type without a public parameterless constructor makes CreateInstance throw
        // MissingMethodException before this check is reached.
        if (scriptCommandInst == null)
        {
            return;
        }

        // A fresh service is built for each selection, using the Facade and shaper current at that
        // moment.
        CodeCompletionService service = new CodeCompletionService(this.Facade, _shaper);
        List<ICodeCompletionItem> commandItems = new List<ICodeCompletionItem>();
        CommandItem? cmdPropertyMap;
        // Starts as null because only the data type branch assigns it. cmdPropertyMap is always
        // assigned by its out parameter.
        CommandItem? typePropertyMap = null;
        List<IConstructorArgument> constructorItems = new List<IConstructorArgument>();
        List<IConstructorArgument> inDataConstructorItems = new List<IConstructorArgument>();
        // The constructor service keeps state: CreateConstructorItems fills it, and it is then
        // read as a sequence through ToList and Count. The order of those calls matters.
        CommandConstructorService constService = new CommandConstructorService(_shaper);

        // The command map is tried first, so a name that also maps as a typed object is shown as a
        // command.
        if (service.CreateMapForCommand(topic.ScriptCommand.Name, out cmdPropertyMap))
        {
            // These completion items contain header separator items, which FormatAttributesText
            // uses to split the rows into sections.
            commandItems = cmdPropertyMap.CompletionItems.ToList();

            // Keeps Input properties that are not hidden and orders them by OrdinalPosition. Each
            // one becomes a constructor argument that supplies the type, the required state and
            // the default for the Properties rows.
            foreach (PropertyInfo prop in topic.ScriptCommand.GetProperties()
                                                            .Where(m => m.GetCustomAttribute<InputAttribute>() != null
                                                                        && !m.GetCustomAttribute<InputAttribute>().HideFromUI)
                                                            .OrderBy(p => p.GetCustomAttribute<InputAttribute>().OrdinalPosition) //sort by ordinal position
                                                            .ToList())
            {
                IConstructorArgument ctorArg = constService.ConstructorArgumentFromProperty(prop);
                if (ctorArg != null)
                {
                    inDataConstructorItems.Add(ctorArg);
                }
            }

            // The service receives the command name with an open parenthesis, for example
            // "addPoint(" for topic addPoint.
            constService.CreateConstructorItems(topic.ScriptCommand.Name + "(");
            constructorItems = constService.ToList();

            // FormatConstructorText leaves the parenthesis open, so ")" is added here. For
            // example, a required int count and an optional str name with no default give
            // "addPoint(int count, str name = None)".
            ConstructorText = FormatConstructorText(topic.TopicName, false, constructorItems) + ")";
        }
        else if (service.CreateMapForTypedObject(topic.ScriptCommand.Name, out typePropertyMap))
        {
            // Data types take the separator-grouped list from FormatDataTypesList in place of the
            // raw completion items.
            commandItems = FormatDataTypesList(typePropertyMap);

            constService.CreateConstructorItems(topic.ScriptCommand.Name + "(");

            // Zero or one constructor is shown on a single line.
            if (constService.ConstructorCount <= 1)
            {
                constructorItems = constService.ToList();

                ConstructorText = FormatConstructorText(topic.TopicName, true, constructorItems) + ")";

                string dataTypeCtorText = FormatConstructorText(topic.TopicName, true, constService.ToList());
                // Empty text comes back when no argument is shown or the text mentions facade. It
                // is displayed as "None".
                ConstructorText = string.IsNullOrWhiteSpace(dataTypeCtorText) ? "None" : dataTypeCtorText + ")";
            }
            else
            {
                string multiCtorText = string.Empty;

                // Each constructor index regenerates the service's items before formatting.
                // Constructors that format to empty text are dropped, and the rest are separated
                // by line breaks. For example, Point() and Point(float x, float y) give only
                // "Point(float x, float y)".
                for (int i = 0; i < constService.ConstructorCount; i++)
                {
                    constService.CreateConstructorItems(topic.ScriptCommand.Name + "(", i);
                    string ctorText = FormatConstructorText(topic.TopicName, true, constService.ToList());

                    if (!string.IsNullOrWhiteSpace(ctorText))
                    {
                        multiCtorText += ctorText + ")";
                    }

                    if (i <= (constService.Count - 1) && !string.IsNullOrWhiteSpace(multiCtorText))
                    {
                        multiCtorText += Environment.NewLine;
                    }
                }

                ConstructorText = string.IsNullOrWhiteSpace(multiCtorText) ? "None" : multiCtorText;

                constructorItems = new List<IConstructorArgument>();
            }
        }

        // Properties cannot be passed as out arguments, so locals receive the results and are
        // copied back below.
        bool hasMethods = HasMethods;
        bool hasProperties = HasProperties;
        bool hasParameters = HasParameters;
        bool hasOutputs = HasOutputs;

        // Takes whichever property map succeeded. inDataConstructorItems is empty for data types,
        // so their declarations start as plain names and gain types in the Outputs and Parameters
        // handling. When neither map succeeds, commandItems is empty and no rows are produced.
        List<TopicAttributes> attrs = FormatAttributesText(Facade, _shaper, inDataConstructorItems,
                                                            commandItems, cmdPropertyMap ?? typePropertyMap, topic.IsCommandType,
                                                            out hasMethods, out hasProperties, out hasParameters, out hasOutputs);
        HasMethods = hasMethods;
        HasProperties = hasProperties;
        HasParameters = hasParameters;
        HasOutputs = hasOutputs;

        // The same collection instance is refilled in place, so views bound to it keep their
        // reference.
        this.TopicAttributes.Clear();
        TopicAttributes.AddRange(attrs);

        // TopicExample raises no change here; the view picks it up only through other
        // notifications.
        RaisePropertyChanged("HasSelectedTopic");
        // These notifications follow the refill, so the views read the new values.
        RaisePropertyChanged("ConstructorText");
        RaisePropertyChanged("HasMethods");
        RaisePropertyChanged("HasProperties");
        RaisePropertyChanged("HasParameters");
        RaisePropertyChanged("HasOutputs");
    }
    /// <summary>
    /// Generates constructor text for a given command help topic.
    /// </summary>
    /// <param name="topicName">Command name</param>
    /// <param name="fromInDataType">True if type is of InDataType</param>
    /// <param name="constructorItems">List of <see cref="IConstructorArgument"/></param>
    /// <returns></returns>
    private string FormatConstructorText(string topicName, bool fromInDataType, List<IConstructorArgument> constructorItems)
    {
        // ctorText always starts with the topic name and "(". The closing parenthesis is left to
        // the callers.
        string ctorText = string.Empty;
        string propType = string.Empty;
        string defaultValue = "None";

        ctorText = topicName + "(";

        for(int i = 0; i < constructorItems.Count; i++)
        {
            IConstructorArgument argument = constructorItems[i];

            // The flag comes from FormatPropertyType and marks types that are not shown as
            // primitives or IN_ types.
            propType = FormatPropertyType(argument.ArgumentType, out bool sealedPropertyType);

            // For data types, arguments with flagged types are left out of the text. Examples are
            // a List of a non-string, non-IN_ element or a plain object type.
            if (sealedPropertyType && fromInDataType)
            {
                continue;
            }

            ctorText += $"{propType} {argument.ArgumentName}";

            // Optional arguments show a default, and "None" stands in when none is given. For
            // example, an optional str name with a blank DefaultValue gives "str name = None".
            if (!argument.IsRequired)
            {
                if (!string.IsNullOrWhiteSpace(argument.DefaultValue))
                {
                    defaultValue = argument.DefaultValue;
                }
                else
                {
                    defaultValue = "None";
                }

                ctorText += $" = {defaultValue}";
            }

            // The separator is decided by index, with no comma after the last argument.
            ctorText += (i == (constructorItems.Count - 1)) ? "" : ", ";
        }

        if (fromInDataType)
        {
            int indexOfOpenParen = ctorText.IndexOf('(');
            int indexOfClosedParen = ctorText.IndexOf(')');
            // Takes everything after the first "(". For a constructor with no shown arguments,
            // "Point(" leaves nothing, so empty text is returned.
            string content = ctorText.Substring(indexOfOpenParen + 1);

            if (string.IsNullOrWhiteSpace(content))
            {
                return string.Empty;
            }

            // A case-insensitive match anywhere in the argument text, whether in a type or a name,
            // hides the whole constructor by returning empty text.
            if (content.ToLower().Contains("facade"))
            {
                return string.Empty;
            }

            return ctorText;
        }

        return ctorText;
    }
    /// <summary>
    /// Builds the completion item list of a data type, grouped into parameters, outputs and methods.
    /// </summary>
    /// <param name="commandItem"></param>
    /// <returns></returns>
    private List<ICodeCompletionItem> FormatDataTypesList(CommandItem commandItem)
    {
        // Builds one flat list in the order Parameters, Outputs, Methods. FormatAttributesText
        // recognizes the separator texts exactly and switches sections on them.
        List<ICodeCompletionItem> items = new List<ICodeCompletionItem>();
        bool paramsSeparatorDone = false;
        bool outputsSeparatorDone = false;
        bool methodsSeparatorDone = false;

        ICodeCompletionItem item = null;

        // Parameters
        item = CodeCompletionService.GetCompletionItem("<ParameterHeaderSeparator>", string.Empty);

        // Only children whose AttributeType is Parameter are taken here.
        foreach (CommandItem child in commandItem.Children.Where(a =>
                                            a.AttributeType == Services.ScriptAttribute.ScriptAttributeType.Parameter))
        {
            // The separator is added lazily, before the first child only, so a group without
            // children gets no header.
            if (!paramsSeparatorDone)
            {
                items.Add(item);
                paramsSeparatorDone = true;
            }

            ICodeCompletionItem completionItem = CodeCompletionService.GetCompletionItem(child.Name, child.Description);

            items.Add(completionItem);
        }

        // Outputs
        outputsSeparatorDone = false;
        // Outputs follow every parameter, and their separator is added only when an output child
        // exists.
        item = CodeCompletionService.GetCompletionItem("<OutputHeaderSeparator>", string.Empty);

        foreach (CommandItem child in commandItem.Children.Where(a =>
                                            a.AttributeType == Services.ScriptAttribute.ScriptAttributeType.Output))
        {
            if (!outputsSeparatorDone)
            {
                items.Add(item);
                outputsSeparatorDone = true;
            }

            ICodeCompletionItem completionItem = CodeCompletionService.GetCompletionItem(child.Name, child.Description);

            items.Add(completionItem);
        }

        // Methods
        methodsSeparatorDone = false;
        // Methods come last. Their completion content may be rewritten below with the child's
        // method arguments.
        item = CodeCompletionService.GetCompletionItem("<MethodHeaderSeparator>", string.Empty);

        foreach (CommandItem child in commandItem.Children.Where(a =>
                                            a.AttributeType == Services.ScriptAttribute.ScriptAttributeType.Method))
        {
            if (!methodsSeparatorDone)
            {
                items.Add(item);
                methodsSeparatorDone = true;
            }

            ICodeCompletionItem completionItem = CodeCompletionService.GetCompletionItem(child.Name, child.Description);
            if (child.MethodArgs.Count > 0)
            {
                string newContent = ((string)(completionItem.Content));
                newContent = newContent.Replace("(", "");
                newContent = newContent.Replace(")", "");
                for (int i = 0; i < child.MethodArgs.Count; i++)
                {
                    var arg = child.MethodArgs[i];
                    newContent += arg;
                    if (i != child.MethodArgs.Count - 1)
                    {
                        newContent += ",";
                    }
                }
                newContent += ")";
                completionItem.Content = newContent;
            }
            items.Add(completionItem);
        }

        return items;
    }
    /// <summary>
    /// Formats and generates attributes for a given help topics.
    /// </summary>
    /// <param name="facade"></param>
    /// <param name="shaper"></param>
    /// <param name="constructorItems"></param>
    /// <param name="completionItems"></param>
    /// <param name="commandItem"></param>
    /// <param name="isCommandType"></param>
    /// <param name="hasMethods"></param>
    /// <param name="hasProperties"></param>
    /// <param name="hasParameters"></param>
    /// <param name="hasOutputs"></param>
    /// <returns></returns>
    public static List<TopicAttributes> FormatAttributesText(IFacade facade, ILanguageShaper shaper, List<IConstructorArgument> constructorItems,
                                            List<ICodeCompletionItem> completionItems, CommandItem commandItem,
                                            bool isCommandType, out bool hasMethods, out bool hasProperties,
                                            out bool hasParameters, out bool hasOutputs)
    {
        // Every flag starts false and becomes true when the first header row of its section is
        // emitted.
        hasMethods = false;
        hasProperties = false;
        hasParameters = false;
        hasOutputs = false;

        // GenerateTopicContent always passes non-null lists, so from there a list is always
        // returned.
        if (constructorItems == null && completionItems == null)
        {
            return null;
        }

        List<TopicAttributes> topicAttributes = new List<TopicAttributes>();
        bool sealedPropertyType;
        // After any separator exactly one of these four flags is true. Items before the first
        // separator belong to no section and get no header.
        bool methodItems = false;
        bool propertyItems = false;
        bool parameterItems = false;
        bool outputItems = false;

        // This service is used only to look up allowed values for property rows.
        CodeCompletionService completionService = new CodeCompletionService(facade, shaper);

        // Walks the flat list like a state machine: separators switch the current section and
        // every other item becomes one row. For example, [<ParameterHeaderSeparator>, width,
        // <MethodHeaderSeparator>, resize()] yields a Parameters header, the width row, a Methods
        // header and the resize row.
        foreach (ICodeCompletionItem item in completionItems)
        {
            TopicAttributes topicAttr = new TopicAttributes();

            // Separators are matched by exact text; any other text falls to the default case.
            switch (item.Text)
            {
                case "<MethodHeaderSeparator>":

                    methodItems = true;
                    propertyItems = false;
                    parameterItems = false;
                    outputItems = false;

                    break;
                case "<PropertyHeaderSeparator>":

                    methodItems = false;
                    propertyItems = true;
                    parameterItems = false;
                    outputItems = false;

                    break;
                case "<ParameterHeaderSeparator>":

                    methodItems = false;
                    propertyItems = false;
                    parameterItems = true;
                    outputItems = false;

                    break;
                case "<OutputHeaderSeparator>":

                    methodItems = false;
                    propertyItems = false;
                    parameterItems = false;
                    outputItems = true;

                    break;

                default:
                {
                    /*** Constructor Properties and Methods ***/
                    string attrText = item.Text;

                    if (constructorItems != null)
                    {
                        // The argument name is matched to the item text ignoring case. For
                        // example, an argument Radius of type double matching item "radius" gives
                        // the declaration "float radius".
                        IConstructorArgument? ctorItem = constructorItems.FirstOrDefault(a => a.ArgumentName.ToLower().Equals(item.Text.ToLower()));

                        if (ctorItem != null)
                        {
                            attrText = FormatPropertyType(ctorItem.ArgumentType, out sealedPropertyType);
                            attrText = $"{attrText} {item.Text}";
                        }

                        topicAttr.IsCommandType = isCommandType;
                        topicAttr.Declaration = attrText;
                        // Property rows take their required state, default and description from
                        // GetPropertyDescription; rows in other sections copy the item
                        // description.
                        if (propertyItems)
                        {
                            GetPropertyDescription(constructorItems, item, ref topicAttr);
                        }
                        else
                        {
                            topicAttr.Description = (string)item.Description;
                        }
                    }
                    else
                    {
                        /*** Item properties and methods ***/
                        CommandItem? commItem = commandItem.Children.FirstOrDefault(i => i.Name.ToLower().Equals(item.Text.ToLower()));

                        // Method rows keep their text, while other members are prefixed with their
                        // formatted type.
                        if (commItem != null)
                        {
                            if (commItem.AttributeType != Services.ScriptAttribute.ScriptAttributeType.Method)
                            {
                                attrText = FormatPropertyType(commItem.ItemType, out sealedPropertyType);
                                attrText = $"{attrText} {item.Text}";
                            }
                            else
                            {
                                attrText = item.Text ?? "";
                            }

                            topicAttr.IsCommandType = isCommandType;
                            topicAttr.Declaration = attrText;
                            topicAttr.Description = (string)item.Description;
                        }
                    }

                    // Looks up the scriptable, not hidden methods of the item type whose name
                    // equals the item text without "()". The signature built from each match is
                    // appended to the row's declaration.
                    if (methodItems)
                    {
                        IEnumerable<System.Reflection.MethodInfo> methods = ReflectionHelper.GetMethods(commandItem.ItemType);


                        var attr = from method in methods
                                    select new
                                    {
                                        method,
                                        attr = method.GetCustomAttribute(typeof(ScriptableMethodAttribute)) as ScriptableMethodAttribute
                                    };


                        // For example, item text "resize()" is matched against the method name
                        // "resize".
                        var query = from a in attr
                                    where a.attr != null && !a.attr.HideFromUI && a.method.Name.Equals(item.Text.Replace("()", string.Empty))
                                    select new
                                    {
                                        Args = a.method.GetParameters()
                                    };

                        var parameters = query.ToList();

                        foreach (var param in parameters)
                        {
                            string sig = "(";

                            List<ParameterInfo> inner = param.Args.ToList();
                            string temp = string.Empty;
                            bool nullable = false;
                            foreach (ParameterInfo info in inner)
                            {
                                // Reset for each parameter so that a "?" marker does not carry
                                // over to the next one.
                                nullable = false;
                                Type theType = info.ParameterType;
                                // Nullable<T> is unwrapped and marked with "?", so an int? count
                                // becomes "int? count".
                                if (theType.Name.ToLower().Contains("nullable") && theType.GenericTypeArguments.Any())
                                {
                                    theType = theType.GenericTypeArguments[0];
                                    nullable = true;
                                }
                                // Here the test on "List" is case-sensitive, unlike
                                // FormatPropertyType. List<string> becomes "List[str]".
                                if (theType.Name.Contains("List"))
                                {
                                    temp = "List[";
                                    if (theType.GetGenericArguments()[0].Name.ToLower().Equals("string"))
                                    {
                                        temp += "str";
                                    }
                                    else if (theType.GetGenericArguments()[0].Name.Contains("IN_"))
                                    {
                                        temp += info.ParameterType.GetGenericArguments()[0].Name;
                                    }
                                    else
                                    {
                                        temp += info.ParameterType.GetGenericArguments()[0].Name;
                                    }
                                    temp += "]";
                                }
                                else if (theType == typeof(string))
                                {
                                    temp = "str";
                                }
                                else if (theType == typeof(int))
                                {
                                    temp = "int";
                                }
                                else if (theType == typeof(double))
                                {
                                    temp = "float";
                                }
                                else if (theType == typeof(bool))
                                {
                                    temp = "bool";
                                }
                                else if (theType.ToString().Contains("IN_"))
                                {
                                    temp = theType.Name;
                                }
                                else
                                {
                                    // The fallback is the lowercased CLR name, so a float (Single)
                                    // parameter shows as "single".
                                    temp = info.ParameterType.Name;
                                    temp = temp.ToLower();
                                }
                                if (nullable)
                                {
                                    temp += "?";
                                }
                                // Each parameter adds "type name," and the trailing comma is
                                // removed afterwards. For example, (double dx, int? n) gives
                                // "(float dx,int? n)".
                                sig += temp + " " + info.Name + ",";
                            }
                            if (sig.Length > 1)
                            {
                                sig = sig.Remove(sig.Length - 1, 1);
                            }
                            sig += ")";
                            // The declaration loses "()" and gains the signature, so "resize()"
                            // becomes "resize(float dx,int? n)".
                            topicAttr.Declaration = topicAttr.Declaration?.Replace("()", string.Empty);
                            topicAttr.Declaration = topicAttr.Declaration + sig;
                        }
                    }

                    List<string> allowableValues = new List<string>();

                    // The service is given a synthetic script line ending in a property
                    // assignment, and each completion it offers is taken as an allowed value. For
                    // example, command addPoint with property mode gives "cmd = addPoint()cmd.mode
                    // = ".
                    if (propertyItems)
                    {
                        completionService.Clear();
                        completionService.CreateCompletionItems($"cmd = {commandItem.Name}()cmd.{item.Content} = ", null);
                        if (completionService.Any())
                        {
                            completionService.ForEach(i =>
                            {
                                allowableValues.Add(i.Text);
                            });
                        }
                    }

                    // Header rows are added before the row itself, which is added at the end of
                    // this case, so each header precedes its first row.
                    if (methodItems && !hasMethods)
                    {
                        TopicAttributes topicAttrHeader = new TopicAttributes { Declaration = "Methods" };
                        topicAttributes.Add(topicAttrHeader);
                        hasMethods = true;
                    }

                    if (propertyItems && !hasProperties)
                    {
                        TopicAttributes topicAttrHeader = new TopicAttributes { Declaration = "Properties" };
                        topicAttributes.Add(topicAttrHeader);
                        hasProperties = true;
                    }

                    if (outputItems)
                    {
                        if (!hasOutputs)
                        {
                            TopicAttributes topicAttrHeader = new TopicAttributes { Declaration = "Outputs" };
                            topicAttributes.Add(topicAttrHeader);
                            hasOutputs = true;
                        }

                        // The declaration is rebuilt from the child whose name matches exactly,
                        // with case counting. If no child matches, the type is empty and the row
                        // reads " width".
                        if (commandItem != null)
                        {
                            CommandItem? commItem = commandItem.Children.FirstOrDefault(c => c.Name.Equals(item.Text));
                            topicAttr.Declaration = $"{FormatPropertyType(commItem?.ItemType, out sealedPropertyType)} {item.Text}";
                        }
                    }
                    // Parameter rows are handled the same way as outputs, with their own header.
                    if (parameterItems)
                    {
                        if (!hasParameters)
                        {
                            TopicAttributes topicAttrHeader = new TopicAttributes { Declaration = "Parameters" };
                            topicAttributes.Add(topicAttrHeader);
                            hasParameters = true;
                        }

                        if (commandItem != null)
                        {
                            CommandItem? commItem = commandItem.Children.FirstOrDefault(c => c.Name.Equals(item.Text));
                            topicAttr.Declaration = $"{FormatPropertyType(commItem?.ItemType, out sealedPropertyType)} {item.Text}";
                        }
                    }

                    // Values are joined with ", ", so ["A", "B"] gives "A, B".
                    if (allowableValues.Any())
                    {
                        string av = string.Empty;
                        foreach (string value in allowableValues)
                        {
                            av += (av?.Length > 0 ? ", " : string.Empty) + value;
                        }
                        topicAttr.AllowableValues = av;
                    }

                    // Rows keep the order of the completion list within each section.
                    topicAttributes.Add(topicAttr);

                    break;
                }
            }
        }

        return topicAttributes;
    }
    /// <summary>
    /// FormatPropertyType
    /// </summary>
    /// <param name="propType"></param>
    /// <param name="sealedPropertyType">Determines if a propert type is data object.</param>
    /// <returns></returns>
    private static string FormatPropertyType(Type propType, out bool sealedPropertyType)
    {
        // The flag marks types shown neither as a primitive nor through an IN_ or IN_Data name.
        // FormatConstructorText drops flagged arguments for data types.
        sealedPropertyType = false;

        // A null type gives empty text and leaves the flag false. Callers then show a declaration
        // like " width".
        if (propType == null)
        {
            return string.Empty;
        }

        string propTypeText = string.Empty;
        // Nullable<T> is unwrapped here with no "?" marker, so int? is shown as "int".
        if (propType.Name.ToLower().Contains("nullable") && propType.GenericTypeArguments.Any())
        {
            propType = propType.GenericTypeArguments[0];
        }
        // List<string> gives "List[str]", a List of an IN_ type keeps that type's name, and any
        // other element type sets the flag.
        if (propType.Name.ToLower().Contains("list"))
        {
            propTypeText = "List[";
            if (propType.GetGenericArguments()[0].Name.ToLower().Equals("string"))
            {
                propTypeText += "str";
            }
            else if (propType.GetGenericArguments()[0].Name.Contains("IN_"))
            {
                propTypeText += propType.GetGenericArguments()[0].Name;
            }
            else
            {
                propTypeText += propType.GetGenericArguments()[0].Name;
                sealedPropertyType = true;
            }
            propTypeText += "]";
        }
        else if (propType.Name.ToLower().Contains("dictionary") && propType.GenericTypeArguments.Any())
        {
            string dictKeyValueType = string.Empty;
            dictKeyValueType = "Dictionary[";
            for (int i = 0; i <= (propType.GetGenericArguments().Length - 1); i++)
            {
                Type type = propType.GetGenericArguments()[i];
                if (type.Name.ToLower().Equals("string"))
                {
                    dictKeyValueType += "str";
                }
                else if (type.Name.Contains("IN_"))
                {
                    dictKeyValueType += type.Name;
                }
                else
                {
                    dictKeyValueType += type.Name;
                    if (!sealedPropertyType)
                    {
                        sealedPropertyType = true;
                    }
                }

                if (i < (propType.GetGenericArguments().Length - 1))
                {
                    dictKeyValueType += ",";
                }
            }
            dictKeyValueType += "]";
            propTypeText = dictKeyValueType;
        }
        else if (propType == typeof(string))
        {
            propTypeText = "str";
        }
        else if (propType == typeof(int))
        {
            propTypeText = "int";
        }
        else if (propType == typeof(double))
        {
            propTypeText = "float";
        }
        else if (propType == typeof(bool))
        {
            propTypeText = "bool";
        }
        else if (typeof(BrasaVel.Data.Base.IN_Data).IsAssignableFrom(propType))
        {
            propTypeText = propType.Name;
        }
        else
        {
            // Other types show their name when the full type name contains "IN_" and "object"
            // otherwise; both cases are flagged. A float (Single) property shows as "object".
            propTypeText = propType.ToString().Contains("IN_") ? propType.Name : "object";
            sealedPropertyType = true;
        }

        return propTypeText;
    }
    /// <summary>
    /// Gets descriptions for items based on constructor item list.
    /// </summary>
    /// <param name="constructorItems"></param>
    /// <param name="item"></param>
    /// <param name="topicAttr"></param>
    private static void GetPropertyDescription(List<IConstructorArgument> constructorItems, ICodeCompletionItem item, ref TopicAttributes topicAttr)
    {
        // A null or empty list gives the row only its description.
        if ((constructorItems?.Count > 0))
        {
            var ctor = constructorItems.FirstOrDefault(a => a.ArgumentName.ToLower().Equals(item.Text.ToLower()));

            if (ctor != null)
            {
                // Only an argument whose name matches the item, ignoring case, fills in the state,
                // description and default. A property with no matching argument gets none of
                // these, so its row has no description.
                topicAttr.AttrState = ctor.IsRequired ? "Required" : "Optional";
                topicAttr.Description = (string)item.Description;

                // A blank default is not copied, so the row's DefaultValue stays as it was.
                if (!string.IsNullOrWhiteSpace(ctor.DefaultValue))
                {
                    topicAttr.DefaultValue = ctor.DefaultValue;
                }
            }
        }
        else
        {
            topicAttr.Description = (string)item.Description;
        }
    }
    #endregion

    #region HelpCategory
    /// <summary>
    /// Predefined categories
    /// </summary>
    public enum HelpCategory
    {
        CAD,
        Instruments,
        Alignment,
        Features,
        Analysis,
        Automation,
        Reporting,
        PlayActions,
        FileOperations,
        ImportExport,
        EditOperations,
        TreeOperations,
        Graphics,
        /// <summary>
        /// GetHelpContent uses the literal string "Miscellaneous" as a key, not this enum member.
        /// </summary>
        Miscellaneous
    }
    #endregion
}
