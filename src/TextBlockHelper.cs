/*
 * Writes numbers or text into WPF TextBlocks, optionally with a background colour, and maps
 * analysis classes to a colour scale; every setContent overload ends in the string version, and
 * setClass combines the number with its colour.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace melroDor
{
    public static class TextBlockHelper
    {
        public static void setContent(TextBlock txtblk, string content)
        {
            txtblk.Text = content;
        }

        public static void setContent(TextBlock txtblk, int content)
        {
            TextBlockHelper.setContent(txtblk, content.ToString());
        }

        public static void setContent(TextBlock txtblk, double content)
        {
            // Doubles show two decimals in the current culture, e.g. 1.5 becomes "1.50".
            TextBlockHelper.setContent(txtblk, string.Format("{0:0.00}", content));
        }

        public static void setContent(TextBlock txtblk, string content, Color background)
        {
            TextBlockHelper.setContent(txtblk, content);
            txtblk.Background = new SolidColorBrush(background);
        }

        public static void setContent(TextBlock txtblk, int content, Color background)
        {
            TextBlockHelper.setContent(txtblk, content);
            txtblk.Background = new SolidColorBrush(background);
        }

        public static void setContent(TextBlock txtblk, double content, Color background)
        {
            TextBlockHelper.setContent(txtblk, content);
            txtblk.Background = new SolidColorBrush(background);
        }

        public static void setClass(TextBlock txtblk, int classRounded)
        {
            TextBlockHelper.setContent(txtblk, classRounded, TextBlockHelper.getColor(classRounded));
        }

        public static void setClass(TextBlock txtblk, double classRaw)
        {
            /// Value of zero (<1) is never displayed with an unexpected, non-zero class.
            if (classRaw >= 1)
            {
                // Values from 1 upwards show as a two-decimal number with the matching colour.
                TextBlockHelper.setContent(txtblk, classRaw, TextBlockHelper.getColor(classRaw));
            }
            else
            {
                // Anything below 1, including negatives and NaN, shows the literal "0.0" in
                // DeepSkyBlue.
                TextBlockHelper.setContent(txtblk, "0.0", TextBlockHelper.getColor(classRaw));
            }
        }

        public static Color getColor(int classRounded)
        {
            Color result;
            // Only 1, 2 and 3 have their own colours; 0, negatives and anything above 3 get
            // DeepSkyBlue.
            switch (classRounded)
            {
                case 1:
                    result = Colors.Lime;
                    break;
                case 2:
                    result = Colors.Orange;
                    break;
                case 3:
                    result = Colors.Red;
                    break;
                default:
                    result = Colors.DeepSkyBlue;
                    break;
            }
            return result;
        }

        public static Color getColor(double classRaw)
        {
            Color result;
            // Ranges: below 1 DeepSkyBlue, 1 to under 1.5 Lime, 1.5 to 2.5 inclusive Orange, above
            // 2.5 Red; e.g. 2.5 is Orange and 2.51 Red. NaN fails every comparison and ends as
            // DeepSkyBlue.
            if (classRaw >= 1)
            {
                if (classRaw < 1.5)
                {
                    result = Colors.Lime;
                }
                else if (classRaw > 2.5)
                {
                    result = Colors.Red;
                }
                else
                {
                    result = Colors.Orange;
                }
            }
            else
            {
                result = Colors.DeepSkyBlue;
            }
            return result;
        }

    }
}
