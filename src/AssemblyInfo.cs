// The tests reach the game's internal classes, as Unity's own code would within the assembly.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]
