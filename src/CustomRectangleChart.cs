/*
 * Builds a 100 by 20 pixel bar chart for one class value on a new Canvas with a white background.
 * getRectangleChart sends values below 1 to a gray-bordered box with diagonal stripes. All other
 * values get a black-bordered red-to-lime gradient bar, where a white rectangle hides the part
 * past the value's percentage. All sizes derive from static fields in declaration order, so the 2
 * pixel border leaves a 96 by 16 color bar at (2, 2).
 */
using System.Windows;
using System.Windows.Shapes;
using System.Windows.Controls;
using System.Windows.Media;

namespace melroDor
{
    class CustomRectangleChart
    {

        private static double pxWidth = 100;
        private static double pxHeight = 20;
        private static double pxTop = 0;
        private static double pxLeft = 0;
        private static double pxRight = pxLeft + pxWidth;
        private static double pxBottom = pxTop + pxHeight;
        private static double pxBorderWidth = pxHeight * 0.1;
        private static double pxColorBarTop = pxTop + pxBorderWidth;
        private static double pxColorBarLeft = pxLeft + pxBorderWidth;
        private static double pxColorBarWidth = pxWidth - 2.0 * pxBorderWidth;
        private static double pxColorBarHeight = pxHeight - 2.0 * pxBorderWidth;
        /// <summary>
        /// Fraction of the bar width at each end kept in one solid color; the value scale runs only
        /// between these caps.
        /// </summary>
        private static double widthColorBarEnds = 0.03;
        private static Color colorBorder = Colors.Black;
        private static Color colorEmptySpace = Colors.White;
        private static Color colorInvalid = Colors.DarkGray;

        private static void drawResultRectangle(Canvas canvas, double classValue)
        {
            double classValuePercentage = Analysis.convertClass2Percentage(classValue);

            // Repeats the check made in getRectangleChart, so values below 1 get the striped box
            // even when this method is reached directly.
            if (classValue < 1.0)
            {
                drawDeactivatedRectangle(canvas);
            }
            else
            {

                Rectangle rectangleBorder = new Rectangle();
                Rectangle rectangleBackground = new Rectangle();
                Rectangle rectangleColorbar = new Rectangle();

                var gradient = new LinearGradientBrush(
                    new GradientStopCollection()
                    {
                        new GradientStop(Colors.Red, 0.0),
                        new GradientStop(Colors.Red, 0.0 + widthColorBarEnds),
                        new GradientStop(Colors.Orange, 0.5),
                        new GradientStop(Colors.Yellow, 0.7),
                        new GradientStop(Colors.Lime,  1 - widthColorBarEnds),
                        new GradientStop(Colors.Lime, 1.0)
                    },
                    new Point(0, 0.5),
                    new Point(1, 0.5));

                rectangleBorder.Width = pxWidth;
                rectangleBorder.Height = pxHeight;
                rectangleBorder.Fill = new SolidColorBrush(colorBorder);

                rectangleColorbar.Width = pxColorBarWidth;
                rectangleColorbar.Height = pxColorBarHeight;
                rectangleColorbar.Fill = gradient;

                Canvas.SetLeft(rectangleBorder, pxLeft);
                Canvas.SetTop(rectangleBorder, pxTop);

                Canvas.SetLeft(rectangleColorbar, pxColorBarLeft);
                Canvas.SetTop(rectangleColorbar, pxColorBarTop);


                canvas.Children.Add(rectangleBorder);
                canvas.Children.Add(rectangleColorbar);


                if (classValuePercentage < 1)
                {
                    // The value scale starts after the left cap at 2 + 0.03*96 = 4.88 and spans 96
                    // - 2*2.88 = 90.24 pixels. A percentage of 0.5 puts the edge at 50, and the
                    // white cover runs from there to the bar's right edge at 98, a width of 48. A
                    // percentage of 1 or more skips the cover, so the whole gradient stays
                    // visible.
                    double valueEndX = (pxColorBarLeft + widthColorBarEnds * pxColorBarWidth) + classValuePercentage * (pxColorBarWidth - widthColorBarEnds * 2.0 * pxColorBarWidth);
                    var x = pxColorBarLeft + pxColorBarWidth - valueEndX;

                    rectangleBackground.Width = x;
                    rectangleBackground.Height = pxColorBarHeight;
                    rectangleBackground.Fill = new SolidColorBrush(colorEmptySpace);
                    Canvas.SetLeft(rectangleBackground, valueEndX);
                    Canvas.SetTop(rectangleBackground, pxColorBarTop);

                    canvas.Children.Add(rectangleBackground);
                }

            }

        }
        private static void drawDeactivatedRectangle(Canvas canvas)
        {
            var gradient = new LinearGradientBrush(
                    new GradientStopCollection()
                    {
                        new GradientStop(CustomRectangleChart.colorEmptySpace, 0.0),
                        new GradientStop(CustomRectangleChart.colorEmptySpace, 0.28),
                        new GradientStop(CustomRectangleChart.colorInvalid, 0.32),
                        new GradientStop(CustomRectangleChart.colorInvalid,  0.68),
                        new GradientStop(CustomRectangleChart.colorEmptySpace, 0.82),
                        new GradientStop(CustomRectangleChart.colorEmptySpace, 1.0)
                    },
                        new Point(0, 0),
                        new Point(1, 1));

            // Repeat spread with the gradient vector scaled to a tenth of the box makes the
            // white-gray-white pattern recur about ten times along the diagonal, which draws
            // stripes.
            gradient.SpreadMethod = GradientSpreadMethod.Repeat;
            gradient.RelativeTransform = new ScaleTransform(0.1, 0.1);

            Rectangle rectangleBorder = new Rectangle();
            Rectangle rectangleColorbar = new Rectangle();

            rectangleBorder.Width = CustomRectangleChart.pxWidth;
            rectangleBorder.Height = CustomRectangleChart.pxHeight;
            // The border uses the invalid gray instead of black, which sets the deactivated chart
            // apart from a result bar.
            rectangleBorder.Fill = new SolidColorBrush(CustomRectangleChart.colorInvalid);

            rectangleColorbar.Width = CustomRectangleChart.pxColorBarWidth;
            rectangleColorbar.Height = CustomRectangleChart.pxColorBarHeight;
            rectangleColorbar.Fill = gradient;

            Canvas.SetLeft(rectangleBorder, CustomRectangleChart.pxLeft);
            Canvas.SetTop(rectangleBorder, CustomRectangleChart.pxTop);

            Canvas.SetLeft(rectangleColorbar, CustomRectangleChart.pxColorBarLeft);
            Canvas.SetTop(rectangleColorbar, CustomRectangleChart.pxColorBarTop);


            canvas.Children.Add(rectangleBorder);
            canvas.Children.Add(rectangleColorbar);
        }
        /// <summary>
        /// Each call returns a new canvas that owns its shapes. A WPF element can have only one
        /// parent, so each returned chart can be placed in only one container.
        /// </summary>
        public static Canvas getRectangleChart(double classValue)
        {
            Canvas canvas = new Canvas();
            canvas.Width = pxWidth;
            canvas.Height = pxHeight;
            canvas.Background = new SolidColorBrush(colorEmptySpace);

            if (classValue < 1)
            {
                drawDeactivatedRectangle(canvas);
            }
            else
            {
                drawResultRectangle(canvas, classValue);
            }

            return canvas;
        }
    }
}
