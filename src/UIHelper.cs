/*
 * Helpers for WPF combo boxes and text: turning id-to-date pairs into combo box items ordered
 * newest first, formatting numbers with two decimals unless they are near a whole number, and
 * estimating the width a combo box needs for its longest entry by measuring text with the box's
 * own font settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace melroDor
{
    public class UIHelper
    {
        public static List<ComboBoxItem> convertExerciseIdDate2SortedComboboxItems(Dictionary<int, DateTime> inputDictionary)
        {
            List<ComboBoxItem> resultList = new List<ComboBoxItem>();
    
            // The pairs are copied into a list so they can be sorted; a null dictionary makes
            // Select throw ArgumentNullException.
            List < KeyValuePair<int, DateTime>> sortedResultsList = (inputDictionary.Select(item => new KeyValuePair<int, DateTime>(item.Key, item.Value))).ToList();
            if (sortedResultsList.Count > 0)
            {
                // Comparing b to a sorts dates descending, newest first; List.Sort is not stable,
                // so entries with equal dates have no fixed order.
                sortedResultsList.Sort(
                    (KeyValuePair<int, DateTime> a, KeyValuePair<int, DateTime> b) => { return b.Value.CompareTo(a.Value); });

                foreach (KeyValuePair<int, DateTime> item in sortedResultsList)
                {
                    ComboBoxItem tmpItem = new ComboBoxItem();
                    // The item shows the date in the current culture's default format and keeps
                    // the dictionary key in Tag for lookup after selection.
                    tmpItem.Content = item.Value.ToString();
                    tmpItem.Tag = item.Key;
                    resultList.Add(tmpItem);
                }
            }
            return resultList;
        } /// END OF PUBLIC convertExerciseIdDate2SortedComboboxItems

        public static string getRounded2DigitsOrNone(double input)
        {
            string result = "";
            // Values within 0.01 of a whole number print without decimals, e.g. 2.996 gives "3"
            // and 3.25 gives "3.25".
            if (Math.Abs(input - Math.Round(input)) < 0.01)
            {
                result = input.ToString("0");
            }
            else
            {
                result = input.ToString("0.00");
            }
            return result;
        } /// END OF PUBLIC getRounded2DigitsOrNone

        public static double getPreferedWidth(ComboBox comboBox)
        {
            return getPreferedWidth(comboBox, null);
        } /// END OF PUBLIC getPreferedWidth(ComboBox)

        public static double getPreferedWidth(ComboBox comboBox, List<string> additionalTexts)
        {
            comboBox.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            double comboBoxWidth = comboBox.DesiredSize.Width;
            double comboBoxEditableTextBlockWidth = getTextSize(comboBox.Text, comboBox.FontFamily, comboBox.FontStyle, comboBox.FontWeight, comboBox.FontStretch, comboBox.FontSize).Width;
            // The measured width minus the width of the current text is taken as the box's
            // non-text part, e.g. 120 minus 80 leaves 40, which is added to the widest text found.
            double unknownMargin = comboBoxWidth - comboBoxEditableTextBlockWidth;
            double biggestItemSize = comboBoxEditableTextBlockWidth;
            double itemSize;

            if ((additionalTexts != null) && (additionalTexts.Count > 0))
            {
                foreach (string additionalText in additionalTexts)
                {
                    itemSize = getTextSize(additionalText, comboBox.FontFamily, comboBox.FontStyle, comboBox.FontWeight, comboBox.FontStretch, comboBox.FontSize).Width;
                    if (biggestItemSize < itemSize)
                    {
                        biggestItemSize = itemSize;
                    }
                }
            }

            // Every entry in Items must be a ComboBoxItem with non-null Content, or the cast or
            // ToString throws.
            foreach (ComboBoxItem item in comboBox.Items)
            {
                itemSize = getTextSize(item.Content.ToString(), comboBox.FontFamily, comboBox.FontStyle, comboBox.FontWeight, comboBox.FontStretch, comboBox.FontSize).Width;
                if (biggestItemSize < itemSize)
                {
                    biggestItemSize = itemSize;
                }
            }

            return biggestItemSize + unknownMargin;
        } /// END OF PUBLIC getPreferedWidth(ComboBox, List<string>)

        public static Size getTextSize(string text, System.Windows.Media.FontFamily fontFamily, FontStyle fontStyle, FontWeight fontWeight, FontStretch fontStretch, double fontSize)
        {
            System.Windows.Media.FormattedText fText = new System.Windows.Media.FormattedText(text,
                System.Globalization.CultureInfo.CurrentCulture,
                FlowDirection.LeftToRight,
                new System.Windows.Media.Typeface(fontFamily, fontStyle, fontWeight, fontStretch),
                fontSize,
                System.Windows.Media.Brushes.Black);

            return new Size(fText.Width, fText.Height);
        } /// END OF PUBLIC getTextSize

    } /// END OF CLASS UIHelper
}
