using BrasaVel.Data;
using BrasaVel.Data.Base;
using GARSALIA.Core;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Fitting;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using UI.BusinessLogic;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Scripting;
using UI.Interfaces.Commands;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using static GARSALIA.Data.Framework.Toy;

namespace BrasaVel.Actions.Base
{
   /// <summary>
   /// The instance side fills its two lists once in the constructor and adds to them while
   /// processing. A second ProcessInputsAndApplyValues call on the same instance adds each resolved
   /// dotted-path entry again, so its lookup then finds two matches and throws.
   /// </summary>
   public class InputValidator {
      #region Member Variables
      /// <summary>
      /// Kept as the interface. The ScriptingCommand property casts it to the concrete class on
      /// every read, so a non-null value of another IScriptingCommand type throws
      /// InvalidCastException there.
      /// </summary>
      private IScriptingCommand _scriptCommandWithFacade;
      private ICommandBase _command;
      /// <summary>
      /// Holds one entry per public instance property of the command, with its name, its declared
      /// type and a null value. Values are read lazily in ProcessCommandInputs, and dotted-path
      /// lookups append extra entries keyed by the full path.
      /// </summary>
      private List<CommandPropertyInfo> _commandPropInfos = [];
      /// <summary>
      /// Holds one entry per non-deprecated input property of the scripting command. Each Value
      /// starts as the property's current value and is what ApplyValuesToScriptCommand finally
      /// writes back.
      /// </summary>
      private List<ScriptCommandPropertyInfo> _scriptCommandPropInfos = [];
      #endregion

      #region Constructor
      /// <summary>
      /// Either argument may be null: each collection step only reads its own argument and returns
      /// early on null.
      /// </summary>
      public InputValidator(ICommandBase cmd, IScriptingCommand scriptCmd) {
         _command = cmd;
         GetCommandProps(cmd);
         _scriptCommandWithFacade = scriptCmd;
         GetScriptCommandProps(scriptCmd);
      }
      #endregion

      #region Properties
      /// <summary>
      /// Prefers the command's facade and falls back to the scripting command's current facade; it
      /// is null when both are absent.
      /// </summary>
      private IFacade Facade => _command?.Facade ?? ScriptingCommand?.CurrentFacade;

      private ScriptingCommand ScriptingCommand => (ScriptingCommand)_scriptCommandWithFacade;
      #endregion
      #region Static Parse Methods
      #region Private Methods
      /// <summary>
      /// Returns the instance a Parse lambda is bound to. For () =&gt; Prop written inside a
      /// scripting command, the body is a member access on a constant holding that instance. A
      /// member of an unrelated type, or a body whose target is not a constant, yields null, and
      /// the callers here dereference the result, so the lambda must have that shape.
      /// </summary>
      static ScriptingCommand GetScriptingCommand(MemberExpression expr) {
         if (!typeof(IScriptingCommand).IsAssignableFrom(expr.Member.DeclaringType) && expr.Member.DeclaringType?.BaseType != typeof(ScriptingCommand)) {
            return null;
         }
         return (ScriptingCommand)(expr.Expression as ConstantExpression)?.Value;
      }
      #endregion

      #region Public Methods
      /// <summary>
      /// Does nothing without a command. With a command, conversion must run before applying,
      /// because ProcessCommandInputs fills each ScriptCommandPropertyInfo.Value that
      /// ApplyValuesToScriptCommand then writes. With a command but no scripting command, nothing
      /// is converted and the apply step throws.
      /// </summary>
      public void ProcessInputsAndApplyValues() {
         if (_command == null && ScriptingCommand == null)
            return;
         if (_command != null) {
            ProcessCommandInputs();
            ApplyValuesToScriptCommand();
         }
      }
      #endregion

      #region Private Methods
      /// <summary>
      /// Writes every collected input, converted or not, back onto the scripting command by
      /// reflection. Inputs skipped during processing are written back with the value read in the
      /// constructor.
      /// </summary>
      private void ApplyValuesToScriptCommand() {
         if (ScriptingCommand == null) {
            throw new InvalidOperationException("No scripting command available!");
         }
         foreach (var scriptProp in _scriptCommandPropInfos) {
            scriptProp.PropInfo.SetValue(ScriptingCommand, scriptProp.Value);
         }
      }

      /// <summary>
      /// Records names and declared types only. Values stay null here, so each one is read from the
      /// command when it is first matched.
      /// </summary>
      private void GetCommandProps(ICommandBase cmd) {
         if (cmd == null)
            return;
         // Instance | Public already returns inherited public instance properties;
         // FlattenHierarchy only changes which static members are returned.
         var cmdProps = cmd.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.FlattenHierarchy);
         foreach (var prop in cmdProps.ToList()) {
            var propInfo = new CommandPropertyInfo(prop.Name, prop.PropertyType, null);
            _commandPropInfos.Add(propInfo);
         }
      }

      /// <summary>
      /// For each script input, the key is resolved as a plain name or as a dotted path walked by
      /// ConvertCommandValueAsClassProperty. The input must match exactly one command entry, whose
      /// value is fetched if still unread and then converted by the entry's type and the input
      /// attribute. Inputs with no match fall back to bucket attributes or throw; inputs whose type
      /// matches no case are left unchanged.
      /// </summary>
      private void ProcessCommandInputs() {
         foreach (var scriptProp in _scriptCommandPropInfos) {
            // Excluded inputs keep their constructor-time value and are written back unchanged.
            if (scriptProp.InputInfo.ExcludeFromValidation) continue;
            // Non-null only for dotted keys. That call may already set scriptProp.Value and
            // register an entry under the returned path, which the lookup below then finds.
            var classPropertyKey = ConvertCommandValueAsClassProperty(scriptProp);
            // Example: key "Radius" matches the command property Radius, while key
            // "Settings.Radius" matches the entry just added for that full path.
            var sourceProperties = classPropertyKey == null
               ? _commandPropInfos.Where(i => i.Key.Equals(scriptProp.Key)).ToList()
               : _commandPropInfos.Where(i => i.Key.Equals(classPropertyKey)).ToList();
            // No command property has this name, so only bucket inputs can still build a value,
            // and they build it from the command itself rather than from a property.
            if (!sourceProperties.Any()) {
               if (scriptProp.InputInfo is BucketInputAttribute) {
                  object vmValue = null;
                  if (scriptProp.InputInfo is ConstructionFromViewModelBucketInputAttribute constructionFromVM) {
                     // The attribute needs the script property's PropertyInfo before converting,
                     // so it is assigned first.
                     constructionFromVM.ScriptPropertyInfo = scriptProp.PropInfo;
                     vmValue = constructionFromVM.ConvertCommandValue<object>(null, string.Empty, _command);
                  }
                  if (scriptProp.InputInfo is ConstructionFromViewModelBucketSingleInputAttribute constructionFromVMSingle) {
                     constructionFromVMSingle.ScriptPropertyInfo = scriptProp.PropInfo;
                     vmValue = constructionFromVMSingle.ConvertCommandValue<object>(null, string.Empty, _command);
                  } else if (scriptProp.InputInfo is BucketSingleInputAttribute) {
                     vmValue = ((BucketSingleInputAttribute)scriptProp.InputInfo).ConvertCommandValue<object>(null, scriptProp.Key, _command);
                  } else {
                     vmValue = ((BucketInputAttribute)scriptProp.InputInfo).ConvertCommandValue<object>(null, scriptProp.Key, _command);
                  }
                  // A null converted value is accepted only when the script property carries
                  // CanBeNull. Otherwise the attribute's own validation message is used if it is
                  // non-blank, and the generic text naming the key if not.
                  var canBeNull = scriptProp.PropInfo.GetCustomAttribute<CanBeNullAttribute>();
                  if (vmValue == null && canBeNull is null) {
                     if (!string.IsNullOrWhiteSpace(((BucketInputAttribute)scriptProp.InputInfo).ValidationMessage)) {
                        throw new ScriptCommandException(((BucketInputAttribute)scriptProp.InputInfo).ValidationMessage, ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
                     }
                     throw new ScriptCommandException($"Cannot retrieve input bucket value for \"{scriptProp.Key}\"", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
                  }
                  scriptProp.Value = vmValue;
                  // Skips the type switch below, because the bucket value is already final.
                  continue;
               }
               // Any other attribute without a matching command property is reported as
               // InvalidOperationException, not as ScriptCommandException.
               throw new InvalidOperationException($"Cannot find command property {scriptProp.Key}");
            }
            // Two entries with one key arise when a dotted path was registered twice, for example
            // by processing the same validator again.
            if (sourceProperties.Count != 1) {
               throw new InvalidOperationException($"Multiple properties found for property {scriptProp.Key}");
            }

            var sourceProperty = sourceProperties[0];
            // For plain keys the command's property is read now and cached in the entry.
            // Dotted-path entries already carry the value found while walking, even when that
            // value is null.
            if (classPropertyKey == null && sourceProperty.Value == null) {
               // Looks up by the mapped key, which must equal a command property name exactly and
               // case-sensitively. A match exists because the entry was built from the same
               // property list.
               var propMatch = _command.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.FlattenHierarchy).FirstOrDefault(p => p.Name.Equals(scriptProp.Key));
               sourceProperty.Value = propMatch.GetValue(_command);
            }
            // Any IEnumerable except string goes to list conversion. The element type comes from
            // GetElementType for arrays and from the first generic argument otherwise:
            // List<NVector3> gives NVector3 and double[] gives double.
            if (IsGenericList(sourceProperty.ValueType)) {
               ConvertCommandListValue(sourceProperty.Value, sourceProperty.ValueType.IsArray ? sourceProperty.ValueType.GetElementType() : sourceProperty.ValueType.GenericTypeArguments[0], scriptProp);
            } else {
               // Cases are tested top to bottom and the first true guard wins. A null ValueType,
               // as on most dotted-path entries, matches no case and falls to default, which keeps
               // the value already set.
               switch (sourceProperty.ValueType) {
                  // The value is cast to Toy, and the script receives the toy's path string
                  // instead of the object.
                  case not null when sourceProperty.ValueType.IsInterface:
                     ConvertFromInterfaceToString((Toy)sourceProperty.Value, sourceProperty.ValueType, scriptProp);
                     break;
                  // Must stay above the general Toy case, which would also match and would skip
                  // setting ScriptPropertyInfo.
                  case not null when typeof(Toy).IsAssignableFrom(sourceProperty.ValueType) && scriptProp.InputInfo is ViewModelToyInputAttribute:
                     ((ViewModelToyInputAttribute)scriptProp.InputInfo).ScriptPropertyInfo = scriptProp.PropInfo;
                     scriptProp.Value = scriptProp.InputInfo.ConvertCommandValue<Toy>((Toy)sourceProperty.Value, scriptProp.Key, _command);
                     break;
                  case not null when typeof(Toy).IsAssignableFrom(sourceProperty.ValueType):
                     scriptProp.Value = scriptProp.InputInfo.ConvertCommandValue<Toy>((Toy)sourceProperty.Value, scriptProp.Key, _command);
                     break;
                  case not null when typeof(Cubby).IsAssignableFrom(sourceProperty.ValueType):
                     scriptProp.Value = scriptProp.InputInfo.ConvertCommandValue<Cubby>((Cubby)sourceProperty.Value, scriptProp.Key, _command);
                     break;
                  // Requires an EnumInputAttribute on the input, which needs the scripting
                  // command's type before converting. It passes the script property's own name,
                  // not the mapped key.
                  case not null when sourceProperty.ValueType.IsEnum:
                     ((EnumInputAttribute)scriptProp.InputInfo).ScriptCommandType = ScriptingCommand.GetType();
                     scriptProp.Value = scriptProp.InputInfo.ConvertCommandValue<Enum>((Enum)sourceProperty.Value, scriptProp.PropInfo.Name, _command);
                     break;
                  // The attribute's VectorType picks the wrapper: NormalVector gives IN_NVector,
                  // and any other value gives IN_UnitVector.
                  case not null when typeof(NVector3).IsAssignableFrom(sourceProperty.ValueType):
                     var vec = (NVector3)scriptProp.InputInfo.ConvertCommandValue<NVector3>((NVector3)sourceProperty.Value, scriptProp.Key, _command);
                     scriptProp.Value = ((VectorInputAttribute)scriptProp.InputInfo).VectorType == VectorType.NormalVector ? new IN_NVector(vec) : new IN_UnitVector(vec);
                     break;
                  // Strings, bools and ints are copied without conversion.
                  case not null when sourceProperty.ValueType == typeof(string):
                     scriptProp.Value = sourceProperty.Value == null ? null : (string)sourceProperty.Value;
                     break;
                  case not null when sourceProperty.ValueType == typeof(bool):
                     scriptProp.Value = (bool)sourceProperty.Value;
                     break;
                  case not null when sourceProperty.ValueType == typeof(int):
                     scriptProp.Value = (int)sourceProperty.Value;
                     break;
                  case not null when sourceProperty.ValueType == typeof(double):
                     // With a ConverterInputAttribute, the attribute's ValueType selects the
                     // generic conversion, and a ValueType outside the three listed leaves the
                     // value unchanged. Without one, the double is copied as is.
                     if (scriptProp.InputInfo is ConverterInputAttribute) {
                        switch (((ConverterInputAttribute)scriptProp.InputInfo).ValueType) {
                           case not null when ((ConverterInputAttribute)scriptProp.InputInfo).ValueType == typeof(double):
                              scriptProp.Value = scriptProp.InputInfo.ConvertCommandValue<double>((double)sourceProperty.Value, scriptProp.Key, _command);
                              break;
                           case not null when ((ConverterInputAttribute)scriptProp.InputInfo).ValueType == typeof(NVector3):
                              scriptProp.Value = scriptProp.InputInfo.ConvertCommandValue<NVector3>((NVector3)sourceProperty.Value, scriptProp.PropInfo.Name, _command);
                              break;
                           case not null when ((ConverterInputAttribute)scriptProp.InputInfo).ValueType == typeof(NTransform):
                              scriptProp.Value = scriptProp.InputInfo.ConvertCommandValue<NTransform>((NTransform)sourceProperty.Value, scriptProp.PropInfo.Name, _command);
                              break;
                        }
                     } else {
                        scriptProp.Value = (double)sourceProperty.Value;
                     }
                     break;
                  // An unhandled type moves on to the next input, so the constructor-time value is
                  // written back.
                  default:
                     continue;
               }
            }
         }
      }

      /// <summary>
      /// A null scripting command leaves the input list empty, so processing does nothing before
      /// the apply step.
      /// </summary>
      private void GetScriptCommandProps(IScriptingCommand scriptCmd) {
         if (scriptCmd == null) {
            return;
         }
         PopulateScriptCommandProps(scriptCmd);
      }

      private void PopulateScriptCommandProps(object scriptCmd) {
         // Only properties that carry an InputAttribute and no scripting DeprecatedAttribute
         // become inputs; inherited public instance properties are included.
         var cmdProps = scriptCmd.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.FlattenHierarchy).Where(m => m.GetCustomAttribute<InputAttribute>() != null && m.GetCustomAttribute<UI.BusinessLogic.Scripting.DeprecatedAttribute>() == null).ToList();
         foreach (var prop in cmdProps) {
            // The current value is read now, so an input that is never converted is written back
            // unchanged.
            var propValue = prop.GetValue(scriptCmd);

            var propInfo = new ScriptCommandPropertyInfo(prop, prop.GetCustomAttribute<InputAttribute>(), propValue);
            _scriptCommandPropInfos.Add(propInfo);
         }
      }

      /// <summary>
      /// Turns an interface-typed Toy into its path. Null is an error unless the script property
      /// has CanBeNull, and a Toy that does not implement the interface leaves the value untouched.
      /// </summary>
      private void ConvertFromInterfaceToString(Toy toy, Type interfaceType, ScriptCommandPropertyInfo sInfo) {
         var canBeNull = sInfo.PropInfo.GetCustomAttribute<CanBeNullAttribute>() != null;
         if (toy == null && !canBeNull) {
            throw new ScriptCommandException($"Argument \"{sInfo.PropInfo.Name}\" is required and must have a value.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
         }
         if (toy == null) {
            sInfo.Value = null;
            return;
         }
         if (interfaceType.IsAssignableFrom(toy.GetType())) {
            sInfo.Value = toy.GetPath();
         }
      }

      /// <summary>
      /// Resolves a dotted key such as "Settings.Radius" by walking members, starting from the view
      /// model for view-model inputs or from the command otherwise. At the last segment it sets
      /// sInfo.Value according to the attribute type and registers a CommandPropertyInfo under the
      /// full path. Returns null for keys without a dot, and otherwise the path walked so far.
      /// </summary>
      private string ConvertCommandValueAsClassProperty(ScriptCommandPropertyInfo sInfo) {
         if (!sInfo.Key.Contains('.')) {
            return null;
         }
         object currentValue = null;
         // View-model inputs resolve the first segment on the object returned by GetVm; if that
         // object is null, the command is used instead.
         if (sInfo.InputInfo is ViewModelInputAttribute viewModelInputAttribute) {
            currentValue = viewModelInputAttribute.GetVm(_command);
         }
         var keys = sInfo.Key.Split('.');
         var key = keys[0];
         // HasValue reports that a property or field of that name exists, even if its value is
         // null. The loop below runs only when the first member exists and is non-null.
         var (hasValue, value) = ValueFromClassProperty(key, currentValue ?? _command, out var objPropertyInfo, out var objFieldInfo);
         if (hasValue && value != null) {
            // loop through sub class properties to get value starting at second key
            for (int x = 1; x < keys.Length; x++) {
               // The key grows by one segment per step, so after the last step it equals the whole
               // path: "Settings", then "Settings.Radius".
               key += "." + keys[x];
               (var hasSubValue, value) = ValueFromClassProperty(keys[x], value, out var subObjPropInfo, out var subObjFieldInfo);
               if (hasSubValue && value != null) {
                  // Last key indicates we are at the property we want the value for.
                  if (x == keys.Length - 1) {
                     // ValueType starts null, so ProcessCommandInputs skips its type switch for
                     // this entry unless a case below sets it.
                     var subProp = new CommandPropertyInfo(key, null, null);
                     // The first matching attribute type wins, so the cases listed above
                     // ViewModelInputAttribute take their own route for the attributes they match.
                     switch (sInfo.InputInfo) {
                        // Toy inputs are stored as path strings, and a cubby is stored as the path
                        // of its toy.
                        case ToyInputAttribute:
                           sInfo.Value = ((Toy)value).GetPath();
                           break;
                        case CubbyInputAttribute:
                           sInfo.Value = ((Cubby)value).GetToy().GetPath();
                           break;
                        // As in the top-level enum case, the scripting command's type is set
                        // before converting.
                        case EnumInputAttribute:
                           ((EnumInputAttribute)sInfo.InputInfo).ScriptCommandType = ScriptingCommand.GetType();
                           sInfo.Value = sInfo.InputInfo.ConvertCommandValue<Enum>((Enum)value, sInfo.PropInfo.Name, _command);
                           break;
                        // Uses the same ValueType dispatch as the double case in
                        // ProcessCommandInputs, but on the value found at the end of the path.
                        case ConverterInputAttribute:
                           switch (((ConverterInputAttribute)sInfo.InputInfo).ValueType) {
                              case not null when ((ConverterInputAttribute)sInfo.InputInfo).ValueType == typeof(double):
                                 sInfo.Value = sInfo.InputInfo.ConvertCommandValue<double>((double)value, sInfo.PropInfo.Name, _command);
                                 break;
                              case not null when ((ConverterInputAttribute)sInfo.InputInfo).ValueType == typeof(NVector3):
                                 sInfo.Value = sInfo.InputInfo.ConvertCommandValue<NVector3>((NVector3)value, sInfo.PropInfo.Name, _command);
                                 break;
                              case not null when ((ConverterInputAttribute)sInfo.InputInfo).ValueType == typeof(NTransform):
                                 sInfo.Value = sInfo.InputInfo.ConvertCommandValue<NTransform>((NTransform)value, sInfo.PropInfo.Name, _command);
                                 break;
                           }
                           break;
                        case ViewModelSingleBucketInputAttribute:
                           sInfo.Value = sInfo.InputInfo.ConvertCommandValue<object>(value, sInfo.PropInfo.Name, _command);
                           break;
                        case ViewModelEnumInputAttribute:
                           ((ViewModelEnumInputAttribute)sInfo.InputInfo).ScriptCommandType = ScriptingCommand.GetType();
                           sInfo.Value = sInfo.InputInfo.ConvertCommandValue<object>(value, sInfo.PropInfo.Name, _command);
                           break;
                        case ViewModelToyInputAttribute:
                           ((ViewModelToyInputAttribute)sInfo.InputInfo).ScriptPropertyInfo = sInfo.PropInfo;
                           sInfo.Value = sInfo.InputInfo.ConvertCommandValue<object>(value, sInfo.Key, _command);
                           break;
                        // Passes null as the command argument, unlike the other conversions here.
                        case ViewModelInputAttribute:
                           sInfo.Value = sInfo.InputInfo.ConvertCommandValue<object>(value, sInfo.PropInfo.Name, null);
                           // The caller writes raw bool, int and double values back over the
                           // text; an enum keeps the converted name, as no enum attribute is there.
                           subProp.ValueType = value is Enum ? null : value.GetType();
                           break;
                        // No attribute-specific conversion applies. Bools are recognised through
                        // the member's declared type, lists get a ValueType so that
                        // ProcessCommandInputs later runs them through ConvertCommandListValue,
                        // and anything else is stored raw.
                        default:
                           if (subObjPropInfo?.PropertyType == typeof(bool)) {
                              sInfo.Value = (bool)value;
                              break;
                           }
                           if (subObjFieldInfo?.FieldType == typeof(bool)) {
                              sInfo.Value = (bool)value;
                              break;
                           }
                           // Setting ValueType here routes the entry into list conversion, which
                           // replaces the raw value stored on this line.
                           if (IsGenericList(value.GetType())) {
                              sInfo.Value = value;
                              subProp.ValueType = value.GetType();
                              break;
                           }
                           sInfo.Value = value;
                           break;
                     }

                     // The entry keeps the unconverted value, which the type switch uses if
                     // ValueType was set.
                     subProp.Value = value;
                     _commandPropInfos.Add(subProp);
                  }

                  // Once a segment exists and is non-null, the walk moves on; only the last
                  // segment stores anything.
                  continue;
               }

               // A segment that exists but holds null is registered under the path walked so far,
               // with a null value. At the last segment this gives the lookup exactly one match
               // with a null ValueType, so the input keeps its existing value.
               if (hasSubValue) {
                  var subProp = new CommandPropertyInfo(key, null, null);
                  subProp.Value = null;
                  _commandPropInfos.Add(subProp);
               }
            }
         }

         // For a key containing a dot, this is the path up to the last segment visited; the caller
         // looks it up among the command entries.
         return key;
      }

      /// <summary>
      /// Looks up a public member by exact name on the runtime type of a non-null object, trying a
      /// property first and then a field. Returns (true, value) when the member exists, where value
      /// may be null, and (false, null) when neither exists. The out parameters tell the caller
      /// which kind matched, so it can check the declared type.
      /// </summary>
      private (bool HasValue, object Value) ValueFromClassProperty(string key, object objectValue, out PropertyInfo propInfo, out FieldInfo fieldInfo) {
         propInfo = null;
         fieldInfo = null;
         propInfo = objectValue.GetType().GetProperty(key);
         if (propInfo is null) {
            fieldInfo = objectValue.GetType().GetField(key);
            if (fieldInfo is not null) {
               return (true, objectValue.GetType().GetField(key)?.GetValue(objectValue));
            }
         } else {
            return (true, objectValue.GetType().GetProperty(key)?.GetValue(objectValue));
         }

         return (false, null);
      }
      #endregion
      #endregion
      #region Parse Methods

      #region Public Methods

      #region Cubby Methods
      /// <summary>
      /// Returns null without throwing when the path is unknown or fails validation; the failure is
      /// logged instead.
      /// </summary>
      public static void Parse(Expression<Func<string>> getMember, out Cubby parsedCubby) {
         Cubby cubby = ParseCubbyInternal(getMember);
         parsedCubby = cubby;
      }

      /// <summary>
      /// Always hands back a list. It is empty when the input is null or empty, and it leaves out
      /// entries whose path failed validation.
      /// </summary>
      public static void Parse(Expression<Func<List<string>>> getMember, out List<Cubby> parsedCubbyList) {
         parsedCubbyList = new List<Cubby>();
         var cubbies = ParseCubbies(getMember);
         if (cubbies == null) {
            return;
         }
         foreach (var cubby in cubbies) {
            parsedCubbyList.Add(cubby);
         }
      }

      /// <summary>
      /// The toy of the cubby at the path, as T (null if missing or of another type).
      /// </summary>
      public static void Parse<T>(Expression<Func<string>> getMember, out T parsedToy) where T : class {
         parsedToy = ParseCubbyInternal(getMember)?.GetToy() as T;
      }

      /// <summary>
      /// The toys of the cubbies at the paths that are of type T.
      /// </summary>
      public static void Parse<T>(Expression<Func<List<string>>> getMember, out List<T> parsedToyList) where T : class {
         parsedToyList = ParseCubbies(getMember)?.Select(c => c.GetToy() as T).Where(t => t != null).ToList() ?? new List<T>();
      }
      #endregion

      #region Selections
      /// <summary>
      /// These four list overloads share one rule set. Null input returns null when the input has
      /// CanBeNull and throws when it does not, an empty list throws when the input is required,
      /// and otherwise each item is converted.
      /// </summary>
      public static void Parse(Expression<Func<List<IN_CADSelectionDetails>>> getMember, out List<ICadComponentSelection> parsedCadDetailsList) {
         parsedCadDetailsList = ParseCadDetails(getMember);
      }

      public static void Parse(Expression<Func<List<IN_CloudSelection>>> getMember, out List<CloudSelection> parsedCloudSelList) {
         parsedCloudSelList = ParseCloudSelections(getMember);
      }
      #endregion

      public static void Parse(Expression<Func<List<IN_NVector>>> getMember, out List<NVector3> parsedVectorList) {
         parsedVectorList = ParseVectorList(getMember);
      }

      public static void Parse(Expression<Func<List<IN_BestFitPoint>>> getMember, out List<BestFitPoint> parsedBestFitPointList) {
         parsedBestFitPointList = ParseBestFitPoints(getMember);
      }

      /// <summary>
      /// Parses a script string into TEnum, and blank text with CanBeNull succeeds with a null
      /// result. When the scripting command offers auto-complete results for the member, the text
      /// must exactly match an offered detail's Value; that detail's Source, or else its Value, is
      /// turned into a name and parsed, and a missing match or a failed parse throws. Without such
      /// results the text itself is parsed, and false is returned on failure.
      /// </summary>
      public static bool Parse<TEnum>(Expression<Func<string>> getMember, out Enum parsedEnum) where TEnum : struct, System.Enum {
         parsedEnum = null;
         // The lambda body must be a member access on the scripting command instance, because the
         // auto-complete lookup below dereferences the result.
         var scriptCmd = GetScriptingCommand((MemberExpression)getMember.Body);
         var memberValue = getMember.Compile().Invoke();
         GetMemberStatus(getMember, out string memberName, out bool isRequired, out bool canBeNull, out bool canAddWarnings,
            out string validationMessage);
         if (memberName == null && isRequired) {
           throw new ScriptCommandException(
             $"Argument \"{memberValue}\" is required and must have a value.",
             ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
         }
         if (string.IsNullOrWhiteSpace(memberValue) && canBeNull) {
           return true;
         }
         var results = ReflectionHelper.GetAutoCompleteResults(scriptCmd.CurrentFacade, scriptCmd.GetType(), memberName, null);
         if (results != null) {
           object matchResult = null;
           // Only the first auto-complete item is examined, because the loop body always returns
           // or throws. An empty result collection skips the loop and falls through to the plain
           // parse.
           foreach (AutoCompleteItem autoItem in results) {
             matchResult =
               autoItem
                 .FirstOrDefault(detail => detail.Value.Equals(memberValue));
             if (matchResult != null) {
               // Prefers the detail's Source object, which may be an enum value, over its display
               // Value. Example: text "Fast" matching a detail whose Source is an enum member
               // named Fast becomes "Fast" again through Enum.GetName, then parses into TEnum.
               matchResult = (matchResult as ValueDetail)?.Source ?? ((ValueDetail)matchResult).Value;
             }
             if (matchResult != null) {
               if (matchResult.GetType().IsEnum) {
                 matchResult = Enum.GetName(matchResult.GetType(), matchResult);
               }
               if (Enum.TryParse(matchResult as string, out TEnum enumResult)) {
                 parsedEnum = enumResult;
                 return true;
               }
               throw new ScriptCommandException(
                 $"Argument \"{memberName}\" has an invalid value for specified type.",
                 ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
             }
             throw new ScriptCommandException(
               $"Argument \"{memberName}\" has an invalid value.  Check valid available options.",
               ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
           }
         }

         // Applies the same parse to the raw text when no auto-complete results exist. It is
         // case-sensitive and also accepts numeric text such as "2", even when no member has that
         // value.
         if (Enum.TryParse(memberValue, out TEnum result)) {
           parsedEnum = result;
           return true;
         }

         // Unlike the other failures, this one does not throw; parsedEnum stays null.
         return false;
       }

      /// <summary>
      /// Checks a plain string argument: blank text throws when the input is required or lacks
      /// CanBeNull. Blank text is therefore returned, whitespace included, only for an input that
      /// is not required and carries CanBeNull.
      /// </summary>
      public static void Parse(Expression<Func<String>> getMember, out string parsedString) {
         var memberValue = getMember.Compile().Invoke();
         GetMemberStatus(getMember, out string memberName, out bool isRequired, out bool canBeNull, out bool canAddWarnings,
            out string validationMessage);
         if (string.IsNullOrWhiteSpace(memberValue) && isRequired) {
            throw new ScriptCommandException($"Argument {memberName} is required.",
               ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
         }
         if (string.IsNullOrWhiteSpace(memberValue) && !canBeNull) {
            throw new ScriptCommandException($"Argument {memberName} must have a value",
               ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
         }
         parsedString = memberValue;
      }
      #endregion

      #region Private Methods

      #region Cubby Methods
      /// <summary>
      /// Reads the member's attributes and current text, then validates the text. Returns the cubby
      /// only when validation succeeded and produced one, and null otherwise. The member must carry
      /// an InputAttribute, whose Constructor name feeds the multi-constructor check.
      /// </summary>
      private static Cubby ParseCubbyInternal(Expression<Func<String>> getMember) {
         GetMemberStatus(getMember, out string inputName, out bool isRequired, out bool canBeNull, out bool canAddWarnings,
            out string validationMessage);
         var expr = getMember.Body as MemberExpression;
         string memberValue = getMember.Compile().Invoke();

         string constructor = expr.Member.GetCustomAttribute<InputAttribute>().Constructor;
         ValidateCubby(expr, inputName, memberValue, canBeNull, isRequired, constructor, canAddWarnings, validationMessage, out Cubby cubby, out bool valid);
         if (cubby != null && valid) {
            return cubby;
         }

         return null;
      }

      /// <summary>
      /// Validates one cubby path and reports problems through the script logger instead of
      /// throwing. A false validCubby means an error was logged. A true result with a null cubby
      /// means either a blank path was allowed, or the path named the root and a warning was added
      /// instead.
      /// </summary>
      private static void ValidateCubby(MemberExpression expr, string inputName, string cubbyPath, bool canBeNull, bool isRequired, string constructor, bool canAddWarnings, string validationMessage, out Cubby returnCubby, out bool validCubby) {
         returnCubby = null;
         validCubby = true;
         Cubby result = null;
         var scriptCommand = GetScriptingCommand(expr);
         // A non-blank path must resolve. A custom validation message is used as a format string
         // with the path as {0}.
         if (!string.IsNullOrWhiteSpace(cubbyPath)) {
            result = scriptCommand.FindCubby(cubbyPath);
            if (result == null) {
               var hasValidationMessage = !string.IsNullOrWhiteSpace(validationMessage);
               ScriptableObject.ScriptLogger.Error("Validation error:", new ScriptCommandException(hasValidationMessage ? string.Format(validationMessage, cubbyPath) : $"Object \"{cubbyPath}\" is not a valid object.", 
                  ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure));
               validCubby = false;
               return;
            }
         }
         // A blank path without CanBeNull is always logged as invalid; for required inputs the
         // message says the argument cannot be 'None'.
         if (result == null && !canBeNull) {
            if (isRequired) {
               // With several constructors, the required message is used only when this input
               // belongs to the preferred constructor. Inputs of other constructors fall through
               // to the generic error below.
               if (scriptCommand.IsMultiConstructor) {
                  string preferredConstructor = scriptCommand.PreferredConstructor;
                  if (constructor.Equals(preferredConstructor)) {
                    ScriptableObject.ScriptLogger.Error("Validation error:", new ScriptCommandException(
                      $"\"{inputName}\" is a required argument and cannot be 'None'",
                      ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure));
                    validCubby = false;
                    return;
                  }
               }
               else {
                 ScriptableObject.ScriptLogger.Error("Validation error:", new ScriptCommandException(
                   $"\"{inputName}\" is a required argument and cannot be 'None'",
                   ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure));
                 validCubby = false;
                 return;
               }
            }
            ScriptableObject.ScriptLogger.Error("Validation error:", new ScriptCommandException(
              $"Could not find cubby for {cubbyPath} ",
              ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure));
            validCubby = false;
            return;
         }
         // The holder of the building data node's toy counts as the root. Choosing it where null
         // is allowed and warnings are not switched off adds a warning and returns no cubby;
         // otherwise the root is returned like any other cubby.
         var rootCubby = scriptCommand.CurrentFacade.Building.DataNode.GetToy().GetFirstHolderOfMe();
         // only do the warning logic if property allows them
         if (result == rootCubby && canBeNull && canAddWarnings) {
            scriptCommand.AddWarning($"Value for \"{inputName}\" will be Root.");
            return;
         }
         returnCubby = result;
      }

      /// <summary>
      /// Works like ParseCubbyInternal, but a cubby holding a RootToy becomes null, with a warning
      /// that names the path text.
      /// </summary>
      private static Toy ParseToyInternal(Expression<Func<String>> getMember) {
         var scriptCommand = GetScriptingCommand((MemberExpression)getMember.Body);
         var parsedCubby = ParseCubbyInternal(getMember);
         if (parsedCubby?.GetToy() is RootToy) {
            var cubbyValue = getMember.Compile().Invoke();
            scriptCommand.AddWarning($"Object \"{cubbyValue}\" is at root level.");
            return null;
         }
         if (parsedCubby == null) {
            return null;
         }
         return parsedCubby.GetToy();
      }
      #endregion

      #region Toy Methods
      /// <summary>
      /// Validates each path of a list input and collects the toys of those that pass; invalid
      /// paths are logged and dropped. Returns null for an empty or null list unless the input is
      /// required, and also when a required input belongs to a constructor other than the preferred
      /// one.
      /// </summary>
      private static List<Toy> ParseToys(Expression<Func<List<string>>> getMember) {
         List<Toy> parsedToys = null;
         var cubbyStringList = getMember.Compile().Invoke();
         MemberExpression expr = getMember.Body as MemberExpression;
         var scriptCommand = GetScriptingCommand(expr);
         GetMemberStatus(getMember, out string inputName, out bool isRequired, out bool canBeNull, out bool canAddWarnings,
            out string validationMessage);
         var inputAttr = expr.Member.GetCustomAttribute<InputAttribute>();
         string constructor = inputAttr.Constructor;

         if (cubbyStringList != null && cubbyStringList.Any()) {
            parsedToys = new List<Toy>();
            foreach (var cubbyValue in cubbyStringList) {
               ValidateCubby(expr, inputName, cubbyValue, canBeNull, isRequired, constructor, canAddWarnings, validationMessage, out Cubby cubby, out bool valid);
               if (cubby != null && valid) {
                  parsedToys.Add(cubby.GetToy());
               }
            }
         } else if (isRequired) {
            if (scriptCommand.IsMultiConstructor) {
               string preferredConstructor = scriptCommand.PreferredConstructor;
               if (!(inputAttr.Constructor.Equals(preferredConstructor))) {
                  return null;
               }
            }
            // A validation message containing braces is formatted with the input name as {0}; a
            // message without braces is used as is.
            if (!string.IsNullOrWhiteSpace(validationMessage)) {
               if (validationMessage.Contains("{") && validationMessage.Contains("}")) {
                  throw new ScriptCommandException(string.Format(validationMessage, inputName), ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
               }
               throw new ScriptCommandException(validationMessage, ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            }
            throw new ScriptCommandException($"Argument \"{inputName}\" cannot be None and must have at least one value.",
               ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
         }
         return parsedToys;
      }

      /// <summary>
      /// Maps each parsed toy to its view model through the scripting command's facade; a null toy
      /// list stays null.
      /// </summary>
      private static List<IToyViewModel> ParseToyViewModels(Expression<Func<List<String>>> getMember) {
         List<IToyViewModel> parsedToyVms = new List<IToyViewModel>();
         MemberExpression expr = getMember.Body as MemberExpression;
         var scriptCommand = GetScriptingCommand(expr);
         var toys = ParseToys(getMember);
         if (toys == null) {
            return null;
         }
         toys.ForEach(t => parsedToyVms.Add(t.GetViewModel(scriptCommand.CurrentFacade)));
         return parsedToyVms;
      }
      #endregion
      #region Data Members
      /// <summary>
      /// Reads an input's rules from the attributes on the lambda's member. CanBeNull allows a null
      /// or blank value, NoWarnings switches off warnings, InputAttribute supplies IsRequired, and
      /// InputAttributeWithValidation supplies a validation message when present. The lambda body
      /// must be a member access, and a member without InputAttribute throws.
      /// </summary>
      private static void GetMemberStatus(Expression<Func<String>> getMember, out string memberName, out bool isRequired,
          out bool canBeNull, out bool canAddWarnings, out string validationMessage) {
         MemberExpression expr = getMember.Body as MemberExpression;
         memberName = expr.Member.Name;
         canBeNull = expr.Member.GetCustomAttribute<CanBeNullAttribute>() != null;
        canAddWarnings = expr.Member.GetCustomAttribute<NoWarningsAttribute>() == null;
        InputAttribute attribute = expr.Member.GetCustomAttribute<InputAttribute>();
        if (attribute == null) {
          throw new InvalidOperationException($"Input \"{memberName} has no corresponding attribute");
        }
        isRequired = attribute.IsRequired;
        validationMessage = (attribute as InputAttributeWithValidation)?.ValidationMessage;
      }

      /// <summary>
      /// Applies the same rules as the string overload, for list-of-string inputs.
      /// </summary>
      private static void GetMemberStatus(Expression<Func<List<String>>> getMember, out string memberName, out bool isRequired, out bool canBeNull, out bool canAddWarnings, out string validationMessage) {
         MemberExpression? expr = getMember.Body as MemberExpression;
         memberName = expr.Member.Name;
         canBeNull = expr.Member.GetCustomAttribute<CanBeNullAttribute>() != null;
         canAddWarnings = expr.Member.GetCustomAttribute<NoWarningsAttribute>() == null;
         InputAttribute attribute = expr.Member.GetCustomAttribute<InputAttribute>();
         if (attribute == null) {
            throw new InvalidOperationException($"Input \"{memberName} has no corresponding attribute");
         }
         isRequired = attribute.IsRequired;
         validationMessage = (attribute as InputAttributeWithValidation)?.ValidationMessage;
      }

      /// <summary>
      /// The selection, vector and fit-point overloads read only the name, IsRequired and
      /// CanBeNull.
      /// </summary>
      private static void GetMemberStatus(Expression<Func<List<IN_CADSelectionDetails>>> getMember, out string memberName, out bool isRequired, out bool canBeNull) {
         MemberExpression expr = getMember.Body as MemberExpression;
         memberName = expr.Member.Name;
         canBeNull = expr.Member.GetCustomAttribute<CanBeNullAttribute>() != null;
         InputAttribute attribute = expr.Member.GetCustomAttribute<InputAttribute>();
         if (attribute == null) {
            throw new InvalidOperationException($"Input \"{memberName} has no corresponding attribute");
         }
         isRequired = attribute.IsRequired;
      }

      private static void GetMemberStatus(Expression<Func<List<IN_CloudSelection>>> getMember, out string memberName, out bool isRequired, out bool canBeNull) {
         MemberExpression? expr = getMember.Body as MemberExpression;
         memberName = expr.Member.Name;
         canBeNull = expr.Member.GetCustomAttribute<CanBeNullAttribute>() != null;
         InputAttribute attribute = expr.Member.GetCustomAttribute<InputAttribute>();
         if (attribute == null) {
            throw new InvalidOperationException($"Input \"{memberName} has no corresponding attribute");
         }
         isRequired = attribute.IsRequired;
      }

      private static void GetMemberStatus(Expression<Func<List<IN_NVector>>> getMember, out string memberName, out bool isRequired, out bool canBeNull) {
         MemberExpression? expr = getMember.Body as MemberExpression;
         memberName = expr.Member.Name;
         canBeNull = expr.Member.GetCustomAttribute<CanBeNullAttribute>() != null;
         InputAttribute attribute = expr.Member.GetCustomAttribute<InputAttribute>();
         if (attribute == null) {
            throw new InvalidOperationException($"Input \"{memberName} has no corresponding attribute");
         }
         isRequired = attribute.IsRequired;
      }

      private static void GetMemberStatus(Expression<Func<List<IN_BestFitPoint>>> getMember, out string memberName, out bool isRequired, out bool canBeNull) {
         MemberExpression? expr = getMember.Body as MemberExpression;
         memberName = expr.Member.Name;
         canBeNull = expr.Member.GetCustomAttribute<CanBeNullAttribute>() != null;
         InputAttribute attribute = expr.Member.GetCustomAttribute<InputAttribute>();
         if (attribute == null) {
            throw new InvalidOperationException($"Input \"{memberName} has no corresponding attribute");
         }
         isRequired = attribute.IsRequired;
      }
      #endregion

      /// <summary>
      /// Works like ParseToys but keeps the cubbies, and it never throws for missing input. A null
      /// or empty list returns null, and invalid paths are logged and dropped.
      /// </summary>
      private static List<Cubby> ParseCubbies(Expression<Func<List<String>>> getMember) {
         List<Cubby> parsedCubbies = null;
         var cubbyStringList = getMember.Compile().Invoke();
         GetMemberStatus(getMember, out string inputName, out bool isRequired, out bool canBeNull, out bool canAddWarnings,
            out string validationMessage);
         if (cubbyStringList != null && cubbyStringList.Any()) {
            MemberExpression expr = getMember.Body as MemberExpression;
            string constructor = expr.Member.GetCustomAttribute<InputAttribute>().Constructor;
            parsedCubbies = new List<Cubby>();
            foreach (var cubbyValue in cubbyStringList) {
               ValidateCubby(expr, inputName, cubbyValue, canBeNull, isRequired, constructor, canAddWarnings, validationMessage, out Cubby cubby, out bool valid);
               if (cubby != null && valid) {
                  parsedCubbies.Add(cubby);
               }
            }
         }
         return parsedCubbies;
      }

      /// <summary>
      /// Checks run in order: null first, then empty-and-required, then conversion of every item.
      /// The scripting command is needed for its facade, which each selection's Convert receives.
      /// </summary>
      private static List<ICadComponentSelection> ParseCadDetails(Expression<Func<List<IN_CADSelectionDetails>>> getMember) {
         var cadSelList = getMember.Compile().Invoke();
         GetMemberStatus(getMember, out string memberName, out bool isRequired, out bool canBeNull);
         var scriptCmd = GetScriptingCommand(getMember.Body as MemberExpression);
         if (canBeNull && cadSelList == null) {
            return null;
         } else if (!canBeNull && cadSelList == null) {
            throw new ScriptCommandException($"\"{memberName}\" must have a value.",
               ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
         }
         if (isRequired && cadSelList.Count == 0) {
            throw new ScriptCommandException($"\"{memberName}\" must have at least one CAD selection.",
               ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
         }
         return cadSelList.Select(s => s.Convert(scriptCmd.CurrentFacade)).ToList();
      }

      /// <summary>
      /// Applies the same checks as ParseCadDetails, but the conversion takes no facade.
      /// </summary>
      private static List<CloudSelection> ParseCloudSelections(Expression<Func<List<IN_CloudSelection>>> getMember) {
         var cloudSelList = getMember.Compile().Invoke();
         GetMemberStatus(getMember, out string memberName, out bool isRequired, out bool canBeNull);
         if (canBeNull && cloudSelList == null) {
            return null;
         } else if (!canBeNull && cloudSelList == null) {
            throw new ScriptCommandException($"\"{memberName}\" must have a value.",
               ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
         }
         if (isRequired && cloudSelList.Count == 0) {
            throw new ScriptCommandException($"\"{memberName}\" must have at least one Cloud selection.",
               ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
         }
         return cloudSelList.Select(s => s.Convert()).ToList();
      }

      /// <summary>
      /// Unwraps each IN_NVector to its NVector3, with the same null and empty checks.
      /// </summary>
      private static List<NVector3> ParseVectorList(Expression<Func<List<IN_NVector>>> getMember) {
         var vectorList = getMember.Compile().Invoke();
         GetMemberStatus(getMember, out string memberName, out bool isRequired, out bool canBeNull);
         if (canBeNull && vectorList == null) {
            return null;
         } else if (!canBeNull && vectorList == null) {
            throw new ScriptCommandException($"\"{memberName}\" must have a value.",
               ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
         }
         if (isRequired && vectorList.Count == 0) {
            throw new ScriptCommandException($"\"{memberName}\" must have at least one Cloud selection.",
               ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
         }
         return vectorList.Select(s => s.GetVector()).ToList();
      }

      /// <summary>
      /// Builds one BestFitPoint from each item's two points, after the same null and empty checks.
      /// </summary>
      private static List<BestFitPoint> ParseBestFitPoints(Expression<Func<List<IN_BestFitPoint>>> getMember) {
         var bfptList = getMember.Compile().Invoke();
         GetMemberStatus(getMember, out string memberName, out bool isRequired, out bool canBeNull);
         if (canBeNull && bfptList == null) {
            return null;
         } else if (!canBeNull && bfptList == null) {
            throw new ScriptCommandException($"\"{memberName}\" must have a value.",
               ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
         }
         if (isRequired && bfptList.Count == 0) {
            throw new ScriptCommandException($"\"{memberName}\" must have at least one Cloud selection.",
               ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
         }
         return bfptList.Select(s => new BestFitPoint(s.BestFitPoint1, s.BestFitPoint2)).ToList();
      }
      #endregion

      #region Misc Methods
      /// <summary>
      /// Returns true for any IEnumerable except string, so arrays and non-generic collections
      /// count as lists too.
      /// </summary>
      private bool IsGenericList(Type type) {
         if (type == null) {
            return false;
         }
         if (typeof(System.Collections.IEnumerable).IsAssignableFrom(type) && type != typeof(string)) {
            return true;
         }
         return false;
      }

      /// <summary>
      /// Converts a list-valued command property by its runtime list type. CAD selections, cloud
      /// selections and NVector3 lists have dedicated attribute conversions, and anything else goes
      /// through the attribute's general conversion. genericArg is only tested for null. A null
      /// result throws unless the script property has CanBeNull.
      /// </summary>
      private void ConvertCommandListValue<T>(object commandValue, T genericArg, ScriptCommandPropertyInfo sInfo) {
         var canBeNull = sInfo.PropInfo.GetCustomAttribute<CanBeNullAttribute>() != null;
         // Each branch casts InputInfo to the matching list attribute, so the script property must
         // carry that attribute for its list type.
         if (genericArg is not null && commandValue is List<ICadComponentSelection>) {
            sInfo.Value = ((CADSelectionListInputAttribute)sInfo.InputInfo).ConvertCommandValueToDataType<List<ICadComponentSelection>, IN_CADSelectionDetails>((List<ICadComponentSelection>)commandValue, _command);
         } else if (genericArg is not null && commandValue is List<CloudSelection>) {
            sInfo.Value = ((CloudSelectionListInputAttribute)sInfo.InputInfo).ConvertCommandValueToDataType<List<CloudSelection>, IN_CloudSelection>((List<CloudSelection>)commandValue, _command);
         } else if (genericArg is not null && commandValue is List<NVector3>) {
            // NormalVector wraps each vector as IN_NVector and UnitVector as IN_UnitVector; any
            // other VectorType leaves the constructor-time value in place.
            if (((VectorListInputAttribute)sInfo.InputInfo).VectorType == VectorType.NormalVector) {
               sInfo.Value = ((VectorListInputAttribute)sInfo.InputInfo).ConvertCommandValueToDataType<List<NVector3>, IN_NVector>((List<NVector3>)commandValue, _command);
            }
            if (((VectorListInputAttribute)sInfo.InputInfo).VectorType == VectorType.UnitVector) {
               sInfo.Value = ((VectorListInputAttribute)sInfo.InputInfo).ConvertCommandValueToDataType<List<NVector3>, IN_UnitVector>((List<NVector3>)commandValue, _command);
            }
         } else {
            sInfo.Value = sInfo.InputInfo is ListToStringInputAttribute ? ((ListToStringInputAttribute)sInfo.InputInfo).ConvertCommandValue<object>(commandValue, sInfo.Key, _command) : sInfo.InputInfo.ConvertCommandValue<object>(commandValue, sInfo.Key, _command);
         }
         if (sInfo.Value == null && !canBeNull) {
            throw new ScriptCommandException($"Input \"{sInfo.Key}\" failed during conversion from command.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
         }
      }
      #endregion
      #endregion
      #region Internal Classes
      /// <summary>
      /// Describes one command-side source: a property name or dotted path, the declared type (null
      /// for most path entries), and the value, filled when first read.
      /// </summary>
      internal class CommandPropertyInfo {
         internal CommandPropertyInfo(string propName, Type propType, object propValue) {
            Key = propName;
            ValueType = propType;
            Value = propValue;
         }
         internal string Key { get; }
         internal Type ValueType { get; set; }
         internal object Value { get; set; }
      }

      /// <summary>
      /// Describes one script input. Key is the attribute's MappedArgument when set, so a script
      /// property can draw from a command property of another name. ValidationType is set only for
      /// ToyInputAttribute, and ValidationMessage only for attributes with validation.
      /// </summary>
      internal class ScriptCommandPropertyInfo {
         internal ScriptCommandPropertyInfo(PropertyInfo propInfo, InputAttribute inputAttr, object propValue) {
            Key = inputAttr.MappedArgument ?? propInfo.Name;
            PropInfo = propInfo;
            InputInfo = inputAttr;
            ValueType = propInfo.PropertyType;
            if (inputAttr is InputAttributeWithValidation validatedAttr) {
               if (inputAttr is ToyInputAttribute toyInputAttribute) {
                  ValidationType = toyInputAttribute.ValidationType;
               }
               ValidationMessage = validatedAttr.ValidationMessage;
            }
            // Starts as the property's current value, which is written back if no conversion
            // replaces it.
            Value = propValue;
            IsRequired = inputAttr.IsRequired;
         }
         internal string Key { get; }
         internal PropertyInfo PropInfo { get; }
         internal InputAttribute InputInfo { get; }
         internal Type ValueType { get; }
         internal string ValidationMessage { get; }
         internal Type ValidationType { get; }
         internal object Value { get; set; }
         internal bool IsRequired { get; }
      }
      #endregion
   }
}
