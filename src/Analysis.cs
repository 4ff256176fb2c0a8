using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace melroDor
{
    public class Analysis
    {
        #region basicalgorithms
        /// <summary>
        /// Marks a result that could not be computed. Callers tell it apart from real results by
        /// comparing for equality.
        /// </summary>
        public static double defaultValue = -0.00000001;

        public const int TIMESPAN_GLOBAL_MAX = 3000;                            //Worst case assumption
        public const int EXERCISE_DURATION_IN_MILISECONDS = 8000;               //Given lenght of exercise in [ms]
        public const int EXERCISE_DATAPOINT_FREQUENCY = 50;                     //Given number of datapoints per second
        public const int EXERCISE_TIME_BETWEEN_POINTS_IN_MILISECONDS = 20;      //Given time between two points [ms]
    
        /// <summary>
        /// This method converts a class ranging from 1-3 to a percentage
        /// 1: good, 2: mild, 3: bad
        /// </summary>
        /// <param name="classValue">class as double</param>
        /// <returns></returns>
        public static double convertClass2Percentage(double classValue)
        {
            // Maps class 1 to 1.0, 2 to 0.5 and 3 to 0.0. Values outside 1..3 go beyond that
            // range, for example 4 gives -0.5.
            return (3 - classValue) * 0.50;
        }


        /// <summary>
        /// Returns the indexes of the local maxima and minima as list of int
        /// </summary>
        /// <param name="curvePoints">curve including all datapoints</param>
        /// <returns>List of indexes that define the local peaks</returns>
        public static List<int> getPeakIndexes(List<Point> curvePoints)
        {
            int start = -1;
            int end = -1;

            List<int> retVal = new List<int>();

            if (curvePoints.Count < 2)
            {
                return new List<int>();  
            }

            while (true)
            {
                // Each pass starts one sample after the previous run ended. When the inner loop
                // finds no sign change, end keeps its old value, start then exceeds end and the
                // outer loop stops.
                start = end + 1;
                for (int i = start + 1; i < curvePoints.Count; i++)
                {
                    // A run continues while the sign matches the start sample. Zero counts as
                    // non-negative inside a positive run, but a zero start sample is treated as a
                    // negative run.
                    if (curvePoints[start].Y > 0)
                    {
                        if (!(curvePoints[i].Y < 0))
                            continue;
                        else
                        {
                            end = i-1;
                            break;
                        }                        
                    }
                    else
                    {
                        if (curvePoints[i].Y > 0)
                        {
                            end = i-1;
                            break;
                        }
                    }                    
                }
                if (start > end)
                {
                    break;
                }
                // The first run is always skipped, so the sample-0 segment never contributes a
                // peak even if it holds the largest value.
                if (start != 0)
                {
                    if (start == end)
                    {
                        retVal.Add(start);
                    }
                    else if (start < end)
                    {
                        // Picks the sample with the largest absolute Y in [start, end]. IndexOf
                        // returns the first equal Point, so a duplicate earlier in the curve
                        // yields that earlier index.
                        retVal.Add(curvePoints.IndexOf(curvePoints.GetRange(start, end - start + 1).OrderByDescending(item => Math.Abs(item.Y)).First()));                        
                    }
                }
            }
            return retVal.OrderBy(item => item).ToList();            
        }


        /// <summary>
        /// Returns the local maxima and minima as list of Points ordered by time
        /// </summary>
        /// <param name="curvePoints"></param>
        /// <returns></returns>
        public static List<Point> getPeakPoints(List<Point> curvePoints)
        {
            List<int> p = getPeakIndexes(curvePoints);
            // Membership is decided through IndexOf, so if two samples are equal Points only the
            // first one's index is tested. A later duplicate whose index was picked as a peak is
            // then dropped.
            return curvePoints.Where(point => p.Contains(curvePoints.IndexOf(point))).OrderBy(point => point.X).ToList();
        }


        /// <summary>
        /// Returns the positive peaks ordered by time
        /// </summary>
        /// <param name="peakPoints"></param>
        /// <returns></returns>
        public static List<Point> getMaximaPoints(List<Point> peakPoints)
        {
            return peakPoints.Where(point => point.Y > 0).OrderBy(point => point.X).ToList();
        }


        /// <summary>
        /// Returns the negative peaks ordered by time
        /// </summary>
        /// <param name="peakPoints"></param>
        /// <returns></returns>
        public static List<Point> getMinimaPoints(List<Point> peakPoints)
        {
            return peakPoints.Where(point => point.Y < 0).OrderBy(point => point.X).ToList();            
        }


        /// <summary>
        /// 
        /// </summary>
        /// <param name="maxPeaks"></param>
        /// <param name="postX"></param>
        /// <returns>StartIndex for largest max after X as int</returns>
        public static int getLargestMaxAfterXIndex(List<Point> maxPeaks, double postX)
        {
            try
            {
                // IndexOf returns the first equal point. First() throws on an empty filter, and
                // that exception turns into -1 here.
                return maxPeaks.IndexOf(maxPeaks.Where(item => item.X > postX).OrderByDescending(item => item.Y).First());               
            }
            catch
            {
                // The Point getters below index with this -1 directly and throw
                // ArgumentOutOfRangeException.
                return -1;
            }
        }

        public static int getLargestMinAfterXIndex(List<Point> minPeaks, double postX)
        {
            try
            {
                return minPeaks.IndexOf(minPeaks.Where(item => item.X > postX).OrderBy(item => item.Y).First());
            }
            catch
            {
                return -1;
            }
        }

        public static int getSmallestMaxAfterXIndex(List<Point> maxPeaks, double postX)
        {
            try
            {
                return maxPeaks.IndexOf(maxPeaks.Where(item => item.X > postX).OrderBy(item => item.Y).First());
            }
            catch
            {
                return -1;
            }
        }

        public static int getSmallestMinAfterXIndex(List<Point> minPeaks, double postX)
        {
            try
            {
                return minPeaks.IndexOf(minPeaks.Where(item => item.X > postX).OrderByDescending(item => item.Y).First());
            }
            catch
            {
                return -1;
            }
        }

        public static Point getLargestMaxAfterXPoint(List<Point> maxPeaks, double postX)
        {
            // Throws when no peak lies after postX, because the index helper returns -1.
            return maxPeaks[getLargestMaxAfterXIndex(maxPeaks, postX)];
        }

        public static Point getLargestMinAfterXPoint(List<Point> minPeaks, double postX)
        {
            return minPeaks[getLargestMinAfterXIndex(minPeaks, postX)];
        }

        public static Point getSmallestMaxAfterXPoint(List<Point> maxPeaks, double postX)
        {
            return maxPeaks[getSmallestMaxAfterXIndex(maxPeaks, postX)];
        }

        public static Point getSmallestMinAfterXPoint(List<Point> minPeaks, double postX)
        {
            return minPeaks[getSmallestMinAfterXIndex(minPeaks, postX)];
        }

        public static int getGlobalMaxIndex(List<Point> maxPeaks)
        {
            // Only maxima before TIMESPAN_GLOBAL_MAX ms are searched. The returned index refers to
            // that filtered list, which matches maxPeaks positions only if maxPeaks is
            // time-ordered.
            return getLargestMaxAfterXIndex(maxPeaks.Where(item => item.X < TIMESPAN_GLOBAL_MAX).ToList(), 0);
        }

        public static int getGlobalMinIndex(List<Point> minPeaks)
        {
            return getLargestMinAfterXIndex(minPeaks, 0);            
        }

        public static int getSmallestMaxIndex(List<Point> maxPeaks)
        {
            return getSmallestMaxAfterXIndex(maxPeaks, 0);
        }

        public static int getSmallestMinIndex(List<Point> minPeaks)
        {
            return getSmallestMinAfterXIndex(minPeaks, 0);
        }

        public static Point getGlobalMaxPoint(List<Point> maxPeaks)
        {
            return maxPeaks[getGlobalMaxIndex(maxPeaks)];
        }

        public static Point getGlobalMinPoint(List<Point> minPeaks)
        {
            return minPeaks[getGlobalMinIndex(minPeaks)];
        }

        public static Point getSmallestMaxPoint(List<Point> maxPeaks)
        {
            return maxPeaks[getSmallestMaxIndex(maxPeaks)];
        }

        public static Point getSmallestMinPoint(List<Point> minPeaks)
        {
            return minPeaks[getSmallestMinIndex(minPeaks)];
        }

        /// <summary>
        /// This method filters the points in the curve to find suspicious duoubled peaks. They either belong to an outlier (
        /// due to a transmission error) or to a burned print sample. In the later case we need to proceed with the peak which is
        /// closer to a certain idealcurve.
        /// </summary>
        /// <param name="peaks"></param>
        /// <returns></returns>
        public static List<Point> getInvalidPeaks(List<Point> peaks)
        {
            List<Point> suspiciousPeaks = new List<Point>();
            List<Point> maxima = peaks.Where(item => item.Y > 0).OrderBy(item => item.X).ToList();
            List<Point> minima = peaks.Where(item => item.Y < 0).OrderBy(item => item.X).ToList();
            List<double> upperIntervals = new List<double>();
            List<double> lowerIntervals = new List<double>();
            for(int i=0;i<maxima.Count-1;i++)
            {
                upperIntervals.Add(maxima[i + 1].X - maxima[i].X);
            }
            for (int i = 0; i < minima.Count - 1; i++)
            {
                lowerIntervals.Add(minima[i + 1].X - minima[i].X);
            }
            // Average throws InvalidOperationException when there are fewer than two maxima or two
            // minima. Callers must supply at least two of each.
            double averageUpper = upperIntervals.Average();
            double averageLower = lowerIntervals.Average();

            double standardDeviationUpper = Math.Sqrt(upperIntervals.Select(value => Math.Pow(value - averageUpper, 2)).Sum() / upperIntervals.Count);
            double standardDeviationLower = Math.Sqrt(lowerIntervals.Select(value => Math.Pow(value - averageLower, 2)).Sum() / lowerIntervals.Count);

            List<Point> flaggedPeaksUpper = new List<Point>();
            List<Point> flaggedPeaksLower = new List<Point>();
            for(int i=0;i<upperIntervals.Count;i++)
            {
                // An interval counts as short when it is below mean minus one population standard
                // deviation. Both bounding peaks are flagged, so a peak next to two short
                // intervals appears twice.
                if (upperIntervals[i] < averageUpper - standardDeviationUpper)
                {
                    flaggedPeaksUpper.Add(maxima[i]);
                    flaggedPeaksUpper.Add(maxima[i+1]);
                }                    
            }
            for (int i = 0; i < lowerIntervals.Count; i++)
            {
                if (lowerIntervals[i] < averageLower - standardDeviationLower)
                {
                    flaggedPeaksLower.Add(minima[i]);
                    flaggedPeaksLower.Add(minima[i + 1]);
                }
            }

            List<double> allIntervals = new List<double>();
            for (int i = 0; i < peaks.Count - 1; i++)
            {
                allIntervals.Add(peaks[i + 1].X - peaks[i].X);
            }
            double averageUpperLower = allIntervals.Average();
            // This spacing is taken over the mixed maxima/minima sequence in input order, so peaks
            // must already be time-ordered for it to mean adjacent peak spacing.
            double standardDeviationUpperLower = Math.Sqrt(allIntervals.Select(value => Math.Pow(value - averageUpperLower, 2)).Sum() / allIntervals.Count);

            List<Tuple<Point, Point>> suspiciousPairs = new List<Tuple<Point, Point>>();

            // Only flagged maxima are paired with their neighbouring minima. flaggedPeaksLower is
            // built but never read here.
            for (int i = 0; i < flaggedPeaksUpper.Count; i++)
            {
                if (minima.Where(item => item.X < flaggedPeaksUpper[i].X).ToList().Count > 0)
                {
                    Point beforeLower = minima.Where(item => item.X < flaggedPeaksUpper[i].X).OrderBy(item => item.X).Last();
                    if (Math.Abs(flaggedPeaksUpper[i].X - beforeLower.X) < averageUpperLower - standardDeviationUpperLower)
                    {
                        suspiciousPairs.Add(new Tuple<Point, Point>(flaggedPeaksUpper[i], beforeLower));
                    }
                }
                if (minima.Where(item => item.X > flaggedPeaksUpper[i].X).ToList().Count > 0)
                {
                    Point afterLower = minima.Where(item => item.X > flaggedPeaksUpper[i].X).OrderBy(item => item.X).First();
                    if (Math.Abs(flaggedPeaksUpper[i].X - afterLower.X) < averageUpperLower - standardDeviationUpperLower)
                    {
                        suspiciousPairs.Add(new Tuple<Point, Point>(flaggedPeaksUpper[i], afterLower));
                    }
                }
            }
           
            List<Tuple<Point, Point>> invalidSuspiciousPairs = new List<Tuple<Point, Point>>();
            // Adjacent pairs that share a point are compared. The pair whose other point has the
            // larger |Y| is removed, so the smaller-amplitude partner stays in the returned list.
            // If several Equals checks match, the last matching branch decides.
            for (int i =0; i < suspiciousPairs.Count - 1;i++)
            {
                bool foundMatch = false;
                Point matchedPoint = new Point(0, 0);
                Point singlePoint = new Point(0, 0);
                if (suspiciousPairs[i].Item1.Equals(suspiciousPairs[i+1].Item1))
                {
                    matchedPoint = suspiciousPairs[i].Item2;
                    singlePoint = suspiciousPairs[i + 1].Item2;
                    foundMatch = true;
                }
                if (suspiciousPairs[i].Item1.Equals(suspiciousPairs[i + 1].Item2))
                {
                    matchedPoint = suspiciousPairs[i].Item2;
                    singlePoint = suspiciousPairs[i + 1].Item1;
                    foundMatch = true;
                }
                if (suspiciousPairs[i].Item2.Equals(suspiciousPairs[i + 1].Item1))
                {
                    matchedPoint = suspiciousPairs[i].Item1;
                    singlePoint = suspiciousPairs[i + 1].Item2;
                    foundMatch = true;
                }
                if (suspiciousPairs[i].Item2.Equals(suspiciousPairs[i + 1].Item2))
                {
                    matchedPoint = suspiciousPairs[i].Item1;
                    singlePoint = suspiciousPairs[i + 1].Item1;
                    foundMatch = true;
                }
                if (foundMatch)
                {
                    if (Math.Abs(matchedPoint.Y) > Math.Abs(singlePoint.Y))
                    {
                        invalidSuspiciousPairs.Add(suspiciousPairs[i]);
                    }
                    else
                    {
                        invalidSuspiciousPairs.Add(suspiciousPairs[i+1]);
                    }
                }
            }
             // Contains and RemoveAll compare tuples by value, so every equal copy of a removed
             // pair is also dropped.
             suspiciousPairs.RemoveAll(item => invalidSuspiciousPairs.Contains(item));
            
            foreach(Tuple<Point,Point> item in suspiciousPairs)
            {
                suspiciousPeaks.Add(item.Item1);
                suspiciousPeaks.Add(item.Item2);
            } 
            // The result can hold the same point more than once. Callers only use it for Contains
            // checks.
            return suspiciousPeaks;
        }

        public static List<Point> getFilteredPeakPoints(List<Point> curvePoints)
        {
            List<Point> peakPoints = getPeakPoints(curvePoints);
            // getInvalidPeaks is re-run for every peak, which is quadratic in the peak count. It
            // also throws when there are fewer than two maxima or minima.
            return peakPoints.Where(item => !getInvalidPeaks(peakPoints).Contains(item)).ToList();
        }

        // Berechnung des Dämpfungskoeffizienten
        // Vorbedingungen:
        // Peak0 = Lokales Maximum (x: Zeitpunkt in ms; y:Amplitude in mm)
        // Peak1 = Das auf Peak0 folgende Maximum (x: Zeitpunkt in ms; y:Amplitude in mm)
        // Peak2 = Das auf Peak1 Folgende lokale Maximum (x: Zeitpunkt in ms; y:Amplitude in mm)
        // averagePeriodeInSeconds = Aktuell geschätze durschnittliche Schwingungsperiode in s 
        // Formel siehe Seite 54 in Bachelorarbeit
        public static double getCoefficient_b(Point peak0, Point peak1, Point peak2, double averagePeriodeInSeconds)
        {
            // A negated comparison, so a NaN period is rejected as well.
            if (!(averagePeriodeInSeconds > 0))
            {
                throw new ArgumentException();
            }
            else if (!(peak0.X < peak1.X) || !(peak0.X < peak2.X) || !(peak1.X < peak2.X))
            {
                throw new ArgumentException();
            }
            else if (!(peak0.Y > peak1.Y) || !(peak0.Y > peak2.Y))
            {
                throw new ArgumentException();
            }
            else
            {
                // b = ln(A0 / mean(A1, A2)) / T. Example: A0=0.12, A1=0.10, A2=0.08, T=0.5 s gives
                // ln(0.12/0.09)/0.5 ≈ 0.575 per second.
                return (1 / averagePeriodeInSeconds) * Math.Log(peak0.Y / (0.5 * (peak1.Y + peak2.Y)));
            }
        }

        // Berechnung des Dämpfungskoeffizienten b1 
        // Hierbrei wird angenommen, dass Peak 0 das globale Maximum ist
        // Peak1 == Das darauf folgende lokale Maximum im Datensatz
        // Peak2 == Das drauffolgende Lokale Maximum im Datensatz
        public static double getCoefficient_b1(List<Point> peakPoints)
        {
            List<Point> maximaPoints = getMaximaPoints(peakPoints);
            if (maximaPoints == null){return defaultValue;}
            if (maximaPoints.Count < 1){return defaultValue;}

            double retVal;
            int indexOfGlobalMax;

            try
            {
                indexOfGlobalMax = getGlobalMaxIndex(maximaPoints.OrderBy(item => item.X).ToList());

                // Needs two more maxima after the global one, otherwise the default value is
                // returned.
                if ((indexOfGlobalMax + 2) < maximaPoints.Count)
                {
                    retVal = getCoefficient_b(maximaPoints[indexOfGlobalMax], maximaPoints[indexOfGlobalMax + 1], maximaPoints[indexOfGlobalMax + 2],
                                        getAveragePeriodInSeconds(maximaPoints));
                }
                else
                {
                    retVal = defaultValue;
                }
            }
            catch
            {
                retVal = defaultValue;
            }           
            return retVal;
        }


        public static List<int> GetSecondaryGlobalMaxIndex(List<Point> maxPeaks, int margin)
        {
            List<int> returnval = new List<int>();
            // Candidates start margin+1 after the global maximum and leave margin+1 maxima at the
            // end, so i - m and i + margin stay in range. getGlobalMaxIndex returning -1 shifts
            // the start one earlier.
            for (int i = getGlobalMaxIndex(maxPeaks) + 1 + margin; i < maxPeaks.Count - 1 - margin; i++)
            {
                bool isSecondaryPeak = true;
                for (int m = margin * -1; m <= margin; m++)
                {
                    if (!isSecondaryPeak)
                        break;
                    if (!(m == 0))
                        isSecondaryPeak = (maxPeaks[i].Y > maxPeaks[i - m].Y);
                }
                if (isSecondaryPeak)
                {
                    returnval.Add(i);
                    // Skips past the accepted peak's right neighbours. Together with the loop
                    // increment, the next candidate is margin+1 further on.
                    i = i + margin;
                }
            }            
            return returnval;
        }

        // Berechnung des Dämpfungskoeffizienten b2
        // Peak0 == Das erste Maximum nach dem globalen Maximum, dessen drei Nachbarmaxima
        // auf jeder Seite tiefer sind
        // Peak1 == Das darauf folgende lokale Maximum im Datensatz
        // Peak2 == Das drauffolgende Lokale Maximum im Datensatz
        // Dafür werden nur die Maxima betrachtet
        public static double getCoefficient_b2(List<Point> peakPoints)
        {
            int margin = 3;      

            double retVal;
            List<Point> maximaPointsOrderedByTime;
            List<int> secondaryGlobalMaxIndexes;
            List<Point> maximaPoints = getMaximaPoints(peakPoints);

            if (maximaPoints == null){return defaultValue;}
            if (maximaPoints.Count <= 0){return defaultValue;}
            // With margin 3, at least 8 maxima are needed for the window to fit.
            if (maximaPoints.Count < (2 + (margin * 2))){return defaultValue;}
     
            try
            {                
                maximaPointsOrderedByTime = maximaPoints.Where(item => item.Y > 0).OrderBy(item => item.X).ToList();
                // This result is overwritten at once. The loop below repeats the same test,
                // written out for margin 3.
                secondaryGlobalMaxIndexes = GetSecondaryGlobalMaxIndex(maximaPointsOrderedByTime, margin);

                secondaryGlobalMaxIndexes = new List<int>();
                for (int i = getGlobalMaxIndex(maximaPointsOrderedByTime) + 1 + margin; i < maximaPointsOrderedByTime.Count - 1 - margin; i++)
                {
                    if (maximaPointsOrderedByTime[i].Y > maximaPointsOrderedByTime[i-1].Y)
                        if (maximaPointsOrderedByTime[i].Y > maximaPointsOrderedByTime[i - 2].Y)
                            if (maximaPointsOrderedByTime[i].Y > maximaPointsOrderedByTime[i - 3].Y)
                                if (maximaPointsOrderedByTime[i].Y > maximaPointsOrderedByTime[i + 1].Y)
                                    if (maximaPointsOrderedByTime[i].Y > maximaPointsOrderedByTime[i + 2].Y)
                                        if (maximaPointsOrderedByTime[i].Y > maximaPointsOrderedByTime[i + 3].Y)
                                            secondaryGlobalMaxIndexes.Add(i);
                }

                if (secondaryGlobalMaxIndexes.Count < 1)
                {
                    return defaultValue;
                }

                // This cannot trigger, because loop indices stay below Count - 1 - margin.
                if ((secondaryGlobalMaxIndexes[0] + 2) >= maximaPointsOrderedByTime.Count)
                {
                    return defaultValue;
                }

                retVal = getCoefficient_b(maximaPointsOrderedByTime[secondaryGlobalMaxIndexes[0]],
                    maximaPointsOrderedByTime[secondaryGlobalMaxIndexes[0] + 1],
                    maximaPointsOrderedByTime[secondaryGlobalMaxIndexes[0] + 2],
                    getAveragePeriodInSeconds(maximaPoints));
            }
            catch
            {
                return defaultValue;
            }
            return retVal;
        }


        // Berechnung des Dämpfungskoeffizienten b3
        // Peak0 == Das zweite sekundäre Maximum nach dem globalen Maximum, dessen drei Nachbarmaxima
        // auf jeder Seite tiefer sind
        // Peak1 == Das darauf folgende lokale Maximum im Datensatz
        // Peak2 == Das drauffolgende Lokale Maximum im Datensatz
        // Dafür werden nur die Maxima betrachtet
        public static double getCoefficient_b3(List<Point> peakPoints)
        {
            int margin = 3;
            double retVal;
            List<Point> maximaPointsOrderedByTime;
            List<int> secondaryGlobalMaxIndexes;
            List<Point> maximaPoints = getMaximaPoints(peakPoints);

            if (maximaPoints == null) { return defaultValue; }
            if (maximaPoints.Count <= 0) { return defaultValue; }
            if (maximaPoints.Count < (2 + (margin * 2))) { return defaultValue; }

            try
            {
                maximaPointsOrderedByTime = maximaPoints.Where(item => item.Y > 0).OrderBy(item => item.X).ToList();
                secondaryGlobalMaxIndexes = GetSecondaryGlobalMaxIndex(maximaPointsOrderedByTime, margin);

                if (secondaryGlobalMaxIndexes.Count < 2)
                {
                    return defaultValue;
                }

                // No bounds check on +2 here. An out-of-range index is caught and turns into the
                // default value.
                retVal = getCoefficient_b(maximaPointsOrderedByTime[secondaryGlobalMaxIndexes[1]],
                    maximaPointsOrderedByTime[secondaryGlobalMaxIndexes[1] + 1],
                    maximaPointsOrderedByTime[secondaryGlobalMaxIndexes[1] + 2],
                    getAveragePeriodInSeconds(maximaPoints));
            }
            catch
            {
                return defaultValue;
            }
            return retVal;
        }

        // Berechnung des Dämpfungskoeffizienten Q
        // Vorbedingungen:
        // Diese Berechung setzt die Berechung von omega0 und b1 voraus
        // b1 = Der Dämpfungskoeffizient als double
        // omega0 = Die abgeschätzte Eigenfrequenz
        public static double getCoefficient_Q(List<Point> peakPoints)
        {
            try
            {
                // Q = 2*pi*omega0 / (2*b1). If b1 or omega0 could not be computed, Q is the default
                // value too. A b1 of zero gives infinity, not an exception.
                double omega0 = getCoefficient_omega0(peakPoints);
                double b1 = getCoefficient_b1(peakPoints);
                if (omega0 == defaultValue || b1 == defaultValue)
                {
                    return defaultValue;
                }
                return (2 * Math.PI * omega0) / (2 * b1);
            }
            catch
            {
                return defaultValue;
            }

        }

        // Berechnung des Dämpfungskoeffizienten P
        // prozentuale Abschwächung der Schwingung in einem Maximum
        public static double getCoefficient_P(List<Point> peakPoints)
        {
            List<Point> max = getMaximaPoints(peakPoints);

            List<Point> suitableMax = max;
            Point localMax = getGlobalMaxPoint(max);
            localMax = getSmallestMaxAfterXPoint(suitableMax, localMax.X);

            double current = localMax.Y;

            localMax = getGlobalMaxPoint(max);

            // Smallest later maximum as a percentage of the global maximum. Example: 0.03 / 0.12
            // gives 25. Throws when no maximum follows the global one.
            return (current / localMax.Y) * 100.0;
        }

        // Berechnung des Short-Term Stability Coefficient
        // Anzahl aller Datenpunkte wird there_10_percent_count, therer_15_percent_count und total_count benötigt.
        // Die Klassifzierungen der der three_10_percent_coundt und three_15_percent_count werden für 
        // die Berechnung benötigt.
        // Die Anzahl der Datenpunkt zwischen 10% und 15% des Maximalwertes wird nachträglich berechnet
        public static double getCoefficient_ShortStability(int below10PercentCount, int below10PercentClass, int above15PercentCount, int above15PercentClass, int totalCount)
        {
            int between10and15PercentClass = 2;
            // The middle band count is whatever remains of totalCount. If the two counts exceed
            // the total, it goes negative.
            int between10and15PercentCount = totalCount - below10PercentCount - above15PercentCount;
            // A count-weighted mean class, with the middle band fixed at class 2. A totalCount of
            // 0 gives NaN.
            return (Convert.ToDouble(((below10PercentClass * below10PercentCount) + (above15PercentClass * above15PercentCount) + (between10and15PercentClass * between10and15PercentCount))) / Convert.ToDouble(totalCount));
        }

        /// <summary>
        /// This method calculates the difference between two curves and a ideal curve
        /// </summary>
        /// <param name="upperCoverCurve">curve of the upper covers</param>
        /// <param name="lowerCoverCurve">curve of the lower covers</param>
        /// <param name="upperIdealCurve">curve of the ideal function for the upper covers, see getIdealCoverCurve</param>
        /// <param name="lowerIdealCurve">curve of the ideal function for the lower covers</param>
        /// <returns></returns>
        public static double getCoefficient_Diff2Ideal(List<Point> upperCoverCurve, List<Point> lowerCoverCurve, List<Point> upperIdealCurve, List<Point> lowerIdealCurve)
        {
            double diffLower = 0.0;
            double diffUpper = 0.0;
            double factor = 1000.0;   

            // Both ends are strict, so points exactly at the first or last ideal X are excluded.
            List<Point> upperCoverCurveTrimmed = upperCoverCurve.Where(item => item.X > upperIdealCurve[0].X).Where(item => item.X < upperIdealCurve[upperIdealCurve.Count-1].X).OrderBy(item => item.X).ToList();
            List<Point> lowerCoverCurveTrimmed = lowerCoverCurve.Where(item => item.X > lowerIdealCurve[0].X).Where(item => item.X < lowerIdealCurve[lowerIdealCurve.Count - 1].X).OrderBy(item => item.X).ToList();
            
            List<Point> upperCoverCurveInterpolated = getInterpolatedCoverCurve(upperCoverCurveTrimmed, upperIdealCurve);
            List<Point> lowerCoverCurveInterpolated = getInterpolatedCoverCurve(lowerCoverCurveTrimmed, lowerIdealCurve);

            // Interpolation drops or fails on any point it cannot bracket. In that case the whole
            // result falls back to the default, so the indices below stay aligned. An empty
            // trimmed curve passes this check and then divides by zero, giving NaN.
            if (upperCoverCurveTrimmed.Count != upperCoverCurveInterpolated.Count) { return defaultValue; }
            if (lowerCoverCurveTrimmed.Count != lowerCoverCurveInterpolated.Count) { return defaultValue; }

            for (int c = 0; c < upperCoverCurveTrimmed.Count; c++)
            {
                diffUpper += Math.Abs(upperCoverCurveInterpolated[c].Y - upperCoverCurveTrimmed[c].Y);
            }

            for (int c = 0; c < lowerCoverCurveTrimmed.Count; c++)
            {
                diffLower += Math.Abs(lowerCoverCurveInterpolated[c].Y - lowerCoverCurveTrimmed[c].Y);
            }
            diffUpper = diffUpper / upperCoverCurveTrimmed.Count;
            diffLower = diffLower / lowerCoverCurveTrimmed.Count;

            // The mean absolute deviation of both envelopes, scaled by 1000. Example: 0.004 and
            // 0.006 give 5.
            return (0.5 * (diffUpper + diffLower) * factor);
        }

        // Berechnung der durchschnittlichen Schwingungsperiode in Millisekunden
        public static double getAveragePeriodInMilliseconds(List<Point> points)
        {
            double retVal = 0;
            if (points.Count > 1)
            {
                for (int c = 0; c < points.Count - 1; c++)
                {
                    retVal += (points[c + 1].X - points[c].X);
                }
                retVal = retVal / (points.Count - 1);
            }
            return retVal;
        }

        public static double getAveragePeriodInSeconds(List<Point> peakPoints)
        {
            return getAveragePeriodInMilliseconds(peakPoints) / 1000;
        }

        public static double getCoefficient_omega0(List<Point> peakPoints)
        {

            // At least four maxima are required.
            if (getMaximaPoints(peakPoints).Count <= 3)
            {
                return defaultValue;
            }
            if (getAveragePeriodInMilliseconds(getMaximaPoints(peakPoints)) == 0)
            {
                return defaultValue;
            }
            double freq = (1 / getAveragePeriodInSeconds(getMaximaPoints(peakPoints)));
            double b = getCoefficient_b1(peakPoints);

            // sqrt(f^2 + (b^2/4)*pi^2), with f = 1/T. If b1 failed, the default value enters the
            // formula as a tiny b.
            return Math.Sqrt(Math.Pow(freq, 2) + (Math.Pow(b, 2) / 4) * Math.Pow(Math.PI, 2));
        }
        #endregion

        #region graphics calculations
        // Berechnung der gedämpften Schwingungsbewegung (nur für Testdaten zur Berechnung des Dämpfungskoeffizienten b-1)
        public static List<Point> getCurveDampedMotion(List<Point> peakPoints)
        {
            List<Point> curveDampedMotion= new List<Point>();
            List<Point> maximaPoints= getMaximaPoints(peakPoints);

            Point maxPeak = getGlobalMaxPoint(maximaPoints);

            // No maximum follows the global one: no damped motion to draw.
            if (getSmallestMaxAfterXIndex(maximaPoints, maxPeak.X) < 0)
            {
                return curveDampedMotion;
            }
            
            double b = getCoefficient_b1(peakPoints);
            // Samples every 40 ms for up to 3000 ms after the global maximum, stopping at the 8000
            // ms exercise end.
            for (int c = 0; c < TIMESPAN_GLOBAL_MAX; c += 40)
            {
                if ((maxPeak.X + c) > EXERCISE_DURATION_IN_MILISECONDS)
                {
                    break;
                }
                curveDampedMotion.Add(new Point((maxPeak.X + c),
                                                    maxPeak.Y *
                                                    Math.Pow(Math.E, (-1 * b) * ((Convert.ToDouble(c) / 1000)))));
            }        
            return curveDampedMotion; 
        }

        public static List<Point> getCoverCurveUpper(List<Point> peakPoints)
        {
            List<Point> curveUpper = new List<Point>();

            foreach (Point point in getMaximaPoints(peakPoints))
            {
                curveUpper.Add(point);
            }
            return curveUpper;            
        }

        public static List<Point> getCoverCurveLower(List<Point> peakPoints)
        {
            List<Point> curveLower = new List<Point>();

            foreach (Point point in getMinimaPoints(peakPoints))
            {
                curveLower.Add(point);
            }
            return curveLower;
        }

        /// <summary>
        /// This method adds points to the curveTarget points for all x values where ther is currently no y value
        /// </summary>
        /// <param name="curveTarget">the points of the first points for interpolation, where the given points are used as base points</param>
        /// <param name="curveSource">the points of the additional points</param>
        /// <returns></returns>
        public static List<Point> getInterpolatedCoverCurve(List<Point> curveTarget, List<Point> curveSource)
        {
            List<Point> retVal;

            try
            {
                retVal = new List<Point>();

                for (int i = 0; i < curveTarget.Count; i++)
                {
                    // Target points before the source's first X are skipped and points after its
                    // last X end the loop, so the output can be shorter than the target.
                    if (!(curveTarget[i].X < curveSource[0].X))
                    {
                        if (curveTarget[i].X > curveSource[curveSource.Count - 1].X)
                        {
                            break;
                        }
                        // Uses strict neighbours, so a target X equal to a source X at the
                        // source's edge has no bracketing point and throws. The catch then returns
                        // an empty list.
                        Point prePoint = curveSource.Where(item => item.X < curveTarget[i].X).OrderByDescending(item => item.X).ToList()[0];
                        Point postPoint = curveSource.Where(item => item.X > curveTarget[i].X).OrderBy(item => item.X).ToList()[0];
                        retVal.Add(new Point(curveTarget[i].X, ((prePoint.Y + (postPoint.Y - prePoint.Y) / (postPoint.X - prePoint.X) * (curveTarget[i].X - prePoint.X)))));
                    }
                }
            }
            catch
            {
                retVal = new List<Point>();
            }
            
            return retVal;
        }
        
        /// <summary>
        /// Exponentially decreasing border
        /// 0.1192*Math.Exp(-0.0005 * i)
        /// </summary>
        /// <param name="stepSizeInMS"></param>
        /// <param name="isUpper"></param>
        /// <returns></returns>
        public static List<Point> getIdealCoverCurve(int stepSizeInMS, bool isUpper)
        {
            List<Point> idealCoverCurve = new List<Point>();
            // The first point is at 0 and the last is below 8000. A step of 0 or less never ends.
            for (double i = 0; i < EXERCISE_DURATION_IN_MILISECONDS; i += stepSizeInMS)
            {
                double factor = 1;
                if (!isUpper)
                    factor = -1;
                // The envelope is 0.1192*e^(-0.0005 t), mirrored for the lower side. Example:
                // t=2000 gives 0.1192*e^-1 ≈ 0.0439.
                idealCoverCurve.Add(new Point(i, (0.1192 * Math.Exp(-0.0005 * i))*(factor)));
            }
            return idealCoverCurve;
        }

        #endregion
    }
}
