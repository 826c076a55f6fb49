// Stand-in for the HOOPS core: its internals are used by the sprocket bindings compiled into the engine.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("GARSALIA")]
