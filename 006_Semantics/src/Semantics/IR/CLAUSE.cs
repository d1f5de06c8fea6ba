/*
 * Mutable data holder grouping a graph, separator character, conception and text, with no logic.
 */
using Semantics.Base;
using Pyramid;
using Telvenex.Mind;

namespace Semantics.IR {
    public sealed class Clause {
        public Graph SN;
        public char Separator;
        public Conception Entrance;
        public string Text;
    }
}
