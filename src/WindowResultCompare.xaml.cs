/*
 * Shows two exercise analyses side by side in one WPF window. Each side has its own exercise list,
 * attempt list and axis choice, plus per-parameter value and class rows and a radar chart. The
 * public setData fills both sides from exercise-ID-to-date maps, selects the requested exercises,
 * computes results through AnalysisResults and then appends the profile's weights to the parameter
 * tooltips. A single ParameterProfile is shared by both sides, so it decides which parameter rows
 * are enabled across the whole table. Selection handlers write the chosen exercise, attempt or
 * axis into per-side fields and recompute that side. While busyRenderingContent is true, from
 * construction until the first render, the combo box handlers only record the selection and
 * setDataLeft/Right run the computation themselves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace melroDor
{
    /// <summary>
    /// Interaction logic for WindowResultCompare.xaml
    /// </summary>
    public partial class WindowResultCompare : Window
    {
        private const int SUBEXERCISE_SELECTION_OFFSET = 3;
        /// <summary>
        /// Value held in selectedExerciseIDL/R while no exercise is chosen. updateExercises,
        /// setDataLeft/Right and the handlers compare against it, so it must never occur as a key
        /// of the exercise dictionaries.
        /// </summary>
        private const int NO_SELECTION = -6;

        private const int SUBEXERCISE_ALL = -3;
        private const int SUBEXERCISE_ONLY_RIGHT = -1;
        private const int SUBEXERCISE_ONLY_LEFT = -2;

        /// <summary>
        /// Per-side selection state, with the L fields for the left column and the R fields for the
        /// right. updateResults, updateAxisSelection and printCurrentResults read these fields
        /// rather than the controls, so the fields and the controls must be kept in step.
        /// </summary>
        private Axis selectedAxisL;
        private Axis selectedAxisR;
        private int selectedExerciseIDL;
        private int selectedExerciseIDR;
        private SubExercise selectedSubExerciseR;
        private SubExercise selectedSubExerciseL;

        /// <summary>
        /// One profile for both columns: it decides which parameter rows are enabled on both sides
        /// and supplies the weights shown in the tooltips.
        /// </summary>
        private ParameterProfile profile;

        /// <summary>
        /// Exercise ID to date maps for each side; resetComboBoxExercise turns them into the
        /// exercise combo box items, and setDataLeft/Right check the requested ID against their
        /// keys.
        /// </summary>
        private Dictionary<int, DateTime> exerciseInfoL;
        private Dictionary<int, DateTime> exerciseInfoR;
        /// <summary>
        /// Last computed result per side, replaced on every updateResults call and passed to
        /// Printing by printCurrentResults.
        /// </summary>
        private AnalysisResults resultDataL;
        private AnalysisResults resultDataR;

        /// <summary>
        /// True from construction until Window_ContentRendered; while set, the combo box
        /// SelectionChanged handlers store the selection but do not recompute results.
        /// </summary>
        private bool busyRenderingContent;

        /// <summary>
        /// Maps each parameter to its row tooltip so the weight text can be added in a loop;
        /// rebuilt on every call to initBallonTips.
        /// </summary>
        private Dictionary<ParameterID, ToolTip> tooltips;

        #region konstruktor & init

        //CONSTRUCTOR
        public WindowResultCompare()
        {
            InitializeComponent();
        }

        //CONSTRUCTOR
        public WindowResultCompare(Window owner) : this()
        {
            // printCurrentResults later casts Owner to MainWindow to get the active patient.
            Owner = owner;

            // Set before the init calls so that any SelectionChanged raised while combo boxes are
            // filled, here or in a setData call before the first render, only records the
            // selection.
            busyRenderingContent = true;

            // Order matters: initData creates the dictionaries that initUI reads through
            // resetComboBoxExercise, and optimizeComboBoxWidth runs last so it measures the
            // localized default texts.
            initData();
            initUI();
            updateUILocalization();
            optimizeComboBoxWidth();
        }

        //init values
        private void initData()
        {
            // These defaults do not last: initUI moves the exercise IDs to NO_SELECTION and the
            // attempts to SubExercise.None through the reset methods.
            selectedAxisL = Axis.XY;
            selectedAxisR = Axis.XY;
            selectedExerciseIDL = 0;
            selectedExerciseIDR = 0;
            selectedSubExerciseL = SubExercise.All;
            selectedSubExerciseR = SubExercise.All;

            exerciseInfoL = new Dictionary<int, DateTime>();
            exerciseInfoR = new Dictionary<int, DateTime>();

            // Replaced in setData, which stores the given profile or, when it is null,
            // ParameterProfile.GetDefault_9Parameters().
            profile = new ParameterProfile();
        }

        //init text
        private void updateUILocalization()
        {
            //window title
            this.Title = Localization.getText(TextID.window_results_compare_title);

            //groupboxes
            GroupBox_Classes.Header = Localization.getText(TextID.classes);
            // The two headers differ only by the #1 and #2 suffix, marking the left and right
            // columns.
            GroupBox_Selection_L.Header = Localization.getText(TextID.exercise) + " #1";
            GroupBox_Selection_R.Header = Localization.getText(TextID.exercise) + " #2";

            //comboboxes default text
            ComboBox_Exercise_L.Text = Localization.getText(TextID.choose_exercise);
            // Combo box Text shows while nothing is selected; resetComboBoxExercise,
            // resetComboBoxSubExercise and the update methods write the same prompts again after
            // the lists are cleared.
            ComboBox_Exercise_R.Text = Localization.getText(TextID.choose_exercise);
            ComboBox_SubExercises_L.Text = Localization.getText(TextID.choose_attempt);
            ComboBox_SubExercises_R.Text = Localization.getText(TextID.choose_attempt);

            //axis selection
            RadioButton_XY_L.Content = Localization.getText(TextID.axis_xy);
            RadioButton_XY_R.Content = Localization.getText(TextID.axis_xy);
            RadioButton_X_L.Content = Localization.getText(TextID.axis_x);
            RadioButton_X_R.Content = Localization.getText(TextID.axis_x);
            RadioButton_Y_L.Content = Localization.getText(TextID.axis_y);
            RadioButton_Y_R.Content = Localization.getText(TextID.axis_y);

            //val, class
            TextBlock_Class_L.Text = Localization.getText(TextID.classification);
            TextBlock_Class_R.Text = Localization.getText(TextID.classification);
            TextBlock_Value_L.Text = Localization.getText(TextID.value);
            TextBlock_Value_R.Text = Localization.getText(TextID.value);

            //number captions
            TextBlock_Name_1_b1.Text = Localization.getText(TextID.parameter_1a);
            TextBlock_Name_2_b2.Text = Localization.getText(TextID.parameter_1b);
            TextBlock_Name_3_b3.Text = Localization.getText(TextID.parameter_1c);
            TextBlock_Name_4_Q.Text = Localization.getText(TextID.parameter_q);
            TextBlock_Name_5_P.Text = Localization.getText(TextID.parameter_p);
            TextBlock_Name_6_Short.Text = Localization.getText(TextID.parameter_shortstable);
            TextBlock_Name_7_Percent10.Text = Localization.getText(TextID.parameter_percent10);
            TextBlock_Name_8_Percent15.Text = Localization.getText(TextID.parameter_percent15);
            TextBlock_Name_9_Diff2Ideal.Text = Localization.getText(TextID.parameter_diff2ideal);
            TextBlock_Name_10_Total.Text = Localization.getText(TextID.total);

            //Class Explanations
            TextBlock_Class1.Text = Localization.getText(TextID.class_1) + " - " + Localization.getText(TextID.result_stable);
            // Each legend line joins a class label and its result description with " - "; class 0
            // gets only the unknown-class text.
            TextBlock_Class2.Text = Localization.getText(TextID.class_2) + " - " + Localization.getText(TextID.result_unstable_semi);
            TextBlock_Class3.Text = Localization.getText(TextID.class_3) + " - " + Localization.getText(TextID.result_unstable_fully);
            TextBlock_Class0.Text = Localization.getText(TextID.class_unknown);

            //button
            Button_PrintCompareResults.Content = Localization.getText(TextID.button_print);

            //tooltips
            initBallonTips();
        }

        //init ui values
        private void initUI()
        {
            // Both sides start blank: dashes in every row, exercise lists built from the
            // still-empty dictionaries, the fixed attempt list, XY checked but the radio groups
            // disabled.
            resetResults(Side.Left);
            resetResults(Side.Right);
            resetExercise(Side.Left);
            resetExercise(Side.Right);
            resetSubExercise(Side.Left);
            resetSubExercise(Side.Right);
            resetAxisSelection(Side.Left);
            resetAxisSelection(Side.Right);
            setEnableAxisRadioGroup(Side.Left, false);
            setEnableAxisRadioGroup(Side.Right, false);

            selectedExerciseIDL = NO_SELECTION;
            selectedExerciseIDR = NO_SELECTION;

            // The attempt lists stay disabled until an exercise is chosen, either in
            // setDataLeft/Right or in the exercise SelectionChanged handlers.
            ComboBox_SubExercises_L.IsEnabled = false;
            ComboBox_SubExercises_R.IsEnabled = false;


            //tooltips
            initBallonTips();
        }

        /// <summary>
        /// Rebuilds the parameter-to-tooltip map and writes each tooltip's base text, the long
        /// title and the description separated by a newline; updateBallonTipsWithWeight depends on
        /// both the map and this base text.
        /// </summary>
        private void initBallonTips()
        {
            tooltips = new Dictionary<ParameterID, ToolTip>()
            {
                { ParameterID.b1, Tooltip_1_b1 },
                { ParameterID.b2, Tooltip_2_b2 },
                { ParameterID.b3, Tooltip_3_b3 },
                { ParameterID.Q, Tooltip_4_Q },
                { ParameterID.P, Tooltip_5_P },
                { ParameterID.ShortStable, Tooltip_6_ShortStable },
                { ParameterID.Percent10, Tooltip_7_Percent_10 },
                { ParameterID.Percent15, Tooltip_8_Percent_15 },
                { ParameterID.Diff2Ideal, Tooltip_9_Diff2Ideal },
            };

            //Ballon Tooltips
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
        /// Appends to each of the nine tooltips the parameter's weight, the profile's total weight
        /// and the share as a percent. Example: weight 2 in a total of 10, with
        /// GetParameterWeightPercentage returning 0.2, appends the weight label and then "2 : 10 =
        /// 20%", each number passed through UIHelper.getRounded2DigitsOrNone.
        /// </summary>
        private void updateBallonTipsWithWeight()
        {
            foreach (var tooltip in tooltips)
            {
                // The weight text is appended to the current content, not written over it, so this
                // relies on initBallonTips having just set the base text.
                tooltip.Value.Content = string.Concat(tooltip.Value.Content
                    , "\n\n", Localization.getText(TextID.weight), ": ",
                    UIHelper.getRounded2DigitsOrNone(profile.GetParameter(tooltip.Key).Weight), " : ",
                    UIHelper.getRounded2DigitsOrNone(profile.GetTotalWeight()), " = ",
                    UIHelper.getRounded2DigitsOrNone(profile.GetParameterWeightPercentage(tooltip.Key) * 100), "%");
            }
        }

        //Needs to be done, because the too long text breaks the layout
        private void optimizeComboBoxWidth()
        {
            // Measures all four combo boxes first, then gives each the largest width as MinWidth
            // so the exercise and attempt boxes of both sides line up. Example: preferred widths
            // 120, 150, 190 and 170 give every box MinWidth 190.
            List<ComboBox> comboBoxes = new List<ComboBox>();
            List<double> comboBoxWidths = new List<double>();

            comboBoxes.Add(ComboBox_Exercise_L);
            comboBoxes.Add(ComboBox_Exercise_R);
            comboBoxes.Add(ComboBox_SubExercises_L);
            comboBoxes.Add(ComboBox_SubExercises_R);

            foreach (ComboBox comboBox in comboBoxes)
            {
                comboBoxWidths.Add(UIHelper.getPreferedWidth(comboBox));
            }

            foreach (ComboBox comboBox in comboBoxes)
            {
                comboBox.MinWidth = comboBoxWidths.Max();
            }
        }

        #endregion

        #region get & set

        /// <summary>
        /// Maps a parameter and side to its value cell. Any parameter outside the nine listed
        /// cases, or a side other than Left or Right, yields null, which is then handed on to
        /// TextBlockHelper.
        /// </summary>
        private TextBlock getTextBlock4ParameterValue(ParameterID id, Side side)
        {
            switch (side)
            {
                case Side.Left:

                    switch (id)
                    {
                        case ParameterID.b1:
                            return TextBlock_Value_1_b1_L;
                        case ParameterID.b2:
                            return TextBlock_Value_2_b2_L;
                        case ParameterID.b3:
                            return TextBlock_Value_3_b3_L;
                        case ParameterID.Q:
                            return TextBlock_Value_4_Q_L;
                        case ParameterID.P:
                            return TextBlock_Value_5_P_L;
                        case ParameterID.ShortStable:
                            return TextBlock_Value_6_Short_L;
                        case ParameterID.Percent10:
                            return TextBlock_Value_7_Percent10_L;
                        case ParameterID.Percent15:
                            return TextBlock_Value_8_Percent15_L;
                        case ParameterID.Diff2Ideal:
                            return TextBlock_Value_9_Diff2Ideal_L;
                        default:
                            break;
                    }

                    break;

                case Side.Right:
                    switch (id)
                    {
                        case ParameterID.b1:
                            return TextBlock_Value_1_b1_R;
                        case ParameterID.b2:
                            return TextBlock_Value_2_b2_R;
                        case ParameterID.b3:
                            return TextBlock_Value_3_b3_R;
                        case ParameterID.Q:
                            return TextBlock_Value_4_Q_R;
                        case ParameterID.P:
                            return TextBlock_Value_5_P_R;
                        case ParameterID.ShortStable:
                            return TextBlock_Value_6_Short_R;
                        case ParameterID.Percent10:
                            return TextBlock_Value_7_Percent10_R;
                        case ParameterID.Percent15:
                            return TextBlock_Value_8_Percent15_R;
                        case ParameterID.Diff2Ideal:
                            return TextBlock_Value_9_Diff2Ideal_R;
                        default:
                            break;
                    }
                    break;
                default:
                    return null;
            }
            return null;
        }

        /// <summary>
        /// Same mapping as getTextBlock4ParameterValue but for class cells; together with the
        /// switch in setEnableResultParameter, all three must list the same parameters when a row
        /// is added.
        /// </summary>
        private TextBlock getTextBlock4ParameterClass(ParameterID id, Side side)
        {
            switch (side)
            {
                case Side.Left:

                    switch (id)
                    {
                        case ParameterID.b1:
                            return TextBlock_Class_1_b1_L;
                        case ParameterID.b2:
                            return TextBlock_Class_2_b2_L;
                        case ParameterID.b3:
                            return TextBlock_Class_3_b3_L;
                        case ParameterID.Q:
                            return TextBlock_Class_4_Q_L;
                        case ParameterID.P:
                            return TextBlock_Class_5_P_L;
                        case ParameterID.ShortStable:
                            return TextBlock_Class_6_Short_L;
                        case ParameterID.Percent10:
                            return TextBlock_Class_7_Percent10_L;
                        case ParameterID.Percent15:
                            return TextBlock_Class_8_Percent15_L;
                        case ParameterID.Diff2Ideal:
                            return TextBlock_Class_9_Diff2Ideal_L;
                        default:
                            break;
                    }
                    break;
                case Side.Right:

                    switch (id)
                    {
                        case ParameterID.b1:
                            return TextBlock_Class_1_b1_R;
                        case ParameterID.b2:
                            return TextBlock_Class_2_b2_R;
                        case ParameterID.b3:
                            return TextBlock_Class_3_b3_R;
                        case ParameterID.Q:
                            return TextBlock_Class_4_Q_R;
                        case ParameterID.P:
                            return TextBlock_Class_5_P_R;
                        case ParameterID.ShortStable:
                            return TextBlock_Class_6_Short_R;
                        case ParameterID.Percent10:
                            return TextBlock_Class_7_Percent10_R;
                        case ParameterID.Percent15:
                            return TextBlock_Class_8_Percent15_R;
                        case ParameterID.Diff2Ideal:
                            return TextBlock_Class_9_Diff2Ideal_R;
                        default:
                            break;
                    }
                    break;
                default:
                    return null;
            }
            return null;
        }

        /// <summary>
        /// C# overload resolution picks among these setters by the argument's static type;
        /// resetResults uses this string form to write "-".
        /// </summary>
        private void setTextBlockValue(ParameterID id, Side side, string value)
        {
            TextBlockHelper.setContent(getTextBlock4ParameterValue(id, side), value);
        }

        /// <summary>
        /// Doubles go through ParameterStrings.GetFormatedValue, which receives the parameter ID,
        /// so each parameter can have its own number format.
        /// </summary>
        private void setTextBlockValue(ParameterID id, Side side, double value)
        {
            TextBlockHelper.setContent(getTextBlock4ParameterValue(id, side), ParameterStrings.GetFormatedValue(id, value));
        }

        /// <summary>
        /// Integers are passed straight to TextBlockHelper, skipping the per-parameter formatting
        /// of the double overload.
        /// </summary>
        private void setTextBlockValue(ParameterID id, Side side, int value)
        {
            TextBlockHelper.setContent(getTextBlock4ParameterValue(id, side), value);
        }

        /// <summary>
        /// Both class setters hand the class cell found by getTextBlock4ParameterClass to
        /// TextBlockHelper.setClass; resetResults uses this int form with 0.
        /// </summary>
        private void setTextBlockClass(ParameterID id, Side side, int classRounded)
        {
            TextBlockHelper.setClass(getTextBlock4ParameterClass(id, side), classRounded);
        }

        private void setTextBlockClass(ParameterID id, Side side, double classRaw)
        {
            TextBlockHelper.setClass(getTextBlock4ParameterClass(id, side), classRaw);
        }

        /// <summary>
        /// The total cell is not part of the ParameterID mapping, so it has its own switch; a side
        /// other than Left or Right changes nothing.
        /// </summary>
        private void setTextBlockTotal(Side side, int classRounded)
        {
            switch (side)
            {
                case Side.Left:
                    TextBlockHelper.setClass(TextBlock_Class_10_Total_L, classRounded);
                    break;
                case Side.Right:
                    TextBlockHelper.setClass(TextBlock_Class_10_Total_R, classRounded);
                    break;
                default:
                    return;
            }
        }

        private void setTextBlockTotal(Side side, double classRaw)
        {
            switch (side)
            {
                case Side.Left:
                    TextBlockHelper.setClass(TextBlock_Class_10_Total_L, classRaw);
                    break;
                case Side.Right:
                    TextBlockHelper.setClass(TextBlock_Class_10_Total_R, classRaw);
                    break;
                default:
                    return;
            }
        }

        /// <summary>
        /// Enables or disables the three axis radios of one side together; their checked state is
        /// left alone.
        /// </summary>
        private void setEnableAxisRadioGroup(Side side, bool enable)
        {
            switch (side)
            {
                case Side.Left:
                    RadioButton_XY_L.IsEnabled = enable;
                    RadioButton_X_L.IsEnabled = enable;
                    RadioButton_Y_L.IsEnabled = enable;
                    break;
                case Side.Right:
                    RadioButton_XY_R.IsEnabled = enable;
                    RadioButton_X_R.IsEnabled = enable;
                    RadioButton_Y_R.IsEnabled = enable;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Changes a whole parameter row at once: the name cell and the value and class cells of
        /// both sides, because the shared profile enables or disables a parameter for both columns.
        /// Disabling also writes "-" into the four data cells and grays the class backgrounds.
        /// Enabling restores only the black text, so the caller must then write value and class, as
        /// updateResultsL/R do.
        /// </summary>
        private void setEnableResultParameter(ParameterID parameter, bool isEnable)
        {
            TextBlock parameterNameTextBlock, parameterValueTextBlockL, parameterClassTextBlockL, parameterValueTextBlockR, parameterClassTextBlockR;

            switch (parameter)
            {
                case ParameterID.b1:
                    parameterNameTextBlock = TextBlock_Name_1_b1;
                    parameterValueTextBlockL = TextBlock_Value_1_b1_L;
                    parameterClassTextBlockL = TextBlock_Class_1_b1_L;
                    parameterValueTextBlockR = TextBlock_Value_1_b1_R;
                    parameterClassTextBlockR = TextBlock_Class_1_b1_R;
                    break;
                case ParameterID.b2:
                    parameterNameTextBlock = TextBlock_Name_2_b2;
                    parameterValueTextBlockL = TextBlock_Value_2_b2_L;
                    parameterClassTextBlockL = TextBlock_Class_2_b2_L;
                    parameterValueTextBlockR = TextBlock_Value_2_b2_R;
                    parameterClassTextBlockR = TextBlock_Class_2_b2_R;
                    break;
                case ParameterID.b3:
                    parameterNameTextBlock = TextBlock_Name_3_b3;
                    parameterValueTextBlockL = TextBlock_Value_3_b3_L;
                    parameterClassTextBlockL = TextBlock_Class_3_b3_L;
                    parameterValueTextBlockR = TextBlock_Value_3_b3_R;
                    parameterClassTextBlockR = TextBlock_Class_3_b3_R;
                    break;
                case ParameterID.Q:
                    parameterNameTextBlock = TextBlock_Name_4_Q;
                    parameterValueTextBlockL = TextBlock_Value_4_Q_L;
                    parameterClassTextBlockL = TextBlock_Class_4_Q_L;
                    parameterValueTextBlockR = TextBlock_Value_4_Q_R;
                    parameterClassTextBlockR = TextBlock_Class_4_Q_R;
                    break;
                case ParameterID.P:
                    parameterNameTextBlock = TextBlock_Name_5_P;
                    parameterValueTextBlockL = TextBlock_Value_5_P_L;
                    parameterClassTextBlockL = TextBlock_Class_5_P_L;
                    parameterValueTextBlockR = TextBlock_Value_5_P_R;
                    parameterClassTextBlockR = TextBlock_Class_5_P_R;
                    break;
                case ParameterID.ShortStable:
                    parameterNameTextBlock = TextBlock_Name_6_Short;
                    parameterValueTextBlockL = TextBlock_Value_6_Short_L;
                    parameterClassTextBlockL = TextBlock_Class_6_Short_L;
                    parameterValueTextBlockR = TextBlock_Value_6_Short_R;
                    parameterClassTextBlockR = TextBlock_Class_6_Short_R;
                    break;
                case ParameterID.Percent10:
                    parameterNameTextBlock = TextBlock_Name_7_Percent10;
                    parameterValueTextBlockL = TextBlock_Value_7_Percent10_L;
                    parameterClassTextBlockL = TextBlock_Class_7_Percent10_L;
                    parameterValueTextBlockR = TextBlock_Value_7_Percent10_R;
                    parameterClassTextBlockR = TextBlock_Class_7_Percent10_R;
                    break;
                case ParameterID.Percent15:
                    parameterNameTextBlock = TextBlock_Name_8_Percent15;
                    parameterValueTextBlockL = TextBlock_Value_8_Percent15_L;
                    parameterClassTextBlockL = TextBlock_Class_8_Percent15_L;
                    parameterValueTextBlockR = TextBlock_Value_8_Percent15_R;
                    parameterClassTextBlockR = TextBlock_Class_8_Percent15_R;
                    break;
                case ParameterID.Diff2Ideal:
                    parameterNameTextBlock = TextBlock_Name_9_Diff2Ideal;
                    parameterValueTextBlockL = TextBlock_Value_9_Diff2Ideal_L;
                    parameterClassTextBlockL = TextBlock_Class_9_Diff2Ideal_L;
                    parameterValueTextBlockR = TextBlock_Value_9_Diff2Ideal_R;
                    parameterClassTextBlockR = TextBlock_Class_9_Diff2Ideal_R;
                    break;

                // An unlisted parameter returns before any control is touched, so the unassigned
                // locals are never read.
                default:
                    return;

            }


            parameterNameTextBlock.IsEnabled = isEnable;
            parameterValueTextBlockL.IsEnabled = isEnable;
            parameterClassTextBlockL.IsEnabled = isEnable;
            parameterValueTextBlockR.IsEnabled = isEnable;
            parameterClassTextBlockR.IsEnabled = isEnable;

            if (isEnable)
            {
                parameterNameTextBlock.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
                parameterValueTextBlockL.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
                parameterClassTextBlockL.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
                parameterValueTextBlockR.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
                parameterClassTextBlockR.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
            }
            else
            {
                parameterNameTextBlock.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.DarkGray);
                parameterValueTextBlockL.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.DarkGray);
                parameterClassTextBlockL.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.DarkGray);
                parameterValueTextBlockR.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.DarkGray);
                parameterClassTextBlockR.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.DarkGray);

                // Because the row is shared, disabling it during one side's update also clears the
                // other side's cells for that parameter.
                parameterValueTextBlockL.Text = "-";
                parameterClassTextBlockL.Text = "-";
                parameterValueTextBlockR.Text = "-";
                parameterClassTextBlockR.Text = "-";

                parameterClassTextBlockL.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.DarkGray);
                parameterClassTextBlockR.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.DarkGray);
            }
        }


        #endregion

        #region reset

        /// <summary>
        /// Programmatic IsChecked changes do not raise Click, so resetting the radios here does not
        /// trigger a recomputation; the field is set alongside to keep both in step.
        /// </summary>
        private void resetAxisSelection(Side side)
        {
            switch (side)
            {
                case Side.Left:
                    RadioButton_XY_L.IsChecked = true;
                    RadioButton_X_L.IsChecked = false;
                    RadioButton_Y_L.IsChecked = false;

                    selectedAxisL = Axis.XY;
                    break;
                case Side.Right:
                    RadioButton_XY_R.IsChecked = true;
                    RadioButton_X_R.IsChecked = false;
                    RadioButton_Y_R.IsChecked = false;
                   
                    selectedAxisR = Axis.XY;
                    break;
                default:
                    return;

            }

        }

        /// <summary>
        /// Rebuilds one side's exercise list from its dictionary through UIHelper, which returns
        /// the items already sorted. The exercise handlers and updateExercises cast each item's Tag
        /// to int as the exercise ID, so the items must carry an int there.
        /// </summary>
        private void resetComboBoxExercise(Side side)
        {
            ComboBox comboBox;
            List<ComboBoxItem> comboBoxItems;

            switch (side)
            {
                case Side.Left:
                    comboBox = ComboBox_Exercise_L;
                    comboBoxItems = UIHelper.convertExerciseIdDate2SortedComboboxItems(exerciseInfoL);
                    break;
                case Side.Right:
                    comboBox = ComboBox_Exercise_R;
                    comboBoxItems = UIHelper.convertExerciseIdDate2SortedComboboxItems(exerciseInfoR);
                    break;
                default:
                    return;
            }

            if (comboBox != null)
            {
                // Clearing drops any current selection, which can raise SelectionChanged with
                // SelectedItem null; the handlers skip that case.
                comboBox.Items.Clear();

                foreach (ComboBoxItem comboBoxItem in comboBoxItems)
                {
                    comboBox.Items.Add(comboBoxItem);
                }
            }

            //set the default text
            comboBox.Text = Localization.getText(TextID.choose_exercise);
        }

        /// <summary>
        /// Refills one side's attempt list with a fixed set of 13 entries, whose texts come from
        /// Localization.
        /// </summary>
        private void resetComboBoxSubExercise(Side side)
        {
            ComboBox comboBox;
            switch (side)
            {
                case Side.Left:
                    comboBox = ComboBox_SubExercises_L;
                    break;
                case Side.Right:
                    comboBox = ComboBox_SubExercises_R;
                    break;
                default:
                    return;

            }
            if (comboBox != null)
            {
                comboBox.Items.Clear();

                // The order is fixed: All, OnlyRight, OnlyLeft, then attempts 1 to 10, with odd
                // numbers on the right leg and even numbers on the left. updateSubExercises
                // selects by casting the SubExercise value to an int index, so each value's
                // integer must equal its position here. For example, All must be 0 and
                // Attempt_1_RL must be 3.
                foreach (KeyValuePair<SubExercise, string> kvp in new List<KeyValuePair<SubExercise, string>>
                {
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
                })
                {
                    ComboBoxItem comboBoxItem = new ComboBoxItem();
                    comboBoxItem.Content = kvp.Value;
                    // The Tag keeps the enum value so the attempt handlers read the selection back
                    // directly instead of from the display text.
                    comboBoxItem.Tag = kvp.Key;
                    comboBox.Items.Add(comboBoxItem);
                }


                comboBox.Text = Localization.getText(TextID.choose_attempt);
            }
        }

        /// <summary>
        /// Writes "-" into all nine value cells and class 0 into the nine class cells and the total
        /// of one side. The enabled state of the rows and the chart are left as they are;
        /// resetCanvas clears the chart separately.
        /// </summary>
        private void resetResults(Side side)
        {
            setTextBlockValue(ParameterID.b1, side, "-");
            setTextBlockValue(ParameterID.b2, side, "-");
            setTextBlockValue(ParameterID.b3, side, "-");
            setTextBlockValue(ParameterID.Q, side, "-");
            setTextBlockValue(ParameterID.P, side, "-");
            setTextBlockValue(ParameterID.ShortStable, side, "-");
            setTextBlockValue(ParameterID.Percent10, side, "-");
            setTextBlockValue(ParameterID.Percent15, side, "-");
            setTextBlockValue(ParameterID.Diff2Ideal, side, "-");


            setTextBlockClass(ParameterID.b1, side, 0);
            setTextBlockClass(ParameterID.b2, side, 0);
            setTextBlockClass(ParameterID.b3, side, 0);
            setTextBlockClass(ParameterID.Q, side, 0);
            setTextBlockClass(ParameterID.P, side, 0);
            setTextBlockClass(ParameterID.ShortStable, side, 0);
            setTextBlockClass(ParameterID.Percent10, side, 0);
            setTextBlockClass(ParameterID.Percent15, side, 0);
            setTextBlockClass(ParameterID.Diff2Ideal, side, 0);

            setTextBlockTotal(side, 0);
        }

        /// <summary>
        /// Refills the side's exercise list and marks no exercise as chosen; the attempt list and
        /// axes are handled by the other reset methods.
        /// </summary>
        private void resetExercise(Side side)
        {
            resetComboBoxExercise(side);
            switch (side)
            {
                case Side.Left:
                    selectedExerciseIDL = NO_SELECTION;
                    break;
                case Side.Right:
                    selectedExerciseIDR = NO_SELECTION;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// SubExercise.None means no attempt is chosen; updateSubExercises then shows the prompt
        /// instead of selecting an item.
        /// </summary>
        private void resetSubExercise(Side side)
        {
            resetComboBoxSubExercise(side);
            switch (side)
            {
                case Side.Left:
                    selectedSubExerciseL = SubExercise.None;
                    break;
                case Side.Right:

                    selectedSubExerciseR = SubExercise.None;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Removes everything drawn on the side's chart canvas; the next updateResults draws a
        /// fresh chart.
        /// </summary>
        private void resetCanvas(Side side)
        {
            switch (side)
            {
                case Side.Left:
                    Canvas_Result_Chart_L.Children.Clear();
                    break;
                case Side.Right:
                    Canvas_Result_Chart_R.Children.Clear();
                    break;
                default:
                    break;
            }

        }

        #endregion

        #region update

        /// <summary>
        /// Dispatches to the per-side update; a side other than Left or Right does nothing.
        /// </summary>
        private void updateResults(Side side)
        {
            switch (side)
            {
                case Side.Left:
                    updateResultsL();
                    break;
                case Side.Right:
                    updateResultsR();
                    break;
                default:
                    break;
            }
        }

        //side is left
        private void updateResultsL()
        {
            // Loads the exercise by ID through DBReader, wraps it in MinimalExercise and asks
            // AnalysisResults for the chosen attempt, axis and shared profile. Any exception
            // propagates to the caller, and the SelectionChanged handlers catch it and show a
            // message box.
            resultDataL = AnalysisResults.get(new MinimalExercise(DBReader.getExercise(selectedExerciseIDL)), selectedSubExerciseL, selectedAxisL, profile);

            // A new CustomRadarChartCanvas wraps the same canvas on every update; it draws only
            // after the table has been filled.
            CustomRadarChartCanvas chart = new CustomRadarChartCanvas(Canvas_Result_Chart_L);

			// Walks every ParameterID value: enabled parameters get their value and rounded class,
			// and disabled ones are grayed out on both sides through setEnableResultParameter.
			foreach (ParameterID parameter in Enum.GetValues(typeof(ParameterID)))
			{
				if (profile.GetParameter(parameter).IsEnable)
				{
					setEnableResultParameter(parameter, true);

					setTextBlockValue(parameter, Side.Left, resultDataL.getParameterData(parameter).Value);
					setTextBlockClass(parameter, Side.Left, resultDataL.getParameterData(parameter).ClassRounded);
				}
				else
				{
					setEnableResultParameter(parameter, false);
				}
			}

			// The total row uses the raw total instead of a rounded class.
			setTextBlockTotal(Side.Left, resultDataL.TotalRaw);

            // The chart is drawn from the whole result dictionary, independently of which table
            // rows are enabled.
            chart.drawChartWithResults(resultDataL.ResultDictionary);
        }


        //side is right
        private void updateResultsR()
        {
            // Mirror of updateResultsL for the right column: the result goes into resultDataR and
            // the chart onto Canvas_Result_Chart_R.
            resultDataR = AnalysisResults.get(new MinimalExercise(DBReader.getExercise(selectedExerciseIDR)), selectedSubExerciseR, selectedAxisR, profile);

            CustomRadarChartCanvas chart = new CustomRadarChartCanvas(Canvas_Result_Chart_R);

			foreach (ParameterID parameter in Enum.GetValues(typeof(ParameterID)))
			{
				if (profile.GetParameter(parameter).IsEnable)
				{
					setEnableResultParameter(parameter, true);

					setTextBlockValue(parameter, Side.Right, resultDataR.getParameterData(parameter).Value);
					setTextBlockClass(parameter, Side.Right, resultDataR.getParameterData(parameter).ClassRounded);
				}
				else
				{
					setEnableResultParameter(parameter, false);
				}
			}

			setTextBlockTotal(Side.Right, resultDataR.TotalRaw);

            chart.drawChartWithResults(resultDataR.ResultDictionary);
        }

        /// <summary>
        /// Pushes the stored exercise ID into the combo box by selecting the item whose int Tag
        /// matches; that selection raises the exercise SelectionChanged handler. If no item
        /// matches, nothing changes. With NO_SELECTION the prompt is shown and the chart is
        /// cleared.
        /// </summary>
        private void updateExercises(Side side)
        {
            int selectedExerciseID;
            ComboBox comboBox;

            switch (side)
            {
                case Side.Left:
                    selectedExerciseID = selectedExerciseIDL;
                    comboBox = ComboBox_Exercise_L;
                    break;
                case Side.Right:
                    selectedExerciseID = selectedExerciseIDR;
                    comboBox = ComboBox_Exercise_R;
                    break;
                default:
                    return;
            }

            if (selectedExerciseID != NO_SELECTION)
            {
                foreach (ComboBoxItem item in comboBox.Items)
                {
                    if ((int)item.Tag == selectedExerciseID)
                    {
                        comboBox.SelectedItem = item;
                        return;
                    }
                }
            }
            else
            {
                comboBox.Text = Localization.getText(TextID.choose_exercise);
                resetCanvas(side);
            }
        }

        /// <summary>
        /// Pushes the stored attempt into the combo box by index; selecting raises the attempt
        /// SelectionChanged handler, which reads the enum back from the item's Tag. With
        /// SubExercise.None the prompt is shown and the chart is cleared.
        /// </summary>
        private void updateSubExercises(Side side)
        {
            SubExercise selectedSubExercise;
            ComboBox comboBox;

            switch (side)
            {
                case Side.Left:
                    selectedSubExercise = selectedSubExerciseL;
                    comboBox = ComboBox_SubExercises_L;
                    break;
                case Side.Right:
                    selectedSubExercise = selectedSubExerciseR;
                    comboBox = ComboBox_SubExercises_R;
                    break;
                default:
                    return;
            }

            if (selectedSubExercise != SubExercise.None)
            {
                comboBox.SelectedIndex = (int)selectedSubExercise;
                return;
            }

            comboBox.Text = Localization.getText(TextID.choose_attempt);
            resetCanvas(side);
        }

        /// <summary>
        /// Sets the radios to match the stored axis; Axis.None or any other value unchecks all
        /// three, as setDataLeft/Right rely on when no exercise is chosen. No Click events are
        /// raised, so nothing is recomputed here.
        /// </summary>
        private void updateAxisSelection(Side side)
        {
            switch (side)
            {
                case Side.Left:
                    switch (selectedAxisL)
                    {
                        case Axis.XY:
                            RadioButton_X_L.IsChecked = false;
                            RadioButton_Y_L.IsChecked = false;
                            RadioButton_XY_L.IsChecked = true;
                            break;
                        case Axis.X:
                            RadioButton_X_L.IsChecked = true;
                            RadioButton_Y_L.IsChecked = false;
                            RadioButton_XY_L.IsChecked = false;

                            break;
                        case Axis.Y:
                            RadioButton_X_L.IsChecked = false;
                            RadioButton_Y_L.IsChecked = true;
                            RadioButton_XY_L.IsChecked = false;

                            break;
                        default:
                            RadioButton_X_L.IsChecked = false;
                            RadioButton_Y_L.IsChecked = false;
                            RadioButton_XY_L.IsChecked = false;
                            break;
                    }
                    break;
                case Side.Right:
                    switch (selectedAxisR)
                    {
                        case Axis.XY:
                            RadioButton_X_R.IsChecked = false;
                            RadioButton_Y_R.IsChecked = false;
                            RadioButton_XY_R.IsChecked = true;
                            break;
                        case Axis.X:
                            RadioButton_X_R.IsChecked = true;
                            RadioButton_Y_R.IsChecked = false;
                            RadioButton_XY_R.IsChecked = false;

                            break;
                        case Axis.Y:
                            RadioButton_X_R.IsChecked = false;
                            RadioButton_Y_R.IsChecked = true;
                            RadioButton_XY_R.IsChecked = false;

                            break;
                        default:
                            RadioButton_X_R.IsChecked = false;
                            RadioButton_Y_R.IsChecked = false;
                            RadioButton_XY_R.IsChecked = false;
                            break;
                    }
                    break;
                default:
                    return;
            }

        }

        //set data from the outside
        private void setDataLeft(Dictionary<int, DateTime> exerciseInfo, ParameterProfile profile, int selectedExerciseCounter)
        {
            // Loads the left column. A null dictionary becomes an empty one, and a null profile
            // becomes the 9-parameter default. The profile field is shared, so whichever of
            // setDataLeft/Right runs last decides it.
            if (exerciseInfo != null)
            {
                exerciseInfoL = exerciseInfo;
            }
            else
            {
                exerciseInfoL = new Dictionary<int, DateTime>();
            }

            if (profile != null)
            {
                this.profile = profile;
            }
            else
            {
                this.profile = ParameterProfile.GetDefault_9Parameters();
            }

            // The side is cleared completely before the requested exercise is applied, so nothing
            // from an earlier setData call survives.
            resetResults(Side.Left);
            resetExercise(Side.Left);
            resetSubExercise(Side.Left);
            resetAxisSelection(Side.Left);

            // The requested exercise is used only if it is a key of the dictionary. Example: with
            // keys 12 and 15, counter 15 selects exercise 15, while counter 7 leaves the side at
            // NO_SELECTION with attempts and axes disabled and no results.
            if (exerciseInfoL.ContainsKey(selectedExerciseCounter))
            {
                selectedExerciseIDL = selectedExerciseCounter;
            }
            else
            {
                selectedExerciseIDL = NO_SELECTION;
            }


            // Selecting the combo item fires ComboBox_Exercise_L_SelectionChanged, which blanks
            // the table and chart and enables the controls. selectedSubExerciseL is still None at
            // this point, so that handler only shows the attempt prompt.
            updateExercises(Side.Left);
            if (selectedExerciseIDL != NO_SELECTION)
            {

                setEnableAxisRadioGroup(Side.Left, true);
                ComboBox_SubExercises_L.IsEnabled = true;
                // A freshly loaded exercise starts with all attempts on the XY axis.
                selectedAxisL = Axis.XY;

                selectedSubExerciseL = SubExercise.All;
            }
            else
            {
                // Axis.None makes updateAxisSelection uncheck all three radios, and
                // SubExercise.None makes updateSubExercises show the prompt.
                selectedAxisL = Axis.None;
                selectedSubExerciseL = SubExercise.None;
                setEnableAxisRadioGroup(Side.Left, false);
                ComboBox_SubExercises_L.IsEnabled = false;
            }

            // With SubExercise.All this selects the first attempt item and fires the attempt
            // handler. While busyRenderingContent is true that handler only records the choice,
            // and the explicit updateResults below does the computation.
            updateSubExercises(Side.Left);
            updateAxisSelection(Side.Left);
            // Without an exercise this side shows no results.
            if (selectedExerciseIDL != NO_SELECTION)
            {
                updateResults(Side.Left);
            }
        }

        //set data from the outside
        private void setDataRight(Dictionary<int, DateTime> exerciseInfo, ParameterProfile profile, int selectedExerciseCounter)
        {
            // Mirror of setDataLeft for the right column; it writes the shared profile field again
            // with the same argument.
            if (exerciseInfo != null)
            {
                exerciseInfoR = exerciseInfo;
            }
            else
            {
                exerciseInfoR = new Dictionary<int, DateTime>();
            }
            if (profile != null)
            {
                this.profile = profile;
            }
            else
            {
                this.profile = ParameterProfile.GetDefault_9Parameters();
            }

            resetResults(Side.Right);
            resetExercise(Side.Right);
            resetSubExercise(Side.Right);
            resetAxisSelection(Side.Right);

            if (exerciseInfoR.ContainsKey(selectedExerciseCounter))
            {
                selectedExerciseIDR = selectedExerciseCounter;
            }
            else
            {
                selectedExerciseIDR = NO_SELECTION;
            }


            updateExercises(Side.Right);
            if (selectedExerciseIDR != NO_SELECTION)
            {

                setEnableAxisRadioGroup(Side.Right, true);
                ComboBox_SubExercises_R.IsEnabled = true;
                selectedAxisR = Axis.XY;

                selectedSubExerciseR = SubExercise.All;
            }
            else
            {
                selectedAxisR = Axis.None;
                selectedSubExerciseR = SubExercise.None;
                setEnableAxisRadioGroup(Side.Right, false);
                ComboBox_SubExercises_R.IsEnabled = false;
            }

            updateSubExercises(Side.Right);
            updateAxisSelection(Side.Right);
            if (selectedExerciseIDR != NO_SELECTION)
            {
                updateResults(Side.Right);
            }
        }


        /// <summary>
        /// Fills the left column, then the right one, both with the same profile. The weights are
        /// appended to the tooltips only after both sides are loaded, from the profile that is
        /// stored by then.
        /// </summary>
        public void setData(Dictionary<int, DateTime> exercisesInfoLeft, Dictionary<int, DateTime> exercisesInfoRight, ParameterProfile profile, int selectedExerciseCounterLeft, int selectedExerciseCounterRight)
        {
            setDataLeft(exercisesInfoLeft, profile, selectedExerciseCounterLeft);
            setDataRight(exercisesInfoRight, profile, selectedExerciseCounterRight);

            updateBallonTipsWithWeight();
        }

        #endregion

        private void printCurrentResults()
        {

            // Axis suffix for the left caption, for example " (" plus the localized XY text plus
            // ")"; Axis.None gives an empty suffix.
            string axis_L;

            switch (selectedAxisL)
            {
                case Axis.XY:
                    axis_L = " (" + Localization.getText(TextID.axis_xy) + ")";
                    break;
                case Axis.X:
                    axis_L = " (" + Localization.getText(TextID.axis_x) + ")";
                    break;
                case Axis.Y:
                    axis_L = " (" + Localization.getText(TextID.axis_y) + ")";
                    break;
                default:
                    axis_L = "";
                    break;
            }

            // Same suffix rule for the right caption.
            string axis_R;

            switch (selectedAxisR)
            {
                case Axis.XY:
                    axis_R = " (" + Localization.getText(TextID.axis_xy) + ")";
                    break;
                case Axis.X:
                    axis_R = " (" + Localization.getText(TextID.axis_x) + ")";
                    break;
                case Axis.Y:
                    axis_R = " (" + Localization.getText(TextID.axis_y) + ")";
                    break;
                default:
                    axis_R = "";
                    break;
            }

            // Printing expects the owner to be a MainWindow, and prints only with an exercise and
            // an attempt selected on both sides.
            if (ComboBox_Exercise_L.SelectedItem == null || ComboBox_SubExercises_L.SelectedItem == null ||
                ComboBox_Exercise_R.SelectedItem == null || ComboBox_SubExercises_R.SelectedItem == null)
            {
                return;
            }
            // Each caption is the exercise item text, " - ", the attempt item text and the axis
            // suffix. The results printed are resultDataL/R from the last updateResults; nothing
            // is recomputed here.
            Printing.printPage(
                Printing.getResultPage(resultDataL, resultDataR,
                    ((MainWindow)Owner).ActivePatient,
                    (ComboBox_Exercise_L.SelectedItem as ComboBoxItem).Content.ToString() + " - "
                    + (ComboBox_SubExercises_L.SelectedItem as ComboBoxItem).Content.ToString() + axis_L,
                    (ComboBox_Exercise_R.SelectedItem as ComboBoxItem).Content.ToString() + " - "
                    + (ComboBox_SubExercises_R.SelectedItem as ComboBoxItem).Content.ToString() + axis_R
                    )
                );
        }

        #region eventhandler

        /// <summary>
        /// The guard skips events raised with no selected item, such as those from clearing the
        /// list. A real selection stores the Tag as the exercise ID, blanks the table and chart,
        /// enables the attempt list and axes, and syncs them to the stored fields. Results are
        /// computed here only after the first render; before that, setDataLeft does it.
        /// </summary>
        private void ComboBox_Exercise_L_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                if (!ComboBox_Exercise_L.Items.IsEmpty && ComboBox_Exercise_L.SelectedItem != null)
                {
                    selectedExerciseIDL = (int)(ComboBox_Exercise_L.SelectedItem as ComboBoxItem).Tag;
                    resetResults(Side.Left);

                    ComboBox_SubExercises_L.IsEnabled = true;
                    setEnableAxisRadioGroup(Side.Left, true);

                    resetCanvas(Side.Left);
                    updateSubExercises(Side.Left);
                    updateAxisSelection(Side.Left);

                    if (!busyRenderingContent)
                    {
                        updateResults(Side.Left);
                    }
                }
            }
            catch (Exception ex)
            {
                // On any failure, such as a Tag that is not an int or a failing exercise load, the
                // localized error is shown with the exception message, the side falls back to no
                // exercise and its axes are locked.
                MessageBox.Show(Localization.getText(TextID.error_exercise_load_undefined) + "\n\n" + Localization.getText(TextID.error_description) + ": " + ex.Message, Localization.getText(TextID.messagebox_error), MessageBoxButton.OK, MessageBoxImage.Error);
                selectedExerciseIDL = NO_SELECTION;
                setEnableAxisRadioGroup(Side.Left, false);
            }
        }

        /// <summary>
        /// Mirror of the left exercise handler for the right column, with the same guard and the
        /// same recomputation rule.
        /// </summary>
        private void ComboBox_Exercise_R_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                if (!ComboBox_Exercise_R.Items.IsEmpty && ComboBox_Exercise_R.SelectedItem != null)
                {
                    selectedExerciseIDR = (int)(ComboBox_Exercise_R.SelectedItem as ComboBoxItem).Tag;
                    resetResults(Side.Right);

                    ComboBox_SubExercises_R.IsEnabled = true;
                    setEnableAxisRadioGroup(Side.Right, true);

                    resetCanvas(Side.Right);
                    updateSubExercises(Side.Right);
                    updateAxisSelection(Side.Right);

                    if (!busyRenderingContent)
                    {
                        updateResults(Side.Right);
                    }
                }
            }
            catch (Exception ex)
            {
                // Same fallback as the left side: error message, NO_SELECTION and disabled axes
                // for the right column.
                MessageBox.Show(Localization.getText(TextID.error_exercise_load_undefined) + "\n\n" + Localization.getText(TextID.error_description) + ": " + ex.Message, Localization.getText(TextID.messagebox_error), MessageBoxButton.OK, MessageBoxImage.Error);
                selectedExerciseIDR = NO_SELECTION;
                setEnableAxisRadioGroup(Side.Right, false);
            }

        }

        /// <summary>
        /// Stores the attempt from the item's Tag and, after the first render, recomputes the left
        /// side with the current exercise and axis.
        /// </summary>
        private void ComboBox_SubExercises_L_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                if (!ComboBox_SubExercises_L.Items.IsEmpty && ComboBox_SubExercises_L.SelectedItem != null)
                {
                    selectedSubExerciseL = (SubExercise)(ComboBox_SubExercises_L.SelectedItem as ComboBoxItem).Tag;

                    if (!busyRenderingContent)
                    {
                        updateResults(Side.Left);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(Localization.getText(TextID.error_exercise_load_undefined) + "\n\n" + Localization.getText(TextID.error_description) + ": " + ex.Message, Localization.getText(TextID.messagebox_error), MessageBoxButton.OK, MessageBoxImage.Error);
                // A failed attempt selection falls back to None, so a later updateSubExercises
                // shows the prompt again.
                selectedSubExerciseL = SubExercise.None;
            }
        }

        /// <summary>
        /// Mirror of the left attempt handler for the right column.
        /// </summary>
        private void ComboBox_SubExercises_R_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                if (!ComboBox_SubExercises_R.Items.IsEmpty && ComboBox_SubExercises_R.SelectedItem != null)
                {

                    selectedSubExerciseR = (SubExercise)(ComboBox_SubExercises_R.SelectedItem as ComboBoxItem).Tag;

                    if (!busyRenderingContent)
                    {
                        updateResults(Side.Right);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(Localization.getText(TextID.error_exercise_load_undefined) + "\n\n" + Localization.getText(TextID.error_description) + ": " + ex.Message, Localization.getText(TextID.messagebox_error), MessageBoxButton.OK, MessageBoxImage.Error);
                selectedSubExerciseR = SubExercise.None;
            }
        }

        /// <summary>
        /// Click is raised by user interaction, not by the programmatic IsChecked changes in this
        /// window. The nullable IsChecked is cast to bool and is true once a radio is clicked. The
        /// axis is stored and the side is recomputed at once, without checking
        /// busyRenderingContent.
        /// </summary>
        private void RadioButton_XY_L_Click(object sender, RoutedEventArgs e)
        {
            if ((bool)((RadioButton)sender).IsChecked)
            {
                selectedAxisL = Axis.XY;
                updateResults(Side.Left);
            }
        }

        /// <summary>
        /// Same pattern for the right column's XY radio.
        /// </summary>
        private void RadioButton_XY_R_Click(object sender, RoutedEventArgs e)
        {
            if ((bool)((RadioButton)sender).IsChecked)
            {
                selectedAxisR = Axis.XY;
                updateResults(Side.Right);
            }
        }

        /// <summary>
        /// Same pattern for the X axis on the left side.
        /// </summary>
        private void RadioButton_X_L_Click(object sender, RoutedEventArgs e)
        {
            if ((bool)((RadioButton)sender).IsChecked)
            {
                selectedAxisL = Axis.X;
                updateResults(Side.Left);
            }
        }

        /// <summary>
        /// Same pattern for the X axis on the right side.
        /// </summary>
        private void RadioButton_X_R_Click(object sender, RoutedEventArgs e)
        {
            if ((bool)((RadioButton)sender).IsChecked)
            {
                selectedAxisR = Axis.X;
                updateResults(Side.Right);
            }
        }

        /// <summary>
        /// Same pattern for the Y axis on the left side.
        /// </summary>
        private void RadioButton_Y_L_Click(object sender, RoutedEventArgs e)
        {
            if ((bool)((RadioButton)sender).IsChecked)
            {
                selectedAxisL = Axis.Y;
                updateResults(Side.Left);
            }
        }

        /// <summary>
        /// Same pattern for the Y axis on the right side.
        /// </summary>
        private void RadioButton_Y_R_Click(object sender, RoutedEventArgs e)
        {
            if ((bool)((RadioButton)sender).IsChecked)
            {
                selectedAxisR = Axis.Y;
                updateResults(Side.Right);
            }
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape closes the comparison window from anywhere inside it.
            if (e.Key == Key.Escape)
            {
                this.Close();
            }
        }

        /// <summary>
        /// Only the width is adjusted: a window wider than the work area is moved to the work
        /// area's left edge and shrunk to its width. Example: a 1600-wide window in a 1366-wide
        /// work area gets Width 1366. Height and narrower windows are left alone.
        /// </summary>
        public void resizeWindowIf2Large()
        {
            if (this.Width > SystemParameters.WorkArea.Width)
            {
                this.Left = SystemParameters.WorkArea.Left;
                this.Width = SystemParameters.WorkArea.Width;
            }
        }

        /// <summary>
        /// Runs once the content has first been rendered; from here on, the combo box handlers
        /// recompute results themselves.
        /// </summary>
        private void Window_ContentRendered(object sender, EventArgs e)
        {
            resizeWindowIf2Large();
            busyRenderingContent = false;
        }

        /// <summary>
        /// printCurrentResults returns without printing unless an exercise and an attempt are
        /// selected on both sides.
        /// </summary>
        private void Button_PrintCompareResults_Click(object sender, RoutedEventArgs e)
        {
            printCurrentResults();
        }

        #endregion
    }
}
