#region Imports

using System;
using System.Windows;
using System.Windows.Controls;

#endregion

namespace melroDor
{
    /// <summary>
    /// Logik-Interaktion für Page_Printout_ResultCompare.xaml
    /// </summary>
    public partial class Page_Printout_ResultCompare : Page
    {
        public Page_Printout_ResultCompare()
        {
            InitializeComponent();
            // Runs before any data is set, so the headers and column titles are localized even
            // when the parameterless constructor is used alone.
            updateUILocalization();
        }

        public Page_Printout_ResultCompare(AnalysisResults resultsDataLeft, AnalysisResults resultsDataRight, Patient patientData, String exerciseDescriptionLeft, String exerciseDescriptionRight)
            : this()
        {
            TextBlock_PatientName.Text = patientData.NameLast + ", " + patientData.NameFirst;

            Textblock_ExerciseInfo_Left.Text = "#1 " + exerciseDescriptionLeft;
            Textblock_ExerciseInfo_Right.Text = "#2 " + exerciseDescriptionRight;

            TextBlock_Patient_Number.Text = patientData.PatientNumber;
            // Birth years up to 1900 are treated as unset and shown as "-". The date is shown in
            // the current culture's short form, without a time.
            TextBlock_Patient_Birthdate.Text = (patientData.Birthdate.Year        > 1900) ? patientData.Birthdate.ToShortDateString() : "-";
            // Zero or negative sizes and weights are shown as "-" rather than as measurements.
            TextBlock_Patient_BodySize.Text = (patientData.BodySize   > 0 ) ? patientData.BodySize.ToString() + "cm"        : "-";
            TextBlock_Patient_BodyWeight.Text = (patientData.BodyWeight > 0 ) ? patientData.BodyWeight.ToString() + "kg"      : "-";
            
            // Draw the spider charts for the respective legs.
            CustomRadarChartCanvas chartLeft  = new CustomRadarChartCanvas(Canvas_RadarChart_Left);
            CustomRadarChartCanvas chartRight = new CustomRadarChartCanvas(Canvas_RadarChart_Right);
            // The left chart always shows measurement #1 and the right chart measurement #2,
            // matching the "#1" and "#2" labels in the table headers.
            chartLeft.drawChartWithResults(resultsDataLeft.ResultDictionary);
            chartRight.drawChartWithResults(resultsDataRight.ResultDictionary);

            // Convert results to printout datagrid table.
            DataTable.ItemsSource = Printing.convertResults2DataRows(resultsDataLeft, resultsDataRight);

            // The page Title carries the confirmation prompt text, built with the active language.
            // Each description is expected to look like "exercise - attempt". The part before the
            // first " - " becomes the exercise and the part after it becomes the attempt. Example:
            // "2026-03-04 - 2" gives "2026-03-04" and "2". A description with no " - " makes
            // Substring throw ArgumentOutOfRangeException.
            Title = Localization.getText(TextID.print_confirm_question)
                + "\n" + "" 
                + "\n" + Localization.getText(TextID.patient) + ":   " + patientData.NameLast + ", " + patientData.NameFirst
                + "\n" 
                + "\n" + Localization.getText(TextID.exercise) + " #1:   " + exerciseDescriptionLeft.Substring(0, exerciseDescriptionLeft.IndexOf(" - "))
                + "\n" + Localization.getText(TextID.attempts_single) + " #1:   " + exerciseDescriptionLeft.Substring(exerciseDescriptionLeft.IndexOf(" - ") + 3)
                + "\n" 
                + "\n" + Localization.getText(TextID.exercise) + " #2:   " + exerciseDescriptionRight.Substring(0, exerciseDescriptionRight.IndexOf(" - "))
                + "\n" + Localization.getText(TextID.attempts_single) + " #2:   " + exerciseDescriptionRight.Substring(exerciseDescriptionRight.IndexOf(" - ") + 3);
        }


        private void updateUILocalization()
        {
            DocumentHeader.Text = Localization.getText(TextID.print_compare_title);

            TextBlock_Patient_Number_Title.Text     = Localization.getText(TextID.patient_information_id);
            TextBlock_Patient_Birthdate_Title.Text  = Localization.getText(TextID.patient_information_birthdate);
            TextBlock_Patient_BodySize_Title.Text   = Localization.getText(TextID.patient_information_bodysize);
            TextBlock_Patient_BodyWeight_Title.Text = Localization.getText(TextID.patient_information_bodyweight);

            // Column indexes follow the DataGridTextColumn order in the XAML. Reordering the
            // columns there means changing these headers too.
            DataTable.Columns[0].Header = Localization.getText(TextID.parameter);
            DataTable.Columns[1].Header = Localization.getText(TextID.value)   + " #1";
            DataTable.Columns[2].Header = Localization.getText(TextID.classification) + " #1";
            DataTable.Columns[3].Header = Localization.getText(TextID.classification)  + " #2";
            DataTable.Columns[4].Header = Localization.getText(TextID.value)   + " #2";
            DataTable.Columns[5].Header = Localization.getText(TextID.weight);

        }

    }
}
