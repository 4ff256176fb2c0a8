/*
 * Draws a radar chart on a WPF Canvas, which the constructor resizes to 1000 by 1000 pixels and
 * empties. Every shape is placed through getPointOnAxis, which turns an axis index and a radius
 * fraction into a point, with the axes spread evenly and clockwise from the top.
 * drawChartWithResults draws the filled average polygon first, then the spokes, class rings and
 * labels, and the value outline last, so later shapes paint over earlier ones. Axis order follows
 * the dictionary's enumeration order for both names and values. The canvas must come from the
 * Canvas constructor before any draw call.
 */
using System;
using System.Linq;
using System.Windows.Shapes;
using System.Windows.Controls;
using System.Windows.Media;
using System.Collections.Generic;
using System.Windows;


namespace melroDor
{
    class CustomRadarChartCanvas
    {

        private static double pxWidth = 1000;
        private static double pxHeight = 1000;
        private static double pxTop = 0;
        private static double pxLeft = 0;
        private static double pxRight = pxLeft + pxWidth;
        private static double pxBottom = pxTop + pxHeight;

        private static Point pxCenter = new Point(pxWidth * 0.5, pxHeight * 0.5);

        private static double chartMargin = 0.25;
        private static double chartRadiusMax = 1 - chartMargin;
        /// <summary>
        /// 375 pixels: the radius that a distance fraction of 1.0 maps to, leaving a quarter of the
        /// half-height free for labels.
        /// </summary>
        private static double chartRadiusMaxPixel = pxHeight * 0.5 * chartRadiusMax;
        private static double chartRadiusClass1 = 0.2;
        private static double chartRadiusClass3 = 1.0;
        /// <summary>
        /// Midway between the inner and outer rings: 0.2 + 0.5*0.8 = 0.6.
        /// </summary>
        private static double chartRadiusClass2 = chartRadiusClass1 + 0.5 * Math.Abs(chartRadiusClass1 - chartRadiusClass3);

        private static int widthAxisLine = 2;
        private static int widthClassLine = 1;
        private static int widthValueLine = 4;
        private static int widthAverageLine = 2;

        private static SolidColorBrush colorBackground = Brushes.White;
        private static SolidColorBrush colorAxisLine = Brushes.DarkGray;
        private static SolidColorBrush colorClassLine = Brushes.DarkGray;
        private static SolidColorBrush colorValueLine = Brushes.Black;
        private static SolidColorBrush colorAverageLine = Brushes.Black;
        private static SolidColorBrush colorClass1 = Brushes.Lime;
        private static SolidColorBrush colorClass2 = Brushes.Orange;
        private static SolidColorBrush colorClass3 = Brushes.Red;

        private Canvas canvas;

        public CustomRadarChartCanvas()
        {

        }

        public CustomRadarChartCanvas(Canvas c)
        {
            this.canvas = c;
            this.canvas.Width = pxWidth;
            this.canvas.Height = pxHeight;
            this.canvas.Children.Clear();

        }
        private static double DegreeToRadian(double angle)
        {
            return Math.PI * angle / 180.0;
        }
        /// <summary>
        /// The angle is -90 plus an equal share per axis, so axis 0 points straight up, and because
        /// screen Y grows downward the later axes go clockwise. For 4 axes, axis 1 at fraction 1.0
        /// gives angle 0 and the point (875, 500). Counts of zero or less, out-of-range indices,
        /// and fractions that are zero, negative or NaN all fall back to the center.
        /// </summary>
        private Point getPointOnAxis(int axisCount, int axisSelected, double distanceFromCenterInPercent)
        {
            try
            {
                if (axisCount <= 0) {
                    return pxCenter;
                }

                if (axisSelected < 0 || axisSelected >= axisCount)
                {
                    return pxCenter;
                }

                if (!(distanceFromCenterInPercent > 0.0))
                {
                    return pxCenter;
                }

                double radian = DegreeToRadian(-90 + (360.0 / axisCount) * axisSelected);

                double axisPxX = pxCenter.X + (Math.Cos(radian) * chartRadiusMaxPixel * distanceFromCenterInPercent);
                double axisPxY = pxCenter.Y + (Math.Sin(radian) * chartRadiusMaxPixel * distanceFromCenterInPercent);


                return new Point(axisPxX, axisPxY);
            }
            catch
            {
                return pxCenter;
            }
        }

        /// <summary>
        /// Maps a ratio onto the band between the rings: 0 gives the outer ring (1.0), 1 gives the
        /// inner ring (1.0 - 0.8 = 0.2) and 0.5 gives the middle ring (0.6). Ratios above 1.25
        /// reach zero or less and collapse to the center.
        /// </summary>
        private Point getPointOnAxisBetweenClasses(int axisCount, int axisSelected, double ratioClass3ToClass1)
        {
            return getPointOnAxis(axisCount, axisSelected, chartRadiusClass3 - Math.Abs(chartRadiusClass3 - chartRadiusClass1) * ratioClass3ToClass1);
        }


        private void drawTextBlock(Canvas canvas, double centerX, double centerY, string text, double scale, Color color)
        {

            TextBlock textBlock = new TextBlock();
            textBlock.Text = text;
            textBlock.Foreground = new SolidColorBrush(color);
            textBlock.RenderTransform = new ScaleTransform(scale, scale);
            textBlock.FontFamily = new FontFamily("Calibri");
            textBlock.TextAlignment = TextAlignment.Center;

            // Measuring and arranging first fills ActualWidth and ActualHeight so the block can be
            // centred. The render transform scales from the top-left corner and leaves the layout
            // size unchanged, so the offsets multiply the unscaled size by scale.
            textBlock.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            textBlock.Arrange(new Rect(textBlock.DesiredSize));


            Canvas.SetLeft(textBlock, centerX - (textBlock.ActualWidth * 0.5) * scale);
            Canvas.SetTop(textBlock, centerY - (textBlock.ActualHeight * 0.5) * scale);


            canvas.Children.Add(textBlock);
        }

        private void drawAxis(int axisCount)
        {
            int iCLASS3 = 0;
            int iCLASS2 = 1;
            int iCLASS1 = 2;
            
            for (int i = 0; i < axisCount; i++)
            {
                var pointAxisEnd = getPointOnAxis(axisCount, i, chartRadiusClass3);

                Line line = new Line();

                line.X1 = pxCenter.X;
                line.Y1 = pxCenter.Y;
                line.X2 = pointAxisEnd.X;
                line.Y2 = pointAxisEnd.Y;
                line.Stroke = CustomRadarChartCanvas.colorAxisLine;
                line.StrokeThickness = CustomRadarChartCanvas.widthAxisLine;

                canvas.Children.Add(line);
            }

            List<Polyline> classes = new List<Polyline>();
            classes.Add(new Polyline());
            classes.Add(new Polyline());
            classes.Add(new Polyline());

            for (int i = 0; i < axisCount; i++)
            {
                classes[iCLASS3].Points.Add(getPointOnAxis(axisCount, i, chartRadiusClass3));
                classes[iCLASS2].Points.Add(getPointOnAxis(axisCount, i, chartRadiusClass2));
                classes[iCLASS1].Points.Add(getPointOnAxis(axisCount, i, chartRadiusClass1));
            }
            // Each ring repeats its first point to close the outline, since a Polyline does not
            // close itself.
            classes[iCLASS3].Points.Add(getPointOnAxis(axisCount, 0, chartRadiusClass3));
            classes[iCLASS2].Points.Add(getPointOnAxis(axisCount, 0, chartRadiusClass2));
            classes[iCLASS1].Points.Add(getPointOnAxis(axisCount, 0, chartRadiusClass1));

            foreach (Polyline polyclass in classes)
            {
                polyclass.Stroke = CustomRadarChartCanvas.colorClassLine;
                polyclass.StrokeThickness = CustomRadarChartCanvas.widthClassLine;
                canvas.Children.Add(polyclass);
            }
        }
        private void drawAxisWithLabels(List<string> axisNames)
        {
            double scaleLabel = 5.0;
            // Labels sit at 1.15 of the maximum radius, about 431 pixels from the center, just
            // outside the outer ring.
            double labelPosOffset = 1.15;

            drawAxis(axisNames.Count);

            for (int i = 0; i < axisNames.Count; i++)
            {

                var pointDrawn = getPointOnAxis(axisNames.Count, i, labelPosOffset);

                drawTextBlock(canvas, pointDrawn.X, pointDrawn.Y, axisNames[i], scaleLabel, Colors.Black);
            }

        }

        private void drawResultPolygon(List<double> values)
        {
            Polyline polyValues = new Polyline();

            try
            {
                // Needs at least one value: with none, values[0] throws and the catch removes
                // every child of the canvas, including the axes and the average polygon already
                // drawn.
                for (int i = 0; i < values.Count; i++)
                {
                    polyValues.Points.Add(getPointOnAxisBetweenClasses(values.Count, i, Analysis.convertClass2Percentage(values[i])));
                }

                polyValues.Points.Add(getPointOnAxisBetweenClasses(values.Count, 0, Analysis.convertClass2Percentage(values[0])));


                polyValues.Stroke = colorValueLine;
                polyValues.StrokeThickness = CustomRadarChartCanvas.widthValueLine;

                canvas.Children.Add(polyValues);
            }
            catch
            {
                canvas.Children.Clear();
            }
        }
        private void drawAveragePolygonColor(List<double> values)
        {
            // The average is taken over the raw values before conversion, and that single ratio
            // sets both the radius of every vertex and the fill color, so the result is a regular
            // polygon. Average throws on an empty list, so the list must not be empty.
            double avg = Analysis.convertClass2Percentage(values.Average());
            Polygon polyValues = new Polygon();


            for (int i = 0; i < values.Count; i++)
            {
                polyValues.Points.Add(getPointOnAxisBetweenClasses(values.Count, i, avg));
            }

            polyValues.Points.Add(getPointOnAxisBetweenClasses(values.Count, 0, avg));

            polyValues.Fill = new SolidColorBrush(ClassColor.getColor(avg));
            polyValues.Stroke = CustomRadarChartCanvas.colorAverageLine;
            polyValues.StrokeThickness = CustomRadarChartCanvas.widthAverageLine;

            canvas.Children.Add(polyValues);

        }



        public void drawChartOnly(Dictionary<string, double> parameters)
        {
            List<string> axisNames = new List<string>(parameters.Keys);
            drawAxisWithLabels(axisNames);
        }

        public void drawChartWithResults(Dictionary<string, double> parameters)
        {
            // Dictionary Values enumerate in the same order as Keys, so each value lands on the
            // axis labelled with its key.
            List<double> values = new List<double>(parameters.Values);

            drawAveragePolygonColor(values);
            drawChartOnly(parameters);
            drawResultPolygon(values);

        }


    }
}
