/*
 * Parses a sentence by cutting its elements into blocks and handing them to FENSALIXProcessor
 * instances, then keeps the best sentence-level reading. CombineAndCategorize splits at the wCO,
 * wFS and wQM marker types and parses each block. When there is more than one block, it parses the
 * block results together. The ArrayList overload takes ready-made Position groups instead. It
 * types untagged positions with a small state machine over digits and date-time unit characters,
 * then parses the groups the same two-level way. Every processor created is recorded in Processors
 * for ShowProcessors. CCTree is a flat upper-triangular store of Positions addressed by row and
 * column.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Semantics.Base;
using Pyramid.FENSALIX;

namespace Semantics.FENSALIX
{
    /// <summary>
    /// Holds the cells with row &lt;= column of a Dimension-square grid in one list, row by row.
    /// Row 0 holds columns 0..D-1, row 1 holds columns 1..D-1, and so on, D(D+1)/2 cells in all.
    /// </summary>
    public class CCTree
    {
        private ArrayList CCNodes = new ArrayList();
        public int Dimension;

        public CCTree(int dimension)
        {
            Dimension = dimension;
            for (int i = 0; i < dimension; i++)
            {
                for (int j = i; j < dimension; j++)
                {
                    Base.Position pos = new Position(i, j);
                    CCNodes.Add(pos);
                }
            }
        }
        /// <summary>
        /// Uses each given position as diagonal cell [m, m] and overwrites its Row and Column with
        /// m. It creates fresh Positions for the cells to the right. The insertion order matches
        /// the other constructor, so the indexer serves both.
        /// </summary>
        public CCTree(Base.Position[] positions)
        {
            Dimension = positions.Length;
            for (int m = 0; m < Dimension; m++)
            {
                positions[m].Row = m;
                positions[m].Column = m;
                CCNodes.Add(positions[m]);

                for (int n = m + 1; n < positions.Length; n++)
                {
                    Base.Position pos = new Position(m, n);
                    CCNodes.Add(pos);
                }
            }
        }


        public Base.Position this[int row, int column]
        {
            get
            {
                if (row > column)
                    throw new InvalidOperationException("row number should not great than column number");
                //              [5][4][3]*[2]
                //                 [4][3]*[2]
                //                    [3]*[2]
                //                       [2]
                int step = (this.Dimension + (this.Dimension - row + 1)) * row / 2;
                // step counts the cells in earlier rows, row(2D - row + 1)/2. Example: D = 4, row
                // 2, column 3 gives step = 7 * 2 / 2 = 7 and i = 8, the second cell of row 2 after
                // rows of 4 and 3 cells. Column must stay below Dimension; that is not checked
                // here.
                int i = step + (column - row);

                return (Base.Position)CCNodes[i];
            }
        }
    }

    public class FENSALIX
    {
        private const int CCCMAXNODE = 12;

        /// <summary>
        /// Message names the text of the position that GetWordType could not type.
        /// </summary>
        public class WordWithNoTypeException : System.Exception
        {
            public Position Position;
            public WordWithNoTypeException(Position pos)
            {
                this.Position = pos;
            }
            public override string Message
            {
                get
                {
                    return "词汇'" + this.Position.Text + "'没有找到词类";
                }
            }
        }
        public class TooMuchWordsException : Exception
        {

        }
        public Element Parse(string words)
        {
            Element[] elements = Element.BreakString(words);
            return Parse(elements);
        }


        /// <summary>
        /// Only S and Prop elements compete. The first with the strictly highest Possibility above
        /// 0 wins, and null is returned when none qualifies.
        /// </summary>
        public Element Parse(Element[] elements)
        {
            Position pos = CombineAndCategorize(elements);
            double possibility = 0;
            Element element = null;
            for (int i = 0; i < pos.Elements.Count; i++)
            {
                Element ele = (Element)pos.Elements[i];
                if (ele.Type != "S" && ele.Type != "Prop")
                    continue;
                else if (ele.Possibility > possibility && (ele.Type == "S" || ele.Type == "Prop"))
                {
                    possibility = ele.Possibility;
                    element = ele;
                }
            }

            return element;
        }
        public Position CombineAndCategorize(Element[] elements)
        {
            // Resets Processors so that it lists only this parse's processors.
            Processors.Clear();
            ArrayList postionsarray = new ArrayList();

            ArrayList arrayelements = BlockElements(elements);
            // A single block is parsed directly. Several blocks are each parsed by their own
            // processor, and the resulting Positions are parsed again as one sequence. Empty input
            // gives no blocks and reaches the second branch with an empty array.
            if (arrayelements.Count == 1)
            {
                FENSALIXProcessor processor = new FENSALIXProcessor();
                Processors.Add(processor);
                return processor.CombineAndCategorizeBlock((Element[])arrayelements[0]);
            }
            else
            {
                for (int i = 0; i < arrayelements.Count; i++)
                {
                    Element[] blockelements = (Element[])arrayelements[i];
                    FENSALIXProcessor processor = new FENSALIXProcessor();
                    Processors.Add(processor);
                    Position step1 = processor.CombineAndCategorizeBlock(blockelements);
                    postionsarray.Add(step1);
                }
                FENSALIXProcessor processor2 = new FENSALIXProcessor();
                Processors.Add(processor2);
                Position position2 = processor2.FENSALIXParse((Position[])postionsarray.ToArray(typeof(Position)));
                return position2;

            }
        }
        /// <summary>
        /// Runs the FSM table from a null start state, one transition per character. A character
        /// missing from CharTypesHashtable, or with no matching transition, gives null. Digits
        /// alone give "m". Digits followed by exactly one date-time unit give "t". A leading unit,
        /// anything after the unit, or an empty word give null.
        /// </summary>
        public string GetWordType(string word)
        {
            string m_WordType = null;
            for (int i = 0; i < word.Length; i++)
            {
                char ch = word[i];
                object o = CharTypesHashtable[ch];
                if (o == null)
                    return null;
                FENSALIX.CharType chartype = (FENSALIX.CharType)o;
                int j;
                for (j = 0; j < FSM.Length; j++)
                {
                    if (FSM[j].CurrentType == m_WordType && FSM[j].CharType == chartype)
                    {
                        m_WordType = FSM[j].NextType;
                        break;
                    }
                }
                if (j == FSM.Length)
                    return null;
            }
            return m_WordType;
        }

        /// <summary>
        /// One row of the FSM table: in state CurrentType, a character of CharType moves to
        /// NextType.
        /// </summary>
        public sealed class WordTypeFSMTransition
        {
            public string CurrentType;
            public CharType CharType;
            public string NextType;
            public WordTypeFSMTransition(string ct, CharType chartype, string nt)
            {
                CurrentType = ct;
                CharType = chartype;
                NextType = nt;
            }

        }

        Hashtable m_CharTypesHashtable;
        /// <summary>
        /// Built on first use. The ten ASCII digits map to Number and each DateTimeUnits character
        /// maps to UnitOfDateTime. Every other character is absent, so GetWordType returns null for
        /// it.
        /// </summary>
        private Hashtable CharTypesHashtable
        {
            get
            {
                if (m_CharTypesHashtable == null)
                {
                    m_CharTypesHashtable = new Hashtable();

                    for (char ch = '0'; ch <= '9'; ch++)
                    {
                        m_CharTypesHashtable.Add(ch, CharType.Number);
                    }
                    const string DateTimeUnits = "年月日季旬周时分秒点刻";
                    for (int i = 0; i < DateTimeUnits.Length; i++)
                        m_CharTypesHashtable.Add(DateTimeUnits[i], CharType.UnitOfDateTime);
                }
                return m_CharTypesHashtable;
            }
        }

        public enum CharType
        {
            Unknown,
            Number,
            UnitOfDateTime,
            UnitOfSpace,
            OtherUnit
        }

        /// <summary>
        /// Three transitions: start to "m" on a digit, "m" to itself on a digit, and "m" to "t" on
        /// a date-time unit. "t" has no way out.
        /// </summary>
        WordTypeFSMTransition[] FSM = new WordTypeFSMTransition[]
        {
            new WordTypeFSMTransition(null,CharType.Number,"m"),
            new WordTypeFSMTransition("m",CharType.Number,"m"),
            new WordTypeFSMTransition("m",CharType.UnitOfDateTime,"t")
        };
        bool IsDateTime(string word)
        {
            return false;
        }
        bool IsNumber(string text)
        {
            for (int i = 0; i < text.Length; i++)
            {
                char ch = text[i];
                if ('0' <= ch && ch <= '9')
                    continue;
                return false;
            }
            return true;
        }
        /// <summary>
        /// Checks every group before any parsing. More than CCCMAXNODE (12) positions in a group
        /// throws TooMuchWordsException. A position with no elements gets one typed by GetWordType
        /// with possibility 1, or throws WordWithNoTypeException. Unlike the Element[] overload, it
        /// does not clear Processors, so earlier entries remain.
        /// </summary>
        public Position CombineAndCategorize(ArrayList postionsarray)
        {
            for (int i = 0; i < postionsarray.Count; i++)
            {
                Position[] positions = (Position[])postionsarray[i];
                if (positions.Length > CCCMAXNODE)
                    throw new FENSALIX.TooMuchWordsException();
                for (int j = 0; j < positions.Length; j++)
                {
                    if (positions[j].Elements.Count == 0)
                    {
                        string wordtype = GetWordType(positions[j].Text);
                        if (wordtype != null)
                        {
                            Element element = new Element(wordtype, positions[j].Text, 1);
                            positions[j].Add(element);
                        }
                        else
                            throw new FENSALIX.WordWithNoTypeException(positions[j]);
                    }
                    // Runs for every position, whether it was tagged here or already had elements.
                    FENSALIXProcessor.FindTransitionTypes(positions[j]);
                }
            }
            FENSALIXProcessor processor = new FENSALIXProcessor();
            // The top-level processor is registered before the per-group ones, so it comes first
            // in Processors.
            Processors.Add(processor);
            if (postionsarray.Count == 1)
            {
                return processor.FENSALIXParse((Position[])postionsarray[0]);
            }
            else
            {
                ArrayList arraylist = new ArrayList();
                for (int i = 0; i < postionsarray.Count; i++)
                {
                    Position[] positions = (Position[])postionsarray[i];
                    // Single-position groups pass up unparsed. An empty group trips the assert in
                    // debug builds, and positions[0] then throws.
                    if (positions.Length > 1)
                    {
                        FENSALIXProcessor processor2 = new FENSALIXProcessor();
                        Processors.Add(processor2);
                        Position step1 = processor2.FENSALIXParse(positions);
                        arraylist.Add(step1);
                    }
                    else
                    {
                        System.Diagnostics.Debug.Assert(positions.Length == 1);
                        arraylist.Add(positions[0]);
                    }
                }
                Position step2 = processor.FENSALIXParse((Position[])arraylist.ToArray(typeof(Position)));
                return step2;
            }
        }

        public ArrayList Processors = new ArrayList();

        public void ShowProcessors()
        {
            ProcessorsForm processorsForm = new ProcessorsForm(this.Processors);
            // Show is modeless, so this returns at once.
            processorsForm.Show();
        }



        string[] markers = new string[] { "wCO", "wFS", "wQM" };

        /// <summary>
        /// Splits at each marker, which becomes a block of its own: [a, b, wCO, c] gives [a, b],
        /// [wCO], [c]. A marker at the start, or right after another marker, yields an empty block
        /// ahead of it. A trailing run is added only when non-empty.
        /// </summary>
        ArrayList BlockElements(Element[] elements)
        {
            ArrayList arraylist = new ArrayList();
            int start = 0, i = 0;
            for (; i < elements.Length; i++)
            {
                if (IsBlockMarker(elements[i].Type))
                {
                    ArrayList sublist = new ArrayList();
                    for (int j = start; j < i; j++)
                    {
                        sublist.Add(elements[j]);
                    }
                    arraylist.Add((Element[])sublist.ToArray(typeof(Element)));
                    ArrayList marker = new ArrayList();
                    marker.Add(elements[i]);
                    arraylist.Add((Element[])marker.ToArray(typeof(Element)));
                    start = i + 1;
                }
            }
            if (start < i)
            {
                ArrayList sublist = new ArrayList();
                for (int j = start; j < i; j++)
                {
                    sublist.Add(elements[j]);
                }
                arraylist.Add((Element[])sublist.ToArray(typeof(Element)));
            }
            return arraylist;
        }
        bool IsBlockMarker(string type)
        {
            for (int i = 0; i < markers.Length; i++)
            {
                if (type == markers[i])
                    return true;
            }
            return false;
        }
    }

}
