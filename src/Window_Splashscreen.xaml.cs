using System.Windows;

namespace melroDor
{
  /// <summary>
  /// Interaction logic for Window_Splashscreen.xaml
  /// </summary>
  public partial class Window_Splashscreen : Window
  {
    /// <summary>
    /// Content is a single ellipse on a transparent, borderless window.
    /// </summary>
    public Window_Splashscreen()
    {
      InitializeComponent();
    }
  }
}
