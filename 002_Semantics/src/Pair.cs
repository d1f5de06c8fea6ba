/*
 * A mutable holder of two typed values with public fields, printed as "left<->right"; for example,
 * Left 1 and Right 2 give "1<->2".
 */
namespace Semantics
{
    public class Pair<LeftClass, RightClass>
    {
        public LeftClass Left;
        public RightClass Right;
        public Pair(){}

        public Pair(LeftClass left, RightClass right)
        {
            Left = left;
            Right = right;
        }

        public override string ToString()
        {
            return Left + "<->" + Right;
        }

    }

}
