/*
 * Maps a class value to an opaque color running from red through orange and yellow to lime. Zero
 * or less gives red and 1 or more gives lime. Each band in between blends linearly into the named
 * colors used at exactly 0.5 and 0.75.
 */
using System;
using System.Windows.Media;

namespace melroDor
{
    class ClassColor
    {
        public static Color getColor(double classValue)
        {
            var classColor = Colors.Black;
            if (classValue < 1)
            {
                classColor.B = 0;
                if (classValue > 0.75)
                {
                    classColor.G = 255;
                    // R falls from 255 just above 0.75 to 0 at 1; 0.9 gives R = 255*(1-0.6) = 102,
                    // so the color is (102,255,0).
                    classColor.R = Convert.ToByte(255.0 * (1 - 4.0 * (classValue - 0.75)));
                }
                else if (classValue < 0.75)
                {
                    classColor.R = 255;
                    if (classValue > 0.5)
                    {
                        // Gives 165 at 0.5 and 255 at 0.75, matching the green of Orange and
                        // Yellow at the ends of this band.
                        classColor.G = Convert.ToByte(360.0 * classValue - 15.0);
                    }
                    else if (classValue < 0.5)
                    {
                        if (classValue > 0.0)
                        {
                            classColor.G = Convert.ToByte(330.0 * classValue);
                        }
                        else
                        {
                            classColor = Colors.Red;
                        }
                    }
                    else
                    {
                        classColor = Colors.Orange;
                    }
                }
                else
                {
                    classColor = Colors.Yellow;
                }
            }
            else
            {
                classColor = Colors.Lime;
            }
            return classColor;
        }
    }
}
