/*
 * Runs the main WPF window of a patient exercise viewer. A user picks a patient by name or by
 * number, optionally narrowed by a symptom that is matched against the diagnosis text, then
 * chooses up to two recorded exercises whose X and Y acceleration curves are drawn per
 * sub-exercise on small canvases. Startup runs in a fixed order: a splash window on its own
 * thread, localization, database checks, patient and settings loading, UI setup, a report of
 * queued ErrorCodes, and optionally opening an exercise named on the command line. Selection state
 * lives in a few ID fields that use NO_SELECTION as the empty value, plus
 * dictSelectableExercisesInfo for the chosen patient, and each selection handler resets everything
 * downstream before it stores its new choice. Symptoms, profiles and settings are written back
 * through FileHandler when the window closes.
 */
using FirebirdSql.Data.FirebirdClient;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Media;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml.Serialization;
using System.Windows.Media.Imaging;
namespace melroDor
{
    /// <summary>
    /// Main window of the program.
    /// </summary>
    public partial class MainWindow : Window
    {
        private const string PASSWORD_PARAMETERSETTING = "1234";

        /// <summary>
        /// Sentinel for "nothing selected", used both for the selected IDs below and as a combo box
        /// SelectedIndex, where WPF also reads -1 as no selection; checks such as
        /// updateCompareButton depend on it staying -1.
        /// </summary>
        public const int NO_SELECTION = -1;
        /// <summary>
        /// Stroke thickness passed to every drawCurve call for the small preview canvases.
        /// </summary>
        private const double CANVAS_LINE_THICKNESS = 6;

        /// <summary>
        /// Holds the patient's Counter value, taken from combo box Tags, not a list index. It is
        /// NO_SELECTION while no patient is chosen, and every reset of a patient box writes
        /// NO_SELECTION here.
        /// </summary>
        private int selectedPatientID;
        /// <summary>
        /// Exercise IDs shown on the left (#1) and right (#2) canvases, read from the exercise
        /// combo box Tags; both must differ from NO_SELECTION for the compare button to be enabled.
        /// </summary>
        private int selectedExerciseIDLeft;
        private int selectedExerciseIDRight;
        /// <summary>
        /// Index into listSymptoms (the Tag given in updateComboboxSymptom); any value other than
        /// NO_SELECTION switches on diagnosis filtering in the patient boxes.
        /// </summary>
        private int selectedSymptom;

        /// <summary>
        /// Loaded by loadSettings; ActiveProfile is used as an index into listProfiles, and
        /// ActiveLanguage is consulted by setActiveLanguage.
        /// </summary>
        public ProgramSettings programSettings;

        private bool isEnabledExerciseCompare;
        private bool isEnabledExerciseGroupLeft;
        private bool isEnabledExerciseGroupRight;

        private WindowCanva winCanvas;
        private WindowSettingsParameter winSettingsParameters;
        private Window_Splashscreen winSplashScreen;

        /// <summary>
        /// Background STA thread that runs the splash window's own dispatcher until the splash
        /// closes.
        /// </summary>
        private Thread threadSplashScreen;

        /// <summary>
        /// Maps a UI element to its TextID; optimizeComboBoxWidth measures all translations of the
        /// TextID registered for a combo box.
        /// </summary>
        private Dictionary<object, TextID> dictUI_TextIDs;
        private List<string> listSymptoms;
        private List<Patient> listPatients;
        private List<ParameterProfile> listProfiles;

        /// <summary>
        /// Maps exercise ID to date for the selected patient and is refreshed by
        /// updateExerciseList. It fills both exercise boxes and is handed to the result windows. It
        /// is only assigned once a patient is chosen, so the exercise methods rely on that having
        /// happened first.
        /// </summary>
        private Dictionary<int, DateTime> dictSelectableExercisesInfo;

        /// <summary>
        /// Ten canvases per side and axis; the list index is the sub-exercise index used for
        /// drawing and by openWindowCanvas, set up in setUI.
        /// </summary>
        private List<Canvas> listCanvasLeftX;
        private List<Canvas> listCanvasLeftY;
        private List<Canvas> listCanvasRightX;
        private List<Canvas> listCanvasRightY;

        /// <summary>
        /// Static so the startup steps can queue problems before any UI exists; showErrorMessages
        /// reports them and then clears the list.
        /// </summary>
        public static List<ErrorCodesTypes> ErrorCodes;

        /// <summary>
        /// Maps each language to its checkable menu item, used to move the check mark when the
        /// language changes.
        /// </summary>
        Dictionary<LanguageID, MenuItem> languageMenuItems;

        /// <summary>
        /// Initializes an instance of <see cref="MainWindow"/>.
        /// </summary>
        public MainWindow()
        {
            // Startup order matters. The splash shows first, and data (localization, database,
            // settings) is loaded before InitializeComponent creates the named controls, which
            // initUI then fills from that data. Queued errors are reported only after the splash
            // is gone, so message boxes are not covered. A command-line exercise is opened last
            // because it needs the filled patient and exercise boxes.
            showSplashScreenOnly();
            initData();
            InitializeComponent();
            initUI();
            closeSplashScreen();
            showErrorMessages();
            setLaunchExerciseFromCommandArgs();
        }
        void testNewDBAccess()
        {
            Dictionary<int, DateTime> dict = DBReader.getExercisesInfo(97);

            foreach(var item in dict)
            {

            }
        }

        /// <summary>
        /// Shows one message box per queued error code, in a fixed order regardless of the order
        /// the codes were added. It then clears the list so a later call, as from
        /// setLaunchExerciseFromCommandArgs, does not repeat earlier messages. It returns at once
        /// when the list is missing or empty.
        /// </summary>
        void showErrorMessages()
        {
            if (ErrorCodes == null)
                return;

            if (ErrorCodes.Count <= 0)
                return;

            // The three localization file errors use hard-coded bilingual text, because no
            // translated text can be loaded in these cases.
            if (ErrorCodes.Contains(ErrorCodesTypes.File_Localization_ReadFailed))
            {
                MessageBox.Show(
                    "Sprachdatei nicht lesbar. Keine Übersetzungen verfügbar.\nProgramm wird mit der Standardsprache (Deutsch) ausgeführt.\n\n" +
                    "Localization file not readable. No localizations available.\nApplication will use default language (German).",
                    "Warnung",
                    MessageBoxButton.OK,
                    MessageBoxImage.Warning);
            }

            if (ErrorCodes.Contains(ErrorCodesTypes.File_Localization_NotFound))
            {
                MessageBox.Show(
                    "Sprachdatei nicht gefunden. Keine Übersetzungen verfügbar.\nProgramm wird mit der Standardsprache (Deutsch) ausgeführt.\n\n" +
                    "Localization file not found. No localizations available.\nApplication will use default language (German).",
                    "Warnung",
                    MessageBoxButton.OK,
                    MessageBoxImage.Warning);
            }

            if (ErrorCodes.Contains(ErrorCodesTypes.File_Localization_Invalid))
            {
                MessageBox.Show(
                    "Sprachdatei ethält keine nutzbaren Sprachen.\n\nProgramm wird mit der Standardsprache (Deutsch) ausgeführt.\n\n" +
                    "Localization file does not contain any usable languages. No localization available. Application will use default language (German).",
                    "Warnung",
                    MessageBoxButton.OK,
                    MessageBoxImage.Warning);
            }

            // Write failures are shown as errors; the read failures further down are shown as
            // warnings that mention the reset to factory defaults.
            if (ErrorCodes.Contains(ErrorCodesTypes.File_Profiles_WriteFailed))
            {
                MessageBox.Show(
                    Localization.getText(TextID.warning_parameter_settings_saving),
                    Localization.getText(TextID.messagebox_error),
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
            }

            if (ErrorCodes.Contains(ErrorCodesTypes.File_Symptoms_WriteFailed))
            {
                MessageBox.Show(
                    Localization.getText(TextID.warning_symptoms_settings_saving),
                    Localization.getText(TextID.messagebox_error),
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
            }

            if (ErrorCodes.Contains(ErrorCodesTypes.File_Settings_WriteFailed))
            {
                MessageBox.Show(
                    Localization.getText(TextID.warning_program_settings_saving),
                    Localization.getText(TextID.messagebox_error),
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
            }

            if (ErrorCodes.Contains(ErrorCodesTypes.File_DBLogin_WriteFailed))
            {
                MessageBox.Show(
                    Localization.getText(TextID.warning_dbaccess_saving),
                    Localization.getText(TextID.messagebox_error),
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
            }

            if (ErrorCodes.Contains(ErrorCodesTypes.File_Settings_ReadFailed))
            {
                string warningText = "";
                if (FileHandler.ExistsFileLocalization() && Localization.getSupportedLanguageKeys() != null)
                {
                    foreach (LanguageID item in Localization.getSupportedLanguageKeys())
                    {
                        // When the localization file gave languages, the warning is repeated in
                        // every supported language, because the active language may not be known yet.
                        warningText +=
                            Localization.getText(item, TextID.warning_program_settings_loading) + "\n" +
                            Localization.getText(item, TextID.warning_reset_factory_default) + "\n\n";
                    }
                    // Drops the final "\n\n" left by the loop: with two languages the text ends
                    // "...default\n\n", and Remove(Length - 2) cuts exactly those two characters.
                    warningText = warningText.Remove(warningText.Length - 2);
                }
                else
                {
                    // Without a localization file or language list, the built-in default texts are
                    // used instead of the per-language loop.
                    warningText =
                            Localization.getDefaultText(TextID.warning_program_settings_loading) + "\n" +
                            Localization.getDefaultText(TextID.warning_reset_factory_default);
                }
                MessageBox.Show(
                    warningText,
                    Localization.getText(TextID.messagebox_warning),
                    MessageBoxButton.OK,
                    MessageBoxImage.Warning);
            }

            if (ErrorCodes.Contains(ErrorCodesTypes.File_Profiles_ReadFailed))
            {
                MessageBox.Show(
                    Localization.getText(TextID.warning_parameter_settings_loading) + "\n" +
                    Localization.getText(TextID.warning_reset_factory_default),
                    Localization.getText(TextID.messagebox_warning),
                    MessageBoxButton.OK,
                    MessageBoxImage.Warning);
            }

            if (ErrorCodes.Contains(ErrorCodesTypes.File_Symptoms_ReadFailed))
            {
                MessageBox.Show(
                    Localization.getText(TextID.warning_symptoms_settings_loading),
                    Localization.getText(TextID.messagebox_warning),
                    MessageBoxButton.OK,
                    MessageBoxImage.Warning);
            }

            if (ErrorCodes.Contains(ErrorCodesTypes.File_DBLogin_ReadFailed))
            {
                MessageBox.Show(
                    Localization.getText(TextID.warning_dbaccess_loading) + "\n\n" + Localization.getText(TextID.warning_reset_factory_default),
                    Localization.getText(TextID.messagebox_warning),
                    MessageBoxButton.OK,
                    MessageBoxImage.Warning);
            }

            if (ErrorCodes.Contains(ErrorCodesTypes.DB_FireBirdFailed))
            {
                MessageBox.Show(
                    Localization.getText(TextID.error_db_firebird_failed),
                    Localization.getText(TextID.messagebox_error),
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
            }

            if (ErrorCodes.Contains(ErrorCodesTypes.DB_FileNotFound))
            {
                MessageBox.Show(
                    Localization.getText(TextID.error_dbfile_not_found),
                    Localization.getText(TextID.messagebox_error),
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
            }

            if (ErrorCodes.Contains(ErrorCodesTypes.DB_NoPatients))
            {
                MessageBox.Show(
                    Localization.getText(TextID.error_db_no_patients),
                    Localization.getText(TextID.messagebox_warning),
                    MessageBoxButton.OK,
                    MessageBoxImage.Warning);
            }

            if (ErrorCodes.Contains(ErrorCodesTypes.DB_ExerciseNotFound))
            {
                MessageBox.Show(
                    Localization.getText(TextID.error_exercise_not_found),
                    Localization.getText(TextID.messagebox_error),
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
            }

            if (ErrorCodes.Contains(ErrorCodesTypes.MicroSwing6_LocalExeDeprecated))
            {
                MessageBox.Show(
                    Localization.getText(TextID.None),
                    Localization.getText(TextID.messagebox_warning),
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
            }

            ErrorCodes.Clear();
        }

        void checkMicroSwingVersion()
        {
            ErrorCodes.Add(FileHandler.IsMicroSwingVersionValid());
        }

        /// <summary>
        /// Hides the main window and shows the splash on its own thread, so the splash stays
        /// responsive while the constructor does slow loading on the UI thread.
        /// </summary>
        void showSplashScreenOnly()
        {
            Hide();

            // A WPF window belongs to the thread that created it, so this thread creates the
            // splash and then runs Dispatcher.Run to pump its messages; the thread lives exactly
            // as long as that loop.
            threadSplashScreen = new Thread(() =>
            {
                Window_Splashscreen win = new Window_Splashscreen();
                winSplashScreen = win;
                win.Topmost = true;
                win.Closed +=
                    (s, e) =>
                    {
                        // Closing the splash shuts down this thread's dispatcher, which makes
                        // Dispatcher.Run return and lets the thread finish.
                        Dispatcher.CurrentDispatcher.BeginInvokeShutdown(
                            DispatcherPriority.Background);
                    };
                win.Show();
                win.Topmost = true;
                Dispatcher.Run();
            });
            // WPF windows require a single-threaded apartment. As a background thread, it cannot
            // keep the process alive if the application shuts down first.
            threadSplashScreen.SetApartmentState(ApartmentState.STA);
            threadSplashScreen.IsBackground = true;
            threadSplashScreen.Start();
        }

        /// <summary>
        /// Closes the splash from whichever thread calls it and then shows the main window.
        /// checkDBLogin calls it early so its error dialogs are not hidden behind the topmost
        /// splash; once winSplashScreen is null, later calls such as the one in the constructor
        /// return without doing anything.
        /// </summary>
        void closeSplashScreen()
        {
            if (winSplashScreen == null)
                return;

            // Close must run on the splash thread, so from any other thread it is marshalled
            // through the splash window's dispatcher; Invoke waits until the close has run.
            if (winSplashScreen.Dispatcher.CheckAccess())
                winSplashScreen.Close();
            else
                winSplashScreen.Dispatcher.Invoke(
                    DispatcherPriority.Normal,
                    new ThreadStart(winSplashScreen.Close));
            winSplashScreen = null;

            Show();
        }

        /// <summary>
        /// Gets currently selected patient from <see cref="listPatients"/>.
        /// </summary>
        public Patient ActivePatient
        {
            // List.Find returns null when no patient has the selected Counter.
            get
            {
                return this.listPatients.Find(item => item.Counter == this.selectedPatientID);
            }
        }

        /// <summary>
        /// Order matters. setDefaultSettings creates ErrorCodes, which every later step may add to,
        /// and localization is read before the database check because its message boxes use
        /// localized text. loadSettings comes last and picks the active language from the languages
        /// just read.
        /// </summary>
        void initData()
        {
            setDefaultSettings();
            initLocalization();
            checkDBLogin();
            readDBPatients();
            loadSettings();
        }

        /// <summary>
        /// Needs InitializeComponent to have run: setUI fills the named controls from the loaded
        /// lists, updateUILocalization writes their texts, and the combo box widths are measured
        /// only after both.
        /// </summary>
        void initUI()
        {
            winCanvas = new WindowCanva();

            setUI();
            updateUILocalization();
            optimizeComboBoxWidth();
        }

        /// <summary>
        /// Updates MinWidth properties of all ComboBoxes to preferred width. 
        /// This is required to avoid empty space at richt border of Comboboxes 
        /// when ComboboxItems are changed programmaticly.
        /// </summary>
        void optimizeComboBoxWidth()
        {
            List<ComboBox> comboboxes = new List<ComboBox>();
            List<double> listPreferedWidths = new List<double>();

            List<string> textsOfTextIDs = new List<string>();

            comboboxes.Add(ComboBox_Symptoms);
            comboboxes.Add(ComboBox_Patient_Names);
            comboboxes.Add(ComboBox_Patient_Numbers);
            comboboxes.Add(ComboBox_Exercise_Left);
            comboboxes.Add(ComboBox_Exercise_Right);

            foreach (ComboBox item in comboboxes)
            {
                // A fresh list per box, so each box is measured only with the translations of its
                // own TextID.
                textsOfTextIDs = new List<string>();

                if (this.dictUI_TextIDs.ContainsKey(item))
                    foreach (KeyValuePair<LanguageID, string> text in
                        Localization.getTextAllLanguages(this.dictUI_TextIDs[item]))
                        textsOfTextIDs.Add(text.Value);

                listPreferedWidths.Add(UIHelper.getPreferedWidth(item, textsOfTextIDs));
            }

            // All five boxes get the largest measured width so they line up: measured widths of
            // 120, 180 and 150 give every box a MinWidth of 180.
            foreach (ComboBox item in comboboxes)
            {
                item.MinWidth = listPreferedWidths.Max();
            }
        }

        /// <summary>
        /// Opens an exercise directly when the program is started with an argument pair such as
        /// "-exercise 42". It finds the exercise's patient, selects that patient and exercise in
        /// the boxes, and shows the single-result window. Any failure queues DB_ExerciseNotFound
        /// and reports it at once.
        /// </summary>
        void setLaunchExerciseFromCommandArgs()
        {
            string[] arrCmdArgs = Environment.GetCommandLineArgs();
            Dictionary<string, string> cmdArgs = new Dictionary<string, string>();
            int exerciseID = NO_SELECTION;

            // Arguments are read as name/value pairs starting after index 0, which is the program
            // path. For "prog -exercise 42" this gives cmdArgs["-exercise"] = "42", and an odd
            // trailing argument is ignored by the i + 1 bound.
            for (int i = 1; i + 1 < arrCmdArgs.Length; i += 2)
                cmdArgs.Add(arrCmdArgs[i], arrCmdArgs[i + 1]);

            try
            {
                if (cmdArgs.ContainsKey("-exercise"))
                    exerciseID = Convert.ToInt32(cmdArgs["-exercise"]);
            }
            catch
            {
                exerciseID = NO_SELECTION;
            }

            if (exerciseID == NO_SELECTION)
                return;

            try
            {
                // Any negative result is treated as not found and reported here, rather than by
                // the outer catch.
                this.selectedPatientID = DBReader.getPatientID(exerciseID);

                if (this.selectedPatientID < 0)
                {
                    this.selectedPatientID = NO_SELECTION;
                    // Queued and shown at once, because the startup error report has already run.
                    ErrorCodes.Add(ErrorCodesTypes.DB_ExerciseNotFound);
                    showErrorMessages();
                    return;
                }

                Patient activePatient =
                    this.listPatients.Find(item => item.Counter == this.selectedPatientID);

                // The exercise list must be loaded before the exercise boxes are filled, since
                // both of those methods read dictSelectableExercisesInfo.
                updateExerciseList();

                foreach (ComboBoxItem item in ComboBox_Patient_Names.Items)
                {
                    // Tag holds the patient's boxed Counter, so Equals with the int Counter
                    // compares the values.
                    if (item.Tag.Equals(activePatient.Counter))
                    {
                        ComboBox_Patient_Names.SelectedIndex = ComboBox_Patient_Names.Items.IndexOf(item);
                        break;
                    }
                }

                updateComboboxExerciseLeft();
                updateComboboxExerciseRight();

                // The exercise is picked by matching its ID against the item Tags built by
                // updateComboboxExerciseLeft.
                foreach (ComboBoxItem item in ComboBox_Exercise_Left.Items)
                {
                    if (item.Tag.Equals(exerciseID))
                    {
                        ComboBox_Exercise_Left.SelectedIndex = ComboBox_Exercise_Left.Items.IndexOf(item);
                        break;
                    }
                }

                this.selectedExerciseIDLeft = exerciseID;

                // Show makes the main window visible before the modal result dialog opens over it.
                Show();
                openWindowResultsSingle(this.selectedExerciseIDLeft);
            }
            catch
            {
                // Any exception in the lookup or selection ends in the same not-found message.
                ErrorCodes.Add(ErrorCodesTypes.DB_ExerciseNotFound);
                showErrorMessages();
                return;
            }
        }

        /// <summary>
        /// Puts every selection back to NO_SELECTION and creates a fresh error list; must run
        /// before any step that adds error codes.
        /// </summary>
        void setDefaultSettings()
        {
            this.selectedPatientID = NO_SELECTION;
            this.selectedExerciseIDLeft = NO_SELECTION;
            this.selectedExerciseIDRight = NO_SELECTION;
            this.selectedSymptom = NO_SELECTION;

            ErrorCodes = new List<ErrorCodesTypes>();
        }

        /// <summary>
        /// Reads translations only when the file exists and is readable. Otherwise the language is
        /// set to Unknown and a code is queued for showErrorMessages. The empty dictUI_TextIDs is
        /// created here in every case, so optimizeComboBoxWidth can look it up.
        /// </summary>
        void initLocalization()
        {
            this.dictUI_TextIDs = new Dictionary<object, TextID>();

            if (FileHandler.ExistsFileLocalization())
            {
                if (FileHandler.IsLocalizationFileReadable())
                {
                    FileHandler.ReadLocalizations();
                }
                else
                {
                    Localization.ActiveLanguage = LanguageID.Unknown;
                    ErrorCodes.Add(ErrorCodesTypes.File_Localization_ReadFailed);
                }
            }
            else
            {
                Localization.ActiveLanguage = LanguageID.Unknown;
                ErrorCodes.Add(ErrorCodesTypes.File_Localization_NotFound);
            }
        }

        /// <summary>
        /// Builds the canvas lists, puts every box, group and button into its empty start state,
        /// and builds the language menu from the supported languages.
        /// </summary>
        void setUI()
        {
            this.listCanvasLeftX = new List<Canvas>();
            this.listCanvasLeftY = new List<Canvas>();
            this.listCanvasRightX = new List<Canvas>();
            this.listCanvasRightY = new List<Canvas>();

            // The add order interleaves the two rows of canvases so that the list index equals the
            // sub-exercise index: index 0 is canvas _0, 1 is _5, 2 is _1, 3 is _6, and so on up to
            // index 9 as _9. Even indexes land on canvases _0 to _4, odd ones on _5 to _9.
            this.listCanvasLeftX.Add(Canvas_Left_X_0);
            this.listCanvasLeftX.Add(Canvas_Left_X_5);
            this.listCanvasLeftX.Add(Canvas_Left_X_1);
            this.listCanvasLeftX.Add(Canvas_Left_X_6);
            this.listCanvasLeftX.Add(Canvas_Left_X_2);
            this.listCanvasLeftX.Add(Canvas_Left_X_7);
            this.listCanvasLeftX.Add(Canvas_Left_X_3);
            this.listCanvasLeftX.Add(Canvas_Left_X_8);
            this.listCanvasLeftX.Add(Canvas_Left_X_4);
            this.listCanvasLeftX.Add(Canvas_Left_X_9);

            this.listCanvasLeftY.Add(Canvas_Left_Y_0);
            this.listCanvasLeftY.Add(Canvas_Left_Y_5);
            this.listCanvasLeftY.Add(Canvas_Left_Y_1);
            this.listCanvasLeftY.Add(Canvas_Left_Y_6);
            this.listCanvasLeftY.Add(Canvas_Left_Y_2);
            this.listCanvasLeftY.Add(Canvas_Left_Y_7);
            this.listCanvasLeftY.Add(Canvas_Left_Y_3);
            this.listCanvasLeftY.Add(Canvas_Left_Y_8);
            this.listCanvasLeftY.Add(Canvas_Left_Y_4);
            this.listCanvasLeftY.Add(Canvas_Left_Y_9);

            this.listCanvasRightX.Add(Canvas_Right_X_0);
            this.listCanvasRightX.Add(Canvas_Right_X_5);
            this.listCanvasRightX.Add(Canvas_Right_X_1);
            this.listCanvasRightX.Add(Canvas_Right_X_6);
            this.listCanvasRightX.Add(Canvas_Right_X_2);
            this.listCanvasRightX.Add(Canvas_Right_X_7);
            this.listCanvasRightX.Add(Canvas_Right_X_3);
            this.listCanvasRightX.Add(Canvas_Right_X_8);
            this.listCanvasRightX.Add(Canvas_Right_X_4);
            this.listCanvasRightX.Add(Canvas_Right_X_9);

            this.listCanvasRightY.Add(Canvas_Right_Y_0);
            this.listCanvasRightY.Add(Canvas_Right_Y_5);
            this.listCanvasRightY.Add(Canvas_Right_Y_1);
            this.listCanvasRightY.Add(Canvas_Right_Y_6);
            this.listCanvasRightY.Add(Canvas_Right_Y_2);
            this.listCanvasRightY.Add(Canvas_Right_Y_7);
            this.listCanvasRightY.Add(Canvas_Right_Y_3);
            this.listCanvasRightY.Add(Canvas_Right_Y_8);
            this.listCanvasRightY.Add(Canvas_Right_Y_4);
            this.listCanvasRightY.Add(Canvas_Right_Y_9);

            this.isEnabledExerciseCompare = false;
            this.isEnabledExerciseGroupLeft = false;
            this.isEnabledExerciseGroupRight = false;

            // Clears any drawings; the canvas lists must be filled first because the reset walks
            // them.
            resetCanvasLeft();
            resetCanvasRight();

            updateComboBoxPatientsName();
            updateComboBoxPatientsNumber();

            updateExerciseGroupBoxes();
            updateCompareButton();

            // The patient boxes above are filled unfiltered because selectedSymptom is still
            // NO_SELECTION; the symptom box is reset before it is filled.
            resetComboboxSymptoms();
            updateComboboxSymptom();

            MenuItem_Settings_Language.Items.Clear();
            this.languageMenuItems = new Dictionary<LanguageID, MenuItem>();
            // When no languages are known, the language menu is disabled instead of filled.
            if (Localization.getSupportedLanguageKeys() != null)
            {
                MenuItem item;
                foreach (LanguageID language in Localization.getSupportedLanguageKeys())
                {
                    item = new MenuItem();
                    // Each item is named after its LanguageID and labelled with that language's
                    // language_name text, taken in that language rather than the active one.
                    item.Name = "MenuItem_Language_" + language.ToString();
                    item.Header = Localization.getText(language, TextID.language_name);
                    item.IsEnabled = true;
                    item.IsCheckable = true;
                    item.IsChecked = false;

                    item.Click += MenuItem_Language_Click;

                    MenuItem_Settings_Language.Items.Add(item);
                    this.languageMenuItems.Add(language, item);
                }

                // Checks the item of the language chosen by setActiveLanguage; the dictionary
                // lookup needs that language to be one of the menu's keys.
                this.languageMenuItems[Localization.ActiveLanguage].IsChecked = true;
            }
            else
            {
                MenuItem_Settings_Language.IsEnabled = false;
            }
        }

        /// <summary>
        /// Rewrites every fixed text in the active language. Placeholder texts in the boxes and
        /// patient text boxes are only written while nothing is selected, so a chosen patient's
        /// diagnosis or a chosen item's text is not overwritten.
        /// </summary>
        void updateUILocalization()
        {
            this.Title = Localization.getText(TextID.window_main_title);

            MenuHeader_Data.Header = Localization.getText(TextID.window_main_menu_data);
            MenuItem_Exit.Header = Localization.getText(TextID.window_main_menu_data_close);

            MenuHeader_Settings.Header = Localization.getText(TextID.window_main_menu_settings);
            MenuItem_Settings_Language.Header = Localization.getText(TextID.window_main_menu_settings_language);
            MenuItem_Settings_Parameter.Header = Localization.getText(TextID.window_main_menu_settings_parameter);
            MenuItem_Settings_Symptoms.Header = Localization.getText(TextID.window_main_menu_settings_symptoms);

            MenuHeader_Help.Header = Localization.getText(TextID.window_main_menu_help);
            MenuItem_About.Header = Localization.getText(TextID.window_main_menu_help_about);

            Tab_Left_X.Header = Localization.getText(TextID.axis_x);
            Tab_Left_Y.Header = Localization.getText(TextID.axis_y);
            Tab_Right_X.Header = Localization.getText(TextID.axis_x);
            Tab_Right_Y.Header = Localization.getText(TextID.axis_y);

            Group_Patient.Header = Localization.getText(TextID.window_main_groupbox_patient);
            // The exercise groups get the localized word plus a fixed number: #1 for the left side
            // and #2 for the right.
            Group_Left.Header = Localization.getText(TextID.exercise) + " #1";
            Group_Right.Header = Localization.getText(TextID.exercise) + " #2";

            if (ComboBox_Symptoms.SelectedIndex == NO_SELECTION)
                ComboBox_Symptoms.Text = Localization.getText(TextID.choose_symptoms);

            if (ComboBox_Patient_Names.SelectedIndex == NO_SELECTION)
                ComboBox_Patient_Names.Text = Localization.getText(TextID.choose_patientname);

            if (ComboBox_Patient_Numbers.SelectedIndex == NO_SELECTION)
                ComboBox_Patient_Numbers.Text = Localization.getText(TextID.choose_patientnumber);

            if (ComboBox_Patient_Names.SelectedIndex == NO_SELECTION &&
                ComboBox_Patient_Numbers.SelectedIndex == NO_SELECTION)
            {
                txtbx_Diagnosis.Text = Localization.getText(TextID.patient_information_diagnosis);
                txtbx_Treatment.Text = Localization.getText(TextID.patient_information_treatment);
                txtbx_Final.Text = Localization.getText(TextID.patient_information_final);
            }

            if (ComboBox_Exercise_Left.SelectedIndex == NO_SELECTION)
                ComboBox_Exercise_Left.Text = Localization.getText(TextID.choose_exercise);

            if (ComboBox_Exercise_Right.SelectedIndex == NO_SELECTION)
                ComboBox_Exercise_Right.Text = Localization.getText(TextID.choose_exercise);

            TabItem_Left_X_txtRightLeg.Text = Localization.getText(TextID.leg_right);
            TabItem_Left_X_txtLeftLeg.Text = Localization.getText(TextID.leg_left);
            TabItem_Left_Y_txtRightLeg.Text = Localization.getText(TextID.leg_right);
            TabItem_Left_Y_txtLeftLeg.Text = Localization.getText(TextID.leg_left);

            TabItem_Right_X_txtRightLeg.Text = Localization.getText(TextID.leg_right);
            TabItem_Right_X_txtLeftLeg.Text = Localization.getText(TextID.leg_left);
            TabItem_Right_Y_txtRightLeg.Text = Localization.getText(TextID.leg_right);
            TabItem_Right_Y_txtLeftLeg.Text = Localization.getText(TextID.leg_left);
        }

        /// <summary>
        /// Settings must be read before setActiveLanguage, which consults the saved language;
        /// profiles are read last.
        /// </summary>
        void loadSettings()
        {
            this.listSymptoms = FileHandler.ReadSymptoms();
            this.programSettings = FileHandler.ReadSettings();
            setActiveLanguage();
            this.listProfiles = FileHandler.ReadProfiles();
        }

        void setActiveLanguage()
        {
            // Language precedence: registry value when supported, then saved setting, then system
            // language, then default language, then the first supported language. Only when none of
            // these is usable does the language stay Unknown and the file get flagged as invalid.
            if (RegistryHelper.getMicroswing6Language() != LanguageID.Unknown &&
                Localization.isLanguageSupported(RegistryHelper.getMicroswing6Language()))
            {
                Localization.ActiveLanguage = RegistryHelper.getMicroswing6Language();
            }
            else if (FileHandler.ExistsFileLocalization() && FileHandler.IsLocalizationFileReadable())
            {
                if (programSettings.ActiveLanguage != LanguageID.Unknown &&
                    Localization.isLanguageSupported(programSettings.ActiveLanguage))
                {
                    Localization.ActiveLanguage = programSettings.ActiveLanguage;
                }
                else if (Localization.isLanguageSupported(Localization.SystemLanguage))
                {
                    Localization.ActiveLanguage = Localization.SystemLanguage;
                }
                else if (Localization.isLanguageSupported(Localization.DefaultLanguage))
                {
                    Localization.ActiveLanguage = Localization.DefaultLanguage;
                }
                else if (Localization.getSupportedLanguageKeys().Count > 0)
                {
                    // Example: the saved language is unsupported, and the system and default
                    // languages are both absent from the file, while the supported list is [A, B];
                    // the first entry, A, becomes active.
                    Localization.ActiveLanguage = Localization.getSupportedLanguageKeys()[0];
                }
                else
                {
                    Localization.ActiveLanguage = LanguageID.Unknown;
                    ErrorCodes.Add(ErrorCodesTypes.File_Localization_Invalid);
                }
            }
            else
            {
                // Without a readable localization file, the language stays Unknown without a
                // further error, because initLocalization has already queued one.
                Localization.ActiveLanguage = LanguageID.Unknown;
            }
        }

        /// <summary>
        /// Checks that the database can be used before patients are read. When neither the FB2 nor
        /// the FB3 requirements are present, it explains the cause and ends the process. When the
        /// connection test fails, it offers a new login if the FB3 requirements are absent, and
        /// otherwise shows a general error.
        /// </summary>
        void checkDBLogin()
        {
            if (!DBReader.IsFB2RequirementsPresent && !DBReader.IsFB3RequirementsPresent)
            {
                closeSplashScreen();

                if (!DBReader.IsFB2RequirementsPresent)
                {
                    // The causes are checked in order (service not running, then database file
                    // missing, then a general failure), so only the first matching cause is shown.
                    if(!DBReader.IsFB2ServiceRunning())
                    {
                        MessageBox.Show(
                        Localization.getText(TextID.error_db_firebird_not_running),
                        Localization.getText(TextID.messagebox_error),
                        MessageBoxButton.OK,
                        MessageBoxImage.Error);
                    }
                    else if (!DBReader.ExistFB2DBFile)
                    {
                        MessageBox.Show(
                        Localization.getText(TextID.error_dbfile_not_found),
                        Localization.getText(TextID.messagebox_error),
                        MessageBoxButton.OK,
                        MessageBoxImage.Error);
                    }
                    else
                    {
                        MessageBox.Show(
                        Localization.getText(TextID.error_db_firebird_failed),
                        Localization.getText(TextID.messagebox_error),
                        MessageBoxButton.OK,
                        MessageBoxImage.Error);
                    }
                }
                else
                {
                    MessageBox.Show(
                        Localization.getText(TextID.error_db_firebird_failed),
                        Localization.getText(TextID.messagebox_error),
                        MessageBoxButton.OK,
                        MessageBoxImage.Error);
                }

                // exitProgram ends the process at once, so startup never continues past this
                // block.
                exitProgram();
            }

            if (!DBReader.checkConnection())
            {
                closeSplashScreen();

                if (!DBReader.IsFB3RequirementsPresent)
                {
                    MessageBoxResult requirementsChecking =
                        MessageBox.Show(
                        Localization.getText(TextID.error_db_firebird_access_denied),
                        Localization.getText(TextID.messagebox_error),
                        MessageBoxButton.YesNoCancel,
                        MessageBoxImage.Error);
                    // Yes opens the login prompt and then runs the whole check again, repeating
                    // until the connection works or the user picks No or Cancel. No returns and
                    // lets startup go on. Cancel, or closing the box, ends the program.
                    switch (requirementsChecking)
                    {
                        case MessageBoxResult.No:
                            break;
                        case MessageBoxResult.Yes:
                            openWindowLoginPrompt();
                            checkDBLogin();
                            break;
                        default:
                            exitProgram();
                            break;
                    }
                }
                else
                {
                    MessageBox.Show(
                        Localization.getText(TextID.error_db_firebird_failed),
                        Localization.getText(TextID.messagebox_error),
                        MessageBoxButton.OK,
                        MessageBoxImage.Error);
                }
            }
        }

        /// <summary>
        /// Loads every patient once; the patient boxes are later filled and filtered from this
        /// in-memory list. An empty result queues DB_NoPatients.
        /// </summary>
        void readDBPatients()
        {
            listPatients = DBReader.getPatients();

            if (listPatients.Count < 1)
                ErrorCodes.Add(ErrorCodesTypes.DB_NoPatients);
        }

        /// <summary>
        /// Fills the name box with "Last, First" entries whose Tag is the patient Counter. With a
        /// symptom selected, only patients whose diagnosis text contains the symptom text, ignoring
        /// case, are kept: the symptom "knee" keeps a diagnosis "Left Knee pain" and drops "hip
        /// pain".
        /// </summary>
        void updateComboBoxPatientsName()
        {
            List<Patient> listPatientsWithoutSelectedSyndrom = new List<Patient>();

            List<Patient> availablePatients = new List<Patient>();
            List<ComboBoxItem> listPatientsComboBox = new List<ComboBoxItem>();

            availablePatients.AddRange(this.listPatients);

            if (this.selectedSymptom != NO_SELECTION)
            {
                foreach (Patient item in availablePatients)
                {
                    if (!item.TextDiagnose.ToLower().Contains(((ComboBoxItem)this.ComboBox_Symptoms.SelectedItem).Content.ToString().ToLower()))
                    {
                        listPatientsWithoutSelectedSyndrom.Add(item);
                    }
                }

                // Removal happens after the loop because a List cannot be changed while foreach
                // walks it.
                availablePatients.RemoveAll(patient => listPatientsWithoutSelectedSyndrom.Contains(patient));
            }

            foreach (Patient patient in availablePatients)
            {
                ComboBoxItem item = new ComboBoxItem();
                item.Content = patient.NameLast + ", " + patient.NameFirst;
                item.Tag = patient.Counter;

                listPatientsComboBox.Add(item);
            }

            // Sort
            listPatientsComboBox.Sort(
                delegate(ComboBoxItem a, ComboBoxItem b)
                {
                    // String.CompareTo uses culture-sensitive ordering, so entries sort as the
                    // current culture orders text.
                    return a.Content.ToString().CompareTo(b.Content.ToString());
                });

            // Any SelectionChanged raised here carries no selected item, which the selection
            // handlers skip through their null checks.
            ComboBox_Patient_Names.Items.Clear();
            ComboBox_Patient_Names.SelectedItem = null;

            foreach (ComboBoxItem item in listPatientsComboBox)
            {
                ComboBox_Patient_Names.Items.Add(item);
            }
        }

        /// <summary>
        /// Applies the same filtering as the name box, but each entry reads "Number (Last, First)".
        /// Sorting compares the whole text, so numbers order as text: "10 (...)" sorts before "9
        /// (...)".
        /// </summary>
        void updateComboBoxPatientsNumber()
        {
            List<Patient> availablePatients = new List<Patient>();
            List<ComboBoxItem> listPatientsComboBox = new List<ComboBoxItem>();
            List<Patient> listPatientsWithoutSelectedSyndrom = new List<Patient>();

            availablePatients.AddRange(this.listPatients);

            if (this.selectedSymptom != NO_SELECTION)
            {
                foreach (Patient patient in availablePatients)
                {
                    if (!patient.TextDiagnose.ToLower().Contains(((ComboBoxItem)this.ComboBox_Symptoms.SelectedItem).Content.ToString().ToLower()))
                    {
                        listPatientsWithoutSelectedSyndrom.Add(patient);
                    }
                }

                availablePatients.RemoveAll(patient => listPatientsWithoutSelectedSyndrom.Contains(patient));
            }

            foreach (Patient patient in availablePatients)
            {
                ComboBoxItem item = new ComboBoxItem();
                item.Content = patient.PatientNumber + " (" + patient.NameLast + ", " + patient.NameFirst + ")";
                item.Tag = patient.Counter;

                listPatientsComboBox.Add(item);
            }

            // Sort
            listPatientsComboBox.Sort(
                delegate(ComboBoxItem a, ComboBoxItem b)
                {
                    return a.Content.ToString().CompareTo(b.Content.ToString());
                });

            ComboBox_Patient_Numbers.Items.Clear();
            ComboBox_Patient_Numbers.SelectedItem = null;

            foreach (ComboBoxItem item in listPatientsComboBox)
            {
                ComboBox_Patient_Numbers.Items.Add(item);
            }
        }

        void updateComboboxesPatientWithSymptomFilter()
        {
            List<ComboBoxItem> listComboBoxItemPatientNames = new List<ComboBoxItem>();
            List<ComboBoxItem> listComboBoxItemPatientNumbers = new List<ComboBoxItem>();
            List<Patient> listPatientsWithSelectedSyndrom = new List<Patient>();

            // Filter patient
            if (ComboBox_Symptoms.SelectedItem != null)
            {
                foreach (Patient patient in this.listPatients)
                {
                    if (!listPatientsWithSelectedSyndrom.Contains(patient))
                        if (patient.TextDiagnose.ToLower().Contains(
                            ((ComboBoxItem)this.ComboBox_Symptoms.SelectedItem).Content.ToString().ToLower()))
                        {
                            listPatientsWithSelectedSyndrom.Add(patient);
                        }
                }
            }

            resetComboboxPatientName();
            resetComboboxPatientNumber();

            // Clear Comboboxes
            ComboBox_Patient_Names.Items.Clear();
            ComboBox_Patient_Numbers.Items.Clear();

            ComboBox_Patient_Names.SelectedItem = null;
            ComboBox_Patient_Numbers.SelectedItem = null;

            // Fill listPatientsComboBox
            foreach (Patient item in listPatientsWithSelectedSyndrom)
            {
                ComboBoxItem itemName = new ComboBoxItem();
                ComboBoxItem itemNumber = new ComboBoxItem();

                itemName.Content = item.NameLast + ", " + item.NameFirst;
                itemNumber.Content = item.PatientNumber + " (" + item.NameLast + ", " + item.NameFirst + ")";
                itemName.Tag = item.Counter;
                itemNumber.Tag = item.Counter;

                listComboBoxItemPatientNames.Add(itemName);
                listComboBoxItemPatientNumbers.Add(itemNumber);
            }

            // Sort
            listComboBoxItemPatientNames.Sort(
                delegate(ComboBoxItem a, ComboBoxItem b)
                {
                    return a.Content.ToString().CompareTo(b.Content.ToString());
                });

            listComboBoxItemPatientNumbers.Sort(
                delegate(ComboBoxItem a, ComboBoxItem b)
                {
                    return a.Content.ToString().CompareTo(b.Content.ToString());
                });

            // Add to GUI
            foreach (ComboBoxItem item in listComboBoxItemPatientNames)
            {
                ComboBox_Patient_Names.Items.Add(item);
            }

            foreach (ComboBoxItem item in listComboBoxItemPatientNumbers)
            {
                ComboBox_Patient_Numbers.Items.Add(item);
            }

            this.selectedPatientID = NO_SELECTION;
        }

        /// <summary>
        /// Rebuilds the symptom box from listSymptoms; each item's Tag is its list index, which the
        /// symptom handler stores in selectedSymptom. The filtering itself uses the item's text,
        /// not this index.
        /// </summary>
        void updateComboboxSymptom()
        {
            ComboBox_Symptoms.Items.Clear();

            for (int i = 0; i < this.listSymptoms.Count; i++)
            {
                ComboBoxItem item = new ComboBoxItem();
                item.Content = this.listSymptoms[i];
                item.Tag = i;
                ComboBox_Symptoms.Items.Add(item);
            }
        }

        /// <summary>
        /// Refills the left exercise box from dictSelectableExercisesInfo with items sorted by
        /// UIHelper. When the patient has no exercises, the box is disabled and its text says so.
        /// </summary>
        void updateComboboxExerciseLeft()
        {
            if (dictSelectableExercisesInfo.Count > 0)
            {
                ComboBox_Exercise_Left.Items.Clear();
                ComboBox_Exercise_Left.IsEnabled = true;
                ComboBox_Exercise_Left.SelectedItem = null;

                List<ComboBoxItem> listExercises = 
                    UIHelper.convertExerciseIdDate2SortedComboboxItems(dictSelectableExercisesInfo);

                foreach (ComboBoxItem item in listExercises)
                {
                    ComboBox_Exercise_Left.Items.Add(item);
                }

                ComboBox_Exercise_Left.Text = Localization.getText(TextID.choose_exercise);
            }
            else
            {
                ComboBox_Exercise_Left.IsEnabled = false;
                ComboBox_Exercise_Left.Items.Clear();
                ComboBox_Exercise_Left.SelectedItem = null;
                ComboBox_Exercise_Left.Text = Localization.getText(TextID.warning_patient_has_no_exercise_data);
            }
        }

        /// <summary>
        /// Same as the left side, for the right box; both sides offer the same exercises of one
        /// patient.
        /// </summary>
        void updateComboboxExerciseRight()
        {
            if (dictSelectableExercisesInfo.Count > 0)
            {
                ComboBox_Exercise_Right.IsEnabled = true;
                ComboBox_Exercise_Right.Items.Clear();
                ComboBox_Exercise_Right.SelectedItem = null;

                List<ComboBoxItem> listExercises =
                    UIHelper.convertExerciseIdDate2SortedComboboxItems(dictSelectableExercisesInfo);

                foreach (ComboBoxItem item in listExercises)
                {
                    ComboBox_Exercise_Right.Items.Add(item);
                }

                ComboBox_Exercise_Right.Text = Localization.getText(TextID.choose_exercise);
            }
            else
            {
                ComboBox_Exercise_Right.IsEnabled = false;
                ComboBox_Exercise_Right.Items.Clear();
                ComboBox_Exercise_Right.SelectedItem = null;
                ComboBox_Exercise_Right.Text = Localization.getText(TextID.warning_patient_has_no_exercise_data);
            }
        }

        /// <summary>
        /// Shows the selected patient's diagnosis, treatment and final report; with no patient
        /// selected, the boxes keep their current text.
        /// </summary>
        void updateTextboxes()
        {
            if (this.selectedPatientID >= 0)
            {
                txtbx_Diagnosis.Text = this.listPatients.Find(a => a.Counter == this.selectedPatientID).TextDiagnose;
                txtbx_Treatment.Text = this.listPatients.Find(a => a.Counter == this.selectedPatientID).TextTreatment;
                txtbx_Final.Text = this.listPatients.Find(a => a.Counter == this.selectedPatientID).TextFinalReport;
            }
        }

        /// <summary>
        /// Redraws the ten left X and Y canvases from the left exercise, read again from the
        /// database. The X and Y passes sit in separate try blocks, so a failure in one axis is
        /// reported and the other is still drawn. Either failure sets selectedExerciseIDLeft back
        /// to NO_SELECTION, which the next updateCompareButton turns into a disabled compare
        /// button.
        /// </summary>
        void updateCanvasLeft()
        {
            // Old curves are cleared first, so nothing from the previous exercise stays on a
            // canvas whose new data fails.
            resetCanvasLeft();

            Exercise exerciseSelected = DBReader.getExercise(selectedExerciseIDLeft);

            List<double> listValues;
            CustomCurveChartCanvas chart;

            try
            {
                foreach (Canvas item in this.listCanvasLeftX)
                {
                    listValues = new List<double>();
                    chart = new CustomCurveChartCanvas(item);

                    // List index i is the canvas of sub-exercise i: the right leg's attempts
                    // (even indexes) in the "right leg" row, the left leg's in the "left leg" row.
                    foreach (var subExerciseData in exerciseSelected.getSubExerciseDataPointsAccel(this.listCanvasLeftX.IndexOf(item)))
                        listValues.Add(subExerciseData.X);

                    // The axes are added before the curve, so the curve lies on top of them.
                    chart.drawCoordinateSystem();
                    chart.drawCurve(listValues, System.Windows.Media.Colors.Black, CANVAS_LINE_THICKNESS);
                }
            }
            catch (Exception ex)
            {
                this.selectedExerciseIDLeft = NO_SELECTION;
                MessageBox.Show(
                    Localization.getText(TextID.error_exercise_reading) + " (" + Localization.getText(TextID.axis_x) + ").\n\n" +
                    Localization.getText(TextID.error_description) + ": " + ex.Message,
                    Localization.getText(TextID.messagebox_error),
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
            }

            try
            {
                foreach (Canvas item in this.listCanvasLeftY)
                {
                    listValues = new List<double>();
                    chart = new CustomCurveChartCanvas(item);

                    foreach (var subExerciseData in exerciseSelected.getSubExerciseDataPointsAccel(this.listCanvasLeftY.IndexOf(item)))
                        listValues.Add(subExerciseData.Y);

                    chart.drawCoordinateSystem();
                    chart.drawCurve(listValues, System.Windows.Media.Colors.Black, CANVAS_LINE_THICKNESS);
                }
            }
            catch (Exception ex)
            {
                this.selectedExerciseIDLeft = NO_SELECTION;
                MessageBox.Show(
                    Localization.getText(TextID.error_exercise_reading) + " (" + Localization.getText(TextID.axis_y) +").\n\n" +
                    Localization.getText(TextID.error_description) + ": " + ex.Message,
                    Localization.getText(TextID.messagebox_error),
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Right-side twin of updateCanvasLeft, with the same drawing and per-axis error handling,
        /// but for the right canvases and selectedExerciseIDRight.
        /// </summary>
        void updateCanvasRight()
        {
            resetCanvasRight();

            Exercise exerciseSelected = DBReader.getExercise(selectedExerciseIDRight);

            List<double> listValues;
            CustomCurveChartCanvas chart;

            try
            {
                foreach (Canvas item in this.listCanvasRightX)
                {
                    listValues = new List<double>();
                    chart = new CustomCurveChartCanvas(item);

                    // IndexOf gives the sub-exercise index from the interleaved order set in
                    // setUI.
                    foreach (var subExerciseData in exerciseSelected.getSubExerciseDataPointsAccel(this.listCanvasRightX.IndexOf(item)))
                        listValues.Add(subExerciseData.X);

                    chart.drawCoordinateSystem();
                    chart.drawCurve(listValues, System.Windows.Media.Colors.Black, CANVAS_LINE_THICKNESS);
                }
            }
            catch (Exception ex)
            {
                this.selectedExerciseIDRight = NO_SELECTION;
                MessageBox.Show(
                    Localization.getText(TextID.error_exercise_reading) + " (" + Localization.getText(TextID.axis_x) + ").\n\n" +
                    Localization.getText(TextID.error_description) + ": " + ex.Message,
                    Localization.getText(TextID.messagebox_error),
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
            }

            try
            {
                foreach (Canvas item in this.listCanvasRightY)
                {
                    listValues = new List<double>();
                    chart = new CustomCurveChartCanvas(item);

                    foreach (var subExerciseData in exerciseSelected.getSubExerciseDataPointsAccel(this.listCanvasRightY.IndexOf(item)))
                        listValues.Add(subExerciseData.Y);

                    chart.drawCoordinateSystem();
                    chart.drawCurve(listValues, System.Windows.Media.Colors.Black, CANVAS_LINE_THICKNESS);
                }
            }
            catch (Exception ex)
            {
                this.selectedExerciseIDRight = NO_SELECTION;
                MessageBox.Show(
                    Localization.getText(TextID.error_exercise_reading) + " (" + Localization.getText(TextID.axis_y) + ").\n\n" +
                    Localization.getText(TextID.error_description) + ": " + ex.Message,
                    Localization.getText(TextID.messagebox_error),
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Each reset clears the stored selection and puts the localized prompt back as the box
        /// text.
        /// </summary>
        void resetComboboxSymptoms()
        {
            this.selectedSymptom = NO_SELECTION;
            ComboBox_Symptoms.SelectedItem = null;
            ComboBox_Symptoms.Text = Localization.getText(TextID.choose_symptoms);
        }

        /// <summary>
        /// Both patient resets write NO_SELECTION into the shared selectedPatientID, so a handler
        /// that resets one box must read its own choice afterwards.
        /// </summary>
        void resetComboboxPatientName()
        {
            this.selectedPatientID = NO_SELECTION;
            ComboBox_Patient_Names.SelectedItem = null;
            ComboBox_Patient_Names.Text = Localization.getText(TextID.choose_patientname);
        }

        void resetComboboxPatientNumber()
        {
            this.selectedPatientID = NO_SELECTION;
            ComboBox_Patient_Numbers.SelectedItem = null;
            ComboBox_Patient_Numbers.Text = Localization.getText(TextID.choose_patientnumber);
        }

        /// <summary>
        /// Unlike the patient resets, the exercise resets also empty the items, so the box must be
        /// refilled by updateComboboxExerciseLeft before it can be used again.
        /// </summary>
        void resetComboboxExerciseLeft()
        {
            this.selectedExerciseIDLeft = NO_SELECTION;
            ComboBox_Exercise_Left.Items.Clear();
            ComboBox_Exercise_Left.SelectedIndex = NO_SELECTION;
            ComboBox_Exercise_Left.Text = Localization.getText(TextID.choose_exercise);
        }

        void resetComboboxExerciseRight()
        {
            this.selectedExerciseIDRight = NO_SELECTION;
            ComboBox_Exercise_Right.Items.Clear();
            ComboBox_Exercise_Right.SelectedIndex = NO_SELECTION;
            ComboBox_Exercise_Right.Text = Localization.getText(TextID.choose_exercise);
        }

        /// <summary>
        /// Puts the localized headings back into the three patient text boxes.
        /// </summary>
        void resetTextboxes()
        {
            txtbx_Diagnosis.Text = Localization.getText(TextID.patient_information_diagnosis);
            txtbx_Treatment.Text = Localization.getText(TextID.patient_information_treatment);
            txtbx_Final.Text = Localization.getText(TextID.patient_information_final);
        }

        /// <summary>
        /// Removing the children erases both axes and curves; the canvases stay in their lists for
        /// the next drawing.
        /// </summary>
        void resetCanvasLeft()
        {
            foreach (Canvas item in this.listCanvasLeftX)
            {
                item.Children.Clear();
            }

            foreach (Canvas item in this.listCanvasLeftY)
            {
                item.Children.Clear();
            }
        }

        void resetCanvasRight()
        {
            foreach (Canvas item in this.listCanvasRightX)
            {
                item.Children.Clear();
            }

            foreach (Canvas item in this.listCanvasRightY)
            {
                item.Children.Clear();
            }
        }

        /// <summary>
        /// Both exercise groups are usable exactly when a patient is selected.
        /// </summary>
        void updateExerciseGroupBoxes()
        {
            if (this.selectedPatientID == NO_SELECTION)
            {
                setEnabledExerciseGroupLeft(false);
                setEnabledExerciseGroupRight(false);
            }
            else
            {
                setEnabledExerciseGroupLeft(true);
                setEnabledExerciseGroupRight(true);
            }
        }

        /// <summary>
        /// Keeps the flag, the group's IsEnabled and the button icons in step; a disabled group
        /// shows the grey icon versions from the relative /Images paths.
        /// </summary>
        void setEnabledExerciseGroupLeft(bool enableState)
        {
            this.isEnabledExerciseGroupLeft = enableState;
            Group_Left.IsEnabled = this.isEnabledExerciseGroupLeft;

            if (this.isEnabledExerciseGroupLeft)
            {
                Image_Button_ResetExerciseLeft.Source = new BitmapImage(new Uri("/Images/cross.png", UriKind.Relative));
                Image_Button_ResultsLeft.Source = new BitmapImage(new Uri("/Images/chart_bar.png", UriKind.Relative));
            }

            if (!this.isEnabledExerciseGroupLeft)
            {
                Image_Button_ResetExerciseLeft.Source = new BitmapImage(new Uri("/Images/cross_grey.png", UriKind.Relative));
                Image_Button_ResultsLeft.Source = new BitmapImage(new Uri("/Images/chart_bar_grey.png", UriKind.Relative));
            }
        }

        void setEnabledExerciseGroupRight(bool enableState)
        {
            this.isEnabledExerciseGroupRight = enableState;
            Group_Right.IsEnabled = this.isEnabledExerciseGroupRight;

            if (this.isEnabledExerciseGroupRight)
            {
                Image_Button_ResetExerciseRight.Source = new BitmapImage(new Uri("/Images/cross.png", UriKind.Relative));
                Image_Button_ResultsRight.Source = new BitmapImage(new Uri("/Images/chart_bar.png", UriKind.Relative));
            }

            if (!this.isEnabledExerciseGroupRight)
            {
                Image_Button_ResetExerciseRight.Source = new BitmapImage(new Uri("/Images/cross_grey.png", UriKind.Relative));
                Image_Button_ResultsRight.Source = new BitmapImage(new Uri("/Images/chart_bar_grey.png", UriKind.Relative));
            }
        }

        /// <summary>
        /// Comparing needs an exercise on both sides.
        /// </summary>
        void updateCompareButton()
        {
            if (this.selectedExerciseIDLeft != NO_SELECTION &&
                this.selectedExerciseIDRight != NO_SELECTION)
            {
                setEnableCompareButton(true);
            }
            else
            {
                setEnableCompareButton(false);
            }
        }

        /// <summary>
        /// Like the group setters, this keeps the flag, the button and its icon in step.
        /// </summary>
        void setEnableCompareButton(bool enableState)
        {
            this.isEnabledExerciseCompare = enableState;

            Button_Compare.IsEnabled = this.isEnabledExerciseCompare;

            if (this.isEnabledExerciseCompare)
            {
                Image_Button_Compare.Source = new BitmapImage(new Uri("/Images/chart_curve.png", UriKind.Relative));
            }

            if (!this.isEnabledExerciseCompare)
            {
                Image_Button_Compare.Source = new BitmapImage(new Uri("/Images/chart_curve_grey.png", UriKind.Relative));
            }
        }

        /// <summary>
        /// Opens the modal single-result window for one exercise ID. It checks in turn that a
        /// patient is chosen, that the patient has exercises and that an ID was given, and shows a
        /// message for the first failed check. The window gets all of the patient's exercises and
        /// the active parameter profile, which programSettings.ActiveProfile selects as an index
        /// into listProfiles.
        /// </summary>
        void openWindowResultsSingle(int selectedExerciseCounter)
        {
            if (this.selectedPatientID == NO_SELECTION)
            {
                MessageBox.Show(Localization.getText(TextID.warning_patient_none_selected),
                    Localization.getText(TextID.messagebox_warning),
                    MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            try
            {
                WindowResultSingle winResultSingle = new WindowResultSingle(this);
                if (dictSelectableExercisesInfo.Count < 1)
                {
                    MessageBox.Show(
                        Localization.getText(TextID.warning_patient_has_no_exercise_data),
                        Localization.getText(TextID.messagebox_warning),
                        MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                if (selectedExerciseCounter != NO_SELECTION)
                {
                    winResultSingle.setData(
                        dictSelectableExercisesInfo,
                        listProfiles[programSettings.ActiveProfile], selectedExerciseCounter);
                    winResultSingle.ShowDialog();
                }
                else
                {
                    MessageBox.Show(
                        Localization.getText(TextID.warning_exercise_data_none_selected),
                        Localization.getText(TextID.messagebox_info),
                        MessageBoxButton.OK, MessageBoxImage.Warning);
                }
                winResultSingle = null;
            }
            catch (Exception ex)
            {
                // Any exception while handing over data or showing the window is reported with its
                // message instead of ending the program.
                MessageBox.Show(
                    Localization.getText(TextID.error_transfer_exercise_data_to_results_window) + "\n\n" +
                    Localization.getText(TextID.error_description) + ": " + ex.Message,
                    Localization.getText(TextID.messagebox_error),
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Opens the modal comparison window for the left and right exercises. Both IDs must still
        /// be keys of dictSelectableExercisesInfo, so IDs left over from an earlier patient are
        /// refused before any data is passed on.
        /// </summary>
        void openWindowResultsCompare()
        {
            WindowResultCompare winResultCompare = new WindowResultCompare(this);
            List<MinimalExercise> listExercisesLeft = new List<MinimalExercise>();
            List<MinimalExercise> listExercisesRight = new List<MinimalExercise>();

            // Checking errors

            if (this.selectedPatientID == NO_SELECTION)
            {
                MessageBox.Show(Localization.getText(TextID.warning_patient_none_selected),
                    Localization.getText(TextID.messagebox_error),
                    MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            if (selectedExerciseIDLeft == NO_SELECTION ||
                !dictSelectableExercisesInfo.ContainsKey(selectedExerciseIDLeft))
            {
                MessageBox.Show(Localization.getText(TextID.error_exercise_left_not_found),
                    Localization.getText(TextID.messagebox_error),
                    MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            if (selectedExerciseIDRight == NO_SELECTION ||
                !dictSelectableExercisesInfo.ContainsKey(selectedExerciseIDRight))
            {
                MessageBox.Show(Localization.getText(TextID.error_exercise_right_not_found),
                    Localization.getText(TextID.messagebox_error),
                    MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            try
            {
                winResultCompare = new WindowResultCompare(this); 

                if (selectedExerciseIDLeft != NO_SELECTION && selectedExerciseIDRight != NO_SELECTION)
                {
                    // The same exercise map is passed for both sides because both exercises belong
                    // to the one selected patient.
                    winResultCompare.setData(
                        dictSelectableExercisesInfo, dictSelectableExercisesInfo,
                        listProfiles[programSettings.ActiveProfile],
                        selectedExerciseIDLeft, selectedExerciseIDRight);

                    winResultCompare.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(
                    Localization.getText(TextID.error_transfer_exercise_data_to_compare_window) + "\n\n" +
                    Localization.getText(TextID.error_description) + ": " + ex.Message,
                    Localization.getText(TextID.messagebox_error),
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Repeats the password prompt until the entry matches or the prompt is cancelled; a wrong
        /// entry opens a new prompt. After a match, the parameter dialog edits the profiles and the
        /// active profile index, which are copied back and written at once to the profile and
        /// settings files.
        /// </summary>
        void openWindowSettingsParameter()
        {
            bool isPasswordCorrect = false;

            while (!isPasswordCorrect)
            {
                WindowPasswordPrompt winPasswordPrompt = new WindowPasswordPrompt();

                if (winPasswordPrompt.ShowDialog() == true)
                {
                    if (winPasswordPrompt.PasswordResponse.Equals(PASSWORD_PARAMETERSETTING))
                    {
                        isPasswordCorrect = true;
                        winSettingsParameters =
                            new WindowSettingsParameter(this);
                        winSettingsParameters.SetData(this.listProfiles, this.programSettings.ActiveProfile);
                        winSettingsParameters.ShowDialog();
                        winSettingsParameters.Close();

                        this.listProfiles = winSettingsParameters.ListProfiles;
                        this.programSettings.ActiveProfile = winSettingsParameters.ActiveProfileIndex;

                        FileHandler.WriteProfiles(this.listProfiles);
                        FileHandler.WriteSettings(this.programSettings);
                    }
                }
                else
                    break;
            }
        }

        void openWindowSettingsSymptoms()
        {
            WindowSettingsSymptoms winSettingsSymptoms = new WindowSettingsSymptoms(this);
            winSettingsSymptoms.ListSymptoms = this.listSymptoms;
            winSettingsSymptoms.ShowDialog();
            winSettingsSymptoms.Close();

            // The dialog edits the symptom list, which is read back after the dialog closes and
            // written straight to file.
            this.listSymptoms = winSettingsSymptoms.ListSymptoms;

            FileHandler.WriteSymptoms(this.listSymptoms);

            winSettingsSymptoms = null;

            // The symptom box is reset and refilled because the edited list may have changed the
            // symptoms and their indices. A selected symptom filters the patient boxes, so then the
            // main window is reset as the symptom reset button does.
            if (ComboBox_Symptoms.SelectedItem != null)
                Button_ResetSymptoms_Click(null, null);
            else
            {
                resetComboboxSymptoms();
                updateComboboxSymptom();
            }
        }

        void openWindowLoginPrompt()
        {
            WindowDBLoginPrompt winLoginPrompt = new WindowDBLoginPrompt();

            // Only a confirmed prompt writes the new login; cancelling keeps the stored one.
            if (winLoginPrompt.ShowDialog() == true)
            {
                FileHandler.WriteLogin(winLoginPrompt.Login);
            }
        }

        void openWindowAbout()
        {
            WindowAbout winAbout = new WindowAbout();
            winAbout.ShowDialog();
        }

        /// <summary>
        /// Opens an enlarged graph with analysis for a clicked preview canvas. The sender decides
        /// both side and axis: it belongs to one of the four canvas lists, its index there is the
        /// sub-exercise, and that side's exercise must be selected. The exercise is read again from
        /// the database, and with no values, as for an unselected side, no window is shown.
        /// </summary>
        void openWindowCanvas(object sender)
        {
            winCanvas = new WindowCanva(this);
            
            List<double> listValues = new List<double>();

            // TabItemXLeft
            if (this.listCanvasLeftX.Contains((Canvas)sender) && this.selectedExerciseIDLeft != NO_SELECTION)
            {
                foreach (XYZ_Accelleration dataPoint in DBReader.getExercise(this.selectedExerciseIDLeft).
                    getSubExerciseDataPointsAccel(this.listCanvasLeftX.IndexOf((Canvas)sender)))
                {
                    listValues.Add(dataPoint.X);
                }
            }

            // TabItemYLeft
            if (this.listCanvasLeftY.Contains((Canvas)sender) && this.selectedExerciseIDLeft != NO_SELECTION)
            {
                foreach (XYZ_Accelleration dataPoint in DBReader.getExercise(this.selectedExerciseIDLeft).
                    getSubExerciseDataPointsAccel(this.listCanvasLeftY.IndexOf((Canvas)sender)))
                {
                    listValues.Add(dataPoint.Y);
                }
            }

            // TabItemXRight
            if (this.listCanvasRightX.Contains((Canvas)sender) && this.selectedExerciseIDRight != NO_SELECTION)
            {
                foreach (XYZ_Accelleration dataPoint in DBReader.getExercise(this.selectedExerciseIDRight).
                    getSubExerciseDataPointsAccel(this.listCanvasRightX.IndexOf((Canvas)sender)))
                {
                    listValues.Add(dataPoint.X);
                }
            }

            // TabItemYRight
            if (this.listCanvasRightY.Contains((Canvas)sender) && this.selectedExerciseIDRight != NO_SELECTION)
            {
                foreach (XYZ_Accelleration dataPoint in DBReader.getExercise(this.selectedExerciseIDRight).
                    getSubExerciseDataPointsAccel(this.listCanvasRightY.IndexOf((Canvas)sender)))
                {
                    listValues.Add(dataPoint.Y);
                }
            }

            // The window is only shown when there is data, and winCanvas is cleared after the
            // modal dialog ends.
            if (listValues.Count > 0)
            {
                winCanvas.drawGraphWithAnalysis(listValues);
                winCanvas.ShowDialog();
                winCanvas.Close();
                winCanvas = null;
            }
        }

        #region Event Handler

        private void Button_Compare_Click(object sender, RoutedEventArgs e)
        {
            openWindowResultsCompare();
        }

        private void Button_ResultsLeft_Click(object sender, RoutedEventArgs e)
        {
            openWindowResultsSingle(this.selectedExerciseIDLeft);
        }

        private void Button_ResultsRight_Click(object sender, RoutedEventArgs e)
        {
            openWindowResultsSingle(this.selectedExerciseIDRight);
        }

        private void MenuItem_Exit_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void MenuItem_Settings_Parameter_Click(object sender, RoutedEventArgs e)
        {
            openWindowSettingsParameter();
        }

        private void MenuItem_Settings_Symptoms_Click(object sender, RoutedEventArgs e)
        {
            openWindowSettingsSymptoms();
        }

        private void MenuItem_Language_Click(object sender, RoutedEventArgs e)
        {
            // The clicked item is found by reference among the menu's values, which gives its
            // LanguageID.
            LanguageID newSelectedLanguage =
                this.languageMenuItems.First(item => item.Value.Equals((MenuItem)sender)).Key;

            // The items are checkable, so WPF has already flipped the clicked one; it ends checked
            // either way, also when the active language is clicked again.
            ((MenuItem)sender).IsChecked = true;

            if (Localization.ActiveLanguage != newSelectedLanguage)
            {
                // Unchecks the previous language item.
                this.languageMenuItems[Localization.ActiveLanguage].IsChecked = false;
                Localization.ActiveLanguage =
                    this.languageMenuItems.First(item => item.Value.Equals((MenuItem)sender)).Key;

                // Every visible text is rewritten for the new language.
                updateUILocalization();

                // The first two profiles carry localized factory names, so they are renamed to
                // match; this requires listProfiles to hold at least two entries.
                listProfiles[0].name = Localization.getText(TextID.factorysettings_9P);
                listProfiles[1].name = Localization.getText(TextID.factorysettings_7P);
            }
        }

        private void MenuItem_About_Click(object sender, RoutedEventArgs e)
        {
            openWindowAbout();
        }

        /// <summary>
        /// Must run after selectedPatientID changes and before the exercise boxes are refilled.
        /// </summary>
        void updateExerciseList()
        {
            dictSelectableExercisesInfo = DBReader.getExercisesInfo(this.selectedPatientID);
        }

        /// <summary>
        /// Choosing a symptom clears everything that depends on the patient, then refills both
        /// patient boxes filtered by the new symptom. The null check skips the SelectionChanged
        /// events that resets and clearing produce.
        /// </summary>
        private void cmbx_Select_Patient_Symptom_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!ComboBox_Symptoms.Items.IsEmpty && ComboBox_Symptoms.SelectedItem != null)
            {
                this.selectedPatientID = NO_SELECTION;
                resetComboboxPatientName();
                resetComboboxPatientNumber();
                resetTextboxes();
                resetComboboxExerciseLeft();
                resetComboboxExerciseRight();
                resetCanvasLeft();
                resetCanvasRight();

                this.selectedSymptom = (int)((ComboBoxItem)ComboBox_Symptoms.SelectedItem).Tag;
                updateComboBoxPatientsName();
                updateComboBoxPatientsNumber();
                updateCompareButton();
                updateExerciseGroupBoxes();
            }
        }

        /// <summary>
        /// The name box and the number box are two ways to pick a patient. The other box, the text
        /// boxes, both exercise boxes and all canvases are reset first. The Tag is read only
        /// afterwards, because resetComboboxPatientNumber writes NO_SELECTION into
        /// selectedPatientID.
        /// </summary>
        private void cmbx_Select_Patient_Name_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!ComboBox_Patient_Names.Items.IsEmpty && ComboBox_Patient_Names.SelectedItem != null)
            {
                resetComboboxPatientNumber();
                resetTextboxes();
                resetComboboxExerciseLeft();
                resetComboboxExerciseRight();
                resetCanvasLeft();
                resetCanvasRight();

                this.selectedPatientID = (int)((ComboBoxItem)ComboBox_Patient_Names.SelectedItem).Tag;

                // The exercise map is loaded before the exercise boxes are refilled from it.
                updateExerciseList();
                updateTextboxes();
                updateCompareButton();
                updateExerciseGroupBoxes();

                updateComboboxExerciseLeft();
                updateComboboxExerciseRight();
            }
        }

        /// <summary>
        /// Mirror of the name handler, with the two patient boxes swapped.
        /// </summary>
        private void cmbx_Select_Patient_Number_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!ComboBox_Patient_Numbers.Items.IsEmpty && ComboBox_Patient_Numbers.SelectedItem != null)
            {
                resetComboboxPatientName();
                resetTextboxes();
                resetComboboxExerciseLeft();
                resetComboboxExerciseRight();
                resetCanvasLeft();
                resetCanvasRight();

                this.selectedPatientID = (int)((ComboBoxItem)ComboBox_Patient_Numbers.SelectedItem).Tag;

                updateExerciseList();
                updateTextboxes();
                updateCompareButton();
                updateExerciseGroupBoxes();

                updateComboboxExerciseLeft();
                updateComboboxExerciseRight();
            }
        }

        /// <summary>
        /// Stores the chosen exercise ID, redraws the left canvases and updates the compare button.
        /// A failed cast or another error is reported, and the side goes back to NO_SELECTION.
        /// </summary>
        private void cmbx_Select_Exercise_Left_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (!ComboBox_Exercise_Left.Items.IsEmpty && ComboBox_Exercise_Left.SelectedItem != null)
                {
                    this.selectedExerciseIDLeft = (int)((ComboBoxItem)ComboBox_Exercise_Left.SelectedItem).Tag;

                    updateCanvasLeft();
                    updateCompareButton();
                }
            }
            catch
            {
                MessageBox.Show(Localization.getText(TextID.error_exercise_selection),
                    Localization.getText(TextID.messagebox_error),
                    MessageBoxButton.OK, MessageBoxImage.Error);
                this.selectedExerciseIDLeft = NO_SELECTION;
            }
        }

        private void cmbx_Select_Exercise_Right_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (!ComboBox_Exercise_Left.Items.IsEmpty && ComboBox_Exercise_Right.SelectedItem != null)
                {
                    this.selectedExerciseIDRight = (int)((ComboBoxItem)ComboBox_Exercise_Right.SelectedItem).Tag;

                    updateCanvasRight();
                    updateCompareButton();
                }
            }
            catch
            {
                MessageBox.Show(Localization.getText(TextID.error_exercise_selection),
                    Localization.getText(TextID.messagebox_error),
                    MessageBoxButton.OK, MessageBoxImage.Error);
                this.selectedExerciseIDRight = NO_SELECTION;
            }
        }

        /// <summary>
        /// Does nothing unless a symptom is selected. It then clears every selection and canvas,
        /// refills the symptom box, and refills both patient boxes unfiltered, since
        /// resetComboboxSymptoms has set selectedSymptom to NO_SELECTION before the refill. It is
        /// also called with null arguments after the symptom list is edited.
        /// </summary>
        private void Button_ResetSymptoms_Click(object sender, RoutedEventArgs e)
        {
            if (ComboBox_Symptoms.SelectedItem != null)
            {
                resetTextboxes();
                resetComboboxSymptoms();
                resetComboboxPatientName();
                resetComboboxPatientNumber();
                resetComboboxExerciseLeft();
                resetComboboxExerciseRight();
                resetCanvasLeft();
                resetCanvasRight();

                updateComboboxSymptom();
                updateComboBoxPatientsName();
                updateComboBoxPatientsNumber();

                updateCompareButton();
                updateExerciseGroupBoxes();
            }
        }

        /// <summary>
        /// Clears only the name box. The number box was already reset when the name was chosen, so
        /// afterwards no patient is selected and both exercise groups are disabled.
        /// </summary>
        private void Button_ResetPatientName_Click(object sender, RoutedEventArgs e)
        {
            if (ComboBox_Patient_Names.SelectedItem != null)
            {
                resetTextboxes();
                resetComboboxPatientName();
                resetComboboxExerciseLeft();
                resetComboboxExerciseRight();
                resetCanvasLeft();
                resetCanvasRight();

                updateCompareButton();
                updateExerciseGroupBoxes();
            }
        }

        private void Button_ResetPatientNumber_Click(object sender, RoutedEventArgs e)
        {
            if (ComboBox_Patient_Numbers.SelectedItem != null)
            {
                resetTextboxes();
                resetComboboxPatientNumber();
                resetComboboxExerciseLeft();
                resetComboboxExerciseRight();
                resetCanvasLeft();
                resetCanvasRight();

                updateCompareButton();
                updateExerciseGroupBoxes();
            }
        }

        /// <summary>
        /// Unselects the left exercise but refills its box from the current patient's map, so
        /// another exercise can be chosen without picking the patient again.
        /// </summary>
        private void Button_ResetExerciseLeft_Click(object sender, RoutedEventArgs e)
        {
            resetComboboxExerciseLeft();
            updateComboboxExerciseLeft();
            resetCanvasLeft();

            updateCompareButton();
            updateExerciseGroupBoxes();
        }

        private void Button_ResetExerciseRight_Click(object sender, RoutedEventArgs e)
        {
            resetComboboxExerciseRight();
            updateComboboxExerciseRight();
            resetCanvasRight();

            updateCompareButton();
            updateExerciseGroupBoxes();
        }

        /// <summary>
        /// The sender is the clicked canvas, which openWindowCanvas casts to Canvas to find its
        /// list and index.
        /// </summary>
        private void Canvas_Click(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            openWindowCanvas(sender);
        }

        /// <summary>
        /// Saves symptoms, profiles and settings on every normal close, then shuts the whole
        /// application down so any other open window ends too.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            FileHandler.WriteSymptoms(listSymptoms);
            FileHandler.WriteProfiles(listProfiles);
            FileHandler.WriteSettings(programSettings);

            base.OnClosed(e);
            Application.Current.Shutdown();
        }
        /// <summary>
        /// Environment.Exit ends the process at once with exit code 1; the window's close handling
        /// does not run, so nothing is saved on this path.
        /// </summary>
        private void exitProgram()
        {
            Environment.Exit(1);
        }
        /// <summary>
        /// Maximizes a window that is larger than the screen's work area, then brings it to the
        /// front and gives it focus.
        /// </summary>
        private void Window_ContentRendered(object sender, EventArgs e)
        {
            if (Width > SystemParameters.WorkArea.Width || Height > SystemParameters.WorkArea.Height)
                WindowState = System.Windows.WindowState.Maximized;

            Activate();
            // Switching Topmost on and then off raises the window above the others without leaving
            // it always on top.
            Topmost = true;  // important
            Topmost = false; // important
            Focus();         // important
        }
        #endregion
    }
}
