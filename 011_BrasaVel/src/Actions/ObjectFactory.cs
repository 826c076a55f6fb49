/*
 * Keeps a type map built once when the class is first used, then uses it to wrap view models in
 * their scripting data classes. The map is built from every concrete type in IN_Data's assembly
 * that derives from IN_DataTyped<> or from exactly
 * IN_BehaviorTyped<GenericConstructionBehaviorViewModel, IConstructionBehaviorSettingsViewModel>.
 * Each type is keyed by the first generic argument of that base. The Wrap extensions look up a
 * view model's exact runtime type and create the mapped wrapper, or fall back to a general
 * wrapper. ToyViewModelTypeForDataType performs the reverse lookup.
 */
using BrasaVel.Data.Base;
using GARSALIA.Data.Metrology;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UI.BusinessLogic.ViewModels.Behaviors;
using UI.BusinessLogic.ViewModels.Behaviors.Settings;
using UI.BusinessLogic.ViewModels.Toys.PlayToys;
using UI.Interfaces.Data;

namespace BrasaVel.Actions
{
    /// <summary>
    /// A static class to return ready made UI element to be used directly in the action
    /// </summary>
    public static class ObjectFactory
    {
        /// <summary>
        /// Key is the generic argument type, and the value is the concrete wrapper type that
        /// registered it.
        /// </summary>
        readonly static Dictionary<Type, Type> _dataObjectsLookup;

        static ObjectFactory()
        {
            Type generic = typeof(IN_DataTyped<>);
            Type behGeneric = typeof(IN_BehaviorTyped<GenericConstructionBehaviorViewModel, IConstructionBehaviorSettingsViewModel>);

            // The extension is called on the base type, with each assembly type as the one
            // checked. For a behavior wrapper the first argument is always
            // GenericConstructionBehaviorViewModel, so every such wrapper competes for that single
            // key.
            IEnumerable<(Type type, Type arg)> lookup = from type in Assembly.GetAssembly(typeof(IN_Data)).GetTypes().Where(type => !type.IsAbstract)

                                                        let subType = generic.IsSubclassOfRawGeneric(type)

                                                        let behSubType = behGeneric.IsSubclassOfRawGeneric(type)

                                                        where subType != null || behSubType != null

                                                        let arg = (subType ?? behSubType).GenericTypeArguments.FirstOrDefault()

                                                        where arg != null

                                                        select (type, arg);

            _dataObjectsLookup = new Dictionary<Type, Type>();

            foreach (var lIdx in lookup)
            {
                // When two types share an argument, the first one enumerated is kept and later
                // ones are skipped, so Add never throws. GetTypes does not guarantee an order.
                if (!_dataObjectsLookup.ContainsKey(lIdx.arg))
                {
                    _dataObjectsLookup.Add(lIdx.arg, lIdx.type);
                }
            }

        }

        /// <summary>
        /// Helper method.
        /// </summary>
        static Type IsSubclassOfRawGeneric(this Type generic, Type toCheck)
        {
            // Walks the base type chain and returns the closed generic base that equals it or whose
            // definition matches, or null at the top of the chain.
            while (toCheck != null)
            {
                // An open definition such as IN_DataTyped<> matches through
                // GetGenericTypeDefinition. A closed type such as the behavior base matches only
                // by equality.
                if (toCheck == generic || (toCheck.IsGenericType && toCheck.GetGenericTypeDefinition() == generic))
                {
                    return toCheck;
                }
                toCheck = toCheck.BaseType;
            }
            return null;
        }



        public static Type ToyViewModelTypeForDataType(Type inDataType)
        {
            // A linear search over the values. When several keys map to this wrapper type, the
            // first key enumerated is returned, and a type that is not registered gives null.
            if (_dataObjectsLookup.ContainsValue(inDataType))
            {
                return _dataObjectsLookup.First(o => o.Value == inDataType).Key;
            }
            return null;
        }
        /// <summary>
        /// Output a data object for the desired type of tool view model.
        /// </summary>
#pragma warning disable CS0618 // Type or member is obsolete
        public static IN_Data Wrap(this IToyViewModel toWrap)
        {
            if (toWrap != null)
            {
                Type t = toWrap.GetType();
                // The lookup uses the exact runtime type, so a subclass of a registered view model
                // falls back to a plain IN_Data. The mapped type needs a constructor that accepts
                // the view model.
                if (_dataObjectsLookup.ContainsKey(t))
                {
                    return Activator.CreateInstance(_dataObjectsLookup[t], toWrap) as IN_Data;
                }

                return new IN_Data(toWrap);
            }
            return null;

        }
#pragma warning restore CS0618 // Type or member is obsolete

        /// <summary>
        /// Output a data object for the desired type of contstruction behavior
        /// </summary>
        public static IN_ConstructionBehavior<TConstructionBehaviorSettingsVm> Wrap<TConstructionBehaviorSettingsVm>(this IConstructionBehaviorViewModelBase<TConstructionBehaviorSettingsVm> toWrap)
            where TConstructionBehaviorSettingsVm : IConstructionBehaviorSettingsViewModel
        {
            if (toWrap != null)
            {
                Type t = toWrap.GetType();
                if (_dataObjectsLookup.ContainsKey(t))
                {

                    // The `as` cast gives null if the registered type is not an
                    // IN_ConstructionBehavior of the same settings type.
                    return Activator.CreateInstance(_dataObjectsLookup[t], toWrap) as IN_ConstructionBehavior<TConstructionBehaviorSettingsVm>;
                }

                // The fallback builds a new instance of the behavior's runtime type with
                // Activator, which needs a public parameterless constructor.
                return new IN_ConstructionBehavior<TConstructionBehaviorSettingsVm>(toWrap, Activator.CreateInstance(toWrap.ConstructionBehavior.GetType()) as ConstructionBehavior);
            }

            return null;
        }
    }
}
