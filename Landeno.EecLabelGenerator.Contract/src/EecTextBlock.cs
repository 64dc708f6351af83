/*
 * Holds up to six text lines and exposes only the non-blank ones, in Line1-to-Line6 order, as an
 * array, a count and a space-joined string. Every read of Lines rebuilds the array from the six
 * properties, so NumberOfLines and ToString always reflect the current values.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Landeno.EecLabelGenerator.Contract
{
    public class EecTextBlock
    {
        public string Line1 { get; set; }
        public string Line2 { get; set; }
        public string Line3 { get; set; }
        public string Line4 { get; set; }
        public string Line5 { get; set; }
        public string Line6 { get; set; }

        /// <summary>
        /// Starting every line as empty means a new block yields no lines and ToString returns an
        /// empty string.
        /// </summary>
        public EecTextBlock()
        {
            Line1 = string.Empty;
            Line2 = string.Empty;
            Line3 = string.Empty;
            Line4 = string.Empty;
            Line5 = string.Empty;
            Line6 = string.Empty;
        }

        /// <summary>
        /// Count the number of lines in this block
        /// </summary>
        public int NumberOfLines
        {
            get
            {
                return Lines.Count();
            }
        }

        /// <summary>
        /// Returns a collection of lines
        /// </summary>
        public string[] Lines
        {
            get
            {
                // Null or whitespace-only lines are dropped and later lines close the gap; for
                // example Line1 "Contains", Line2 " " and Line3 "LED" give ["Contains", "LED"].
                // Kept lines are not trimmed.
                var list = new List<String>();
                if (!String.IsNullOrWhiteSpace(Line1))
                {
                    list.Add(Line1);
                }
                if (!String.IsNullOrWhiteSpace(Line2))
                {
                    list.Add(Line2);
                }
                if (!String.IsNullOrWhiteSpace(Line3))
                {
                    list.Add(Line3);
                }
                if (!String.IsNullOrWhiteSpace(Line4))
                {
                    list.Add(Line4);
                }
                if (!String.IsNullOrWhiteSpace(Line5))
                {
                    list.Add(Line5);
                }
                if (!String.IsNullOrWhiteSpace(Line6))
                {
                    list.Add(Line6);
                }

                return list.ToArray();
            }
        }

        public override string ToString()
        {
            return String.Join(" ", Lines);
        }
    }
}
