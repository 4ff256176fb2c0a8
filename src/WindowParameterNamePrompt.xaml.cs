/*
 * Prompts for a single text answer in a modal window. Response can be preset through a setter that
 * normalizes the value, and the OK handler accepts the dialog by setting DialogResult to true.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace melroDor {
    /// <summary>
    /// Interaction logic for WindowParameterNamePrompt.xaml
    /// </summary>
    public partial class WindowParameterNamePrompt : Window {

        public string Response {
            get { return this.TextBox_Response.Text; }
            set {
                // For example, "  foo " becomes "foo", while null or "   " leaves the box empty;
                // typed text read back by the getter is not trimmed.
                if (value != null && !String.IsNullOrEmpty(value.Trim())) this.TextBox_Response.Text = value.Trim();
                else this.TextBox_Response.Text ="";
            }
        }
        public WindowParameterNamePrompt() {
            InitializeComponent();
            this.TextBox_Response.Focus();
        }

        private void Button_Ok_Click(object sender, RoutedEventArgs e) {
            this.DialogResult = true;
        }

        private void Button_Cancel_Click(object sender, RoutedEventArgs e) {
        }
    }
}
