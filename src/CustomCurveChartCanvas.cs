/*
 * Draws a measured curve and its analysis markers onto a WPF Canvas, using a fixed 1600 by 800
 * pixel layout whose axis ranges, margins and tick sizes are computed once in static fields. A
 * caller builds an instance around a Canvas, which resizes and clears it. The caller then uses
 * drawCoordinateSystem for the frame, ticks, labels and zero line, and drawAnalysis for the data.
 * Sample values become time/value points spaced by the sampling interval, and the Analysis class
 * derives peaks, maxima and reference curves from them. Every shape goes through the same
 * value-to-pixel conversions before being appended to the canvas, and later children paint over
 * earlier ones, so call order sets the stacking.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace melroDor
{
    /// <summary>
    /// Renders one acceleration curve onto a WPF Canvas that it sizes to 1600 x 800 pixels. All
    /// scale and layout values are static, so every instance shares the same axes and plot area.
    /// </summary>
    class CustomCurveChartCanvas
    {
        private static double oldMicroSwingMaxScaleY = 400;
        /// <summary>
        /// Static initializers run in textual order, so a field may only read fields declared above
        /// it; if this line came before the one it reads, it would read 0.
        /// </summary>
        private static double oldMicroSwingMinScaleY = -1*oldMicroSwingMaxScaleY;

        /// <summary>
        /// The active Y range is ±0.6; valueYMin and valueYMax take these values once, at type
        /// initialization.
        /// </summary>
        private static double newMicroSwingMaxScaleY = 0.6;
        private static double newMicroSwingMinScaleY = -1*newMicroSwingMaxScaleY;

        // Messgerätabhängige Variablen
        private static double valueXMin = 0;                                                // Mindestwert in Sekunden
        /// <summary>
        /// The X axis is in milliseconds, and every X-related pixel value scales against this
        /// length, so a different exercise duration stretches ticks and curve together.
        /// </summary>
        private static double valueXMax = Analysis.EXERCISE_DURATION_IN_MILISECONDS;        // Maximalwert in Sekunden (8 Sekunden sind im C-System 8000 dp)
        private static double valueXLength = valueXMax - valueXMin;                         // Länge der X-Achse in Sekunden
        private static double dashHoriMajorIntervall = 1000;                                // Intervall zwischen zwei Hauptstrichen in Sekunden (1000 dp)
        private static double dashHoriMinorIntervall = 200;                                 // Intervall zwischen zwei Nebenstrichen in Sekunden(200 dp)

        /// <summary>
        /// The range is symmetric about zero, which convertValue2PixelY relies on: it maps
        /// valueYMax to half the plot height and puts zero on the center row.
        /// </summary>
        private static double valueYMin = newMicroSwingMinScaleY;                                                // Mindestwert in mm
        private static double valueYMax = newMicroSwingMaxScaleY;                                 // Maximalwert in mm
        /// <summary>
        /// This is 1.2 here and is fixed at type initialization; it sets how many vertical ticks
        /// are generated.
        /// </summary>
        private static double valueYLength = Math.Abs(valueYMax - valueYMin);                          // Länge der Y-Achse in mm
        private static double dashVertMajorIntervall = .1;                                  // Intervall zwischen zwei Hauptstrichen in mm
        private static double dashVertMinorIntervall = .02;                                 // Intervall zwischen zwei Nebenstrichen in mm
        /// <summary>
        /// Integer division truncates the spacing between consecutive samples, so a frequency that
        /// does not divide 1000 evenly, say 300, gives 3 rather than 3.33.
        /// </summary>
        private static int intervallValuesX = 1000 / Exercise.DATAPOINT_FREQUENCY;     // Intervall zwischen zwei Values in x-Richtung

        // Grafikeigene Variablen
        private static double pxCanvasWidth = 1600;                                           // Breite der Linienübersicht in pixel
        private static double pxCanvasHeight = 800;                                          // Höhe der Linienübersicht in pixel

        /// <summary>
        /// With the 1600 by 800 canvas the margins come to 24 px top, 112 px left, 32 px right and
        /// 56 px bottom.
        /// </summary>
        private static double pxGraphMarginTop = pxCanvasHeight * 0.03;                     // oberer Rand des Diagramms in pixel
        private static double pxGraphMarginLeft = pxCanvasWidth * 0.07;                      // linker Rand des Diagramms in pixel
        private static double pxGraphMarginRight = pxCanvasWidth * 0.02;                     // rechter Rand des Diagramms in pixel
        private static double pxGraphMarginBottom = pxCanvasHeight * 0.07;                  // unterer Rand des Diagramms in pixel

        /// <summary>
        /// The plot area is therefore 1456 by 720 px, spanning x from 112 to 1568 and y from 24 to
        /// 744, with its center at (840, 384), the row where value zero is drawn.
        /// </summary>
        private static double pxGraphWidth = pxCanvasWidth - pxGraphMarginLeft - pxGraphMarginRight; // Breite des Diagrammfeldes in pixel
        private static double pxGraphHeight = pxCanvasHeight - pxGraphMarginTop - pxGraphMarginBottom; // Höhe des Diagrammfeldes in pixel
        private static double pxGraphTop = 0 + pxGraphMarginTop;                             // Abstand vom oberen Rand
        private static double pxGraphLeft = 0 + pxGraphMarginLeft;                           // Abstand vom linken Rand
        private static double pxGraphRight = pxGraphLeft + pxGraphWidth;                       // Abstand von der rechten Seite zum rechten Rand
        private static double pxGraphBottom = pxGraphTop + pxGraphHeight;                     // Abstand von der unteren Seite zum unteren Rand
        private static Point pxGraphCenter = new Point(pxGraphLeft + pxGraphWidth / 2, pxGraphTop + pxGraphHeight / 2); // Schnittpunkt der X- und Y-Achse

        /// <summary>
        /// Tick lengths are 32 and 16 px for major and minor X ticks, and 16 and 8 px for Y ticks;
        /// marker rings elsewhere reuse the major X size at 0.4, a 12.8 px diameter.
        /// </summary>
        private static double pxDashHoriMajorSize = pxCanvasWidth * 0.02;                    // Länge der Striche der x-Achse in pixel
        private static double pxDashHoriMinorSize = pxDashHoriMajorSize * 0.5;              // Länge der Nebenstriche der x-Achse in pixel
        private static double pxDashVertMajorSize = pxCanvasHeight * 0.02;                   // Länge der Striche der y-Achse in pixel
        private static double pxDashVertMinorSize = pxDashVertMajorSize * 0.5;              // Länge der Nebenstriche der y-Achse in pixel

        /// <summary>
        /// Tick positions in canvas pixels, filled by setDashPixelCoordinates; they stay null until
        /// drawDashesDimensions runs and are replaced each time it does.
        /// </summary>
        List<double> pxDashHoriMajor; // Abstände der waagerechten Hauptstriche
        List<double> pxDashHoriMinor; // Abstände der waagerechten Nebenstriche
        List<double> pxDashVertMajor; // Abstände der senkrechten Hauptstriche
        List<double> pxDashVertMinor; // Abstände der senkrechten Nebenstriche

        /// <summary>
        /// Target of every draw method; only the Canvas constructor sets it.
        /// </summary>
        private Canvas canvas;

        /// <summary>
        /// Captions are looked up once per instance at creation, so an existing instance keeps the
        /// text it started with.
        /// </summary>
        private string textXUnit = Localization.getText(TextID.window_canvas_axis_time);
        private string textYUnit = Localization.getText(TextID.window_canvas_axis_value);

        /// <summary>
        /// Leaves canvas null, so any draw method on such an instance throws; only the conversion
        /// methods, which read static fields alone, are usable.
        /// </summary>
        public CustomCurveChartCanvas() { }

        /// <summary>
        /// Forces the canvas to the fixed layout size and removes all children, so drawing starts
        /// from an empty surface that matches the static pixel coordinates.
        /// </summary>
        public CustomCurveChartCanvas(Canvas c)
        {
            canvas = c;
            canvas.Width = pxCanvasWidth;
            canvas.Height = pxCanvasHeight;
            canvas.Children.Clear();
        }

        /// <summary>
        /// Shows the computed layout values in a message box for checking the static geometry; it
        /// draws nothing.
        /// </summary>
        public void showMessageBoxSizeCoordinates()
        {
            MessageBox.Show("Canvas Width Pixel: " + pxCanvasWidth + "\nCanvas Height Pixel" + pxCanvasHeight + "\nField Width Pixel" + pxGraphWidth + "\nField Height Pixel" + pxGraphHeight + "\nField Top Pixel" + pxGraphTop + "\nField Left Pixel" + pxGraphLeft + "\nField Right Pixel" + pxGraphRight + "\nField Bottom Pixel" + pxGraphBottom + "\nPeriod between values:" + intervallValuesX);
        }

        /// <summary>
        /// Rebuilds all four tick lists from the static layout; each call replaces the previous
        /// lists.
        /// </summary>
        private void setDashPixelCoordinates()
        {
            setPixelDashHoriMajor();
            setPixelDashHoriMinor();
            setPixelDashVertMajor();
            setPixelDashVertMinor();
        }

        /// <summary>
        /// One tick per major interval from x = 0 to the axis end, both ends included, because the
        /// double bound length/interval + 1 admits the last whole step: if the length were 8000, i
        /// would run 0..8, nine ticks from 112 to 1568 px.
        /// </summary>
        private void setPixelDashHoriMajor()
        {
            pxDashHoriMajor = new List<double>();
            for (int i = 0; i < (valueXLength / dashHoriMajorIntervall) + 1; i++)
            {
                pxDashHoriMajor.Add(pxGraphLeft + convertValue2PixelX(i * dashHoriMajorIntervall));
            }
        }

        /// <summary>
        /// Same scheme at the minor interval; minor positions also fall on every major position, so
        /// those spots get two overlapping lines of different length.
        /// </summary>
        private void setPixelDashHoriMinor()
        {
            pxDashHoriMinor = new List<double>();

            for (int i = 0; i < (valueXLength / dashHoriMinorIntervall) + 1; i++)
            {
                pxDashHoriMinor.Add(pxGraphLeft + convertValue2PixelX(i * dashHoriMinorIntervall));
            }
        }

        /// <summary>
        /// Positions are measured down from the top edge, so i = 0 is valueYMax and rising i moves
        /// toward valueYMin. The bound 1.2/0.1 + 1 evaluates just under 13 in floating point,
        /// giving i = 0..12 at 24 + 60·i px, ending at the bottom edge 744.
        /// </summary>
        private void setPixelDashVertMajor()
        {
            pxDashVertMajor = new List<double>();

            for (int i = 0; i < (valueYLength / dashVertMajorIntervall) + 1; i++)
            {
                pxDashVertMajor.Add(pxGraphTop + (1 * convertValue2PixelY(i * dashVertMajorIntervall)));
            }
        }

        /// <summary>
        /// Minor spacing works out to 0.02 / 0.6 · 360 = 12 px, counted from the top edge like the
        /// major ticks.
        /// </summary>
        private void setPixelDashVertMinor()
        {
            pxDashVertMinor = new List<double>();

            for (int i = 0; i < (valueYLength / dashVertMinorIntervall) + 1; i++)
            {
                pxDashVertMinor.Add(pxGraphTop + (1 * convertValue2PixelY(i * dashVertMinorIntervall)));
            }
        }

        /// <summary>
        /// Frame of the plot area; drawCoordinateSystem draws it first, so everything later paints
        /// over it.
        /// </summary>
        private void drawOuterRectangle()
        {
            Rectangle rect = new Rectangle();
            rect.Width = pxGraphWidth;
            rect.Height = pxGraphHeight;
            Canvas.SetTop(rect, pxGraphTop);
            Canvas.SetLeft(rect, pxGraphLeft);
            rect.StrokeThickness = 1;
            rect.Stroke = new SolidColorBrush(Colors.Black);
            canvas.Children.Add(rect);
        }

        /// <summary>
        /// Builds tick lines and numeric labels for both axes in local lists and adds them only at
        /// the end: all lines first, then X labels, then Y labels, so labels sit above the ticks.
        /// </summary>
        private void drawDashesDimensions()
        {
            List<Line> dashes = new List<Line>();
            List<Line> dashesHori = new List<Line>();
            List<Line> dashesVert = new List<Line>();
            List<TextBlock> textDashHori = new List<TextBlock>();
            List<TextBlock> textDashVert = new List<TextBlock>();

            setDashPixelCoordinates();


            //Striche x-Achse
            Line dashTop;
            Line dashBottom;
            Line dashLeft;
            Line dashRight;
            TextBlock text;
            double a = 0;
            
            // Each major X tick gets a bottom line centered on the bottom border, half inside and
            // half outside, and a top line hanging half its length into the plot from the top
            // border.
            foreach (double pixel in pxDashHoriMajor)
            {
                // Truncating to int puts each line on a whole-pixel coordinate.
                int pixelInt = (int)pixel;

                dashBottom = new Line();
                dashBottom.X1 = pixelInt;
                dashBottom.Y1 = pxGraphBottom + pxDashHoriMajorSize / 2;
                dashBottom.X2 = pixelInt;
                dashBottom.Y2 = pxGraphBottom - pxDashHoriMajorSize / 2;
                dashBottom.StrokeThickness = 1;
                dashBottom.Stroke = new SolidColorBrush(Colors.Black);

                dashTop = new Line();
                dashTop.X1 = pixelInt;
                dashTop.Y1 = pxGraphTop;
                dashTop.X2 = pixelInt;
                dashTop.Y2 = pxGraphTop + pxDashHoriMajorSize / 2;
                dashTop.StrokeThickness = 1;
                dashTop.Stroke = new SolidColorBrush(Colors.Black);

                dashesHori.Add(dashBottom);
                dashesHori.Add(dashTop);

                text = new TextBlock();
                ScaleTransform transform = new ScaleTransform(1.4, 1.4);
                text.RenderTransform = transform;
                // The label is the running tick index, not a converted value; with major ticks
                // 1000 ms apart, index k reads as k seconds.
                text.Text = Convert.ToString(a);
                a++;
                // The label's top-left corner sits at the tick, so text starts at the tick instead
                // of centering on it, and the 1.4 scale grows it right and down from that corner.
                Canvas.SetTop(text, pxGraphBottom + (pxDashHoriMajorSize * 0.5));
                Canvas.SetLeft(text, pixelInt);
                textDashHori.Add(text);
            }
  
            foreach (double pixel in pxDashHoriMinor)
            {
                int pixelInt = (int)pixel;

                dashBottom = new Line();
                dashBottom.X1 = pixelInt;
                dashBottom.Y1 = pxGraphBottom + pxDashHoriMinorSize / 2;
                dashBottom.X2 = pixelInt;
                dashBottom.Y2 = pxGraphBottom - pxDashHoriMinorSize / 2;
                dashBottom.StrokeThickness = 1;
                dashBottom.Stroke = new SolidColorBrush(Colors.Black);

                dashTop = new Line();
                dashTop.X1 = pixelInt;
                dashTop.Y1 = pxGraphTop;
                dashTop.X2 = pixelInt;
                dashTop.Y2 = pxGraphTop + pxDashHoriMinorSize / 2;
                dashTop.StrokeThickness = 1;
                dashTop.Stroke = new SolidColorBrush(Colors.Black);

                dashesHori.Add(dashBottom);
                dashesHori.Add(dashTop);
            }

            //Striche y-Achse   
            a = valueYMax;
            // Y labels count down from valueYMax by one major interval per tick, matching the
            // top-to-bottom order of pxDashVertMajor, so the first label reads 0.6 at the top
            // edge.
            foreach (double pixel in pxDashVertMajor)
            {
                int pixelInt = (int)pixel;

                // The left tick straddles the left border, while the right one only extends inward
                // from the right border, mirroring the X ticks.
                dashLeft = new Line();
                dashLeft.X1 = pxGraphLeft - pxDashVertMajorSize / 2;
                dashLeft.Y1 = pixelInt;
                dashLeft.X2 = pxGraphLeft + pxDashVertMajorSize / 2;
                dashLeft.Y2 = pixelInt;
                dashLeft.StrokeThickness = 1;
                dashLeft.Stroke = new SolidColorBrush(Colors.Black);

                dashRight = new Line();
                dashRight.X1 = pxGraphRight - pxDashVertMajorSize / 2;
                dashRight.Y1 = pixelInt;
                dashRight.X2 = pxGraphRight;
                dashRight.Y2 = pixelInt;
                dashRight.StrokeThickness = 1;
                dashRight.Stroke = new SolidColorBrush(Colors.Black);

                dashesVert.Add(dashLeft);
                dashesVert.Add(dashRight);

                text = new TextBlock();
                ScaleTransform transform = new ScaleTransform(1.4, 1.4);
                text.TextAlignment = TextAlignment.Right;
                text.RenderTransform = transform;
                // Repeated subtraction of 0.1 leaves a tiny residue instead of exact zero at the
                // middle tick, which Convert.ToString would print in exponent form; anything
                // within 0.0001 of zero is snapped to 0.
                if (a < 0.0001 && a > -0.0001) a = 0;
                text.Text = Convert.ToString(a);
                a -= dashVertMajorIntervall;
                // Raising the label by 0.7 of the tick length roughly centers the scaled text on
                // the tick; the label box starts three tick lengths, 48 px, left of the border.
                Canvas.SetTop(text, (pixelInt) - pxDashVertMajorSize * 0.7);
                Canvas.SetLeft(text, pxGraphLeft - pxDashVertMajorSize * 3);
                textDashVert.Add(text);
            }

            // Minor Y ticks get lines only, no labels.
            foreach (double pixel in pxDashVertMinor)
            {
                int pixelInt = (int)pixel;

                dashLeft = new Line();
                dashLeft.X1 = pxGraphLeft - pxDashVertMinorSize / 2;
                dashLeft.Y1 = pixelInt;
                dashLeft.X2 = pxGraphLeft + pxDashVertMinorSize / 2;
                dashLeft.Y2 = pixelInt;
                dashLeft.StrokeThickness = 1;
                dashLeft.Stroke = new SolidColorBrush(Colors.Black);

                dashRight = new Line();
                dashRight.X1 = pxGraphRight - pxDashVertMinorSize / 2;
                dashRight.Y1 = pixelInt;
                dashRight.X2 = pxGraphRight;
                dashRight.Y2 = pixelInt;
                dashRight.StrokeThickness = 1;
                dashRight.Stroke = new SolidColorBrush(Colors.Black);

                dashesVert.Add(dashLeft);
                dashesVert.Add(dashRight);
            }


            dashes.AddRange(dashesHori);
            dashes.AddRange(dashesVert);

            foreach (Line dash in dashes)
            {
                canvas.Children.Add(dash);
            }
            foreach (TextBlock dash in textDashHori)
            {
                canvas.Children.Add(dash);
            }
            foreach (TextBlock dash in textDashVert)
            {
                canvas.Children.Add(dash);
            }
        }

        /// <summary>
        /// Places both axis captions at double size. The Y caption is scaled, then rotated -90
        /// degrees about its top-left corner, so it reads bottom to top and extends upward from its
        /// anchor; that is why its top sits 0.17 of the plot height below center, about 506 px.
        /// </summary>
        private void drawTextUnits()
        {
            ScaleTransform transformX = new ScaleTransform(2, 2);
            ScaleTransform transformY = new ScaleTransform(2, 2);
            RotateTransform rotateY = new RotateTransform(-90, 0, 0);
            TransformGroup transformGroupY = new TransformGroup();
            transformGroupY.Children.Add(transformY);
            transformGroupY.Children.Add(rotateY);

            TextBlock textX = new TextBlock();
            TextBlock textY = new TextBlock();

            textX.Text = textXUnit;
            textY.Text = textYUnit;
            textX.RenderTransform = transformX;
            textY.RenderTransform = transformGroupY;

            Canvas.SetTop(textX, pxGraphBottom + (pxGraphMarginBottom / 2) - 0.1 * pxGraphMarginBottom);
            // This anchors the X caption near (694, 766), left of the plot's horizontal center by
            // a tenth of its width, so the double-size text lands roughly centered below the axis.
            Canvas.SetLeft(textX, (pxGraphMarginLeft) + (pxGraphWidth / 2) - 0.1 * pxGraphWidth);
            Canvas.SetTop(textY, pxGraphTop + pxGraphHeight*0.5+0.17*pxGraphHeight);
            // This works out to 112 - 56 - 56 = 0, placing the rotated caption's anchor at the
            // canvas's left edge.
            Canvas.SetLeft(textY, (pxGraphLeft) - (pxGraphMarginLeft * 0.5) - 0.5*pxGraphMarginLeft);

            canvas.Children.Add(textY);
            canvas.Children.Add(textX);
        }

        /// <summary>
        /// The center row is value zero only because the Y range is symmetric about zero.
        /// </summary>
        public void drawZeroXLine()
        {
            Line zeroLine = new Line();
            zeroLine.X1 = pxGraphLeft;
            zeroLine.X2 = pxGraphRight;
            zeroLine.Y1 = pxGraphCenter.Y;
            zeroLine.Y2 = pxGraphCenter.Y;
            zeroLine.Stroke = Brushes.LightSteelBlue;
            zeroLine.StrokeThickness = 1;

            canvas.Children.Add(zeroLine);
        }

        /// <summary>
        /// Returns a width in pixels, not a canvas position: it ignores valueXMin and the left
        /// margin. If valueXLength were 8000, 2000 would map to 2000 / 8000 · 1456 = 364 px; values
        /// past the axis are not limited.
        /// </summary>
        public double convertValue2PixelX(double value)
        {
            return (value / valueXLength) * pxGraphWidth;
        }

        /// <summary>
        /// Returns a signed offset from the zero row that callers subtract to move up: 0.3 gives
        /// 0.3 / 0.6 · 360 = 180 px. Using valueYMax as the half range holds only while the axis is
        /// symmetric about zero.
        /// </summary>
        public double convertValue2PixelY(double value)
        {
            return (value / valueYMax) * pxGraphHeight / 2;
        }

        /// <summary>
        /// Adds the left margin to turn the width into a canvas X coordinate; unlike the Y variant
        /// it does not clamp.
        /// </summary>
        public double convertValue2PixelXInGraph(double value)
        {            
            return pxGraphLeft + convertValue2PixelX(value);
        }

        /// <summary>
        /// Subtracts from the center row because canvas Y grows downward, then clamps to the plot:
        /// 0.3 maps to 384 - 180 = 204, while 0.9 would give -156 and is pinned to the top edge 24,
        /// so out-of-range values flatten on the border.
        /// </summary>
        public double convertValue2PixelYInGraph(double value)
        {
            double yValue = pxGraphCenter.Y - convertValue2PixelY(value);
            if (yValue < pxGraphTop) yValue = pxGraphTop;
            if (yValue > pxGraphBottom) yValue = pxGraphBottom;
            return (yValue);
        }

        /// <summary>
        /// Offsets only, without margins or center; positions on the canvas need the InGraph
        /// variant.
        /// </summary>
        public Point convertValuePoint2PixelPoint(Point valuePoint)
        {
            return new Point(convertValue2PixelX(valuePoint.X), convertValue2PixelY(valuePoint.Y));
        }

        public Point convertValuePoint2PixelPointInGraph(Point valuePoint)
        {
            return new Point(convertValue2PixelXInGraph(valuePoint.X), convertValue2PixelYInGraph(valuePoint.Y));
        }

        /// <summary>
        /// The first sample yields two points, at x = 0 and at one interval, and each later sample
        /// lands one interval past the previous point. So n samples give n + 1 points: with a 10 ms
        /// interval, samples a and b give (0, a), (10, a) and (20, b). An empty list gives an empty
        /// list.
        /// </summary>
        public List<Point> convertValues2ValuePoints(List<double> valuesY)
        {
            List<Point> valuePoints = new List<Point>();

            foreach (double valueY in valuesY)
            {
                if (valuePoints.Count == 0)
                {
                    valuePoints.Add(new Point(0, valueY));
                }
                valuePoints.Add(new Point(valuePoints[valuePoints.Count - 1].X + intervallValuesX, valueY));
            }

            return valuePoints;
        }

        /// <summary>
        /// Maps each value point to canvas pixels in order, keeping the count; Y is clamped to the
        /// plot, X is not.
        /// </summary>
        private List<Point> convertValues2PixelsInGraph(List<Point> valuePoints)
        {
            List<Point> pixelPoints = new List<Point>();

            foreach (Point valuePoint in valuePoints)
            {
                pixelPoints.Add(convertValuePoint2PixelPointInGraph(valuePoint));
            }

            return pixelPoints;
        }

        #region Polyline

        /// <summary>
        /// Builds an unstyled polyline from the pixel versions of the value points; callers set the
        /// stroke and add it to the canvas.
        /// </summary>
        private Polyline getPolyline(List<Point> valuePoints)
        {
            Polyline l = new Polyline();

            foreach (Point pixelPoint in convertValues2PixelsInGraph(valuePoints))
            {
                l.Points.Add(pixelPoint);
            }
            return l;
        }

        #endregion

        /// <summary>
        /// Adds new elements on every call without clearing, so a second call duplicates the frame,
        /// ticks and captions.
        /// </summary>
        public void drawCoordinateSystem()
        {
            drawOuterRectangle();
            drawDashesDimensions();
            drawTextUnits();
            drawZeroXLine();
        }

        /// <summary>
        /// Steps run in the listed order, which is also their stacking order: reference lines
        /// first, then the black 4 px measured curve, then envelopes and markers on top.
        /// </summary>
        public void drawAnalysis(List<double> valuesY)
        {
            List<Point> valuePoints = convertValues2ValuePoints(valuesY);

            // peakPoints is computed once and shared by every step below; each step derives maxima
            // or other subsets from it as it needs.
            List<Point> peakPoints = Analysis.getPeakPoints(valuePoints);
            
            // An exception in any step skips the remaining steps, but elements already added stay
            // on the canvas, and the failure only reaches debug output.
            try
            {
                //Punkte der Mirrored Lines -> Referenz auf den kleinsten Peak nach dem globalen
                //Max. Peak -> Skalierung der idealen Kure bis zu diesem Punkt
                drawDashedLineSmallestMaxMirrored(peakPoints);

                //Gestrichelte senkrechte Linien von allen Peakpoints bis zum Rand des Diagramms führen.
                drawVerticalDottedLinesToGraphBorder(peakPoints);

                //Original-Kurve
                drawCurve(valuePoints, Colors.Black, 4);

                //Hilfslinie: ideale Hüllkurve
                drawIdealCoverCurves();

                //PeakPoints als Blaue Punkte
                drawPeakPoints(peakPoints);

                //Maxima und Minima verbinden
                drawCoverCurves(peakPoints);

                //Exponentialkurve am Ausnetzpunkt des globalen Maxima anlegen
                drawCurveDampedMotion(peakPoints);

                //Globales Max an rote Punkt zeichnen
                drawGlobalMax(peakPoints);

                //Zweites Max mit orangenen Punkt zeichnen
                drawSecondGlobalMax(peakPoints);

                drawThirdGlobalMax(peakPoints);

                // Drawn last, so its red ring sits above the blue peak ring at the same point.
                drawSmallestMaxAfterGlobalMax(peakPoints);

            }
            catch (Exception e)
            {
                Debug.WriteLine("Die Kurve konnte nicht ausgewertet werden. Bitte starten Sie den Kalibrierungsvorgang neu.");
            }
        }

        /// <summary>
        /// Rounded joins draw sharp turns in dense data as rounded corners instead of pointed miter
        /// tips.
        /// </summary>
        public void drawCurve(List<Point> valuePoints, Color lineColor, double lineThickness)
        {
            Polyline polyline = getPolyline(valuePoints);

            polyline.StrokeThickness = lineThickness;
            polyline.StrokeLineJoin = PenLineJoin.Round;
            polyline.Stroke = new SolidColorBrush(lineColor);

            canvas.Children.Add(polyline);
        }

        /// <summary>
        /// WPF measures StrokeDashArray entries in multiples of the stroke thickness, so {1, 2} at
        /// thickness 2 draws 2 px dashes with 4 px gaps.
        /// </summary>
        public void drawCurve(List<Point> valuePoints, Color lineColor, double lineThickness, double[] strokeDashes)
        {
            Polyline polyline = getPolyline(valuePoints);

            polyline.StrokeThickness = lineThickness;
            polyline.StrokeLineJoin = PenLineJoin.Round;
            polyline.Stroke = new SolidColorBrush(lineColor);
            polyline.StrokeDashArray = new DoubleCollection(strokeDashes);
            canvas.Children.Add(polyline);
        }

        /// <summary>
        /// The overloads taking raw samples go through convertValues2ValuePoints, so the same n + 1
        /// point spacing applies to them.
        /// </summary>
        public void drawCurve(List<double> valuesY, Color lineColor, double lineThickness)
        {
            drawCurve(convertValues2ValuePoints(valuesY), lineColor, lineThickness);
        }

        public void drawCurve(List<double> valuesY, Color lineColor, double lineThickness, double[] strokeDashes)
        {
            drawCurve(convertValues2ValuePoints(valuesY), lineColor, lineThickness, strokeDashes);
        }

        private void outputCurveData(List<Point> curvePoints)
        {
            foreach (Point point in curvePoints)
            {
            }

            foreach (Point point in Analysis.getPeakPoints(curvePoints))
            {
            }

            int globalMaxIndex = Analysis.getGlobalMaxIndex(Analysis.getMaximaPoints(curvePoints));
        }

        /// <summary>
        /// Each point becomes an unfilled 12.8 px ring, shifted by half its size so it is centered
        /// on the point; rings are collected first, then added in input order.
        /// </summary>
        public void drawPeakPoints(List<Point> peakPoints, Color color)
        {
            List<Point> pixelPoints = new List<Point>();
            List<Ellipse> pointEllipses = new List<Ellipse>();

            pixelPoints.AddRange(convertValues2PixelsInGraph(peakPoints));

            Ellipse ellipsePoint;
            foreach (Point pixelPoint in pixelPoints)
            {
                ellipsePoint = new Ellipse();
                ellipsePoint.Width = pxDashHoriMajorSize * 0.4;
                ellipsePoint.Height = ellipsePoint.Width;
                ellipsePoint.StrokeThickness = 1;
                ellipsePoint.Stroke = new SolidColorBrush(color);
                Canvas.SetLeft(ellipsePoint, pixelPoint.X - ellipsePoint.Width / 2);
                Canvas.SetTop(ellipsePoint, pixelPoint.Y - ellipsePoint.Height / 2);
                pointEllipses.Add(ellipsePoint);
            }

            foreach (Ellipse pointEllipse in pointEllipses)
            {
                canvas.Children.Add(pointEllipse);
            }
        }

        /// <summary>
        /// Blue rings for every peak; drawAnalysis later overlays thicker rings on selected maxima.
        /// </summary>
        public void drawPeakPoints(List<Point> curvePoints)
        {
            drawPeakPoints(curvePoints, Colors.Blue);
        }

        /// <summary>
        /// Draws the points from Analysis.getMaximaPoints and from getMinimaPoints as two separate
        /// thin royal-blue lines, each in the order those methods return.
        /// </summary>
        public void drawCoverCurves(List<Point> peakPoints)
        {
            drawCurve(Analysis.getMaximaPoints(peakPoints), Colors.RoyalBlue, 1);
            drawCurve(Analysis.getMinimaPoints(peakPoints), Colors.RoyalBlue, 1);
        }

        /// <summary>
        /// Both reference curves come from Analysis.getIdealCoverCurve with the same 20 and
        /// opposite flags, and are drawn dotted green at thickness 2.
        /// </summary>
        public void drawIdealCoverCurves()
        {
            drawCurve(Analysis.getIdealCoverCurve(20, true), Colors.ForestGreen, 2, new double[] { 1, 2 });
            drawCurve(Analysis.getIdealCoverCurve(20, false), Colors.ForestGreen, 2, new double[] { 1, 2 });
        }

        /// <summary>
        /// The orange dashes come out as 6 px on, 4 px off at thickness 2.
        /// </summary>
        public void drawCurveDampedMotion(List<Point> curvePoints)
        {
            drawCurve(Analysis.getCurveDampedMotion(curvePoints), Colors.Orange, 2, new double[] { 3, 2 });
        }

        /// <summary>
        /// Draws a dotted gray line from each peak up to the top border for positive values or down
        /// to the bottom border for negative ones. A peak at exactly 0 matches neither branch, so
        /// Y2 keeps the Line default of 0, the canvas's top edge.
        /// </summary>
        public void drawVerticalDottedLinesToGraphBorder(List<Point> peakPoints)
        {
            Line verticalLine;
            foreach (Point peak in peakPoints)
            {
                verticalLine = new Line();
                verticalLine.X1 = convertValuePoint2PixelPointInGraph(peak).X;
                verticalLine.X2 = verticalLine.X1;
                verticalLine.Y1 = convertValuePoint2PixelPointInGraph(peak).Y;

                if (peak.Y > 0)
                {
                    verticalLine.Y2 = pxGraphTop;
                }
                if (peak.Y < 0)
                {
                    verticalLine.Y2 = pxGraphBottom;
                }

                verticalLine.Stroke = Brushes.Gray;
                verticalLine.StrokeThickness = 1;
                verticalLine.StrokeDashArray = new DoubleCollection()
                {
                    1,2
                };
                canvas.Children.Add(verticalLine);
            }
        }

        /// <summary>
        /// Finds the global maximum among the maxima, then the smallest positive peak after its X,
        /// and draws red dashed lines at that value and its negation, a band mirrored about zero. A
        /// single dash value of 10 repeats as both dash and gap. Its own catch keeps a failure here
        /// from stopping drawAnalysis.
        /// </summary>
        public void drawDashedLineSmallestMaxMirrored(List<Point> peakPoints)
        {
            try
            {
                Point smallestMaxAfterGlobalMax = Analysis.getSmallestMaxAfterXPoint(peakPoints.Where(item => item.Y > 0).ToList(),
                Analysis.getGlobalMaxPoint(Analysis.getMaximaPoints(peakPoints)).X);

                drawDashedLineHorizontalValueY(smallestMaxAfterGlobalMax.Y, Brushes.Red, 1, new DoubleCollection()
                     {
                         10
                     });
                drawDashedLineHorizontalValueY((smallestMaxAfterGlobalMax.Y * -1), Brushes.Red, 1, new DoubleCollection()
                     {
                         10
                     });
            }
            catch (Exception e)
            {
                Debug.WriteLine("Die Punkte konnten nicht dargestellt werden!");
            }
        }

        /// <summary>
        /// Unlike drawDashedLineHorizontalValueY, these rows are not clamped: a maximum of 0.3 at
        /// percentage 0.5 gives a 90 px offset and rows at 294 and 474.
        /// </summary>
        public void drawDashedLinePercentageOfMaxMirrored(Point maxPoint, double valuePercentage)
        {
            // convertValue2PixelY returns the pixel offset of the maximum, scaled here by the
            // percentage.
            Point left = new Point(pxGraphLeft, pxGraphTop + pxGraphHeight / 2 - convertValue2PixelY(maxPoint.Y) * valuePercentage);
            Point right = new Point(pxGraphRight, left.Y);
            Point left2 = new Point(pxGraphLeft, pxGraphTop + pxGraphHeight / 2 + convertValue2PixelY(maxPoint.Y) * valuePercentage);
            Point right2 = new Point(pxGraphRight, left2.Y);

            drawDashedLine(left, right, Brushes.Red, 1, new DoubleCollection()
                     {
                         10
                     });
            drawDashedLine(left2, right2, Brushes.Red, 1, new DoubleCollection()
                     {
                         10
                     });
        }

        /// <summary>
        /// The line spans the full plot width at the clamped row for valueY, so values beyond ±0.6
        /// land on the border.
        /// </summary>
        public void drawDashedLineHorizontalValueY(double valueY, Brush brushColor, double lineThickness, DoubleCollection dashStyle)
        {
            drawDashedLine(new Point(pxGraphLeft, convertValue2PixelYInGraph(valueY)), new Point(pxGraphRight, convertValue2PixelYInGraph(valueY)), brushColor, lineThickness, dashStyle);
        }

        /// <summary>
        /// Takes canvas pixel coordinates directly, with no conversion.
        /// </summary>
        public void drawDashedLine(Point pixelPoint1, Point pixelPoint2, Brush brushColor, double lineThickness, DoubleCollection dashStyle)
        {
            Line line = new Line();
            line.X1 = pixelPoint1.X;
            line.Y1 = pixelPoint1.Y;
            line.X2 = pixelPoint2.X;
            line.Y2 = pixelPoint2.Y;
            line.Stroke = brushColor;
            line.StrokeThickness = lineThickness;
            line.StrokeDashArray = dashStyle;

            canvas.Children.Add(line);
        }

        /// <summary>
        /// The red ring on the point Analysis.getGlobalMaxPoint picks from the maxima uses
        /// drawCircle's stroke of 2, which stands out over the blue peak rings.
        /// </summary>
        public void drawGlobalMax(List<Point> peakPoints)
        {
           drawCircle(Analysis.getGlobalMaxPoint(Analysis.getMaximaPoints(peakPoints)), Colors.Red);
        }

        /// <summary>
        /// Maxima are sorted by X first because the returned indices refer to this sorted list; the
        /// first index, if any, is marked dark orange, and with none nothing is drawn.
        /// </summary>
        public void drawSecondGlobalMax(List<Point> peakPoints)
        {
            List<Point> Maxima = Analysis.getMaximaPoints(peakPoints).OrderBy(item => item.X).ToList();
            List<int> scndGlobalMaxIndex = Analysis.GetSecondaryGlobalMaxIndex(Maxima, 3);
            if (scndGlobalMaxIndex != null && scndGlobalMaxIndex.Count > 0)
            {
                drawCircle(Maxima[scndGlobalMaxIndex[0]], Colors.DarkOrange);
            }
        }

        /// <summary>
        /// Same lookup as drawSecondGlobalMax but marks the second returned index, also dark
        /// orange, so it needs at least two indices.
        /// </summary>
        public void drawThirdGlobalMax(List<Point> peakPoints)
        {
            List<Point> Maxima = Analysis.getMaximaPoints(peakPoints).OrderBy(item => item.X).ToList();
            List<int> scndGlobalMaxIndex = Analysis.GetSecondaryGlobalMaxIndex(Maxima, 3);
            if (scndGlobalMaxIndex != null && scndGlobalMaxIndex.Count > 1)
            {
                drawCircle(Maxima[scndGlobalMaxIndex[1]], Colors.DarkOrange);
            }
        }

        /// <summary>
        /// Takes a point in value units, converts it to canvas pixels, and draws a 12.8 px ring of
        /// stroke 2 centered there.
        /// </summary>
        public void drawCircle(Point centerPoint, Color color)
        {
            Point pixelPoint = convertValuePoint2PixelPointInGraph(centerPoint);
            Ellipse ellipsePoint = new Ellipse();

            ellipsePoint.Width = pxDashHoriMajorSize * 0.4;
            ellipsePoint.Height = ellipsePoint.Width;
            ellipsePoint.StrokeThickness = 2;
            ellipsePoint.Stroke = new SolidColorBrush(color);
            Canvas.SetLeft(ellipsePoint, pixelPoint.X - ellipsePoint.Width / 2);
            Canvas.SetTop(ellipsePoint, pixelPoint.Y - ellipsePoint.Height / 2);

            canvas.Children.Add(ellipsePoint);
        }

        /// <summary>
        /// Unlike drawDashedLineSmallestMaxMirrored, the search here runs over all maxima rather
        /// than only positive peaks; the result gets a red ring drawn the same way drawCircle does.
        /// </summary>
        public void drawSmallestMaxAfterGlobalMax(List<Point> peakPoints)
        {
            List<Point> Maxima = Analysis.getMaximaPoints(peakPoints);
            Point globalMaxPoint = Analysis.getGlobalMaxPoint(Maxima);
            Point smallestMaxAfterGlobalMax = Analysis.getSmallestMaxAfterXPoint(Maxima, globalMaxPoint.X);

            Point pixelPoint = convertValuePoint2PixelPointInGraph(smallestMaxAfterGlobalMax);

            Ellipse ellipsePoint = new Ellipse();

            ellipsePoint.Width = pxDashHoriMajorSize * 0.4;
            ellipsePoint.Height = ellipsePoint.Width;
            ellipsePoint.StrokeThickness = 2;
            ellipsePoint.Stroke = new SolidColorBrush(Colors.Red);
            Canvas.SetLeft(ellipsePoint, pixelPoint.X - ellipsePoint.Width / 2);
            Canvas.SetTop(ellipsePoint, pixelPoint.Y - ellipsePoint.Height / 2);

            canvas.Children.Add(ellipsePoint);
        }


        #region Für die Prüfung
        /// <summary>
        /// Fixed canvas-pixel points bypass every conversion, so this line ignores the plot layout.
        /// </summary>
        public void drawPolylineTest()
        {
            Polyline polyline = new Polyline();
            polyline.Points.Add(new Point(0, 0));
            polyline.Points.Add(new Point(300, 300));
            polyline.Points.Add(new Point(475, 123));
            polyline.Points.Add(new Point(696, 503));

            polyline.StrokeThickness = 1;
            polyline.Stroke = new SolidColorBrush(Colors.Black);

            canvas.Children.Add(polyline);
        }

        /// <summary>
        /// Draws nine orange lines for values 0.1 through 0.9, 60 px apart from y = 324 upward; 0.7
        /// and above exceed valueYMax and are clamped onto the top border at 24.
        /// </summary>
        public void drawTestLines()
        {
            Line line;
            for (int i = 1; i < 10; i++)
            {
                line = new Line();
                line.X1 = pxGraphLeft;
                line.X2 = pxGraphRight;
                line.Y1 = convertValue2PixelYInGraph(((double)i / 10));
                line.Y2 = line.Y1;
                line.StrokeThickness = 1;
                line.Stroke = new SolidColorBrush(Colors.Orange);

                canvas.Children.Add(line);
            }
        }

        public void printIdealCoverUpperCurvePoints(List<Point> curvePoints)
        {
            foreach (Point point in curvePoints)
            {
            }
        }
        #endregion
    }
}
