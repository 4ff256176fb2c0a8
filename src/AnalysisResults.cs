/*
 * Grades one measured curve or a set of curves. It computes several coefficients per curve, maps
 * each to a class through a ParameterProfile, and combines the classes into a weighted total.
 * ResultParameter holds one coefficient's value and raw class; anything not above
 * Analysis.defaultValue marks that parameter as unset. AnalysisResults builds its result
 * bottom-up: the curve constructor scores one curve, the sub-exercise constructor scores its X
 * and/or Y curve, and the list and exercise constructors score every sub-exercise. Each level
 * above a single curve averages its children in uniteSubResults and then grades the averages in
 * setClassResults. The static get chooses which sub-exercises enter that chain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace melroDor
{
    // ###########################################################
    // ###################### RESULT KLASSE
    // ###########################################################
    // fasst parameter zusammen
    public class ResultParameter
    {
        private Double resultValue;
        private Double classRaw;

        // get set value
        public Double Value
        {
            get
            { return resultValue; }
            set
            {
                // Any value not strictly above Analysis.defaultValue, including defaultValue
                // itself, is stored as defaultValue. IsValid then treats the parameter as unset.
                if (value > Analysis.defaultValue)
                {
                    resultValue = value;
                }
                else
                { resultValue = Analysis.defaultValue; }
            }
        }

        // get set class
        public Double ClassRaw
        {
            get
            {
                return classRaw;
            }
            set
            {
                // Same clamp as Value, so a raw class at or below the default also leaves the
                // parameter invalid.
                if (value > Analysis.defaultValue)
                {
                    classRaw = value;
                }
                else
                { classRaw = Analysis.defaultValue; }
            }
        }

        // get classRounded (read-only)
        public int ClassRounded
        {
            get
            {
                // Buckets the raw class into 0 to 3. For example, 0.4 gives 0, exactly 1.0 gives
                // 1, 2.7 gives 2, and 3.0 or more gives 3. The value 1 is reached only when
                // classRaw equals 1.
                if (classRaw > 1 && classRaw < 3)
                    return 2;
                else if (classRaw >= 3)
                    return 3;
                else if (classRaw < 1)
                    return 0;
                else
                    return 1;
            }
        }

        /// <summary>
        /// A fresh parameter starts at the default for both numbers, so it reports IsValid false
        /// until both are set higher.
        /// </summary>
        public ResultParameter()
        {
            resultValue = Analysis.defaultValue;
            classRaw = Analysis.defaultValue;
        }

        /// <summary>
        /// Unlike the property setters, this constructor stores both numbers without the
        /// defaultValue clamp.
        /// </summary>
        public ResultParameter(Double value, Double classRaw)
        {
            resultValue = value;
            this.classRaw = classRaw;
        }

        // determine if value was initialized and is valid
        public bool IsValid
        {
            get
            {
                try
                {
                    // A parameter counts only when both its value and its raw class were raised
                    // above the default. A set value without a grade is still invalid.
                    if (this.Value > Analysis.defaultValue && this.ClassRaw > Analysis.defaultValue) { return true; }
                    else { return false; }
                }
                catch { return false; }
            }
        }
    }

    // ###########################################################
    // ###################### ANALYSIS KLASSE
    // ###########################################################
    public class AnalysisResults
    {
        // ###########################################################
        private List<ResultParameter> listResultParameters;
        /// <summary>
        /// Decides which parameters are enabled, their weights for the total, and how each value
        /// maps to a raw class.
        /// </summary>
        private ParameterProfile activeProfile;
        /// <summary>
        /// For a single curve this is 0 or 1, taken from the P thresholds. After uniteSubResults it
        /// holds the sum over all child results.
        /// </summary>
        private int counterP10;
        private int counterP15;
        /// <summary>
        /// Number of analysed curves: 1 for a single curve, summed over the sub-results in
        /// uniteSubResults. The counters above are scaled by it.
        /// </summary>
        private int countCurves;

        public int CountPercent10 { get { return counterP10; } }
        public int CountPercent15 { get { return counterP15; } }

        // ###########################################################
        // get total result
        public double TotalRaw
        {
            get { return getTotalClassRaw(); }
        }

        // get total smoothed result
        public double TotalSmooth
        {
            get { return getTotalClassRounded(); }
        }

        public ParameterProfile Profil { get { return activeProfile; } }

        /// <summary>
        /// Builds a fresh map on each read. It holds only parameters that are enabled in the
        /// profile and valid, with their raw class as the value.
        /// </summary>
        public Dictionary<string, double> ResultDictionary
        {
            get
            {
                Dictionary<string, double> tDictionary = new Dictionary<string, double>();
                foreach (ResultParameter data in listResultParameters)
                {
                    // ResultParameter does not override Equals, so IndexOf matches by reference.
                    // Each entry is a separate object, so this yields the loop position, which
                    // equals the ParameterID value.
                    ParameterID parameterID = (ParameterID)listResultParameters.IndexOf(data);
                    if (activeProfile.GetParameter(parameterID).IsEnable && data.IsValid)
                    {
                        // The key comes from ParameterStrings for that ID, not from the enum name.
                        tDictionary.Add(ParameterStrings.GetNumber(parameterID), data.ClassRaw);
                    }
                }
                return tDictionary;
            }
        }

        // ###########################################################
        // ##################### Konstruktoren #######################

        // Default - Mean Profile, empty ResultData
        public AnalysisResults()
        { init(); }

        // init ResultData
        private void init()
        {
            // Starts from a default profile; every constructor except the parameterless one
            // replaces it right after calling init.
            activeProfile = new ParameterProfile();
            listResultParameters = new List<ResultParameter>();
            // One entry per enum name, so a list position equals (int)ParameterID. This holds only
            // while the enum values run from 0 without gaps.
            for (int i = 0; i < Enum.GetNames(typeof(ParameterID)).Length; i++)
            { listResultParameters.Add(new ResultParameter()); }
            // init does not touch countCurves, so a reset inside a catch keeps whatever curve
            // count was already set.
            counterP10 = 0;
            counterP15 = 0;
        }

        /// <summary>
        /// Chooses the input from inputSubExercise. All analyses every sub-exercise, OnlyRight and
        /// OnlyLeft analyse the list from getMultipleSubExercise, and each numbered attempt
        /// analyses one sub-exercise from getSingleSubExercise.
        /// </summary>
        public static AnalysisResults get(MinimalExercise inputExercise, SubExercise inputSubExercise,
                                 Axis inputAxis, ParameterProfile inputProfile)
        {
            switch (inputSubExercise)
            {
                case SubExercise.All:
                    {
                        return new AnalysisResults(inputExercise, inputAxis, inputProfile);
                    }
                case SubExercise.OnlyRight:
                    {
                        return new AnalysisResults(inputExercise.getMultipleSubExercise(SubExercise.OnlyRight), inputAxis, inputProfile);
                    }
                case SubExercise.OnlyLeft:
                    {
                        return new AnalysisResults(inputExercise.getMultipleSubExercise(SubExercise.OnlyLeft), inputAxis, inputProfile);
                    }
                case SubExercise.Attempt_1_RL:
                case SubExercise.Attempt_2_LL:
                case SubExercise.Attempt_3_RL:
                case SubExercise.Attempt_4_LL:
                case SubExercise.Attempt_5_RL:
                case SubExercise.Attempt_6_LL:
                case SubExercise.Attempt_7_RL:
                case SubExercise.Attempt_8_LL:
                case SubExercise.Attempt_9_RL:
                case SubExercise.Attempt_10_LL:
                    {
                        return new AnalysisResults(inputExercise.getSingleSubExercise(inputSubExercise),
                                                      inputAxis, inputProfile);
                    }
                // Any other selector returns an empty result with the default profile, so every
                // parameter is invalid and TotalRaw is 0.
                default:
                    { return new AnalysisResults(); }
            }
        }

        // ###########################################################
        // Konstruktor um alle Subversuche einer Übung zu analysieren
        public AnalysisResults(MinimalExercise exercise, int axis, ParameterProfile profile)
            : this(exercise.SubExercises, axis, profile)
        { }

        // ###########################################################
        // Konstruktor um eine Liste von Subversuchen zu analysieren
        public AnalysisResults(List<MinimalSubExercise> listSubExercise, int axis, ParameterProfile profile)
        {
            // init runs before the profile is assigned, because init would otherwise overwrite the
            // passed profile with a default one.
            init();
            activeProfile = profile;
            List<AnalysisResults> listSubResults = new List<AnalysisResults>();
            // Each sub-exercise is analysed on its own first; uniteSubResults then averages those
            // results, and it uses this object's profile to filter them.
            foreach (MinimalSubExercise subExercise in listSubExercise)
            { listSubResults.Add(new AnalysisResults(subExercise, axis, profile)); }
            uniteSubResults(listSubResults);
        }
        // ###########################################################
        // Konstruktor um SubExercise direkt zu analysieren
        public AnalysisResults(MinimalSubExercise subExercise, int axis, ParameterProfile profile)
        {
            init();
            activeProfile = profile;
            List<AnalysisResults> listSubResults = new List<AnalysisResults>();
            switch (axis)
            {
                // XY analyses both curves, so this sub-exercise adds 2 to countCurves; X or Y
                // alone adds 1.
                case (int)Axis.XY:
                    {
                        listSubResults.Add(new AnalysisResults(subExercise.curveX, profile));
                        listSubResults.Add(new AnalysisResults(subExercise.curveY, profile));
                        break;
                    }
                case (int)Axis.X:
                    {
                        listSubResults.Add(new AnalysisResults(subExercise.curveX, profile));
                        break;
                    }
                case (int)Axis.Y:
                    {
                        listSubResults.Add(new AnalysisResults(subExercise.curveY, profile));
                        break;
                    }
                // With an unknown axis the constructor ends before uniteSubResults. All parameters
                // stay at their defaults and countCurves stays 0, so a parent adds nothing for
                // this sub-exercise.
                default:
                    { return; }
            }
            uniteSubResults(listSubResults);
        }
        // Konstruktor um einzelne Kurven direkt zu analysieren - PFAD 1
        public AnalysisResults(List<Point> curvePoints, ParameterProfile profile)
        {
            init();
            activeProfile = profile;
            // The count is set before any check, so a curve rejected below still counts as one
            // curve when a parent scales the counters.
            countCurves = 1;
            // Konvertiere Kurve in Punkte von Hoch- und Tiefpunkten
            List<Point> peakPoints = Analysis.getPeakPoints(curvePoints);
            // Extrahiere Hochpunkte
            List<Point> maximaPoints = Analysis.getMaximaPoints(peakPoints);
            // WENN das globale Maximum zu spät liegt, breche ab
            if (Analysis.getGlobalMaxIndex(maximaPoints) > maximaPoints.Count - 2) { return; } // kurve ist defekt

            // ParameterWerte eintragen
            try
            {
                // Reached only when the global maximum's index is at most Count - 2, so it is not
                // the last maxima point. For example, with 5 maxima an index of 4 exceeds 3 and
                // ends the constructor with every parameter unset. Any exception in this block
                // triggers the catch, which reruns init and restores the profile; all parameters
                // become invalid while countCurves stays 1.
                listResultParameters[(int)ParameterID.b1].Value = Analysis.getCoefficient_b1(peakPoints);
                listResultParameters[(int)ParameterID.b2].Value = Analysis.getCoefficient_b2(peakPoints);
                listResultParameters[(int)ParameterID.b3].Value = Analysis.getCoefficient_b3(peakPoints);
                listResultParameters[(int)ParameterID.Q].Value = Analysis.getCoefficient_Q(peakPoints);
                listResultParameters[(int)ParameterID.P].Value = Analysis.getCoefficient_P(peakPoints);
                listResultParameters[(int)ParameterID.Diff2Ideal].Value = Analysis.getCoefficient_Diff2Ideal(Analysis.getCoverCurveUpper(peakPoints),
                                                                                                       Analysis.getCoverCurveLower(peakPoints),
                                                                                                       Analysis.getIdealCoverCurve(20, true),
                                                                                                       Analysis.getIdealCoverCurve(20, false));
                // ########################################################################
                // WENN in der "verarbeiteten" vorschwingkurve ein verligang bei 0.1 m/s² gibt, counter_X=1
                if (listResultParameters[(int)ParameterID.P].Value < 10)
                { counterP10 = 1; }
                else { counterP10 = 0; }
                // WENN in der "verarbeiteten" vorschwingkurve ein verligang bei 0.15 m/s² gibt, counter_X=1
                if (listResultParameters[(int)ParameterID.P].Value > 15)
                { counterP15 = 1; }
                else { counterP15 = 0; }
                // Eintrag der zählerdaten
                listResultParameters[(int)ParameterID.Percent10].Value = counterP10;
                // counterP10 is 1 when P is below 10, and counterP15 is 1 when P is above 15. A P
                // of 12 sets neither, while a P of 8 gives 1 and 0. Both counters are also written
                // as the Percent10 and Percent15 values.
                listResultParameters[(int)ParameterID.Percent15].Value = counterP15;
                // set class
                setClassResults(1);    // 1 subversuch
            }
            catch { init(); activeProfile = profile; }
        }

        // ###########################################################
        // Hilfs-Konstruktoren, rufen zugeordnete Konstruktoren auf
        public AnalysisResults(MinimalExercise exercise, Axis axis, ParameterProfile profile)
            : this(exercise, (int)axis, profile)
        { }

        public AnalysisResults(List<MinimalSubExercise> listSubExercise, Axis axis, ParameterProfile profile)
            : this(listSubExercise, (int)axis, profile)
        { }

        public AnalysisResults(MinimalSubExercise subExercise, Axis axis, ParameterProfile profile)
            : this(subExercise, (int)axis, profile)
        { }

        // *************************************************************
        // vereinige sub results
        private void uniteSubResults(List<AnalysisResults> listSubResults)
        {
            // Holds, per parameter, how many child results contributed a value; this is the
            // divisor for the average.
            List<int> listCount = new List<int>();
            foreach (ParameterID element in Enum.GetValues(typeof(ParameterID)))
            { listCount.Add(0); }

            foreach (AnalysisResults subResult in listSubResults)
            {
                foreach (ParameterID parameterID in Enum.GetValues(typeof(ParameterID)))
                {
                    // A child value is summed only if that child has it valid and the profile
                    // enables it. A disabled parameter therefore stays at its default and is
                    // invalid here too.
                    if (subResult.getParameterData(parameterID).IsValid && activeProfile.GetParameter(parameterID).IsEnable)
                    {
                        listResultParameters[(int)parameterID].Value += subResult.getParameterData(parameterID).Value;
                        listCount[(int)parameterID]++;
                    }
                }
                // Counters are summed, not averaged. For example, 3 curves with P below 10 out of
                // 10 curves give counterP10 = 3.
                if (subResult.CountPercent10 >= 0)
                { counterP10 += subResult.CountPercent10; }
                if (subResult.CountPercent15 >= 0)
                { counterP15 += subResult.CountPercent15; }
                // Curve counts add up through the levels, so 10 sub-exercises analysed on XY give
                // 20.
                countCurves += subResult.countCurves;
            }
            // mach mittelwert
            foreach (int i in Enum.GetValues(typeof(ParameterID)))
            {
                // Divides each sum by its own count. For example, b1 values 2, 4 and 6 from three
                // valid children give 4. Percent10 and Percent15 are skipped because they hold the
                // summed counters, and a count of 0 is skipped to avoid dividing by zero.
                if (i != (int)ParameterID.Percent10 && i != (int)ParameterID.Percent15 && listCount[i] > 0)
                { listResultParameters[i].Value /= listCount[i]; }
            }
            // counter bestimmen
            listResultParameters[(int)ParameterID.Percent10].Value = counterP10;
            // The counters overwrite whatever the loop left in the Percent entries, and
            // setClassResults then grades using the total curve count.
            listResultParameters[(int)ParameterID.Percent15].Value = counterP15;
            // class
            setClassResults(countCurves);
        }

        // *************************************************************
        // setzt klassenWerte (nach jeder änderung neu aufrufen)
        private void setClassResults(int curveCount)
        {
            // Grades each averaged value through the profile. It must run after every Value is
            // final, because nothing recomputes a class when a value changes later.
            listResultParameters[(int)ParameterID.b1].ClassRaw = activeProfile.GetParameter(ParameterID.b1).getClassRaw(listResultParameters[(int)ParameterID.b1].Value);
            listResultParameters[(int)ParameterID.b2].ClassRaw = activeProfile.GetParameter(ParameterID.b2).getClassRaw(listResultParameters[(int)ParameterID.b2].Value);
            listResultParameters[(int)ParameterID.b3].ClassRaw = activeProfile.GetParameter(ParameterID.b3).getClassRaw(listResultParameters[(int)ParameterID.b3].Value);
            listResultParameters[(int)ParameterID.Q].ClassRaw = activeProfile.GetParameter(ParameterID.Q).getClassRaw(listResultParameters[(int)ParameterID.Q].Value);
            listResultParameters[(int)ParameterID.P].ClassRaw = activeProfile.GetParameter(ParameterID.P).getClassRaw(listResultParameters[(int)ParameterID.P].Value);
            // The counter is scaled to a base of 20 before grading. For example, 3 hits over 10
            // curves give 3 * 20 / 10 = 6. With one curve, a hit gives 20.
            listResultParameters[(int)ParameterID.Percent10].ClassRaw = activeProfile.GetParameter(ParameterID.Percent10).getClassRaw(counterP10 * (20.0 / curveCount));
            listResultParameters[(int)ParameterID.Percent15].ClassRaw = activeProfile.GetParameter(ParameterID.Percent15).getClassRaw(counterP15 * (20.0 / curveCount));
            listResultParameters[(int)ParameterID.Diff2Ideal].ClassRaw = activeProfile.GetParameter(ParameterID.Diff2Ideal).getClassRaw(listResultParameters[(int)ParameterID.Diff2Ideal].Value);
            // shortstab_raw
            listResultParameters[(int)ParameterID.ShortStable].Value = Analysis.getCoefficient_ShortStability(counterP10, listResultParameters[(int)ParameterID.Percent10].ClassRounded,
                                                                                                    counterP15, listResultParameters[(int)ParameterID.Percent15].ClassRounded, curveCount);
            // ShortStable is derived, not averaged. Its value comes from both counters, the curve
            // count, and the rounded Percent classes. Those classes are set just above, so this
            // line must stay after them.
            listResultParameters[(int)ParameterID.ShortStable].ClassRaw = activeProfile.GetParameter(ParameterID.ShortStable).getClassRaw(listResultParameters[(int)ParameterID.ShortStable].Value);
        }

        // ###########################################################
        // get result parameter - data
        public ResultParameter getParameterData(ParameterID parameterID) { return getParameterData((int)parameterID); }
        /// <summary>
        /// Indexes the list directly; an index outside the enum range makes the List indexer throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public ResultParameter getParameterData(int index) { return listResultParameters[index]; }

        // ###########################################################
        // entwickle ergebnis aus parameters
        private double getTotalClassRaw()
        {
            // Returns the weight-averaged rounded class over enabled, valid parameters. For
            // example, b1 rounded 2 with weight 1 and P rounded 3 with weight 2 give (2 + 6) / 3 ≈
            // 2.67.
            Double raw = 0;
            Double totalWeight = 0;

            try
            {
                foreach (ParameterID parameterID in Enum.GetValues(typeof(ParameterID)))
                {
                    if (activeProfile.GetParameter(parameterID).IsEnable && listResultParameters[(int)parameterID].IsValid)
                    {
                        // Uses ClassRounded, not ClassRaw, so the total averages whole-number
                        // grades.
                        raw += listResultParameters[(int)parameterID].ClassRounded * activeProfile.GetParameter(parameterID).Weight;

                        totalWeight += activeProfile.GetParameter(parameterID).Weight;
                    }
                }
            }
            catch { return 0; }

            // No enabled and valid parameter with positive weight means no grade, reported as 0.
            // An exception in the loop also returns 0.
            if (totalWeight > 0)
                return raw / totalWeight;
            else
                return 0;
        }

        // ###########################################################
        private double getTotalClassRounded()
        {
            Double raw = getTotalClassRaw();
            // Unlike ClassRounded, there is no 0 bucket: everything up to and including 1 becomes
            // 1. For example, 2.67 gives 2, and an empty total of 0 gives 1.
            if (raw > 1 && raw < 3)
                return 2;
            else if (raw >= 3)
                return 3;
            else
                return 1;
        }
    }
}
