/*
 * Reads and writes instance fields, including private ones and auto-property backing fields, and
 * calls methods through delegates compiled from expression trees or emitted IL instead of
 * reflection on each call. Each lookup walks the type and its base types to find the field, then
 * builds a delegate. The dynamic getter, dynamic setter, ref getter and method delegates are
 * cached per key in concurrent dictionaries, so that cost is paid once per key.
 * FieldAccessorProvider exposes one lazily created shared instance, so callers that use it share
 * these caches.
 */
namespace UI.BusinessLogic.Helpers.FasterReflection;

using GARSALIA.Core.Annotations;
using System.Collections.Concurrent;
using System.Linq.Expressions;
using System.Reflection;
using System.Reflection.Emit;
using GARSALIA.Core;

public class FieldAccessor
{
    /// <summary>
    /// Holds one compiled delegate per MethodInfo.
    /// </summary>
    private readonly ConcurrentDictionary<MethodInfo, Delegate> _methodDelegateCache = new();
    /// <summary>
    /// These caches key on the object type, the requested field type and the field name. The
    /// requested type is part of the key because the delegate's signature depends on it, so one
    /// field read as object and as int gets two entries.
    /// </summary>
    private readonly ConcurrentDictionary<(Type Type, Type ReturnType, string FieldName), Delegate> _typedRefGetterCache = new();
    private readonly ConcurrentDictionary<(Type Type, Type ReturnType, string FieldName), Delegate> _dynamicGetterCache = new();
    private readonly ConcurrentDictionary<(Type Type, Type ReturnType, string FieldName), Delegate> _dynamicSetterCache = new();

    /// <summary>
    /// Faster way to call a dynamic method on an object when we don't know the object's type ahead of time.
    /// </summary>
    public TField GetDynamicFieldValue<TField>(object obj, string fieldName)
    {
        if (obj == null)
            throw new ArgumentNullException(nameof(obj));

        Type type = obj.GetType();
        Type fieldType = typeof(TField);
        var cacheKey = (type, fieldType, fieldName);

        // Under concurrent first calls, GetOrAdd may run this factory more than once, but only one
        // result is stored. A missing field throws and nothing is cached.
        var del = (Func<object, TField>)_dynamicGetterCache.GetOrAdd(cacheKey, key =>
        {
            Type? bindingType = key.Type;
            FieldInfo? fieldInfo = null;

            // DeclaredOnly plus the manual walk up BaseType finds private fields declared on base
            // classes, which GetField with NonPublic does not return when called on a subclass.
            while (fieldInfo == null && bindingType != null)
            {
                fieldInfo = bindingType.GetField(key.FieldName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (fieldInfo == null)
                {
                    bindingType = bindingType.BaseType;
                }
            }

            if (fieldInfo == null)
                throw new MissingFieldException(key.Type.Name, key.FieldName);

            var paramObj = Expression.Parameter(typeof(object), "obj");

            var convObj = Expression.Convert(paramObj, key.Type);
            var field = Expression.Field(convObj, fieldInfo);
            // The field value is converted to TField, so reading an int field as object boxes it.
            // An incompatible TField makes building the expression throw.
            var convFiled = Expression.Convert(field, key.ReturnType);

            var lambda = Expression.Lambda<Func<object, TField>>(convFiled, paramObj);

            return lambda.Compile();
        });


        return del(obj);
    }

    /// <summary>
    /// Creates a typed expression tree free access delegate for accessing the field.
    /// </summary>
    [CanBeNull]
    public Func<object, TField> TryCreateFieldAccessDelegate<TField>(object obj, string fieldName)
    {
        // Nothing is cached here: each call walks the hierarchy and compiles a new delegate. obj
        // must not be null, because its runtime type fixes the cast inside the delegate.
        Type objType = obj.GetType();

        Type? bindingType = objType;
        FieldInfo? fieldInfo = null;

        while (fieldInfo == null && bindingType != null)
        {
            fieldInfo = bindingType.GetField(fieldName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            if (fieldInfo == null)
            {
                bindingType = bindingType.BaseType;
            }
        }

        if (fieldInfo == null)
        {
            // A missing field gives null instead of an exception; CreateFieldAccessDelegate turns
            // that null into a MissingFieldException.
            return null;
        }

        var paramObj = Expression.Parameter(typeof(object), "obj");

        var convObj = Expression.Convert(paramObj, objType);
        var field = Expression.Field(convObj, fieldInfo);
        var convFiled = Expression.Convert(field, typeof(TField));

        var lambda = Expression.Lambda<Func<object, TField>>(convFiled, paramObj);

        return lambda.Compile();
    }

    /// <summary>
    /// Creates a typed expression tree free access delegate for accessing the field.
    /// </summary>
    public Func<object, TField> CreateFieldAccessDelegate<TField>(object obj, string fieldName)
    {
        var del = this.TryCreateFieldAccessDelegate<TField>(obj, fieldName);

        if (del == null)
            throw new MissingFieldException(obj.GetType().Name, fieldName);

        return del;
    }

    /// <summary>
    /// Creates a typed expression tree free access delegate for accessing the field.
    /// </summary>
    public Func<TObject, TField> CreateTypedFieldAccessDelegate<TObject, TField>(string fieldName)
    {
        // Uses the static TObject rather than a runtime type, so the parameter needs no cast from
        // object. Fields declared only on subclasses of TObject are not found.
        Type objType = typeof(TObject);

        Type? bindingType = objType;
        FieldInfo? fieldInfo = null;

        while (fieldInfo == null && bindingType != null)
        {
            fieldInfo = bindingType.GetField(fieldName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            if (fieldInfo == null)
            {
                bindingType = bindingType.BaseType;
            }
        }

        if (fieldInfo == null)
            throw new MissingFieldException(objType.Name, fieldName);

        var paramObj = Expression.Parameter(objType, "obj");

        var field = Expression.Field(paramObj, fieldInfo);
        var convFiled = Expression.Convert(field, typeof(TField));

        var lambda = Expression.Lambda<Func<TObject, TField>>(convFiled, paramObj);

        return lambda.Compile();
    }

    /// <summary>
    /// Faster way to call an assign a value to a dynamic field when we don't know the object's type ahead of time.
    /// </summary>
    public void SetDynamicFieldValue<TField>(object obj, string fieldName, TField value)
    {
        if (obj == null)
            throw new ArgumentNullException(nameof(obj));

        Type type = obj.GetType();
        Type fieldType = typeof(TField);

        // Reference types use a cached compiled setter.
        if (!type.IsValueType)
        {
            var cacheKey = (type, fieldType, fieldName);
            var del = (Action<object, TField>)_dynamicSetterCache.GetOrAdd(cacheKey, key =>
            {
                Type? bindingType = key.Type;
                FieldInfo? fieldInfo = null;

                while (fieldInfo == null && bindingType != null)
                {
                    fieldInfo = bindingType.GetField(key.FieldName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                    if (fieldInfo == null)
                    {
                        bindingType = bindingType.BaseType;
                    }
                }

                if (fieldInfo == null)
                    throw new MissingFieldException(key.Type.Name, key.FieldName);

                var paramObj = Expression.Parameter(typeof(object), "obj");
                var paramValue = Expression.Parameter(key.ReturnType, "value");

                var convObj = Expression.Convert(paramObj, key.Type);
                var field = Expression.Field(convObj, fieldInfo);
                var convField = field;
                var assign = Expression.Assign(convField, paramValue);

                var lambda = Expression.Lambda<Action<object, TField>>(assign, paramObj, paramValue);

                return lambda.Compile();
            });

            del(obj, value);
        }
        else
        {
            // Value types skip the compiled setter and use FieldInfo.SetValue, which writes into
            // the boxed instance that obj refers to. A struct variable the caller boxed from keeps
            // its old value.
            Type? bindingType = type;
            FieldInfo? fieldInfo = null;

            while (fieldInfo == null && bindingType != null)
            {
                fieldInfo = bindingType.GetField(fieldName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (fieldInfo == null)
                {
                    bindingType = bindingType.BaseType;
                }
            }

            if (fieldInfo == null)
                throw new MissingFieldException(type.Name, fieldName);

            object wrappedObj = obj;
            fieldInfo.SetValue(wrappedObj, value);
        }
    }

    public TField GetDynamicAutoPropertyValue<TField>(object obj, string propertyName)
    {
        // Maps a property name to its backing field name; for example, Count becomes
        // <Count>k__BackingField.
        return this.GetDynamicFieldValue<TField>(obj, $"<{propertyName}>k__BackingField");
    }

    public void SetDynamicAutoPropertyValue<TField>(object obj, string propertyName, TField value)
    {
        this.SetDynamicFieldValue(obj, $"<{propertyName}>k__BackingField", value);
    }

    public Delegate? GetMethodDelegate(MethodInfo method)
    {
        // A null method returns null rather than throwing.
        if (method == null)
            return null;

        return _methodDelegateCache.GetOrAdd(method, m =>
        {
            var args = m.GetParameters()
                .Select(p => p.ParameterType)
                .ToArray();

            Type delType;
            ParameterExpression[] parms;
            Expression call;

            // A static method maps straight to its parameters, so static int Parse(string) gives
            // Func<string,int>. GetDelegateType picks an Action type when the return is void.
            if (m.IsStatic)
            {
                delType = Expression.GetDelegateType(args.Concat(new[] { m.ReturnType }).ToArray());
                parms = args.Select((type, i) => Expression.Parameter(type, $"arg{i}")).ToArray();
                call = Expression.Call(m, parms);
            }
            else
            {
                // An instance method takes its target as a leading parameter typed as the
                // declaring type, so instance int Foo(string) on T gives Func<T,string,int>.
                delType = Expression.GetDelegateType(new[] { m.DeclaringType }.Concat(args).Concat(new[] { m.ReturnType }).ToArray());

                parms = new[] { Expression.Parameter(m.DeclaringType, "instance") }
                    .Concat(args.Select((type, i) => Expression.Parameter(type, $"arg{i}")))
                    .ToArray();

                call = Expression.Call(parms[0], m, parms.Skip(1));
            }

            return Expression.Lambda(delType, call, parms).Compile();
        });
    }


    /// <summary>
    /// elevate is not part of the cache key, so the first call for a given type, field type and
    /// name decides which owner the cached method has.
    /// </summary>
    public RefGetter<TObject, TField> CreateFieldRefGetter<TObject, TField>(string fieldName, bool elevate = false)
    {
        var cacheKey = (typeof(TObject), typeof(TField), fieldName);

        return (RefGetter<TObject, TField>)_typedRefGetterCache.GetOrAdd(cacheKey, key =>
        {
            Type? bindingType = key.Item1;
            FieldInfo? fieldInfo = null;
            while (fieldInfo == null && bindingType != null)
            {
                fieldInfo = bindingType.GetField(key.Item3, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (fieldInfo == null)
                {
                    bindingType = bindingType.BaseType;
                }
            }

            if (fieldInfo == null)
                throw new MissingFieldException(key.Item1.Name, key.Item3);

            var methodName = $"__refget_{key.Item1.Name}_fi_{fieldInfo.Name}";
            // Returning TField by reference lets callers read and write the field in place.
            var returnType = key.Item2.MakeByRefType();
            DynamicMethod method;
            // Both owners pass skipVisibility true; with elevate set, the method is attached to
            // the core library module instead of to TObject.
            if (elevate)
                method = new DynamicMethod(methodName, returnType, new[] { key.Item1 }, typeof(string).Module, true);
            else
                method = new DynamicMethod(methodName, returnType, new[] { key.Item1 }, key.Item1, true);
            var gen = method.GetILGenerator();
            // The IL loads the object argument, pushes the field's address with ldflda and returns
            // it as a managed reference into the object.
            gen.Emit(OpCodes.Ldarg_0);
            gen.Emit(OpCodes.Ldflda, fieldInfo);
            gen.Emit(OpCodes.Ret);

            return method.CreateDelegate(typeof(RefGetter<,>).MakeGenericType(key.Item1, key.Item2));
        });
    }

    public ref TField GetFieldRef<TObject, TField>(TObject obj, string fieldName)
    {
        if (obj == null)
            throw new ArgumentNullException(nameof(obj));

        // Always asks for the elevated owner; the getter is cached, so repeated calls with the
        // same key reuse it.
        var refGetter = CreateFieldRefGetter<TObject, TField>(fieldName, true);
        return ref refGetter(obj);
    }

    public ref TField GetAutoPropertyFieldRef<TObject, TField>(TObject obj, string propertyName)
    {
        return ref this.GetFieldRef<TObject, TField>(obj, $"<{propertyName}>k__BackingField");
    }
}

public static class FieldAccessorProvider
{
    /// <summary>
    /// Lazy with default settings creates the instance once, thread-safely, on the first read of
    /// FA.
    /// </summary>
    private static readonly Lazy<FieldAccessor> _instance = new(() => new FieldAccessor());
    public static FieldAccessor FA => _instance.Value;
}
