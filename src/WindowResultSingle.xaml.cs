/*
 * Drives a WPF window that shows the analysis result of one stored exercise. The user picks an
 * exercise, an attempt group and an axis, and the window fills a parameter table with values and
 * classes, a total class and a radar chart drawn on a canvas. The owner constructor sets up the
 * controls, then a caller hands over the exercise list and parameter profile through one of the
 * setData overloads, with or without a preselected exercise. Changes of exercise, attempt or axis
 * lead to updateResults, which reads the exercise from the database, computes AnalysisResults with
 * the current profile, redraws table and chart, and keeps the result for printing. The
 * busyRenderingContent flag is true from construction until the content is first rendered, and it
 * stops the combo box handlers from recomputing while setData is still driving the selections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace melroDor
{
    public partial class WindowResultSingle : Window
    {
        /// <summary>
        /// Marker stored in selectedExerciseID when no exercise is chosen; exercise IDs taken from
        /// combo item Tags are compared against it, so -1 cannot serve as a real exercise ID here.
        /// </summary>
        private const int NO_SELECTION = -1;
        /// <summary>
        /// Axis passed to AnalysisResults.get; set by the radio buttons, and set to Axis.None by
        /// setData when nothing is preselected, which leaves all three buttons unchecked.
        /// </summary>
        private Axis selectedAxis;
        /// <summary>
        /// ID of the shown exercise, taken from the Tag of the chosen exercise combo item, or
        /// NO_SELECTION.
        /// </summary>
        private int selectedExerciseID;
        /// <summary>
        /// Attempt group passed to AnalysisResults.get; SubExercise.None means no attempt is chosen
        /// yet.
        /// </summary>
        private SubExercise selectedSubExercise;
        /// <summary>
        /// Decides which parameters are enabled and what weight each has; replaced by setData,
        /// which uses the nine-parameter default when null is passed.
        /// </summary>
        private ParameterProfile profile;

        /// <summary>
        /// Exercise ID to date map that fills the exercise combo box; both setData overloads swap a
        /// null argument for an empty map.
        /// </summary>
        private Dictionary<int, DateTime> dictExercisesInfo;
        /// <summary>
        /// Result of the last updateResults call; printing uses it and does nothing while it is
        /// still null.
        /// </summary>
        private AnalysisResults resultData;
        /// <summary>
        /// True from the owner constructor until Window_ContentRendered; while set, the two combo
        /// box handlers skip updateResults.
        /// </summary>
        private bool busyRenderingContent;

        /// <summary>
        /// Tooltip of each parameter row, keyed by parameter; rebuilt by initBallonTips and read by
        /// updateBallonTipsWithWeight.
        /// </summary>
        private Dictionary<ParameterID, ToolTip> tooltips;

        /// <summary>
        /// Initializes a new instance of the <see cref="WindowResultSingle"/> class.
        /// </summary>
        public WindowResultSingle()
        {
            // Only builds the XAML controls; the owner constructor runs the data and UI
            // initialisation on top of this.
            InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WindowResultSingle"/> class.
        /// </summary>
        /// <param name="owner">The owner.</param>
        public WindowResultSingle(Window owner)
            : this()
        {
            this.Owner = owner;
            // Set before any init step, so selection events raised while the combo boxes are
            // filled do not start a computation.
            this.busyRenderingContent = true;
            // initData must run before initUI, which fills the exercise combo box from the
            // dictionary created here.
            this.initData();
            this.initUI();
            this.updateUILocalization();
            updateComboBoxWidth();
        }

        /// <summary>
        /// Gives both combo boxes the same minimum width, wide enough for the prompt text in every
        /// language, so a language switch does not resize them. For example, preferred widths of
        /// 120 and 150 set both MinWidth values to 150.
        /// </summary>
        private void updateComboBoxWidth()
        {
            var widths = new List<double>();
            var dataExercises = new List<string>();
            var dataAttempts = new List<string>();
            // getTextAllLanguages yields one entry per language; only the text values are
            // measured.
            foreach (var entry in Localization.getTextAllLanguages(TextID.choose_exercise))
            {
                dataExercises.Add(entry.Value);
            }
            foreach (var entry in Localization.getTextAllLanguages(TextID.choose_attempt))
            {
                dataAttempts.Add(entry.Value);
            }
            // Each combo box is measured with its own prompt texts; the larger of the two widths
            // is then used for both.
            widths.Add(UIHelper.getPreferedWidth(this.ComboBox_Exercises, dataExercises));
            widths.Add(UIHelper.getPreferedWidth(this.ComboBox_SubExercises, dataAttempts));

            this.ComboBox_Exercises.MinWidth = widths.Max();
            this.ComboBox_SubExercises.MinWidth = widths.Max();
        }

        // Language
        private void updateUILocalization()
        {
            // Single Window
            Title = Localization.getText(TextID.window_results_single_title);

            // Label - groupbox
            GroupBox_Classes.Header = Localization.getText(TextID.classes);
            GroupBox_Exercise.Header = Localization.getText(TextID.exercises);
            GroupBox_Parameters.Header = Localization.getText(TextID.parameter);
            GroupBox_Canvas.Header = Localization.getText(TextID.spiderchart);
            // Text - ehemals label
            ComboBox_Exercises.Text = Localization.getText(TextID.choose_exercise);
            // The Text of each combo box holds the prompt shown while nothing is selected;
            // updateExercises and updateSubExercises write the same texts back when their
            // selection is cleared.
            ComboBox_SubExercises.Text = Localization.getText(TextID.choose_attempt);

            // Text - ehemals label
            RadioButton_XY.Content = Localization.getText(TextID.axis_xy);
            RadioButton_X.Content = Localization.getText(TextID.axis_x);
            RadioButton_Y.Content = Localization.getText(TextID.axis_y);

            // Class-Labels
            TextBlock_Class1.Text = Localization.getText(TextID.class_1) + " - " + Localization.getText(TextID.result_stable);
            // Each class label joins the class number text with its stability result text; class 0
            // gets the unknown-class text alone.
            TextBlock_Class2.Text = Localization.getText(TextID.class_2) + " - " + Localization.getText(TextID.result_unstable_semi);
            TextBlock_Class3.Text = Localization.getText(TextID.class_3) + " - " + Localization.getText(TextID.result_unstable_fully);
            TextBlock_Class0.Text = Localization.getText(TextID.class_unknown);

            // Datagrid-Headers
            TextBlock_Class.Text = Localization.getText(TextID.classification);
            TextBlock_Value.Text = Localization.getText(TextID.value);

            // Parameter names
            TextBlock_Name_1_b1.Text = Localization.getText(TextID.parameter_1a);
            // Names of the nine parameter rows, in the same b1 to Diff2Ideal order used by the
            // value and class lookups below.
            TextBlock_Name_2_b2.Text = Localization.getText(TextID.parameter_1b);
            TextBlock_Name_3_b3.Text = Localization.getText(TextID.parameter_1c);
            TextBlock_Name_4_Q.Text = Localization.getText(TextID.parameter_q);
            TextBlock_Name_5_P.Text = Localization.getText(TextID.parameter_p);
            TextBlock_Name_6_Short.Text = Localization.getText(TextID.parameter_shortstable);
            TextBlock_Name_7_Percent10.Text = Localization.getText(TextID.parameter_percent10);
            TextBlock_Name_8_Percent15.Text = Localization.getText(TextID.parameter_percent15);
            TextBlock_Name_9_Diff2Ideal.Text = Localization.getText(TextID.parameter_diff2ideal);
            // After these texts, initBallonTips rebuilds every tooltip text, which drops any
            // weight lines appended earlier by updateBallonTipsWithWeight.
            TextBlock_Name_10_Total.Text = Localization.getText(TextID.total);

            // Button
            Button_PrintSingleResults.Content = Localization.getText(TextID.button_print);

            // Ballon Tips
            initBallonTips();
        }

        /// <summary>
        /// Sets the starting selections and empty containers; initUI later overrides the exercise
        /// and attempt with NO_SELECTION and SubExercise.None, so only the axis and the two
        /// containers keep the values set here.
        /// </summary>
        private void initData()
        {
            this.selectedAxis = Axis.XY;
            this.selectedExerciseID = 0;
            this.selectedSubExercise = SubExercise.All;

            this.dictExercisesInfo = new Dictionary<int, DateTime>();
            // Profile used until setData supplies another one.
            this.profile = new ParameterProfile();
        }

        /// <summary>
        /// Puts the window into its no-exercise state: dashes in the table, filled but unselected
        /// combo boxes, XY checked but disabled, and the attempt combo box disabled until an
        /// exercise is chosen.
        /// </summary>
        private void initUI()
        {
            initBallonTips();
            resetResults();
            resetExercise();
            resetSubExercise();
            resetAxisSelection();

            // no exercise selection yet --> disable
            setEnableAxisRadioGroup(false);
            this.selectedExerciseID = NO_SELECTION;
            this.ComboBox_SubExercises.IsEnabled = false;
        }

        /// <summary>
        /// Creates a new parameter to tooltip map on each call and overwrites every tooltip with
        /// its long title and description on two lines, which also removes anything appended
        /// before. The map holds the nine parameters that updateBallonTipsWithWeight walks.
        /// </summary>
        private void initBallonTips()
        {
            this.tooltips = new Dictionary<ParameterID, ToolTip>();
            this.tooltips.Add(ParameterID.b1, this.Tooltip_1_b1);
            this.tooltips.Add(ParameterID.b2, this.Tooltip_2_b2);
            this.tooltips.Add(ParameterID.b3, this.Tooltip_3_b3);
            this.tooltips.Add(ParameterID.Q, this.Tooltip_4_Q);
            this.tooltips.Add(ParameterID.P, this.Tooltip_5_P);
            this.tooltips.Add(ParameterID.ShortStable, this.Tooltip_6_ShortStable);
            this.tooltips.Add(ParameterID.Percent10, this.Tooltip_7_Percent_10);
            this.tooltips.Add(ParameterID.Percent15, this.Tooltip_8_Percent_15);
            this.tooltips.Add(ParameterID.Diff2Ideal, this.Tooltip_9_Diff2Ideal);

            Tooltip_1_b1.Content = Localization.getText(TextID.parameter_long_title_1a) + "\n" + Localization.getText(TextID.parameter_description_1a);
            Tooltip_2_b2.Content = Localization.getText(TextID.parameter_long_title_1b) + "\n" + Localization.getText(TextID.parameter_description_1b);
            Tooltip_3_b3.Content = Localization.getText(TextID.parameter_long_title_1c) + "\n" + Localization.getText(TextID.parameter_description_1c);
            Tooltip_4_Q.Content = Localization.getText(TextID.parameter_long_title_q) + "\n" + Localization.getText(TextID.parameter_description_q);
            Tooltip_5_P.Content = Localization.getText(TextID.parameter_long_title_p) + "\n" + Localization.getText(TextID.parameter_description_p);
            Tooltip_6_ShortStable.Content = Localization.getText(TextID.parameter_long_title_shortstable) + "\n" + Localization.getText(TextID.parameter_description_shortstable);
            Tooltip_7_Percent_10.Content = Localization.getText(TextID.parameter_long_title_percent10) + "\n" + Localization.getText(TextID.parameter_description_percent10);
            Tooltip_8_Percent_15.Content = Localization.getText(TextID.parameter_long_title_percent15) + "\n" + Localization.getText(TextID.parameter_description_percent15);
            Tooltip_9_Diff2Ideal.Content = Localization.getText(TextID.parameter_long_title_diff2ideal) + "\n" + Localization.getText(TextID.parameter_description_diff2ideal);
        }

        /// <summary>
        /// Appends a weight line to each mapped tooltip in the form weight : total weight = share%;
        /// if GetParameterWeightPercentage returns 0.25, the share shows as 25 after the
        /// multiplication by 100. The text is appended, not replaced, so the content from
        /// initBallonTips must be in place first; both setData overloads call this as their last
        /// step.
        /// </summary>
        private void updateBallonTipsWithWeight()
        {
            foreach (var item in this.tooltips)
            {
                item.Value.Content += "\n\n" + Localization.getText(TextID.weight) + ": " + UIHelper.getRounded2DigitsOrNone(this.profile.GetParameter(item.Key).Weight) + " : " + UIHelper.getRounded2DigitsOrNone(this.profile.GetTotalWeight()) + " = " + UIHelper.getRounded2DigitsOrNone(this.profile.GetParameterWeightPercentage(item.Key) * 100) + "%";
            }
        }

        /// <summary>
        /// Maps a parameter to the value cell of its table row; an id other than the nine listed
        /// gives null.
        /// </summary>
        private TextBlock getTextBlock4ParameterValue(ParameterID id)
        {
            TextBlock res;

            switch (id)
            {
                case ParameterID.b1:
                    res = this.TextBlock_Value_1_b1;
                    break;

                case ParameterID.b2:
                    res = this.TextBlock_Value_2_b2;
                    break;

                case ParameterID.b3:
                    res = this.TextBlock_Value_3_b3;
                    break;

                case ParameterID.Q:
                    res = this.TextBlock_Value_4_Q;
                    break;

                case ParameterID.P:
                    res = this.TextBlock_Value_5_P;
                    break;

                case ParameterID.ShortStable:
                    res = this.TextBlock_Value_6_Short;
                    break;

                case ParameterID.Percent10:
                    res = this.TextBlock_Value_7_Percent10;
                    break;

                case ParameterID.Percent15:
                    res = this.TextBlock_Value_8_Percent15;
                    break;

                case ParameterID.Diff2Ideal:
                    res = this.TextBlock_Value_9_Diff2Ideal;
                    break;

                default:
                    res = null;
                    break;
            }

            return res;
        }

        /// <summary>
        /// Same mapping as getTextBlock4ParameterValue, but for the classification cell of each
        /// row.
        /// </summary>
        private TextBlock getTextBlock4ParameterClass(ParameterID id)
        {
            TextBlock res;

            switch (id)
            {
                case ParameterID.b1:
                    res = this.TextBlock_Class_1_b1;
                    break;

                case ParameterID.b2:
                    res = this.TextBlock_Class_2_b2;
                    break;

                case ParameterID.b3:
                    res = this.TextBlock_Class_3_b3;
                    break;

                case ParameterID.Q:
                    res = this.TextBlock_Class_4_Q;
                    break;

                case ParameterID.P:
                    res = this.TextBlock_Class_5_P;
                    break;

                case ParameterID.ShortStable:
                    res = this.TextBlock_Class_6_Short;
                    break;

                case ParameterID.Percent10:
                    res = this.TextBlock_Class_7_Percent10;
                    break;

                case ParameterID.Percent15:
                    res = this.TextBlock_Class_8_Percent15;
                    break;

                case ParameterID.Diff2Ideal:
                    res = this.TextBlock_Class_9_Diff2Ideal;
                    break;

                default:
                    res = null;
                    break;
            }

            return res;
        }

        /// <summary>
        /// Writes the text as given; resetResults uses it to put a dash in each value cell.
        /// </summary>
        private void setTextBlockValue(ParameterID id, string value)
        {
            TextBlockHelper.setContent(getTextBlock4ParameterValue(id), value);
        }

        /// <summary>
        /// Passes the number straight to TextBlockHelper, without the per-parameter formatting of
        /// the double overload.
        /// </summary>
        private void setTextBlockValue(ParameterID id, int value)
        {
            TextBlockHelper.setContent(getTextBlock4ParameterValue(id), value);
        }

        /// <summary>
        /// Formats the number per parameter through ParameterStrings, so each parameter can have
        /// its own display format.
        /// </summary>
        private void setTextBlockValue(ParameterID id, double value)
        {
            string str = ParameterStrings.GetFormatedValue(id, value);

            TextBlockHelper.setContent(getTextBlock4ParameterValue(id), str);
        }

        /// <summary>
        /// The setTextBlockClass and setTextBlockTotal overloads differ only in passing a raw
        /// double or a rounded int class to TextBlockHelper.setClass; the literal 0 in resetResults
        /// selects the int versions.
        /// </summary>
        private void setTextBlockClass(ParameterID id, double classRaw)
        {
            TextBlockHelper.setClass(getTextBlock4ParameterClass(id), classRaw);
        }

        private void setTextBlockClass(ParameterID id, int classRounded)
        {
            TextBlockHelper.setClass(getTextBlock4ParameterClass(id), classRounded);
        }

        /// <summary>
        /// Total class cell; updateResults passes TotalRaw, and resetResults passes the int 0.
        /// </summary>
        private void setTextBlockTotal(int classRounded)
        {
            TextBlockHelper.setClass(this.TextBlock_Class_10_Total, classRounded);
        }

        private void setTextBlockTotal(double classRaw)
        {
            TextBlockHelper.setClass(this.TextBlock_Class_10_Total, classRaw);
        }

        /// <summary>
        /// Enables or disables the three axis buttons together; they are off while no exercise is
        /// selected.
        /// </summary>
        private void setEnableAxisRadioGroup(bool enable)
        {
            this.RadioButton_XY.IsEnabled = enable;
            this.RadioButton_X.IsEnabled = enable;
            this.RadioButton_Y.IsEnabled = enable;
        }

        /// <summary>
        /// Enables or greys out the name, value and class cells of one parameter row. A disabled
        /// row gets dark grey text and background and dashes for value and class; enabling only
        /// restores the colours and leaves the text for updateResults to fill. An id outside the
        /// nine handled ones returns before any cell is touched, so the three locals are never used
        /// while null.
        /// </summary>
        private void setEnableResultParameter(ParameterID id, bool isEnable)
        {
            TextBlock name = null;
            TextBlock value = null;
            TextBlock nClass = null;

            switch (id)
            {
                case ParameterID.b1:
                    name = this.TextBlock_Name_1_b1;
                    value = this.TextBlock_Value_1_b1;
                    nClass = this.TextBlock_Class_1_b1;
                    break;

                case ParameterID.b2:
                    name = this.TextBlock_Name_2_b2;
                    value = this.TextBlock_Value_2_b2;
                    nClass = this.TextBlock_Class_2_b2;
                    break;

                case ParameterID.b3:
                    name = this.TextBlock_Name_3_b3;
                    value = this.TextBlock_Value_3_b3;
                    nClass = this.TextBlock_Class_3_b3;
                    break;

                case ParameterID.Q:
                    name = this.TextBlock_Name_4_Q;
                    value = this.TextBlock_Value_4_Q;
                    nClass = this.TextBlock_Class_4_Q;
                    break;

                case ParameterID.P:
                    name = this.TextBlock_Name_5_P;
                    value = this.TextBlock_Value_5_P;
                    nClass = this.TextBlock_Class_5_P;
                    break;

                case ParameterID.ShortStable:
                    name = this.TextBlock_Name_6_Short;
                    value = this.TextBlock_Value_6_Short;
                    nClass = this.TextBlock_Class_6_Short;
                    break;

                case ParameterID.Percent10:
                    name = this.TextBlock_Name_7_Percent10;
                    value = this.TextBlock_Value_7_Percent10;
                    nClass = this.TextBlock_Class_7_Percent10;
                    break;

                case ParameterID.Percent15:
                    name = this.TextBlock_Name_8_Percent15;
                    value = this.TextBlock_Value_8_Percent15;
                    nClass = this.TextBlock_Class_8_Percent15;
                    break;

                case ParameterID.Diff2Ideal:
                    name = this.TextBlock_Name_9_Diff2Ideal;
                    value = this.TextBlock_Value_9_Diff2Ideal;
                    nClass = this.TextBlock_Class_9_Diff2Ideal;
                    break;

                default:
                    return;
            }

            name.IsEnabled = isEnable;
            value.IsEnabled = isEnable;
            nClass.IsEnabled = isEnable;

            if (isEnable)
            {
                name.Foreground = new SolidColorBrush(Colors.Black);
                value.Foreground = new SolidColorBrush(Colors.Black);
                nClass.Foreground = new SolidColorBrush(Colors.Black);
                nClass.Background = new SolidColorBrush(Colors.LightGray);
            }
            else
            {
                name.Foreground = new SolidColorBrush(Colors.DarkGray);
                value.Foreground = new SolidColorBrush(Colors.DarkGray);
                nClass.Foreground = new SolidColorBrush(Colors.DarkGray);
                // Disabled rows show dashes in place of a value and a class.
                value.Text = "-";
                nClass.Text = "-";
                nClass.Background = new SolidColorBrush(Colors.DarkGray);
            }
        }

        /// <summary>
        /// Clears the table: a dash for every value and class 0 for every parameter and for the
        /// total. Enable states and colours set by setEnableResultParameter stay as they are.
        /// </summary>
        private void resetResults()
        {
            setTextBlockValue(ParameterID.b1, "-");
            setTextBlockValue(ParameterID.b2, "-");
            setTextBlockValue(ParameterID.b3, "-");
            setTextBlockValue(ParameterID.Q, "-");
            setTextBlockValue(ParameterID.P, "-");
            setTextBlockValue(ParameterID.ShortStable, "-");
            setTextBlockValue(ParameterID.Percent10, "-");
            setTextBlockValue(ParameterID.Percent15, "-");
            setTextBlockValue(ParameterID.Diff2Ideal, "-");

            setTextBlockClass(ParameterID.b1, 0);
            setTextBlockClass(ParameterID.b2, 0);
            setTextBlockClass(ParameterID.b3, 0);
            setTextBlockClass(ParameterID.Q, 0);
            setTextBlockClass(ParameterID.P, 0);
            setTextBlockClass(ParameterID.ShortStable, 0);
            setTextBlockClass(ParameterID.Percent10, 0);
            setTextBlockClass(ParameterID.Percent15, 0);
            setTextBlockClass(ParameterID.Diff2Ideal, 0);

            setTextBlockTotal(0);
        }

        /// <summary>
        /// Checks XY, unchecks the other two buttons and sets selectedAxis to match.
        /// </summary>
        private void resetAxisSelection()
        {
            this.RadioButton_XY.IsChecked = true;
            this.RadioButton_X.IsChecked = false;
            this.RadioButton_Y.IsChecked = false;
            selectedAxis = Axis.XY;
        }

        /// <summary>
        /// Refills the exercise combo box from dictExercisesInfo, with items sorted by UIHelper.
        /// Each item must carry the exercise ID as an int Tag, because updateExercises and the
        /// selection handler cast Tag to int. Clearing the items drops any selection, so the prompt
        /// text is written again afterwards.
        /// </summary>
        private void resetComboBoxExercise()
        {
            this.ComboBox_Exercises.Items.Clear();

            if (this.dictExercisesInfo != null)
            {
                List<ComboBoxItem> sortedList;
                sortedList = UIHelper.convertExerciseIdDate2SortedComboboxItems(this.dictExercisesInfo);

                foreach (var item in sortedList)
                {
                    this.ComboBox_Exercises.Items.Add(item);
                }
            }

            this.ComboBox_Exercises.Text = Localization.getText(TextID.choose_exercise);
        }

        /// <summary>
        /// Rebuilds the thirteen attempt entries: all attempts, right only, left only, and ten
        /// single attempts alternating between right and left leg, starting with the right. Each
        /// item's Tag holds its SubExercise, which the selection handler reads back.
        /// updateSubExercises selects an item by using the SubExercise value as an index, so this
        /// list order must match the enum numbering, with SubExercise.All at index 0.
        /// </summary>
        private void resetComboBoxSubExercise()
        {
            this.ComboBox_SubExercises.Items.Clear();

            ComboBoxItem item;
            var subExerciseList = new List<ComboBoxItem>();

            var subExerciseTexts = new List<KeyValuePair<SubExercise, string>>{
                            new KeyValuePair<SubExercise, string>(SubExercise.All, Localization.getText(TextID.attempts_all)),
                            new KeyValuePair<SubExercise, string>(SubExercise.OnlyRight, Localization.getText(TextID.attempts_right)),
                            new KeyValuePair<SubExercise, string>(SubExercise.OnlyLeft, Localization.getText(TextID.attempts_left)),
                            new KeyValuePair<SubExercise, string>(SubExercise.Attempt_1_RL, Localization.getText(TextID.attempts_single) + " #01 - " + Localization.getText(TextID.leg_right)),
                            new KeyValuePair<SubExercise, string>(SubExercise.Attempt_2_LL, Localization.getText(TextID.attempts_single) + " #02 - " + Localization.getText(TextID.leg_left)),
                            new KeyValuePair<SubExercise, string>(SubExercise.Attempt_3_RL, Localization.getText(TextID.attempts_single) + " #03 - " + Localization.getText(TextID.leg_right)),
                            new KeyValuePair<SubExercise, string>(SubExercise.Attempt_4_LL, Localization.getText(TextID.attempts_single) + " #04 - " + Localization.getText(TextID.leg_left)),
                            new KeyValuePair<SubExercise, string>(SubExercise.Attempt_5_RL, Localization.getText(TextID.attempts_single) + " #05 - " + Localization.getText(TextID.leg_right)),
                            new KeyValuePair<SubExercise, string>(SubExercise.Attempt_6_LL, Localization.getText(TextID.attempts_single) + " #06 - " + Localization.getText(TextID.leg_left)),
                            new KeyValuePair<SubExercise, string>(SubExercise.Attempt_7_RL, Localization.getText(TextID.attempts_single) + " #07 - " + Localization.getText(TextID.leg_right)),
                            new KeyValuePair<SubExercise, string>(SubExercise.Attempt_8_LL, Localization.getText(TextID.attempts_single) + " #08 - " + Localization.getText(TextID.leg_left)),
                            new KeyValuePair<SubExercise, string>(SubExercise.Attempt_9_RL, Localization.getText(TextID.attempts_single) + " #09 - " + Localization.getText(TextID.leg_right)),
                            new KeyValuePair<SubExercise, string>(SubExercise.Attempt_10_LL, Localization.getText(TextID.attempts_single) + " #10 - " + Localization.getText(TextID.leg_left))
            };

            foreach (var entry in subExerciseTexts)
            {
                item = new ComboBoxItem();
                item.Content = entry.Value;
                item.Tag = entry.Key;

                subExerciseList.Add(item);
            }

            foreach (var entry in subExerciseList)
            {
                this.ComboBox_SubExercises.Items.Add(entry);
            }

            this.ComboBox_SubExercises.Text = Localization.getText(TextID.choose_attempt);
        }

        /// <summary>
        /// Clears the exercise list and the stored selection together, so the ID does not outlive
        /// the items.
        /// </summary>
        private void resetExercise()
        {
            resetComboBoxExercise();
            this.selectedExerciseID = NO_SELECTION;
        }

        /// <summary>
        /// Rebuilds the attempt list and marks that no attempt is chosen.
        /// </summary>
        private void resetSubExercise()
        {
            resetComboBoxSubExercise();
            this.selectedSubExercise = SubExercise.None;
        }

        /// <summary>
        /// Removes everything the radar chart drew; the next updateResults draws it again.
        /// </summary>
        private void resetCanvas()
        {
            this.Canvas_Result_Chart.Children.Clear();
        }

        /// <summary>
        /// Syncs the exercise combo box with selectedExerciseID. With an ID, the first item whose
        /// Tag equals it is selected, which raises ComboBox_Exercises_SelectionChanged; if no item
        /// matches, nothing is selected. Without an ID, the prompt is shown and the chart is
        /// cleared.
        /// </summary>
        private void updateExercises()
        {
            if (this.selectedExerciseID != NO_SELECTION)
            {
                foreach (ComboBoxItem entry in this.ComboBox_Exercises.Items)
                {
                    if ((int)(entry.Tag) == this.selectedExerciseID)
                    {
                        this.ComboBox_Exercises.SelectedItem = entry;
                        break;
                    }
                }
            }
            else
            {
                this.ComboBox_Exercises.Text = Localization.getText(TextID.choose_exercise);
                this.resetCanvas();
            }
        }

        /// <summary>
        /// Selects the attempt item at the index equal to the SubExercise value, which relies on
        /// the order built in resetComboBoxSubExercise; a change of selection raises
        /// ComboBox_SubExercises_SelectionChanged. With SubExercise.None, the prompt is shown and
        /// the chart is cleared.
        /// </summary>
        private void updateSubExercises()
        {
            if (this.selectedSubExercise != SubExercise.None)
            {
                this.ComboBox_SubExercises.SelectedIndex = (int)selectedSubExercise;
            }
            else
            {
                this.ComboBox_SubExercises.Text = Localization.getText(TextID.choose_attempt);
                this.resetCanvas();
            }
        }

        /// <summary>
        /// Checks the button that matches selectedAxis; Axis.None and any other value leave all
        /// three unchecked.
        /// </summary>
        private void updateAxisSelection()
        {
            switch (this.selectedAxis)
            {
                case Axis.XY:
                    this.RadioButton_X.IsChecked = false;
                    this.RadioButton_Y.IsChecked = false;
                    this.RadioButton_XY.IsChecked = true;
                    break;

                case Axis.X:
                    this.RadioButton_X.IsChecked = true;
                    this.RadioButton_Y.IsChecked = false;
                    this.RadioButton_XY.IsChecked = false;
                    break;

                case Axis.Y:
                    this.RadioButton_X.IsChecked = false;
                    this.RadioButton_Y.IsChecked = true;
                    this.RadioButton_XY.IsChecked = false;
                    break;

                default:
                    this.RadioButton_X.IsChecked = false;
                    this.RadioButton_Y.IsChecked = false;
                    this.RadioButton_XY.IsChecked = false;
                    break;
            }
        }

        /// <summary>
        /// Recomputes and shows the results for the current exercise, attempt group, axis and
        /// profile. The exercise is read from the database on every call, reduced to a
        /// MinimalExercise and analysed by AnalysisResults.get, and the result is kept in
        /// resultData for printing. Each ParameterID value is then shown with its value and rounded
        /// class, or greyed out when the profile disables it, and the total is set from the raw
        /// total. The chart is created on the canvas before the loop and drawn last from the result
        /// dictionary. Exceptions are not caught here; the selection handlers catch and show them.
        /// </summary>
        private void updateResults()
        {
            MinimalExercise exercise = new MinimalExercise(DBReader.getExercise(this.selectedExerciseID));
            this.resultData = AnalysisResults.get(exercise, this.selectedSubExercise, this.selectedAxis, this.profile);

            // create chart
            CustomRadarChartCanvas radarChart = new CustomRadarChartCanvas(this.Canvas_Result_Chart);

            // update UI
            foreach (ParameterID id in Enum.GetValues(typeof(ParameterID)))
            {
                // Disabled parameters read nothing from resultData; their row only shows dashes.
                if (this.profile.GetParameter(id).IsEnable)
                {
                    setEnableResultParameter(id, true);
                    this.setTextBlockValue(id, this.resultData.getParameterData(id).Value);
                    this.setTextBlockClass(id, this.resultData.getParameterData(id).ClassRounded);
                }
                else
                {
                    setEnableResultParameter(id, false);
                }
            }
            this.setTextBlockTotal(this.resultData.TotalRaw);

            // draw the chart
            radarChart.drawChartWithResults(this.resultData.ResultDictionary);
        }

        /// <summary>
        /// Loads the exercise list and profile and preselects the exercise with the given ID, or
        /// none when it is NO_SELECTION. The UI is reset first, then the exercise combo box gets
        /// the selection, the attempt group is set to all and the axis to XY, and the results are
        /// computed directly before the weight lines are appended to the tooltips. With
        /// NO_SELECTION, the axis becomes Axis.None so every axis button ends up unchecked, and the
        /// attempt box and axis buttons are disabled.
        /// </summary>
        public void setData(Dictionary<int, DateTime> dictExercisesInfo, ParameterProfile profile, int selectedExerciseCounter)
        {
            // container data
            if (dictExercisesInfo != null)
            {
                this.dictExercisesInfo = dictExercisesInfo;
            }
            else
            {
                // A null list is replaced by an empty one, so the field is not null afterwards.
                this.dictExercisesInfo = new Dictionary<int, DateTime>();
            }

            if (profile != null)
            {
                this.profile = profile;
            }
            else
            {
                // A null profile falls back to the default profile with nine parameters.
                this.profile = ParameterProfile.GetDefault_9Parameters();
            }

            // UI reset and update
            resetResults();
            // resetExercise sets NO_SELECTION, so the given counter has to be applied after the
            // reset, as it is just below.
            resetExercise();
            resetSubExercise();
            resetAxisSelection();
            this.selectedExerciseID = selectedExerciseCounter;
            updateExercises();

            if (this.selectedExerciseID != NO_SELECTION)
            {
                setEnableAxisRadioGroup(true);
                this.ComboBox_SubExercises.IsEnabled = true;
                // Set after updateExercises, whose selection handler still sees
                // selectedSubExercise as None from resetSubExercise and therefore only shows the
                // attempt prompt.
                selectedAxis = Axis.XY;
                selectedSubExercise = SubExercise.All;
            }
            else
            {
                selectedAxis = Axis.None;
                selectedSubExercise = SubExercise.None;
                setEnableAxisRadioGroup(false);
                this.ComboBox_SubExercises.IsEnabled = false;
            }

            // Applies the attempt and axis values just set to the controls; selecting the attempt
            // item raises the attempt handler, which stores the same value again.
            updateSubExercises();
            updateAxisSelection();
            // Only the second setData overload leaves updateResults to the later combo selection;
            // here the results of a given exercise are computed directly because
            // busyRenderingContent is still true until ContentRendered, so the SelectionChanged
            // handlers fired by updateExercises and updateSubExercises do not recompute.
            if (this.selectedExerciseID != NO_SELECTION)
            {
                updateResults();
            }
            // Must follow the profile assignment above, because the weight lines read the new
            // profile.
            updateBallonTipsWithWeight();
        }

        /// <summary>
        /// Loads the exercise list and profile without a preselection. The attempt box and axis
        /// buttons are disabled, the exercise box shows its prompt and the chart is cleared, so the
        /// first computation happens when the user picks an exercise. Unlike the other overload, it
        /// does not reset the result table, the attempt selection or the axis.
        /// </summary>
        public void setData(Dictionary<int, DateTime> exerciseInfo, ParameterProfile profile)
        {
            // container data
            if (exerciseInfo != null)
            {
                this.dictExercisesInfo = exerciseInfo;
            }
            else
            {
                this.dictExercisesInfo = new Dictionary<int, DateTime>();
            }

            if (profile != null)
            {
                this.profile = profile;
            }
            else
            {
                this.profile = ParameterProfile.GetDefault_9Parameters();
            }

            // UI reset and update
            setEnableAxisRadioGroup(false);
            this.ComboBox_SubExercises.IsEnabled = false;

            resetExercise();
            updateExercises();
            updateBallonTipsWithWeight();
        }

        /// <summary>
        /// Keeps the window within the work area's width: a window that is too wide is moved to the
        /// left edge and narrowed, so a width of 2000 on a 1920-wide work area becomes 1920. The
        /// height is not adjusted.
        /// </summary>
        public void resizeWindowIf2Large()
        {
            if (this.Width > SystemParameters.WorkArea.Width)
            {
                this.Left = SystemParameters.WorkArea.Left;
                this.Width = SystemParameters.WorkArea.Width;
            }
        }

        //// Print button pressed
        private void printCurrentResults()
        {
            // Builds the axis suffix for the printed title, which is the localized axis text in
            // parentheses; Axis.None and any other value give no suffix.
            string format;
            switch (this.selectedAxis)
            {
                case Axis.XY:
                    format = " (" + Localization.getText(TextID.axis_xy) + ")";
                    break;

                case Axis.X:
                    format = " (" + Localization.getText(TextID.axis_x) + ")";
                    break;

                case Axis.Y:
                    format = " (" + Localization.getText(TextID.axis_y) + ")";
                    break;

                default:
                    format = "";
                    break;
            }

            // The title passed to the result page is the exercise item text, a dash, the attempt
            // item text and the axis suffix, giving for example "<exercise> - <attempt> (<axis>)".
            if (this.resultData != null && this.ComboBox_Exercises.SelectedItem != null && this.ComboBox_SubExercises.SelectedItem != null)
            {
                // Printing requires an Owner of type MainWindow, and prints only with an exercise
                // and an attempt selected.
                Printing.printPage(
                        Printing.getResultPage(
                            this.resultData,
                            (this.Owner as MainWindow).ActivePatient,
                            (this.ComboBox_Exercises.SelectedItem as ComboBoxItem).Content.ToString() + " - " + (this.ComboBox_SubExercises.SelectedItem as ComboBoxItem).Content.ToString() + format));
            }
        }

        ////~~~~~~~~~~~~~~~~~~~~~  Controls

        private void ComboBox_Exercises_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Handles a pick in the exercise box: stores the ID from the item's Tag, clears the
            // table and chart, enables the attempt box and axis buttons, and applies the stored
            // attempt and axis to their controls again. Results are computed only once
            // busyRenderingContent is false; during setData the caller computes them. The check
            // for a selected item skips events raised with no selection, such as after the items
            // are cleared.
            try
            {
                if (!this.ComboBox_Exercises.Items.IsEmpty && this.ComboBox_Exercises.SelectedItem != null)
                {
                    this.selectedExerciseID = (int)((ComboBoxItem)this.ComboBox_Exercises.SelectedItem).Tag;

                    this.resetResults();
                    this.ComboBox_SubExercises.IsEnabled = true;
                    setEnableAxisRadioGroup(true);
                    this.resetCanvas();
                    // updateSubExercises may select an attempt item and so raise the attempt
                    // handler, which also calls updateResults when the window is not busy.
                    updateSubExercises();
                    updateAxisSelection();

                    if (this.busyRenderingContent == false)
                    {
                        updateResults();
                    }
                }
            }
            catch (Exception exp)
            {
                // An exception from reading or analysing the exercise, or from a Tag that is not
                // an int, is shown to the user and does not propagate.
                MessageBox.Show(Localization.getText(TextID.error_exercise_load_undefined) + "\n\n" + Localization.getText(TextID.error_description) + ": " + exp.Message, Localization.getText(TextID.messagebox_error), MessageBoxButton.OK, MessageBoxImage.Error);
                // On failure the window falls back to no selection, and the axis buttons are
                // disabled as they are without an exercise.
                this.selectedExerciseID = NO_SELECTION;
                setEnableAxisRadioGroup(false);
            }
        }

        /// <summary>
        /// Stores the attempt group from the item's Tag and recomputes once rendering has finished;
        /// an empty box or an event with no selection is ignored.
        /// </summary>
        private void ComboBox_SubExercises_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (!this.ComboBox_SubExercises.Items.IsEmpty && this.ComboBox_SubExercises.SelectedItem != null)
                {
                    this.selectedSubExercise = (SubExercise)((ComboBoxItem)this.ComboBox_SubExercises.SelectedItem).Tag;

                    if (this.busyRenderingContent == false)
                    {
                        updateResults();
                    }
                }
            }
            catch (Exception exp)
            {
                MessageBox.Show(Localization.getText(TextID.error_exercise_load_undefined) + "\n\n" + Localization.getText(TextID.error_description) + ": " + exp.Message, Localization.getText(TextID.messagebox_error), MessageBoxButton.OK, MessageBoxImage.Error);
                // On failure, the attempt list is rebuilt and the attempt is reset to
                // SubExercise.None, so the next pick starts from the prompt.
                this.resetSubExercise();
            }
        }

        /// <summary>
        /// Each axis button recomputes at once, regardless of busyRenderingContent, and only when
        /// the click left it checked. Reading IsChecked.Value expects a two-state button, since a
        /// null state would throw.
        /// </summary>
        private void RadioButton_XY_Click(object sender, RoutedEventArgs e)
        {
            if (this.RadioButton_XY.IsChecked.Value == true)
            {
                this.selectedAxis = Axis.XY;
                updateResults();
            }
        }

        private void RadioButton_X_Click(object sender, RoutedEventArgs e)
        {
            if (this.RadioButton_X.IsChecked.Value == true)
            {
                this.selectedAxis = Axis.X;
                updateResults();
            }
        }

        private void RadioButton_Y_Click(object sender, RoutedEventArgs e)
        {
            if (this.RadioButton_Y.IsChecked.Value == true)
            {
                this.selectedAxis = Axis.Y;
                updateResults();
            }
        }

        /// <summary>
        /// Escape closes the window; other keys are ignored.
        /// </summary>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                this.Close();
            }
        }

        /// <summary>
        /// Runs after the first render: fits the width to the screen, then clears
        /// busyRenderingContent so later combo box changes recompute the results.
        /// </summary>
        private void Window_ContentRendered(object sender, EventArgs e)
        {
            this.resizeWindowIf2Large();
            this.busyRenderingContent = false;
        }

        private void Button_PrintSingleResults_Click(object sender, RoutedEventArgs e)
        {
            this.printCurrentResults();
        }
    }
}
