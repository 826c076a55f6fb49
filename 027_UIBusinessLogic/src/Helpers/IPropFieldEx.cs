/*
 * Reads and writes one named member on any object through untyped values, with a type check and a
 * value-type flag.
 */
using System;

namespace UI.BusinessLogic.Helpers;

public interface IPropFieldEx
{            
    void SetValue( Object instance, Object value, Boolean safelySet=true );
    Object GetValue( Object instance );

    Boolean IsValueType { get; }
    String Name { get; }
    Boolean TypeCheck( Type type );
}
