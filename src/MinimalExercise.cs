/*
 * Reduces a parsed Exercise to X and Y acceleration curves over time, one pair per attempt, for a
 * progress graph. The constructor reads Exercise.COUNT_SUBEXERCISES acceleration lists and turns
 * each into two point series spaced by a fixed step. The getters return one attempt chosen by enum
 * value, all attempts, or the odd- or even-indexed attempts.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace melroDor
{
    // container class for subexercises for progress graph
    public class MinimalExercise
    {
        /// <summary>
        /// 1000 / 50 = 20. This static field is computed once when the type is initialised, so a
        /// later change to DATAPOINT_FREQUENCY does not alter it.
        /// </summary>
        private static int intervallValue = 1000 / Exercise.DATAPOINT_FREQUENCY;
        private int id;
        private string name;
        private List<MinimalSubExercise> subExercises;

        /// <summary>
        /// Negative IDs are ignored and the old value is kept.
        /// </summary>
        public int ID { get { return id; } set { if (value >= 0) { id = value; } } }
        /// <summary>
        /// Empty or whitespace-only names are ignored.
        /// </summary>
        public string Name { get { return name; } set { if (!String.IsNullOrEmpty(value.Trim())) { name = value; } } }
        /// <summary>
        /// The setter discards any assigned value, so the list can only change through its
        /// contents.
        /// </summary>
        public List<MinimalSubExercise> SubExercises { get { return subExercises; } set {; } }

        public MinimalExercise()
        {
            id = 0;
            name = "Exercise";
            subExercises = new List<MinimalSubExercise>();
        }

        public MinimalExercise(Exercise exercise)
        {
            id = exercise.Counter;
            // The name is the exercise date as text, in the current culture's format.
            name = Convert.ToString(exercise.Date);
            subExercises = new List<MinimalSubExercise>();
            // The exercise must hold at least COUNT_SUBEXERCISES sub-exercises; otherwise
            // getSubExerciseDataPointsAccel throws on the first missing index.
            for (int i = 0; i < Exercise.COUNT_SUBEXERCISES; i++)
            {
                subExercises.Add(convertXYZ2MinimalSubExercise(exercise.getSubExerciseDataPointsAccel(i)));
            }
        }

        public MinimalSubExercise getSingleSubExercise(SubExercise subexerciseID)
        {
            switch (subexerciseID)
            {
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
                    // The enum value minus 3 gives the list index, so a value of 3 reads index 0.
                    // Enum values not listed here return an empty MinimalSubExercise.
                    return subExercises[(int)subexerciseID - 3];
                default:
                    return new MinimalSubExercise();
            }
        }

        public List<MinimalSubExercise> getMultipleSubExercise(SubExercise subexerciseID)
        {
            List<MinimalSubExercise> returnList = new List<MinimalSubExercise>();
            switch (subexerciseID)
            {
                case SubExercise.All:
                    // Returns this object's own list rather than a new one, so changes made by the
                    // caller also appear here.
                    returnList = subExercises;
                    break;
                case SubExercise.OnlyLeft:
                    // Takes the odd indices 1 to 9 and needs all ten entries. Enum values not
                    // handled return an empty list.
                    returnList.Add(subExercises[1]);
                    returnList.Add(subExercises[3]);
                    returnList.Add(subExercises[5]);
                    returnList.Add(subExercises[7]);
                    returnList.Add(subExercises[9]);
                    break;
                case SubExercise.OnlyRight:
                    returnList.Add(subExercises[0]);
                    returnList.Add(subExercises[2]);
                    returnList.Add(subExercises[4]);
                    returnList.Add(subExercises[6]);
                    returnList.Add(subExercises[8]);
                    break;

            }
            return returnList;
        }

        private MinimalSubExercise convertXYZ2MinimalSubExercise(List<XYZ_Accelleration> listXYZ)
        {
            MinimalSubExercise returnExercise = new MinimalSubExercise();
            returnExercise.curveX = new List<Point>();
            returnExercise.curveY = new List<Point>();
            // A (0, 0) seed point lets the first sample sit at X = 20, one step after the seed.
            // Samples a and b give (20, a.X) and (40, b.X) once the seed is removed.
            returnExercise.curveX.Add(new Point(0, 0));
            returnExercise.curveY.Add(new Point(0, 0));
            foreach (XYZ_Accelleration datapoint in listXYZ)
            {
                returnExercise.curveX.Add(new Point((returnExercise.curveX[returnExercise.curveX.Count - 1].X + intervallValue), datapoint.X));
                returnExercise.curveY.Add(new Point((returnExercise.curveY[returnExercise.curveY.Count - 1].X + intervallValue), datapoint.Y));
            }
            // The seed is removed only when samples were added, so an empty input leaves each
            // curve with the single point (0, 0).
            if (returnExercise.curveX.Count > 1)
            {
                returnExercise.curveX.RemoveAt(0);
            }
            if (returnExercise.curveY.Count > 1)
            {
                returnExercise.curveY.RemoveAt(0);
            }
            return returnExercise;
        }
    }
}
