/*
 * Turns a list of integers into short text, sorting a copy so the caller's list keeps its order;
 * an empty list gives an empty string.
 */
using System.Collections.Generic;
using System.Text;

namespace PcHostGui
{
    public static partial class PcHostGuiCommon
    {
        /// <summary>The numbers sorted, runs of three or more joined: {0,1,2,5,7,8} gives "0-2, 5, 7, 8".</summary>
        public static string GetFormattedList(List<int> values)
        {
            List<int> sorted = new List<int>(values);
            sorted.Sort();
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < sorted.Count; )
            {
                int j = i;
                // A run grows while each next value is exactly one more, so a duplicate ends it:
                // {3,3,4} gives "3, 3, 4".
                while (j + 1 < sorted.Count && sorted[j + 1] == sorted[j] + 1)
                    j++;
                if (sb.Length > 0)
                    sb.Append(", ");
                if (j - i >= 2)
                    sb.Append(sorted[i]).Append('-').Append(sorted[j]);
                else
                {
                    sb.Append(sorted[i]);
                    // A run of two is written as two values, so 7 and 8 give "7, 8".
                    if (j > i)
                        sb.Append(", ").Append(sorted[j]);
                }
                i = j + 1;
            }
            return sb.ToString();
        }
    }
}
