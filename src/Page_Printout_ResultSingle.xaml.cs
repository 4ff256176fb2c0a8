/*
 * Builds a printable WPF page for one analysis result and the table rows it shows, then lays out,
 * confirms and prints such a page. The constructor fills patient fields, draws a radar chart,
 * binds rows from Printing.convertResults2DataRows and composes a Title that printPage later shows
 * as the confirmation text. Row objects derive Name and Weight from a parameter id and a weight
 * fraction in a shared base, with id -1 marking the total row; the single and compare variants
 * differ in holding one or two value/class pairs. Name, Weight and the class charts catch their
 * own errors and fall back to "[unknown]", "-" or the chart for -1.
 */
using FirebirdSql.Data.FirebirdClient;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Microsoft.Win32;

namespace melroDor
{
    /// <summary>
    /// Interaction logic for Page_Printout_ResultSingle.xaml
    /// </summary>
    public partial class Page_Printout_ResultSingle : System.Windows.Controls.Page
    {
        /// <summary>
        /// Standard initialize function with content handling.
        /// </summary>
        public Page_Printout_ResultSingle()
        {
            // InitializeComponent must run first so the named elements exist before
            // updateUILocalization writes captions into them; the data constructor reaches both
            // through this().
            InitializeComponent();
            updateUILocalization();
        }

        /// <summary>
        /// An overloaded constructor that expects analysis results and patient data to fill the UI elements on the page.
        /// </summary>
        /// <param name="resultsData">The analysis results data containing all relevant values.</param>
        /// <param name="patientData">The patient data shown in the page header and the additional information.</param>
        public Page_Printout_ResultSingle(AnalysisResults resultsData, Patient patientData, string exerciseDescription)
        : this()
        {
            /// STEP 1: Fill page header with (patient) information.
            TextBlock_PatientName.Text = patientData.NameLast + ", " + patientData.NameFirst;
            // The title built below splits this text at the first " - " into exercise and attempt
            // parts, e.g. "A - 2" gives "A" and "2", so it must contain that separator or
            // Substring throws ArgumentOutOfRangeException.
            Textblock_ExerciseInfo.Text = exerciseDescription;
            
            /// STEP 2: Fill additional (patient) information into the page.
            TextBlock_Patient_Number.Text = patientData.PatientNumber;
            
            // Birthdates in 1900 or earlier are shown as "-".
            if (patientData.Birthdate.Year > 1900)
            {
                TextBlock_Patient_Birthdate.Text = patientData.Birthdate.ToShortDateString();
            }
            else
            {
                TextBlock_Patient_Birthdate.Text = "-";
            }

            // Zero or negative size and weight print "-"; otherwise the unit is appended without a
            // space, e.g. 180 becomes "180cm".
            if (patientData.BodySize > 0)
            {
                TextBlock_Patient_BodySize.Text = patientData.BodySize + "cm";
            }
            else
            {
                TextBlock_Patient_BodySize.Text = "-";
            }

            if (patientData.BodyWeight > 0)
            {
                TextBlock_Patient_BodyWeight.Text = patientData.BodyWeight + "kg";
            }
            else
            {
                TextBlock_Patient_BodyWeight.Text = "-";
            }

            TextBlock_Patient_Text_Diagnosis.Text = patientData.TextDiagnose;
            TextBlock_Patient_Text_Treatment.Text = patientData.TextTreatment;
            TextBlock_Patient_Text_Final.Text = patientData.TextFinalReport;
            
            /// STEP 3: Draw result radarchart.
            CustomRadarChartCanvas tmpLocalRadarChart = new CustomRadarChartCanvas(Canvas_RadarChart);
            // The chart helper only draws onto Canvas_RadarChart and is not kept after the
            // constructor; the table below binds to one row per enabled parameter plus a total
            // row.
            tmpLocalRadarChart.drawChartWithResults(resultsData.ResultDictionary);
            
            /// STEP 4: Fill analysis data into table.
            DataTable.ItemsSource = Printing.convertResults2DataRows(resultsData);
            
            /// STEP 5: Set document (printout) title
            this.Title = Localization.getText(TextID.print_confirm_question) + "\n\n"
                + Localization.getText(TextID.patient) + ":   " + patientData.NameLast + ", " + patientData.NameFirst + "\n"
                + Localization.getText(TextID.exercise) + ":   " + exerciseDescription.Substring(0, exerciseDescription.IndexOf(" - ")) + "\n"
                + Localization.getText(TextID.attempts_single) + ":   " + exerciseDescription.Substring(exerciseDescription.IndexOf(" - ") + 3);
            
        } /// END OF PUBLIC Page_Printout_ResultSingle CONSTRUCTORS


        /// <summary>
        /// Sets only fixed, language-dependent captions; patient values are filled in afterwards by
        /// the data constructor.
        /// </summary>
        private void updateUILocalization()
        {
            DocumentHeader.Text = Localization.getText(TextID.print_single_title);
            
            // Fill in additional information (name, number, birthdate, size and weight)
            TextBlock_Patient_Number_Title.Text = Localization.getText(TextID.patient_information_id);
            TextBlock_Patient_Birthdate_Title.Text = Localization.getText(TextID.patient_information_birthdate);
            TextBlock_Patient_BodySize_Title.Text = Localization.getText(TextID.patient_information_bodysize);
            TextBlock_Patient_BodyWeight_Title.Text = Localization.getText(TextID.patient_information_bodyweight);
            
            TextBlock_Additional_Information.Text = Localization.getText(TextID.print_single_info);
            
            // Fill in diagnosis and therapy notes
            TextBlock_Diagnosis.Text = Localization.getText(TextID.patient_information_diagnosis);
            TextBlock_Treatment.Text = Localization.getText(TextID.patient_information_treatment);
            TextBlock_Final.Text = Localization.getText(TextID.patient_information_final);
            
            // DataTable column header localization
            DataTable.Columns[0].Header = Localization.getText(TextID.parameter);
            // Headers go by column position: indexes 0 to 3 receive parameter, value,
            // classification and weight, and a table with fewer than four columns throws.
            DataTable.Columns[1].Header = Localization.getText(TextID.value);
            DataTable.Columns[2].Header = Localization.getText(TextID.classification);
            DataTable.Columns[3].Header = Localization.getText(TextID.weight);
        }
    } /// END OF CLASS Page_Printout_ResultSingle
    

    /// <summary>
    /// Shared display logic for one printed table row: id selects the parameter text and
    /// weightPercent the weight column.
    /// </summary>
    public class DataRow4PrintingBase
    {
        /// <summary>
        /// Weight as a fraction, e.g. 0.25 for 25 percent; values not above Analysis.defaultValue
        /// show no weight.
        /// </summary>
        protected double weightPercent;
        /// <summary>
        /// Parameter number; any negative value marks the total row.
        /// </summary>
        protected int id;

        public string Name
        {
            get
            {
                try
                {
                    // Negative ids, such as the -1 added after all parameters, show the localized
                    // total label instead of a parameter lookup.
                    if (id < 0)
                    {
                        return Localization.getText(TextID.total);
                    }
                    else
                    {
                        // Non-negative ids show the parameter number and name separated by a
                        // space.
                        return ParameterStrings.GetNumber(id) + " " + ParameterStrings.GetName(id);
                    }
                }
                catch
                {
                    // Any exception from the localization or parameter lookups becomes this fixed
                    // label, so reading the row never fails here.
                    return "[unknown]";
                }
            }
        }

        public string Weight
        {
            get
            {
                try
                {
                    if (this.weightPercent > Analysis.defaultValue)
                    {
                        // The fraction is scaled to percent with two decimals in the current
                        // culture, e.g. 0.125 gives "12.50%".
                        return String.Format("{0:0.00}", this.weightPercent * 100.0) + "%";
                    }
                    else
                    {
                        return "-";
                    }
                }
                catch
                {
                    return "-";
                }
            }
        }

        protected Canvas getRectangleChart(double value)
        {
            // The chart for -1 is built first as a fallback, so a value whose chart throws still
            // yields a canvas; an exception from this fallback call itself is not caught.
            Canvas resultCanvas = CustomRectangleChart.getRectangleChart(-1);
            try
            {
                resultCanvas = CustomRectangleChart.getRectangleChart(value);
            }
            catch { }
            return resultCanvas;
        }
    } /// END OF CLASS DataRow4PrintingBase
    

    /// <summary>
    /// One row of the single-result table, holding one raw value and one class value beside the
    /// base id and weight.
    /// </summary>
    public class DataRow4PrintingSingle : DataRow4PrintingBase
    {
        private double rawValue;
        private double classValue;
        
        /// STEP 1: Normal properties for Value, Classification and Class as rectangle.
        public string RawValue { get { return ParameterStrings.GetFormatedValue(this.id, this.rawValue); } }
        /// <summary>
        /// A new chart canvas is built on every read of this property.
        /// </summary>
        public Canvas ClassRectangle { get { return getRectangleChart(this.classValue); } }
        
        /// STEP 2: Default constructor with default values.
        public DataRow4PrintingSingle()
            : base()
        {
            // Id -1 makes the default row render as the total row.
            this.id = -1;
            this.rawValue = Analysis.defaultValue;
            this.classValue = Analysis.defaultValue;
            this.weightPercent = Analysis.defaultValue;
        } /// END OF PUBLIC CONSTRUCTOR DataRow4PrintingSingle
        
        /// STEP 2: Overloaded constructor taking the parameter (as number) and its values in one step.
        public DataRow4PrintingSingle(int parameterID, double rawValue, double classValue, double weightInPercentage)
            : base()
        {
            // Values are stored unchanged; formatting happens only when the getters are read.
            this.id = parameterID;
            this.rawValue = rawValue;
            this.classValue = classValue;
            this.weightPercent = weightInPercentage;
        } /// END OF PUBLIC CONSTRUCTOR DataRow4PrintingSingle
        

        /// STEP 2: Overloaded constructor taking the parameter (as ParameterID) and its values in one step.
        public DataRow4PrintingSingle(ParameterID parameterID, double rawValue, double classValue, double weightInPercentage)
            : this((int)parameterID, rawValue, classValue, weightInPercentage)
        { } /// END OF PUBLIC CONSTRUCTOR DataRow4PrintingSingle
    } /// END OF CLASS DataRow4PrintingSingle
    

    /// <summary>
    /// Same as the single row but with left and right values for comparing two results; id and
    /// weight are shared by both sides.
    /// </summary>
    public class DataRow4PrintingCompare : DataRow4PrintingBase
    {
        private double rawValueLeft;
        private double rawValueRight;
        private double classValueLeft;
        private double classValueRight;
        
        /// STEP 1: Two sets of normal properties for Value, Classification and Class as rectangle for both sides.
        public string RawValueLeft   { get { return ParameterStrings.GetFormatedValue(this.id, this.rawValueLeft); } }
        public string RawValueRight  { get { return ParameterStrings.GetFormatedValue(this.id, this.rawValueRight); } }
        /// <summary>
        /// Each side's class is drawn as its own chart, freshly built on every read.
        /// </summary>
        public Canvas ClassRectangleLeft  { get { return getRectangleChart(this.classValueLeft); } }
        public Canvas ClassRectangleRight { get { return getRectangleChart(this.classValueRight); } }
        
        /// STEP 2: Default constructor with default values.
        public DataRow4PrintingCompare()
            : base()
        {
            this.rawValueLeft = Analysis.defaultValue;
            this.rawValueRight = Analysis.defaultValue;
            this.classValueLeft = Analysis.defaultValue;
            this.classValueRight = Analysis.defaultValue;
            this.weightPercent = Analysis.defaultValue;
        } /// END OF PUBLIC CONSTRUCTOR DataRow4PrintingCompare
        
        /// STEP 2: Overloaded constructor taking the parameter (as number) and its values in one step.
        public DataRow4PrintingCompare(int parameterID, double rawValueLeft, double rawValueRight, double classValueLeft, double classValueRight, double weightInPercentage)
            : base()
        {
            this.id = parameterID;
            this.rawValueLeft = rawValueLeft;
            this.rawValueRight = rawValueRight;
            this.classValueLeft = classValueLeft;
            this.classValueRight = classValueRight;
            this.weightPercent = weightInPercentage;
        } /// END OF PUBLIC CONSTRUCTOR DataRow4PrintingCompare
        

        /// STEP 2: Overloaded constructor taking the parameter (as ParameterID) and its values in one step.
        public DataRow4PrintingCompare(ParameterID parameterID, double rawValueLeft, double rawValueRight, double classValueLeft, double classValueRight, double weightInPercentage)
            : this((int)parameterID, rawValueLeft, rawValueRight, classValueLeft, classValueRight, weightInPercentage)
        { } /// END OF PUBLIC CONSTRUCTOR DataRow4PrintingCompare
    } /// END OF CLASS DataRow4PrintingCompare


    class Printing
    {
        /// <summary>
        /// Builds the single-result rows: one per parameter enabled in the result's profile,
        /// visited in ascending ParameterID value order as Enum.GetValues returns them, followed by
        /// a total row.
        /// </summary>
        public static List<DataRow4PrintingSingle> convertResults2DataRows(AnalysisResults resultData)
        {
            List<DataRow4PrintingSingle> resultList = new List<DataRow4PrintingSingle>();
            foreach (ParameterID id in Enum.GetValues(typeof(ParameterID)))
            {
                if (resultData.Profil.GetParameter(id).IsEnable)
                {
                    switch (id)
                    {
                        // The two percent parameters take their shown value from CountPercent10 or
                        // CountPercent15 instead of the parameter data's Value; the class still
                        // comes from the parameter data.
                        case ParameterID.Percent10:
                            resultList.Add(
                                new DataRow4PrintingSingle(id, resultData.CountPercent10, resultData.getParameterData(id).ClassRaw, resultData.Profil.GetParameterWeightPercentage(id))
                            );
                            break;
                        case ParameterID.Percent15:
                            resultList.Add(
                                new DataRow4PrintingSingle(id, resultData.CountPercent15, resultData.getParameterData(id).ClassRaw, resultData.Profil.GetParameterWeightPercentage(id))
                            );
                            break;
                        // Other parameters use the stored Value and ClassRaw without checking
                        // IsValid.
                        default:
                            resultList.Add(
                                new DataRow4PrintingSingle(id, resultData.getParameterData(id).Value, resultData.getParameterData(id).ClassRaw, resultData.Profil.GetParameterWeightPercentage(id))
                            );
                            break;
                    }
                }
            }
            // The total row uses id -1 and TotalRaw as both value and class, with weight 1.0,
            // which Weight shows as "100.00%" when that is above Analysis.defaultValue.
            resultList.Add(new DataRow4PrintingSingle(-1, resultData.TotalRaw, resultData.TotalRaw, 1.0));
            return resultList;
        } /// END OF PUBLIC static convertResults2DataRows


        /// <summary>
        /// Builds comparison rows in the same order; only the left profile decides which parameters
        /// appear and supplies the weight, while the right result is read for the same ids.
        /// </summary>
        public static List<DataRow4PrintingCompare> convertResults2DataRows(AnalysisResults resultDataLeft, AnalysisResults resultDataRight)
        {
            List<DataRow4PrintingCompare> resultList = new List<DataRow4PrintingCompare>();
            // Reused each iteration; both branches below assign all four before they are passed
            // on.
            double leftValue, rightValue, leftClass, rightClass;
            foreach (ParameterID id in Enum.GetValues(typeof(ParameterID)))
            {
                if (resultDataLeft.Profil.GetParameter(id).IsEnable)
                {
                    switch (id)
                    {
                        // Percent rows take both counts directly, without an IsValid check.
                        case ParameterID.Percent10:
                            resultList.Add(
                                new DataRow4PrintingCompare(
                                    id, resultDataLeft.CountPercent10, resultDataRight.CountPercent10, resultDataLeft.getParameterData(id).ClassRaw, resultDataRight.getParameterData(id).ClassRaw, resultDataLeft.Profil.GetParameterWeightPercentage(id)
                                )
                            );
                            break;
                        case ParameterID.Percent15:
                            resultList.Add(
                                new DataRow4PrintingCompare(
                                    id, resultDataLeft.CountPercent15, resultDataRight.CountPercent15, resultDataLeft.getParameterData(id).ClassRaw, resultDataRight.getParameterData(id).ClassRaw, resultDataLeft.Profil.GetParameterWeightPercentage(id)
                                )
                            );
                            break;
                        default:
                            // Each side is checked separately: an invalid side gets
                            // Analysis.defaultValue for both value and class, so one side can show
                            // data while the other shows defaults.
                            if (resultDataLeft.getParameterData(id).IsValid)
                            {
                                leftValue = resultDataLeft.getParameterData(id).Value;
                                leftClass = resultDataLeft.getParameterData(id).ClassRaw;
                            }
                            else
                            {
                                leftValue = Analysis.defaultValue;
                                leftClass = Analysis.defaultValue;
                            }
                            if (resultDataRight.getParameterData(id).IsValid)
                            {
                                rightValue = resultDataRight.getParameterData(id).Value;
                                rightClass = resultDataRight.getParameterData(id).ClassRaw;
                            }
                            else
                            {
                                rightValue = Analysis.defaultValue;
                                rightClass = Analysis.defaultValue;
                            }
                            resultList.Add(
                                new DataRow4PrintingCompare(
                                    id, leftValue, rightValue, leftClass, rightClass, resultDataLeft.Profil.GetParameterWeightPercentage(id)
                                )
                            );
                            break;
                    }
                }
            }
            // The total row mirrors the single version, with each side's TotalRaw as both its
            // value and its class.
            resultList.Add(new DataRow4PrintingCompare(-1, resultDataLeft.TotalRaw, resultDataRight.TotalRaw, resultDataLeft.TotalRaw, resultDataRight.TotalRaw, 1.0));
            return resultList;
        } /// END OF PUBLIC static convertResults2DataRows

        /// <summary>
        /// Creates the page the caller then passes to printPage; the page's Title becomes the print
        /// confirmation text.
        /// </summary>
        public static Page getResultPage(AnalysisResults results, Patient patientInfo, string exerciseDescription)
        {
            return new Page_Printout_ResultSingle(results, patientInfo, exerciseDescription);
        } /// END OF PUBLIC static Page getResultPage (Single)
        
        /// <summary>
        /// Comparison counterpart, passing both results and both exercise descriptions.
        /// </summary>
        public static Page getResultPage(AnalysisResults resultsDataLeft, AnalysisResults resultsDataRight, Patient patientInfo, string exerciseDescriptionLeft, string exerciseDescriptionRight)
        {
            return new Page_Printout_ResultCompare(resultsDataLeft, resultsDataRight, patientInfo, exerciseDescriptionLeft, exerciseDescriptionRight);
        } /// END OF PUBLIC static Page getResultPage (Compare)

        /// <summary>
        /// Shows the printer dialog, lays the page out to the chosen printer's printable area, asks
        /// for confirmation and only then prints.
        /// </summary>
        public static void printPage(Page page2Print)
        {
            PrintDialog printDlg = new PrintDialog();
            // ShowDialog returns a nullable bool, so comparing with true treats both false and
            // null as cancel.
            if (printDlg.ShowDialog() == true)
            {
                /// STEP 1: Reformat the page (documnet) to fit the printer size.
                page2Print.Measure(new Size(printDlg.PrintableAreaWidth, printDlg.PrintableAreaHeight));
                // A page that has not been laid out has no size, so Measure against the printable
                // area and Arrange at the origin with the measured size give PrintVisual a
                // laid-out visual.
                page2Print.Arrange(new Rect(new Point(0.0d, 0.0d), page2Print.DesiredSize));

                // For the single page the message is the Title composed in its constructor
                // (question, patient, exercise, attempt), under the localized confirm caption.
                MessageBoxResult confirmingResult = MessageBox.Show( page2Print.Title, Localization.getText(TextID.print_confirm_title), MessageBoxButton.OKCancel);
                
                if (confirmingResult == MessageBoxResult.OK)
                {
                    // The localized main window title names the print job.
                    printDlg.PrintVisual(page2Print, Localization.getText(TextID.window_main_title));
                }
            }
        } /// END OF PUBLIC static void printPage

    } /// END OF CLASS Printing

} /// END OF NAMESPACE melroDor
