/*
 * Asks for one password in a modal window whose title, prompt and button captions come from
 * localized text. The box takes focus on construction, PasswordResponse returns its current
 * content, and OK accepts the dialog by setting DialogResult to true.
 */
using System.Windows;
using System.Windows.Controls;

namespace melroDor {
    /// <summary>
    /// Interaction logic for WindowPasswordPrompt.xaml
    /// </summary>
    public partial class WindowPasswordPrompt : Window {

        /// <summary>
        /// Read directly from the PasswordBox on each access, so it returns whatever is entered at
        /// the moment it is read.
        /// </summary>
        public string PasswordResponse { get { return PasswordBox_Response.Password; } }
        public WindowPasswordPrompt() {
            InitializeComponent();
            PasswordBox_Response.Focus();
            updateUILocalization();
        }

        private void updateUILocalization() {
            this.Title = Localization.getText(TextID.window_login_settings_title);
            this.TextBlock_Question.Text = Localization.getText(TextID.window_login_settings_text);
            this.Button_Ok.Content = Localization.getText(TextID.button_okay);
            this.Button_Cancel.Content = Localization.getText(TextID.button_cancel);
        }

        private void Button_Ok_Click(object sender, RoutedEventArgs e) {
            this.DialogResult = true;
        }
    }
}
