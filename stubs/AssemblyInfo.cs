// Stand-in for the engine: lets the host (example) and the tests reach the stand-in's own state.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Example")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]
