/*
 * Shows one curve in its own window. The constructor taking an owner ties the window to that
 * owner. drawGraphWithAnalysis draws axes and then the analysis onto Canvas_Graph, and Escape
 * closes the window.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace melroDor
{
    /// <summary>
    /// Interaction logic for WindowCanva.xaml: the large view of one curve with its analysis.
    /// </summary>
    public partial class WindowCanva : Window
    {
        public WindowCanva()
        {
            InitializeComponent();
            // The title comes from Localization, so it follows the language loaded at the time the
            // window is created.
            this.Title = Localization.getText(TextID.window_canvas_title);
        }

        public WindowCanva(Window owner)
            : this()
        {
            this.Owner = owner;
        }

        public void drawGraphWithAnalysis(List<double> valuesY)
        {
            // A new chart is created on each call, drawing the coordinate system before the
            // analysis so the curve lies above the axes.
            CustomCurveChartCanvas chart = new CustomCurveChartCanvas(Canvas_Graph);
            chart.drawCoordinateSystem();
            chart.drawAnalysis(valuesY);
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                this.Close();
            }
        }
    }
}
