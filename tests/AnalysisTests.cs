/*
 * Tests the analysis against a synthetic exercise of ten attempts whose X and Y curves are damped
 * 2 Hz oscillations with known damping per curve. The expected b1 and P are computed in closed
 * form from the same envelope. The expected counts, classes and totals are derived from those
 * values and compared with AnalysisResults for chosen attempts, axes and profiles. Further tests
 * cover class borders, the b coefficient's argument checks, peak finding and the rows built for
 * printing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using melroDor;
using Xunit;

public class AnalysisTests
{
    // Damping per second of each attempt's X and Y curve; attempts and axes differ.
    private static readonly double[] bX = { 0.3, 1.2, 0.6, 1.0, 1.4, 0.4, 1.3, 0.8, 1.6, 0.5 };
    /// <summary>
    /// Only attempt 8 (index 7) departs from 1.0 on Y, which the single-curve case further down
    /// isolates.
    /// </summary>
    private static readonly double[] bY = { 1.0, 1.0, 1.0, 1.0, 1.0, 1.0, 1.0, 0.2, 1.0, 1.0 };
    /// <summary>
    /// The exercise is built once, encoded as blobs by ExerciseBytes and read back by
    /// MinimalExercise, then shared by all tests.
    /// </summary>
    private static readonly MinimalExercise exercise = new MinimalExercise(ExerciseBytes.Create(
        bX.Select(b => Curve(b)).ToList(), bY.Select(b => Curve(b)).ToList()));

    // A 2 Hz oscillation of 0.5 g damped by b, pushed back to 0.5 g at 3 s and 5 s, so that the
    // maxima after each push are secondary maxima (b2, b3); sampled at 50 Hz from 20 ms to 8 s.
    private static double Envelope(double t, double b)
    {
        // The envelope restarts its decay at each push, for example t = 3500 gives start 3000 and
        // 0.5·exp(−b·0.5).
        double start = t >= 5000 ? 5000 : t >= 3000 ? 3000 : 0;
        return 0.5 * Math.Exp(-b * (t - start) / 1000);
    }

    private static double[] Curve(double b)
    {
        // k = 1..400 gives t = 20..8000 ms. Each sample is the envelope times a sine with a 500 ms
        // period.
        return Enumerable.Range(1, 400).Select(k => Envelope(20 * k, b) * Math.Sin(2 * Math.PI * (20 * k - 10) / 500)).ToArray();
    }

    // The maxima that the analysis takes lie 500 ms apart from 640 ms on; the first at 640 ms is
    // the global one, the smallest later one lies 2 s after a push.
    private static double B1(double b)
    {
        // This is the form of getCoefficient_b: the log of the first peak over the mean of the
        // next two, divided by the 0.5 s peak spacing.
        return Math.Log(Envelope(640, b) / (0.5 * (Envelope(1140, b) + Envelope(1640, b)))) / 0.5;
    }

    private static double P(double b)
    {
        // No push lies between 640 and 2640 ms, so P is exp(−2b)·100, for example 13.53 % at b =
        // 1.
        return Envelope(2640, b) / Envelope(640, b) * 100;
    }

    private static void AssertNear(double expected, double actual)
    {
        // The tolerance is ±1 % of the expected value. An expected 0 leaves only exactly 0.
        Assert.InRange(actual, expected - Math.Abs(expected) * 0.01, expected + Math.Abs(expected) * 0.01);
    }

    private static void AssertB1AndP(IEnumerable<double> curves, AnalysisResults results)
    {
        AssertNear(curves.Average(B1), results.getParameterData(ParameterID.b1).Value);
        AssertNear(curves.Average(P), results.getParameterData(ParameterID.P).Value);
    }

    [Fact]
    public void SingleResultsOverAllAttemptsFollowTheCurvesAndTheProfile()
    {
        ParameterProfile profile = ParameterProfile.GetDefault_9Parameters();
        double[] curves = bX.Concat(bY).ToArray();

        AnalysisResults results = AnalysisResults.get(exercise, SubExercise.All, Axis.XY, profile);

        AssertB1AndP(curves, results);
        // Each push restarts the same decay, so the expected mean for b2 and b3 is the same as for
        // b1.
        AssertNear(curves.Average(B1), results.getParameterData(ParameterID.b2).Value);
        AssertNear(curves.Average(B1), results.getParameterData(ParameterID.b3).Value);
        // P < 10 holds for b > 1.151, that is X dampings 1.2, 1.4, 1.3 and 1.6, giving 4. P > 15
        // holds for b < 0.949, that is five X values plus Y's 0.2, giving 6.
        Assert.Equal(curves.Count(b => P(b) < 10), results.CountPercent10);
        Assert.Equal(curves.Count(b => P(b) > 15), results.CountPercent15);
        // The counts are scaled by the 20 curves (10 attempts, 2 axes), not by the 10 attempts.
        Assert.Equal(profile.GetParameter(ParameterID.Percent10).getClassRaw(4 * 20.0 / 20), results.getParameterData(ParameterID.Percent10).ClassRaw);
        Assert.Equal(profile.GetParameter(ParameterID.Percent15).getClassRaw(6 * 20.0 / 20), results.getParameterData(ParameterID.Percent15).ClassRaw);
        // The 4 and 6 counted curves are weighted 3, and the other 10 curves, all at b = 1.0, are
        // weighted 2, averaged over 20.
        Assert.Equal((4 * 3 + 6 * 3 + 10 * 2) / 20.0, results.getParameterData(ParameterID.ShortStable).Value, 9);
        Assert.Equal(9, results.ResultDictionary.Count);
        double weighted = 0;
        // Percent10 and Percent15 skip the class check here, as their classes come from the scaled
        // counts checked above. The total is still the mean of all nine rounded classes.
        foreach (ParameterID id in Enum.GetValues(typeof(ParameterID)))
        {
            ResultParameter parameter = results.getParameterData(id);
            if (id != ParameterID.Percent10 && id != ParameterID.Percent15)
                Assert.Equal(profile.GetParameter(id).getClassRaw(parameter.Value), parameter.ClassRaw);
            weighted += parameter.ClassRounded;
        }
        Assert.Equal(weighted / 9, results.TotalRaw, 9);
    }

    [Fact]
    public void AttemptAndAxisChoiceAnalyseOnlyTheChosenCurves()
    {
        ParameterProfile profile = ParameterProfile.GetDefault_9Parameters();
        // Attempts alternate legs starting with right, so even indexes are right-leg attempts and
        // odd ones left.
        int[] right = { 0, 2, 4, 6, 8 };
        int[] left = { 1, 3, 5, 7, 9 };

        AssertB1AndP(right.SelectMany(a => new[] { bX[a], bY[a] }), AnalysisResults.get(exercise, SubExercise.OnlyRight, Axis.XY, profile));
        AssertB1AndP(left.SelectMany(a => new[] { bX[a], bY[a] }), AnalysisResults.get(exercise, SubExercise.OnlyLeft, Axis.XY, profile));
        AssertB1AndP(new[] { bX[2], bY[2] }, AnalysisResults.get(exercise, SubExercise.Attempt_3_RL, Axis.XY, profile));
        AssertB1AndP(bX, AnalysisResults.get(exercise, SubExercise.All, Axis.X, profile));
        // Attempt_8_LL maps to index 7, and with Axis.Y only its Y curve with damping 0.2 is
        // analysed.
        AssertB1AndP(new[] { bY[7] }, AnalysisResults.get(exercise, SubExercise.Attempt_8_LL, Axis.Y, profile));
    }

    [Fact]
    public void SevenParameterProfileLeavesB2AndB3OutOfTheResultsAndTheTotal()
    {
        AnalysisResults results = AnalysisResults.get(exercise, SubExercise.All, Axis.XY, ParameterProfile.GetDefault_7Parameters());

        // The keys keep their order, and the two missing parameters leave no entries.
        Assert.Equal(new[] { "1.a)", "2.", "3.", "4.", "5.", "6.", "7." }, results.ResultDictionary.Keys);
        ParameterID[] enabled = { ParameterID.b1, ParameterID.Q, ParameterID.P, ParameterID.ShortStable, ParameterID.Percent10, ParameterID.Percent15, ParameterID.Diff2Ideal };
        Assert.Equal(enabled.Average(id => results.getParameterData(id).ClassRounded), results.TotalRaw, 9);
    }

    [Fact]
    public void ParameterClassesFollowTheBordersInBothDirections()
    {
        Parameter greaterBetter = new Parameter(true, 1, 2.8, 1.5);
        Parameter smallerBetter = new Parameter(true, 1, 10.52, 16.6);

        // With the borders 2.8 and 1.5, a value on the first border already falls into class 2,
        // and a negative value gives class 0.
        Assert.Equal(new[] { 1, 2, 2, 3, 0 }, new[] { 3.0, 2.8, 2.0, 1.5, -0.1 }.Select(greaterBetter.getClassRounded));
        Assert.Equal(new[] { 1, 2, 2, 3, 0 }, new[] { 9.0, 10.52, 13.0, 16.6, -0.1 }.Select(smallerBetter.getClassRounded));
        // Raw classes interpolate between the borders: 2.15 lies midway between 2.8 and 1.5, and
        // 13.56 midway between 10.52 and 16.6, giving 2.0 each.
        Assert.Equal(new[] { 1.0, 2, 3, 0 }, new[] { 3.0, 2.15, 1.5, -0.1 }.Select(greaterBetter.getClassRaw).Select(c => Math.Round(c, 9)));
        Assert.Equal(new[] { 1.0, 2, 3, 0 }, new[] { 9.0, 13.56, 16.6, -0.1 }.Select(smallerBetter.getClassRaw).Select(c => Math.Round(c, 9)));
    }

    [Fact]
    public void CoefficientBChecksItsPeaksAndPeriod()
    {
        Point a0 = new Point(100, 0.12), a1 = new Point(600, 0.10), a2 = new Point(1100, 0.08);

        // The 0.09 is the mean of 0.10 and 0.08, so b = ln(0.12/0.09)/0.5 ≈ 0.575.
        Assert.Equal(Math.Log(0.12 / 0.09) / 0.5, Analysis.getCoefficient_b(a0, a1, a2, 0.5), 9);
        Assert.Throws<ArgumentException>(() => Analysis.getCoefficient_b(a0, a1, a2, 0));
        Assert.Throws<ArgumentException>(() => Analysis.getCoefficient_b(a0, a1, a2, double.NaN));
        // Peaks passed out of time order are rejected, as is a first peak that is lower than the
        // next one.
        Assert.Throws<ArgumentException>(() => Analysis.getCoefficient_b(a0, a2, a1, 0.5));
        Assert.Throws<ArgumentException>(() => Analysis.getCoefficient_b(new Point(100, 0.09), a1, a2, 0.5));
    }

    [Fact]
    public void CurveWhoseMaximaGrowToItsEndHasNoQAndNoDampedMotion()
    {
        // 2.5 s of a growing 2 Hz oscillation: its global maximum is its last maximum.
        List<Point> peaks = Analysis.getPeakPoints(Enumerable.Range(1, 125).Select(k => new Point(20 * k, 0.001 * k * Math.Sin(2 * Math.PI * (20 * k - 10) / 500))).ToList());

        Assert.Equal(Analysis.defaultValue, Analysis.getCoefficient_Q(peaks));
        Assert.Empty(Analysis.getCurveDampedMotion(peaks));
    }

    [Fact]
    public async Task PeaksOfAFlatCurveAndOfARunEndingInItsPeak()
    {
        List<Point> flat = new List<Point> { new Point(20, 0.1), new Point(40, 0.1), new Point(60, 0.1) };
        Task<List<int>> flatPeaks = Task.Run(() => Analysis.getPeakIndexes(flat));
        // The 5 s race fails the test if the peak search on a plateau does not finish in time.
        Assert.Same(flatPeaks, await Task.WhenAny(flatPeaks, Task.Delay(5000)));
        Assert.Empty(await flatPeaks);

        List<Point> curve = new List<Point> { new Point(20, -0.02), new Point(40, 0.03), new Point(60, 0.08), new Point(80, -0.05) };
        // The 0.08 at index 2 is the last rising sample before the fall, so it is the only peak.
        Assert.Equal(new[] { 2 }, Analysis.getPeakIndexes(curve));
    }

    [Fact]
    public void PrintRowsHoldEachEnabledParameterWithItsWeightShareAndTheTotal()
    {
        AnalysisResults results = AnalysisResults.get(exercise, SubExercise.All, Axis.XY, ParameterProfile.GetDefault_7Parameters());

        List<DataRow4PrintingSingle> rows = Printing.convertResults2DataRows(results);

        // Seven equal weights give 100/7 = 14.2857, printed as "14.29%". The total row shows
        // "100.00%".
        Assert.Equal(Enumerable.Repeat("14.29%", 7).Concat(new[] { "100.00%" }), rows.Select(r => r.Weight));
        Assert.Equal(new[] { "1.a)", "2.", "3.", "4.", "5.", "6.", "7." }, rows.Take(7).Select(r => r.Name.Split(' ')[0]));
        Assert.Equal(Localization.getText(TextID.total), rows[7].Name);
        // The eighth row carries the total, formatted to two decimals.
        Assert.Equal(string.Format("{0:0.00}", results.TotalRaw), rows[7].RawValue);
    }
}
