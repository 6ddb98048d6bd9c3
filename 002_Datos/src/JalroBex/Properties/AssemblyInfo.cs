using System.Runtime.CompilerServices;

// The tests (tests/JalroBex) start the import the way Main does after its licence check.
[assembly: InternalsVisibleTo("Datos.Tests")]
