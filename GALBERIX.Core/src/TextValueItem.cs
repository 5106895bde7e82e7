/*
 * Row models for tables. TextTwoValuesItem holds a label and two formatted values, and colors each
 * value Positive if it wins or ties and Negative if not. The decimal constructor counts the higher
 * value as winning; the date constructor counts the earlier date as winning. TextValueItem is a
 * plain row of label, value and image name.
 */
using System;

namespace GALBERIX.Core
{
    public class TextTwoValuesItem
    {
        public string Text { get; set; }
        public string FirstValue { get; set; }
        public string SecondValue { get; set; }
        public TableCellColor FirstValueColor { get; set; }
        public TableCellColor SecondValueColor { get; set; }   

        /// <summary>
        /// Values are rounded to whole numbers with group separators in the current culture. For
        /// example, 1234.6 with "%" gives "1,235%" under en-US.
        /// </summary>
        public TextTwoValuesItem(string text, decimal value1, decimal value2, string symbol = "")
            : this(text, string.Format("{0:N0}{1}", value1, symbol), string.Format("{0:N0}{1}", value2, symbol), 
                  value1 > value2, value2 > value1)
        {
        }

        /// <summary>
        /// The earlier date wins.
        /// </summary>
        public TextTwoValuesItem(string text, DateTime value1, DateTime value2)
            : this(text, value1.ToGTDateTimeString(), value2.ToGTDateTimeString(), 
                  value1 < value2, value2 < value1)
        {
            
        }

        public TextTwoValuesItem(string text, string value1, string value2, bool firstWins, bool secondWins)
        {
            Text = text;
            FirstValue = value1;
            SecondValue = value2;

            // Ties are checked on the formatted strings. So 10.2 and 10.4 both format as "10", and
            // both cells are Positive even though the second value wins numerically.
            FirstValueColor = firstWins || value1 == value2 ? TableCellColor.Positive : TableCellColor.Negative;
            SecondValueColor = secondWins || value1 == value2 ? TableCellColor.Positive : TableCellColor.Negative;
        }


    }

    public class TextValueItem
    {
        public string Text { get; set; }
        public string Value { get; set; }
        public string ImageName { get; set; }
    }
}
