/*
 * Shows a modal login prompt that asks for a user name and a password, with its title, labels and
 * button captions filled from localized text when it is constructed. The Login property pairs the
 * current contents of both fields. The OK handler accepts the dialog by setting DialogResult.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace melroDor {
    /// <summary>
    /// Interaction logic for WindowDBLoginPrompt.xaml
    /// </summary>
    public partial class WindowDBLoginPrompt : Window {

        /// <summary>
        /// A new tuple is built from the live controls on every read: Item1 is the user name and
        /// Item2 is the password, as they stand at that moment.
        /// </summary>
        public Tuple<string, string> Login { get { return new Tuple<string, string>(TextBox_User.Text, PasswordBox_Password.Password); } }

        public WindowDBLoginPrompt() {
            InitializeComponent();
            this.TextBox_User.Focus();
            updateUILocalization();
        }

        private void updateUILocalization() {
            this.Title = Localization.getText(TextID.window_login_firebird_title);
            this.TextBlock_User.Text = Localization.getText(TextID.window_login_firebird_text_user) + ":";
            this.TextBlock_Pass.Text = Localization.getText(TextID.window_login_firebird_text_pass) + ":";
            this.TextBlock_Question.Text = Localization.getText(TextID.window_login_firebird_prompt);
            this.Button_Ok.Content = Localization.getText(TextID.button_okay);
            this.Button_Cancel.Content = Localization.getText(TextID.button_cancel);
        }

        private void Button_Ok_Click(object sender, RoutedEventArgs e) {
            // For a window opened with ShowDialog, setting DialogResult to true closes it and
            // makes that call return true.
            this.DialogResult = true;
        }
    }
}
