/*
 * A WPF dialog for editing a list of parameter profiles: the form shows nine parameters, each with
 * an enabled checkbox, a weight and two border values, and one profile in the list carries a
 * checkmark as the active one. Two indices are shared by every method: selectedProfileIndex names
 * the profile whose values fill the form and that Save writes into, and activeProfileIndex names
 * the profile marked active. Data comes in through the owner constructor, SetData or the
 * ListProfiles setter, each of which sets the list, then redraws the list box and then the form.
 * Results are read back through the ListProfiles and ActiveProfileIndex getters. Button handlers
 * change the list or an index and then redraw, and Save, Delete and Rename refuse the first two
 * list positions. Form edits reach a profile only through Save, and checkbox clicks only enable or
 * disable the matching text boxes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace melroDor
{
    /// <summary>
    /// Interaction logic for WindowSettingsParameter.xaml
    /// </summary>
    public partial class WindowSettingsParameter : Window
    {
        /// <summary>
        /// Index of the profile drawn with a checkmark. SetData, setProfileActive and deleteProfile
        /// write this field directly, so they skip the range handling of the property below.
        /// </summary>
        private int activeProfileIndex;
        /// <summary>
        /// A write keeps any value inside the list and turns every other value into 0. For example,
        /// with three profiles 2 stays 2, while -1 or 3 become 0. Assigning it doesn't redraw the
        /// list box, so the checkmark moves only on the next updateProfileListBox call.
        /// </summary>
        public int ActiveProfileIndex
        {
            get { return activeProfileIndex; }
            set
            {
                // If listProfiles is still null, as after the parameterless constructor, reading
                // Count throws and the catch falls back to 0.
                try
                {
                    if (value < 0)
                    {
                        activeProfileIndex = 0;
                    }
                    if (value > listProfiles.Count - 1)
                    {
                        activeProfileIndex = 0;
                    }
                    if (value >= 0 && value < listProfiles.Count)
                    {
                        activeProfileIndex = value;
                    }
                }
                catch
                {
                    activeProfileIndex = 0;
                }
            }
        }
        /// <summary>
        /// Index of the profile whose values fill the form and into which Save writes. It can
        /// become -1 when copied from a list box with nothing selected; updateProfileUI and
        /// saveProfileData then do nothing.
        /// </summary>
        private int selectedProfileIndex;
        /// <summary>
        /// Holds the list by reference: a list given to SetData or the setter is stored, not
        /// copied, so every add, delete, rename or save here changes the caller's list, and the
        /// getter returns that same instance.
        /// </summary>
        private List<ParameterProfile> listProfiles;
        public List<ParameterProfile> ListProfiles
        {
            get
            {
                return listProfiles;
            }
            // null is replaced by two default profiles, nine-parameter first and seven-parameter
            // second, but an empty list is kept as given. Both indices keep their old values, so
            // the form keeps its old contents when selectedProfileIndex is past the end of the new
            // list.
            set
            {
                // Cannot be empty
                if (value != null)
                {
                    listProfiles = value;
                }
                else
                {
                    listProfiles = new List<ParameterProfile>();
                    listProfiles.Add(ParameterProfile.GetDefault_9Parameters());
                    listProfiles.Add(ParameterProfile.GetDefault_7Parameters());
                }

                // Update GUI List of Profiles
                updateProfileListBox();
                // Update Parameter data
                updateProfileUI();
            }
        }

        /// <summary>
        /// Builds the XAML controls only: no list is created and no text is localized, so a dialog
        /// made this way has a null listProfiles until data is given.
        /// </summary>
        public WindowSettingsParameter()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Load via Main UI information
        /// </summary>
        /// <param name="owner"></param>
        public WindowSettingsParameter(Window owner)
            : this()
        {
            // Set owner to close when owner is closed
            this.Owner = owner;

            // Initial default values
            activeProfileIndex = 0;
            // Both indices start at 0, the one default profile added below, so that profile is
            // both loaded and active.
            selectedProfileIndex = 0;
            // Empty List of Profiles
            listProfiles = new List<ParameterProfile>();
            // With only this one profile in the list, Save, Delete and Rename, which accept list
            // positions from 2 on, refuse every entry until SetData or ListProfiles supplies more
            // profiles.
            listProfiles.Add(ParameterProfile.GetDefault_9Parameters());
            // Update GUI List of Profiles
            updateProfileListBox();
            // Update Parameter data
            updateProfileUI();

            // Labels are taken from Localization here and nowhere else; the parameterless
            // constructor leaves the texts defined in XAML.
            updateUILocalization();
        }

        // Localization
        private void updateUILocalization()
        {
            // Set Window title
            this.Title = Localization.getText(TextID.parameter_configuration);

            // Each localized text is written once, when the dialog is built, so a language change
            // while the dialog is open doesn't reach these labels.
            GroupBox_Profiles.Header = Localization.getText(TextID.profiles);
            GroupBox_Parameters.Header = Localization.getText(TextID.parameter);

            // Button
            Button_Close_OK.Content = Localization.getText(TextID.button_okay);
            Button_Profile_New.Content = Localization.getText(TextID.button_new);
            Button_Profile_Save.Content = Localization.getText(TextID.button_save);
            Button_Profile_Load.Content = Localization.getText(TextID.button_load);
            Button_Profile_Delete.Content = Localization.getText(TextID.button_delete);
            Button_Profile_Rename.Content = Localization.getText(TextID.button_rename);
            Button_Profile_Activate.Content = Localization.getText(TextID.button_apply);

            // Table Header Title
            Textblock_Parameter.Text = Localization.getText(TextID.parameter);
            Textblock_Enable.Text = Localization.getText(TextID.enabled);
            Textblock_Weight.Text = Localization.getText(TextID.weight);
            Textblock_Class1.Text = Localization.getText(TextID.class_1);
            Textblock_Class2.Text = Localization.getText(TextID.class_2);
            Textblock_Class3.Text = Localization.getText(TextID.class_3);

            // Table Row Title
            Textblock_Parameter_1a.Text = Localization.getText(TextID.parameter_1a);
            Textblock_Parameter_1b.Text = Localization.getText(TextID.parameter_1b);
            Textblock_Parameter_1c.Text = Localization.getText(TextID.parameter_1c);

            Textblock_Parameter_q.Text = Localization.getText(TextID.parameter_q);
            Textblock_Parameter_p.Text = Localization.getText(TextID.parameter_p);
            Textblock_Parameter_shortstable.Text = Localization.getText(TextID.parameter_shortstable);
            Textblock_Parameter_percent10.Text = Localization.getText(TextID.parameter_percent10);
            Textblock_Parameter_percent15.Text = Localization.getText(TextID.parameter_percent15);
            Textblock_Parameter_diff.Text = Localization.getText(TextID.parameter_diff2ideal);
        }

        /// <summary>
        /// Load data
        /// </summary>
        /// <param name="profiles"></param>
        /// <param name="activeProfile"></param>
        public void SetData(List<ParameterProfile> profiles, int activeProfile)
        {
            // The try covers both the choice of list and the index check. Any exception there
            // falls back to two default profiles and index 0, and the finally block always makes
            // the active profile the loaded one and redraws. For example, four profiles with
            // activeProfile 7 end with active and selected both 0, while activeProfile 2 gives 2
            // for both.
            try
            {
                // Cannot be empty
                if (profiles != null && profiles.Count > 0)
                {
                    // The caller's list is kept as the same instance, so later changes made in
                    // this dialog show up in it without any copy back.
                    listProfiles = profiles;
                }
                else
                {
                    listProfiles = new List<ParameterProfile>();
                    listProfiles.Add(ParameterProfile.GetDefault_9Parameters());
                    listProfiles.Add(ParameterProfile.GetDefault_7Parameters());
                }

                // Check valid index
                if (activeProfile >= 0 && activeProfile < listProfiles.Count)
                {
                    // Valid search
                    activeProfileIndex = activeProfile;
                }
                else
                {
                    // Invalid fix to default
                    activeProfileIndex = 0;
                }
            }
            catch
            {
                activeProfileIndex = 0;

                listProfiles = new List<ParameterProfile>();
                listProfiles.Add(ParameterProfile.GetDefault_9Parameters());
                listProfiles.Add(ParameterProfile.GetDefault_7Parameters());
            }
            finally
            {
                // Show this by default for easier GUI control
                selectedProfileIndex = activeProfileIndex;

                // Update Profile
                updateProfileListBox();
                // Update Parameter data
                updateProfileUI();
            }
        }

        /// <summary>
        /// Enables or disables the weight box and both border boxes of one parameter, so a disabled
        /// parameter's values can't be edited in the form. An ID outside the nine cases returns
        /// without touching any control.
        /// </summary>
        private void setEnableParameter(ParameterID parameter, bool isEnable)
        {
            TextBox W, B12, B23;

            switch (parameter)
            {
                case ParameterID.b1:
                    W = TextBox_Weight_1_b1;
                    B12 = TextBox_Border12_1_b1;
                    B23 = TextBox_Border23_1_b1;
                    break;
                case ParameterID.b2:
                    W = TextBox_Weight_2_b2;
                    B12 = TextBox_Border12_2_b2;
                    B23 = TextBox_Border23_2_b2;
                    break;
                case ParameterID.b3:
                    W = TextBox_Weight_3_b3;
                    B12 = TextBox_Border12_3_b3;
                    B23 = TextBox_Border23_3_b3;
                    break;
                case ParameterID.Q:
                    W = TextBox_Weight_4_Q;
                    B12 = TextBox_Border12_4_Q;
                    B23 = TextBox_Border23_4_Q;
                    break;
                case ParameterID.P:
                    W = TextBox_Weight_5_P;
                    B12 = TextBox_Border12_5_P;
                    B23 = TextBox_Border23_5_P;
                    break;
                case ParameterID.ShortStable:
                    W = TextBox_Weight_6_ShortStable;
                    B12 = TextBox_Border12_6_ShortStable;
                    B23 = TextBox_Border23_6_ShortStable;
                    break;
                case ParameterID.Percent10:
                    W = TextBox_Weight_7_Percent10;
                    B12 = TextBox_Border12_7_Percent10;
                    B23 = TextBox_Border23_7_Percent10;
                    break;
                case ParameterID.Percent15:
                    W = TextBox_Weight_8_Percent15;
                    B12 = TextBox_Border12_8_Percent15;
                    B23 = TextBox_Border23_8_Percent15;
                    break;
                case ParameterID.Diff2Ideal:
                    W = TextBox_Weight_9_Diff2Ideal;
                    B12 = TextBox_Border12_9_Diff2Ideal;
                    B23 = TextBox_Border23_9_Diff2Ideal;
                    break;
                default:
                    return;
            }
            // The three boxes always share one enabled state, which follows the parameter's
            // checkbox.
            W.IsEnabled = isEnable;
            B12.IsEnabled = isEnable;
            B23.IsEnabled = isEnable;
        }

        /// <summary>
        /// Update (ListBoxProfile) Title Names
        /// </summary>
        private void updateProfileListBox()
        {
            // Clearing the items also drops the selection, so the last step of this method puts
            // the highlight back.
            ListBox_Profiles.Items.Clear();

            // Each entry is the profile name after a tab. The entry at activeProfileIndex also
            // gets leading spaces and a checkmark. Entries are plain strings, so a position in the
            // list box is the only link back to a profile, and positions must match listProfiles
            // one to one.
            for (int i = 0; i < listProfiles.Count; i++)
            {
                // Add Profile names into ListBox
                if (i == activeProfileIndex)
                {
                    //checkmark
                    ListBox_Profiles.Items.Add("    " + System.Text.RegularExpressions.Regex.Unescape("\x2714") + "\t" + listProfiles[i].name);
                }
                else
                {
                    ListBox_Profiles.Items.Add("\t" + listProfiles[i].name);
                }
            }

            // Re-highlights the profile that the form shows, so the list box and
            // selectedProfileIndex agree after every redraw until the user picks another entry.
            ListBox_Profiles.SelectedIndex = selectedProfileIndex;
        }

        private String getDoubleAsString2Decimal(double number)
        {
            return String.Format("{0:0.00}", number);
        }

        /// <summary>
        /// Update (Selected) Show Profile Data
        /// </summary>
        private void updateProfileUI()
        {
            // Check for valid selected
            if (selectedProfileIndex >= 0)
            {
                // Valid selected
                if (selectedProfileIndex < listProfiles.Count)
                {
                    // Valid
                    // Show Parameter Enable & Weight
                    Checkbox_1_b1.IsChecked = listProfiles[selectedProfileIndex].GetParameter(ParameterID.b1).IsEnable;
                    // This block runs only when selectedProfileIndex is inside the list. Otherwise
                    // every control keeps what it showed before, for example after Load with
                    // nothing selected (-1).
                    Checkbox_2_b2.IsChecked = listProfiles[selectedProfileIndex].GetParameter(ParameterID.b2).IsEnable;
                    Checkbox_3_b3.IsChecked = listProfiles[selectedProfileIndex].GetParameter(ParameterID.b3).IsEnable;
                    Checkbox_4_Q.IsChecked = listProfiles[selectedProfileIndex].GetParameter(ParameterID.Q).IsEnable;
                    Checkbox_5_P.IsChecked = listProfiles[selectedProfileIndex].GetParameter(ParameterID.P).IsEnable;
                    Checkbox_6_ShortStable.IsChecked = listProfiles[selectedProfileIndex].GetParameter(ParameterID.ShortStable).IsEnable;
                    Checkbox_7_Percent_10.IsChecked = listProfiles[selectedProfileIndex].GetParameter(ParameterID.Percent10).IsEnable;
                    Checkbox_8_Percent_15.IsChecked = listProfiles[selectedProfileIndex].GetParameter(ParameterID.Percent15).IsEnable;
                    Checkbox_9_Diff2Ideal.IsChecked = listProfiles[selectedProfileIndex].GetParameter(ParameterID.Diff2Ideal).IsEnable;

                    // Weights go through Convert.ToString and keep every digit they have: 0.5
                    // shows as 0.5 and 1 as 1. The borders below are rounded to two decimals, so a
                    // save without edits rewrites a border of 1.234 as 1.23.
                    TextBox_Weight_1_b1.Text = Convert.ToString(listProfiles[selectedProfileIndex].GetParameter(ParameterID.b1).Weight);
                    TextBox_Weight_2_b2.Text = Convert.ToString(listProfiles[selectedProfileIndex].GetParameter(ParameterID.b2).Weight);
                    TextBox_Weight_3_b3.Text = Convert.ToString(listProfiles[selectedProfileIndex].GetParameter(ParameterID.b3).Weight);
                    TextBox_Weight_4_Q.Text = Convert.ToString(listProfiles[selectedProfileIndex].GetParameter(ParameterID.Q).Weight);
                    TextBox_Weight_5_P.Text = Convert.ToString(listProfiles[selectedProfileIndex].GetParameter(ParameterID.P).Weight);
                    TextBox_Weight_6_ShortStable.Text = Convert.ToString(listProfiles[selectedProfileIndex].GetParameter(ParameterID.ShortStable).Weight);
                    TextBox_Weight_7_Percent10.Text = Convert.ToString(listProfiles[selectedProfileIndex].GetParameter(ParameterID.Percent10).Weight);
                    TextBox_Weight_8_Percent15.Text = Convert.ToString(listProfiles[selectedProfileIndex].GetParameter(ParameterID.Percent15).Weight);
                    TextBox_Weight_9_Diff2Ideal.Text = Convert.ToString(listProfiles[selectedProfileIndex].GetParameter(ParameterID.Diff2Ideal).Weight);

                    TextBox_Border12_1_b1.Text = getDoubleAsString2Decimal(listProfiles[selectedProfileIndex].GetParameter(ParameterID.b1).BorderValue1_2);
                    TextBox_Border12_2_b2.Text = getDoubleAsString2Decimal(listProfiles[selectedProfileIndex].GetParameter(ParameterID.b2).BorderValue1_2);
                    TextBox_Border12_3_b3.Text = getDoubleAsString2Decimal(listProfiles[selectedProfileIndex].GetParameter(ParameterID.b3).BorderValue1_2);
                    TextBox_Border12_4_Q.Text = getDoubleAsString2Decimal(listProfiles[selectedProfileIndex].GetParameter(ParameterID.Q).BorderValue1_2);
                    TextBox_Border12_5_P.Text = getDoubleAsString2Decimal(listProfiles[selectedProfileIndex].GetParameter(ParameterID.P).BorderValue1_2);
                    TextBox_Border12_6_ShortStable.Text = getDoubleAsString2Decimal(listProfiles[selectedProfileIndex].GetParameter(ParameterID.ShortStable).BorderValue1_2);
                    TextBox_Border12_7_Percent10.Text = getDoubleAsString2Decimal(listProfiles[selectedProfileIndex].GetParameter(ParameterID.Percent10).BorderValue1_2);
                    TextBox_Border12_8_Percent15.Text = getDoubleAsString2Decimal(listProfiles[selectedProfileIndex].GetParameter(ParameterID.Percent15).BorderValue1_2);
                    TextBox_Border12_9_Diff2Ideal.Text = getDoubleAsString2Decimal(listProfiles[selectedProfileIndex].GetParameter(ParameterID.Diff2Ideal).BorderValue1_2);

                    TextBox_Border23_1_b1.Text = getDoubleAsString2Decimal(listProfiles[selectedProfileIndex].GetParameter(ParameterID.b1).BorderValue2_3);
                    TextBox_Border23_2_b2.Text = getDoubleAsString2Decimal(listProfiles[selectedProfileIndex].GetParameter(ParameterID.b2).BorderValue2_3);
                    TextBox_Border23_3_b3.Text = getDoubleAsString2Decimal(listProfiles[selectedProfileIndex].GetParameter(ParameterID.b3).BorderValue2_3);
                    TextBox_Border23_4_Q.Text = getDoubleAsString2Decimal(listProfiles[selectedProfileIndex].GetParameter(ParameterID.Q).BorderValue2_3);
                    TextBox_Border23_5_P.Text = getDoubleAsString2Decimal(listProfiles[selectedProfileIndex].GetParameter(ParameterID.P).BorderValue2_3);
                    TextBox_Border23_6_ShortStable.Text = getDoubleAsString2Decimal(listProfiles[selectedProfileIndex].GetParameter(ParameterID.ShortStable).BorderValue2_3);
                    TextBox_Border23_7_Percent10.Text = getDoubleAsString2Decimal(listProfiles[selectedProfileIndex].GetParameter(ParameterID.Percent10).BorderValue2_3);
                    TextBox_Border23_8_Percent15.Text = getDoubleAsString2Decimal(listProfiles[selectedProfileIndex].GetParameter(ParameterID.Percent15).BorderValue2_3);
                    TextBox_Border23_9_Diff2Ideal.Text = getDoubleAsString2Decimal(listProfiles[selectedProfileIndex].GetParameter(ParameterID.Diff2Ideal).BorderValue2_3);

                    // Setting IsChecked from code doesn't raise the checkboxes' Click handlers, so
                    // the text boxes' enabled state is set here to match each parameter's stored
                    // flag.
                    setEnableParameter(ParameterID.b1, listProfiles[selectedProfileIndex].GetParameter(ParameterID.b1).IsEnable);
                    setEnableParameter(ParameterID.b2, listProfiles[selectedProfileIndex].GetParameter(ParameterID.b2).IsEnable);
                    setEnableParameter(ParameterID.b3, listProfiles[selectedProfileIndex].GetParameter(ParameterID.b3).IsEnable);
                    setEnableParameter(ParameterID.Q, listProfiles[selectedProfileIndex].GetParameter(ParameterID.Q).IsEnable);
                    setEnableParameter(ParameterID.P, listProfiles[selectedProfileIndex].GetParameter(ParameterID.P).IsEnable);
                    setEnableParameter(ParameterID.ShortStable, listProfiles[selectedProfileIndex].GetParameter(ParameterID.ShortStable).IsEnable);
                    setEnableParameter(ParameterID.Percent10, listProfiles[selectedProfileIndex].GetParameter(ParameterID.Percent10).IsEnable);
                    setEnableParameter(ParameterID.Percent15, listProfiles[selectedProfileIndex].GetParameter(ParameterID.Percent15).IsEnable);
                    setEnableParameter(ParameterID.Diff2Ideal, listProfiles[selectedProfileIndex].GetParameter(ParameterID.Diff2Ideal).IsEnable);
                }
            }
        }

        /// <summary>
        /// Copies the whole form into the profile at selectedProfileIndex in this order: the nine
        /// flags, the nine weights, the 1-2 borders, the 2-3 borders, and then the 1-2 borders
        /// again.
        /// </summary>
        private void saveProfileData()
        {
            try
            {
                // Check for valid selected
                if (selectedProfileIndex >= 0)
                {
                    // Valid selected
                    if (selectedProfileIndex < listProfiles.Count)
                    {
                        // Valid
                        // Checkbox 
                        listProfiles[selectedProfileIndex].GetParameter(ParameterID.b1).IsEnable = Checkbox_1_b1.IsChecked.Value;
                        listProfiles[selectedProfileIndex].GetParameter(ParameterID.b2).IsEnable = Checkbox_2_b2.IsChecked.Value;
                        listProfiles[selectedProfileIndex].GetParameter(ParameterID.b3).IsEnable = Checkbox_3_b3.IsChecked.Value;
                        listProfiles[selectedProfileIndex].GetParameter(ParameterID.Q).IsEnable = Checkbox_4_Q.IsChecked.Value;
                        listProfiles[selectedProfileIndex].GetParameter(ParameterID.P).IsEnable = Checkbox_5_P.IsChecked.Value;
                        listProfiles[selectedProfileIndex].GetParameter(ParameterID.ShortStable).IsEnable = Checkbox_6_ShortStable.IsChecked.Value;
                        listProfiles[selectedProfileIndex].GetParameter(ParameterID.Percent10).IsEnable = Checkbox_7_Percent_10.IsChecked.Value;
                        listProfiles[selectedProfileIndex].GetParameter(ParameterID.Percent15).IsEnable = Checkbox_8_Percent_15.IsChecked.Value;
                        listProfiles[selectedProfileIndex].GetParameter(ParameterID.Diff2Ideal).IsEnable = Checkbox_9_Diff2Ideal.IsChecked.Value;
                        
                        // TextBox
                        listProfiles[selectedProfileIndex].GetParameter(ParameterID.b1).Weight = Convert.ToDouble(TextBox_Weight_1_b1.Text);
                        listProfiles[selectedProfileIndex].GetParameter(ParameterID.b2).Weight = Convert.ToDouble(TextBox_Weight_2_b2.Text);
                        listProfiles[selectedProfileIndex].GetParameter(ParameterID.b3).Weight = Convert.ToDouble(TextBox_Weight_3_b3.Text);
                        listProfiles[selectedProfileIndex].GetParameter(ParameterID.Q).Weight = Convert.ToDouble(TextBox_Weight_4_Q.Text);
                        listProfiles[selectedProfileIndex].GetParameter(ParameterID.P).Weight = Convert.ToDouble(TextBox_Weight_5_P.Text);
                        listProfiles[selectedProfileIndex].GetParameter(ParameterID.ShortStable).Weight = Convert.ToDouble(TextBox_Weight_6_ShortStable.Text);
                        listProfiles[selectedProfileIndex].GetParameter(ParameterID.Percent10).Weight = Convert.ToDouble(TextBox_Weight_7_Percent10.Text);
                        listProfiles[selectedProfileIndex].GetParameter(ParameterID.Percent15).Weight = Convert.ToDouble(TextBox_Weight_8_Percent15.Text);
                        listProfiles[selectedProfileIndex].GetParameter(ParameterID.Diff2Ideal).Weight = Convert.ToDouble(TextBox_Weight_9_Diff2Ideal.Text);

                        // First pass over the 1-2 borders, checked against the 2-3 borders as they
                        // stood before this save.
                        saveProfileBorders1_2();

                        // The 2-3 borders are written after the first 1-2 pass, so each is checked
                        // against the 1-2 border just written or, if that was dropped, the old
                        // one.
                        listProfiles[selectedProfileIndex].GetParameter(ParameterID.b1).BorderValue2_3 = Convert.ToDouble(TextBox_Border23_1_b1.Text);
                        listProfiles[selectedProfileIndex].GetParameter(ParameterID.b2).BorderValue2_3 = Convert.ToDouble(TextBox_Border23_2_b2.Text);
                        listProfiles[selectedProfileIndex].GetParameter(ParameterID.b3).BorderValue2_3 = Convert.ToDouble(TextBox_Border23_3_b3.Text);
                        listProfiles[selectedProfileIndex].GetParameter(ParameterID.Q).BorderValue2_3 = Convert.ToDouble(TextBox_Border23_4_Q.Text);
                        listProfiles[selectedProfileIndex].GetParameter(ParameterID.P).BorderValue2_3 = Convert.ToDouble(TextBox_Border23_5_P.Text);
                        listProfiles[selectedProfileIndex].GetParameter(ParameterID.ShortStable).BorderValue2_3 = Convert.ToDouble(TextBox_Border23_6_ShortStable.Text);
                        listProfiles[selectedProfileIndex].GetParameter(ParameterID.Percent10).BorderValue2_3 = Convert.ToDouble(TextBox_Border23_7_Percent10.Text);
                        listProfiles[selectedProfileIndex].GetParameter(ParameterID.Percent15).BorderValue2_3 = Convert.ToDouble(TextBox_Border23_8_Percent15.Text);
                        listProfiles[selectedProfileIndex].GetParameter(ParameterID.Diff2Ideal).BorderValue2_3 = Convert.ToDouble(TextBox_Border23_9_Diff2Ideal.Text);

                        // The 1-2 borders are written once more: each setter drops a value that crosses the
                        // other border as it stood, so a 1-2 border moved past the old 2-3 border is taken now.
                        saveProfileBorders1_2();
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Has no bounds check and no try of its own. It relies on saveProfileData having checked
        /// selectedProfileIndex, and a text that doesn't parse throws up into that method's catch.
        /// </summary>
        private void saveProfileBorders1_2()
        {
            listProfiles[selectedProfileIndex].GetParameter(ParameterID.b1).BorderValue1_2 = Convert.ToDouble(TextBox_Border12_1_b1.Text);
            listProfiles[selectedProfileIndex].GetParameter(ParameterID.b2).BorderValue1_2 = Convert.ToDouble(TextBox_Border12_2_b2.Text);
            listProfiles[selectedProfileIndex].GetParameter(ParameterID.b3).BorderValue1_2 = Convert.ToDouble(TextBox_Border12_3_b3.Text);
            listProfiles[selectedProfileIndex].GetParameter(ParameterID.Q).BorderValue1_2 = Convert.ToDouble(TextBox_Border12_4_Q.Text);
            listProfiles[selectedProfileIndex].GetParameter(ParameterID.P).BorderValue1_2 = Convert.ToDouble(TextBox_Border12_5_P.Text);
            listProfiles[selectedProfileIndex].GetParameter(ParameterID.ShortStable).BorderValue1_2 = Convert.ToDouble(TextBox_Border12_6_ShortStable.Text);
            listProfiles[selectedProfileIndex].GetParameter(ParameterID.Percent10).BorderValue1_2 = Convert.ToDouble(TextBox_Border12_7_Percent10.Text);
            listProfiles[selectedProfileIndex].GetParameter(ParameterID.Percent15).BorderValue1_2 = Convert.ToDouble(TextBox_Border12_8_Percent15.Text);
            listProfiles[selectedProfileIndex].GetParameter(ParameterID.Diff2Ideal).BorderValue1_2 = Convert.ToDouble(TextBox_Border12_9_Diff2Ideal.Text);
        }

        /// <summary>
        /// Moves the checkmark to the selected profile and redraws the list. The form isn't
        /// reloaded, so it keeps showing whatever it showed before.
        /// </summary>
        private void setProfileActive()
        {
            // A list box with no selection gives -1: the active profile then stays as it is.
            if (selectedProfileIndex >= 0)
            {
                activeProfileIndex = selectedProfileIndex;
            }

            updateProfileListBox();
        }

        /// <summary>
        /// Prompts for a name, then appends a default nine-parameter profile with that name and
        /// makes it the loaded one. The active profile stays as it is, and the caller redraws. The
        /// name isn't compared with existing names, so two profiles can share one.
        /// </summary>
        private void addNewProfile()
        {
            ParameterProfile newProfile;
            WindowParameterNamePrompt childWindow;
            // Loops until the user gives a name that isn't blank after trimming, or cancels. A new
            // prompt window is made on each pass because a WPF window that has closed can't be
            // shown again.
            while (true)
            {
                // Name from prompt
                childWindow = new WindowParameterNamePrompt();
                // ShowDialog returns a nullable bool and only true counts as accepted. false and
                // null both leave without adding a profile or changing any index.
                if (childWindow.ShowDialog() == true)
                {
                    // Empty then error and re-prompt
                    if (!String.IsNullOrEmpty(childWindow.Response.Trim()))
                    {
                        // Not empty and break out of loop
                        break;
                    }
                    else
                    {
                        // Error empty data
                        MessageBox.Show(Localization.getText(TextID.error_new_profile_name_invalid),
                            Localization.getText(TextID.messagebox_error), MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
                else
                {
                    // Cancelled
                    return;
                }
            }
            // Initial default values
            newProfile = ParameterProfile.GetDefault_9Parameters();
            // Rename
            newProfile.name = childWindow.Response.Trim();
            // Insert
            listProfiles.Add(newProfile);
            // Set to last added
            selectedProfileIndex = listProfiles.Count - 1;            
        }

        /// <summary>
        /// Worked example with five profiles, selected 3 and active 4. Deleting 2 leaves selected 2
        /// and active 3, the same two profiles as before. Deleting 3 instead keeps selected at 3,
        /// which now names the former fifth profile, and moves active to 3 as well.
        /// </summary>
        private void deleteProfile(int index)
        {
            // An index outside the list changes neither the list nor either index.
            if (index >= 0 && index < listProfiles.Count)
            {
                // Remove selected profile index
                listProfiles.RemoveAt(index);

                // The loaded profile stays loaded: it moves down when a profile before it is
                // removed, else the index goes to the closest lower value
                if (index < selectedProfileIndex || selectedProfileIndex >= listProfiles.Count)
                {
                    // Removing the last entry while it is loaded, for example 4 of 5, lowers the
                    // index to 3 so it stays inside the list.
                    selectedProfileIndex--;
                }
                // The active profile stays active: it moves down when a profile before it is
                // removed, else the index goes to the closest lower value
                if (index < activeProfileIndex || activeProfileIndex >= listProfiles.Count)
                {
                    activeProfileIndex--;
                }
            }
        }

        /// <summary>
        /// Hands the current name to the prompt and stores the trimmed answer; cancelling leaves
        /// the name unchanged. index is used without a check, so it must be inside the list; the
        /// button handler passes only list positions from 2 on.
        /// </summary>
        private void renameProfile(int index)
        {
            // Prepare param
            WindowParameterNamePrompt childWindow;
            // Same loop as in addNewProfile: a blank answer shows an error and prompts again in a
            // fresh window.
            while (true)
            {
                // Rename from prompt
                childWindow = new WindowParameterNamePrompt();
                childWindow.Response = listProfiles[index].name;

                // Prompt invalid params
                if (childWindow.ShowDialog() == true)
                {
                    // Empty then error and re-prompt
                    if (!String.IsNullOrEmpty(childWindow.Response.Trim()))
                    { 
                        // Not empty and break out of loop
                        break;
                    }
                    else
                    {
                        // Error empty data
                        MessageBox.Show(Localization.getText(TextID.error_new_profile_name_invalid),
                            Localization.getText(TextID.messagebox_error), MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
                else
                {
                    // Cancelled
                    return;
                }
            }
            // Only the name changes. Both indices and the profile's parameters stay as they were.
            listProfiles[index].name = childWindow.Response.Trim();
        }
        
        /// <summary>
        /// Add a new profile with default 9 parameter settings
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Profile_New_Click(object sender, RoutedEventArgs e)
        {
            // addNewProfile may move selectedProfileIndex to the new last entry, and the redraw
            // then highlights and shows that entry. After a cancel the form is still reloaded from
            // the stored profile, which drops edits that weren't saved.
            addNewProfile();

            updateProfileListBox();
            updateProfileUI();
        }

        /// <summary>
        /// Update GUI information to list
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Profile_Load_Click(object sender, RoutedEventArgs e)
        {
            // Update selected index
            selectedProfileIndex = ListBox_Profiles.SelectedIndex;

            // Reloading overwrites unsaved form edits. A list box with nothing selected gives -1;
            // updateProfileUI then leaves the form unchanged, and Save, Delete and Rename refuse
            // that position.
            updateProfileUI();
        }

        /// <summary>
        /// Save GUI information to list
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Profile_Save_Click(object sender, RoutedEventArgs e)
        {
            // Positions 0 and 1 are kept as defaults and can't be overwritten. The form's current
            // values go into whichever profile is highlighted in the list, which also becomes the
            // loaded profile, whatever profile those values were loaded from.
            if (ListBox_Profiles.SelectedIndex >= 2)
            {
                // Update selected index
                selectedProfileIndex = ListBox_Profiles.SelectedIndex;

                // No redraw follows, since saving changes neither names nor the active mark.
                saveProfileData();
            }
            else
            {
                // The warning covers both the first two entries and an empty selection (-1), since
                // both fail the same test.
                MessageBox.Show(Localization.getText(TextID.warning_factory_default_no_modify),
                    Localization.getText(TextID.messagebox_warning), MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Delete selected profile from list
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Profile_Delete_Click(object sender, RoutedEventArgs e)
        {
            // Same guard as Save. Because only positions from 2 on can be deleted, a list with at
            // least two profiles never drops below two through this button.
            if (ListBox_Profiles.SelectedIndex >= 2)
            {
                // deleteProfile adjusts both indices before the redraw below reads them.
                deleteProfile(ListBox_Profiles.SelectedIndex);

                updateProfileListBox();
                updateProfileUI();
            }
            else
            {
                MessageBox.Show(Localization.getText(TextID.warning_factory_default_no_modify),
                    Localization.getText(TextID.messagebox_warning), MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Rename selected profile names
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Profile_Rename_Click(object sender, RoutedEventArgs e)
        {
            // Same guard as Save: entries 0 and 1 keep their names.
            if (ListBox_Profiles.SelectedIndex >= 2)
            {
                // Redraws after the prompt closes, whether or not the name changed, so the form is
                // also reloaded from the stored profile.
                renameProfile(ListBox_Profiles.SelectedIndex);

                updateProfileListBox();
                updateProfileUI();
            }
            else
            {
                MessageBox.Show(Localization.getText(TextID.warning_factory_default_no_modify),
                    Localization.getText(TextID.messagebox_warning), MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Set selected profile index as active
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Profile_Activate_Click(object sender, RoutedEventArgs e)
        {
            // Update selected index
            selectedProfileIndex = ListBox_Profiles.SelectedIndex;

            // The form isn't reloaded. After activating an entry other than the loaded one, the
            // form still shows the old values while selectedProfileIndex now names the new entry.
            setProfileActive();
        }

        /// <summary>
        /// Object clicked -> close window
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Close_OK_Click(object sender, RoutedEventArgs e)
        {
            // Closing doesn't call saveProfileData, so form edits that weren't saved with the Save
            // button reach no profile.
            this.Close();
        }

        /// <summary>
        /// CHECKBOX - Enable or disable the inputs of a parameter
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Checkbox_1_b1_Click(object sender, RoutedEventArgs e)
        {
            // Click fires only on user clicks, so this changes just the three text boxes of b1.
            // The profile's IsEnable flag is written only when Save runs. The remaining eight
            // handlers work the same way for their own ParameterID.
            setEnableParameter(ParameterID.b1, ((CheckBox)(sender)).IsChecked.Value);
        }
        void Checkbox_2_b2_Click(object sender, RoutedEventArgs e)
        {
            setEnableParameter(ParameterID.b2, ((CheckBox)(sender)).IsChecked.Value);
        }
        void Checkbox_3_b3_Click(object sender, RoutedEventArgs e)
        {
            setEnableParameter(ParameterID.b3, ((CheckBox)(sender)).IsChecked.Value);
        }
        void Checkbox_4_Q_Click(object sender, RoutedEventArgs e)
        {
            setEnableParameter(ParameterID.Q, ((CheckBox)(sender)).IsChecked.Value);
        }
        void Checkbox_5_P_Click(object sender, RoutedEventArgs e)
        {
            setEnableParameter(ParameterID.P, ((CheckBox)(sender)).IsChecked.Value);
        }
        void Checkbox_6_ShortStable_Click(object sender, RoutedEventArgs e)
        {
            setEnableParameter(ParameterID.ShortStable, ((CheckBox)(sender)).IsChecked.Value);
        }
        void Checkbox_7_Percent_10_Click(object sender, RoutedEventArgs e)
        {
            setEnableParameter(ParameterID.Percent10, ((CheckBox)(sender)).IsChecked.Value);
        }
        void Checkbox_8_Percent_15_Click(object sender, RoutedEventArgs e)
        {
            setEnableParameter(ParameterID.Percent15, ((CheckBox)(sender)).IsChecked.Value);
        }
        void Checkbox_9_Diff2Ideal_Click(object sender, RoutedEventArgs e)
        {
            setEnableParameter(ParameterID.Diff2Ideal, ((CheckBox)(sender)).IsChecked.Value);
        }
    }
}
