/*
 * Lists every way to cut a run of consecutive element indices into contiguous segments, using up
 * to four segments. SegmentElement picks which segment counts to try and calls SegmentElements
 * once for each count. SegmentElements chooses where the last segment starts and recurses on the
 * elements before it with one fewer segment. Each plan is an ArrayList of Seg values in ascending
 * order that covers the run with no gaps.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Telvenex.Mind;

namespace Pyramid
{
    /// <summary>
    /// An inclusive index range; a one-element segment has Begin equal to End.
    /// </summary>
    struct Seg
    {

        public int Begin;
        public int End;

        public override string ToString()
        {
            return Begin + "~" + End;
        }
    }

    class Segmentor
    {
        /// <summary>
        /// Providing set of words to see if each of them is a word.
        /// </summary>

        public static ArrayList[] SegmentElement( int begin, int end, int maxelementnumber )
        {
            int maximumSegNumber = 4;

            int elementnumber = end - begin + 1; 

            ArrayList result = new ArrayList();

            // Counts stop one below the element count, so a one-element run yields no plans and
            // all-single cuts are never tried. Example: begin 0 and end 2 give counts 1 and 2,
            // which produce the plans [0~2], [0~1, 2~2] and [0~0, 1~2].
            for (int i = 1; i <= elementnumber - 1 && i <= maximumSegNumber; i++)
            {
                ArrayList[] sgmentPlans = Segmentor.SegmentElements(0, begin, elementnumber, maximumSegNumber, i);
                result.AddRange(sgmentPlans);
            }

            return (ArrayList[])result.ToArray(typeof(ArrayList));     
        }

        public static ArrayList[] SegmentElements(int deepth, int begin, int elementnumber, int maxsegnumber, int segnumber)
        {
            // Each recursion lowers segnumber by one, so the depth reaches segnumber minus one,
            // which is at most three when called from SegmentElement.
            if (deepth > 20)
                throw new Exception("iteration too deep"); 

            ArrayList result = new ArrayList();
            Seg segment;

            if (segnumber == 1)
            {
                segment.Begin = begin;
                segment.End = begin + elementnumber - 1;

                ArrayList plan = new ArrayList();
                plan.Add(segment);
                result.Add(plan);
                return (ArrayList[])result.ToArray(typeof(ArrayList));    
            }

            for (int i = begin + elementnumber - 1; i >= begin + segnumber - 1; i--)
            {
                Seg lastSeg;
                lastSeg.Begin = i;
                lastSeg.End = begin + elementnumber - 1;

                int cnt = i - begin;

                // cnt is the number of elements before the last segment. When it equals segnumber
                // - 1, the only remaining cut puts each of those elements in its own segment, so
                // that plan is built directly instead of recursing.
                if (cnt > segnumber - 1)
                {
                    ArrayList[] subplans = Segmentor.SegmentElements(deepth+1, begin, cnt, maxsegnumber, segnumber - 1);

                    for (int j = 0; j < subplans.Length; j++)
                    {
                        subplans[j].Add(lastSeg);
                        result.Add(subplans[j]);
                    }
                }
                else
                {
                    ArrayList plan = new ArrayList();

                    for (int j = begin; j < i; j++)
                    {
                        segment = new Seg();
                        segment.Begin = j;
                        segment.End = j;

                        plan.Add(segment);
                    }

                    plan.Add(lastSeg);

                    result.Add(plan);
                }
            }

            return (ArrayList[])result.ToArray(typeof(ArrayList));     
        }

        
    }
}
