/*
 * Links two edges by storing the left one in the base Edge's Outgoing slot and the right one in
 * Incoming.
 */
using Pyramid;
namespace Semantics
{
    public class EdgeMap : Edge
    {
        private Edge Left {
            get { return (Edge)Outgoing; }
            set { Outgoing = value; }
        }
        private Edge Right
        {
            get { return (Edge)Incoming; }
            set { Incoming = value; }
        }



        public EdgeMap(Edge left, Edge right)
        {
            Left = left;
            Right = right;
        }



    }
}
