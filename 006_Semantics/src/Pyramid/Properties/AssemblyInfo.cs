using System.Runtime.CompilerServices;

// The tests reach the program's internal classes (segmentors, parsers) directly.
[assembly: InternalsVisibleTo("Pyramid.Tests")]
