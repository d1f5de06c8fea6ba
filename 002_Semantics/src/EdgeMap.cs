namespace Semantics
{
    public class EdgeMap : Edge
    {
        private Edge Left {
            get { return Outgoing; }
            set { Outgoing = value; }
        }
        private Edge Right
        {
            get { return Incoming; }
            set { Incoming = value; }
        }



        public EdgeMap(Edge left, Edge right)
        {
            Left = left;
            Right = right;
        }



    }
}
