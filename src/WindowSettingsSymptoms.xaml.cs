/*
 * Lets the user edit a list of symptom strings in a dialog. Assigning ListSymptoms loads a list
 * and copies it into the list box. The user adds entries from the text box (Add button or Return)
 * and removes the selected entry with Delete, and these edits change only the list box items. OK
 * copies the items back into the same list instance before closing, while Cancel leaves the list
 * untouched. Callers therefore assign ListSymptoms, show the window and read the list after it
 * closes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Collections.Generic;

namespace melroDor
{
    /// <summary>
    /// Interaktionslogik für WindowSettingsSymptoms.xaml
    /// </summary>
    public partial class WindowSettingsSymptoms : Window
    {
        public List<string> ListSymptoms
        {
            // Returns the field's own reference, and OK refills that same instance, so a reference
            // obtained earlier also sees the accepted edits.
            get { return listSymptoms; }
            set
            {
                // Null becomes an empty list, so the refresh below and the OK handler never
                // iterate null.
                if (value != null)
                {
                    listSymptoms = value;
                }
                else 
                {
                    listSymptoms = new List<string>();
                }

                updateSymptomListBox();
            }
        }


        private List<string> listSymptoms = new List<string>();

        #region Constructors

        public WindowSettingsSymptoms()
        {
            InitializeComponent();
        }

        public WindowSettingsSymptoms(Window owner) : this()
        {
            // The as cast yields null when the owner is not a MainWindow, which leaves the dialog
            // without an owner.
            this.Owner = owner as MainWindow;
            listSymptoms = new List<string>();

            Textbox_NewSymptom.Focusable = true;
            Keyboard.Focus(Textbox_NewSymptom);
            Textbox_NewSymptom.Focus();

            updateUILocalization();
        }

        #endregion

        #region Methods

        private void updateUILocalization()
        {
            Title = Localization.getText(TextID.window_symptoms_title);
            Button_OK.Content = Localization.getText(TextID.button_okay);
            Button_Cancel.Content = Localization.getText(TextID.button_cancel);
        }

        private void addSymptom2ListBox()
        {
            // Blank or whitespace-only text is ignored, but duplicate entries are accepted.
            if (!string.IsNullOrWhiteSpace(Textbox_NewSymptom.Text))
            {
                Listbox_Symptoms.Items.Add(Textbox_NewSymptom.Text);
                Keyboard.Focus(Textbox_NewSymptom);
            }
        }

        private void updateSymptomListBox()
        {
            Listbox_Symptoms.Items.Clear();

            foreach (string symptom in listSymptoms)
            {
                Listbox_Symptoms.Items.Add(symptom);
            }
        }

        #endregion

        #region Input Event Handler

        private void Textbox_NewSymptom_GotFocus(object sender, RoutedEventArgs e)
        {
            // Clears the text each time the box gains focus, so returning to it starts a fresh
            // entry.
            Textbox_NewSymptom.Text = "";
        }

        private void Listbox_Symptoms_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Delete)
            {
                // SelectedValue is null when nothing is selected, in which case SelectedIndex
                // would be -1.
                if (Listbox_Symptoms.Items.Count > 0 && Listbox_Symptoms.SelectedValue != null)
                {
                    Listbox_Symptoms.Items.RemoveAt(Listbox_Symptoms.SelectedIndex);
                }
            }
        }

        private void Textbox_NewSymptom_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                addSymptom2ListBox();
                // Handled, so the default OK button does not also close the dialog.
                e.Handled = true;
            }
        }

        #endregion

        #region Event Handler

        private void Button_Add_Click(object sender, RoutedEventArgs e)
        {
            addSymptom2ListBox();
        }

        private void Button_OK_Click(object sender, RoutedEventArgs e)
        {
            // The list is refilled in place rather than replaced, so the instance returned by
            // ListSymptoms stays current.
            listSymptoms.Clear();

            foreach (string symptom in Listbox_Symptoms.Items)
            {
                listSymptoms.Add(symptom);
            }

            Close();
        }

        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Discards unsaved list box edits by rebuilding the items from the last accepted list.
            updateSymptomListBox();
            Close();
        }

        #endregion
    }
}
