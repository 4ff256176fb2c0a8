using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace melroDor
{
    /// <summary>
    /// Interaction logic for WindowAbout.xaml
    /// </summary>
    public partial class WindowAbout : Window
    {
        public WindowAbout()
        {
            InitializeComponent();
            updateUILocalization();
        }

        private void updateUILocalization()
        {
            this.Title = Localization.getText(TextID.window_about_title);
            TextBlock_Header.Text = Localization.getText(TextID.window_about_caption);
            TextBlock_AboutText.Text = Localization.getText(TextID.window_about_text);
            // Shows the version of the assembly running this code.
            TextBlock_Version.Text = Localization.getText(TextID.window_about_version) + ": " + Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        /// <summary>
        /// Both Escape and Return close the window; no other key is handled.
        /// </summary>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // If the Escape button is pressed...
            if (e.Key == Key.Escape)
            {
                // ...close the window first.
                this.Close();
            }

            // If the Return button is pressed...
            if (e.Key == Key.Return)
            {
                // ...close the window first.
                this.Close();
            }
        }
    }
}
