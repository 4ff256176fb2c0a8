/*
 * Turns two byte blobs into per-attempt lists of three-axis points: one blob holds length-prefixed
 * headers and the other holds length-prefixed sub-exercise frame data. Exercise splits both blobs.
 * ExerciseUnit pairs the i-th header with the i-th data block in a SubExerciseHeaderUnion, which
 * parses its block into fixed-size frames. Point lists are built on request: frames from inactive
 * channels are dropped, and axes are remapped and negated as the header's axis configuration says.
 * The acceleration view then negates X and Y once more.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace melroDor
{
    /* contains one header and its data frames */
    public class SubExerciseHeaderUnion
    {
        /// <summary>
        /// Supplies ActiveChannels and AxisConfiguration, which are read again on every
        /// getRawDataPoints call.
        /// </summary>
        public Header HeaderInfo { get; set; }
        public List<MicroswingFrame> DataFrames { get; set; }

        /// <summary>
        /// With an empty frame list, both point getters return empty lists.
        /// </summary>
        public SubExerciseHeaderUnion()
        {
            HeaderInfo = new Header();
            DataFrames = new List<MicroswingFrame>();
        }

        public SubExerciseHeaderUnion(byte[] byteArrayHeader, byte[] byteArrayFrames)
        {
            HeaderInfo = new Header(byteArrayHeader);
            DataFrames = framesBytes2List(byteArrayFrames);
        }

        // makes byte array to List of MicroswingFrame with MicroswingFrame.byteSize bytes for each frame
        private List<MicroswingFrame> framesBytes2List(byte[] byteArray)
        {
            // An empty array passes the length check, because 0 divides evenly, and gives an empty
            // list.
            List<MicroswingFrame> framesList = new List<MicroswingFrame>();
            // safety check
            if (byteArray.Length % MicroswingFrame.byteSize != 0)
            {
                // A length that is not a whole number of frames (a truncated recording) gives no
                // frames, so the attempt has no data points.
                return framesList;
            }
            // convert chunks of MicroswingFrame.byteSize bytes to frames and add items to list
            for (int i = 0; i < (byteArray.Length / MicroswingFrame.byteSize); i++)
            {
                // Chunk i starts at byte i * MicroswingFrame.byteSize, so frames keep their order
                // in the data block.
                framesList.Add(new MicroswingFrame(byteArray.Skip(i * MicroswingFrame.byteSize).Take(MicroswingFrame.byteSize).ToArray()));
            }
            return framesList;
        }

        // needs Header Config & DataFrames
        public List<XYZ> getRawDataPoints()
        {
            // The points are rebuilt from DataFrames on every call using HeaderInfo as it is at
            // that moment, so a later change to the axis configuration shows up in the next
            // result.
            List<XYZ> processedPoints = new List<XYZ>();
            XYZ dummyPoint;
            foreach (MicroswingFrame frame in DataFrames)
            {
                // only frames of the active channels
                if (HeaderInfo.ActiveChannels.Contains(frame.DevByte))
                {
                    // Only the first BufCount entries of Werte are read, and each entry gives one
                    // point.
                    for (int i = 0; i < frame.BufCount; i++)
                    {
                        // Each target axis takes the source component chosen by its index (0 = X,
                        // 1 = Y, 2 = Z). Any other index falls back to the component of the same
                        // name, so an unset configuration maps each axis to itself.
                        dummyPoint = new XYZ();

                        // switch axis
                        switch (HeaderInfo.AxisConfiguration.axisX)
                        {
                            case 0:
                                dummyPoint.X = frame.Werte[i].X;
                                break;
                            case 1:
                                dummyPoint.X = frame.Werte[i].Y;
                                break;
                            case 2:
                                dummyPoint.X = frame.Werte[i].Z;
                                break;
                            default:
                                dummyPoint.X = frame.Werte[i].X;
                                break;
                        }

                        switch (HeaderInfo.AxisConfiguration.axisY)
                        {
                            case 0:
                                dummyPoint.Y = frame.Werte[i].X;
                                break;
                            case 1:
                                dummyPoint.Y = frame.Werte[i].Y;
                                break;
                            case 2:
                                dummyPoint.Y = frame.Werte[i].Z;
                                break;
                            default:
                                dummyPoint.Y = frame.Werte[i].Y;
                                break;
                        }

                        switch (HeaderInfo.AxisConfiguration.axisZ)
                        {
                            case 0:
                                dummyPoint.Z = frame.Werte[i].X;
                                break;
                            case 1:
                                dummyPoint.Z = frame.Werte[i].Y;
                                break;
                            case 2:
                                dummyPoint.Z = frame.Werte[i].Z;
                                break;
                            default:
                                dummyPoint.Z = frame.Werte[i].Z;
                                break;
                        }

                        // multiplication for each
                        if(HeaderInfo.AxisConfiguration.invertX)
                        {
                            // Negation is applied after the remapping. For example, with Werte[i]
                            // = (1, 2, 3), axisX = 2 and invertX set, X becomes -3.
                            dummyPoint.X *= -1;
                        }

                        if (HeaderInfo.AxisConfiguration.invertY)
                        {
                            dummyPoint.Y *= -1;
                        }

                        if (HeaderInfo.AxisConfiguration.invertZ)
                        {
                            dummyPoint.Z *= -1;
                        }

                        processedPoints.Add(dummyPoint);
                    }
                }
            }
            return processedPoints;
        }

        /// <summary>
        /// Starts from a fresh getRawDataPoints call, then negates X and Y and keeps Z. A raw point
        /// (1, 2, 3) becomes (-1, -2, 3), so an X or Y axis that the header inverted ends up with
        /// the sign of its source component.
        /// </summary>
        public List<XYZ_Accelleration> getAccelDataPoints()
        {
            List<XYZ_Accelleration> processedPoints = new List<XYZ_Accelleration>();
            foreach (XYZ rawPoint in getRawDataPoints())
            {
            processedPoints.Add(new XYZ_Accelleration(-1.0 * rawPoint.X, -1.0 * rawPoint.Y, rawPoint.Z));
            }
            return processedPoints;
        }

        
    }

    /* contains full exercise with all subexercises */
    public class ExerciseUnit
    {
        public List<SubExerciseHeaderUnion> listSubExercises { get; set; }
        /// <summary>
        /// Filled once, in the parsing constructor. Later changes to a sub-exercise's header do not
        /// reach these lists, whereas Exercise's getters recompute from the headers.
        /// </summary>
        public List<List<XYZ>> listSubExerciseDataPoints {get;set;}

        public ExerciseUnit()
        {
            listSubExercises = new List<SubExerciseHeaderUnion>();
            listSubExerciseDataPoints = new List<List<XYZ>>();
        }

        public ExerciseUnit(List<byte[]> byteArrayHeaders, List<byte[]> byteArraySubExercises)
        {
            listSubExercises = new List<SubExerciseHeaderUnion>();
            listSubExerciseDataPoints = new List<List<XYZ>>();
            // The loop count comes from the data blocks and the header list is read with the same
            // index. There must be at least as many headers as data blocks; surplus headers are
            // ignored.
            for (int i = 0; i < byteArraySubExercises.Count; i++)
            {
                listSubExercises.Add(new SubExerciseHeaderUnion(byteArrayHeaders[i], byteArraySubExercises[i]));
            }

            foreach(SubExerciseHeaderUnion subExercise in listSubExercises)
            {
                listSubExerciseDataPoints.Add(subExercise.getRawDataPoints());
            }
        }
        
        public List<XYZ> getSubExerciseProcessedDataPoints(int indexSubExercise)
        {
            // Returns the stored list itself, so a caller's edits change what later calls see. An
            // index outside the list throws ArgumentOutOfRangeException.
            return listSubExerciseDataPoints[indexSubExercise];
        }

    }

    /* complete exercise with all metadata*/
    public class Exercise
    {
        /// <summary>
        /// new DateTime() is DateTime.MinValue, so Date and LastAccess read as that value until
        /// they are assigned.
        /// </summary>
        private DateTime date = new DateTime();
        private DateTime lastAccess = new DateTime();
        public int Counter { get; set; }
        public int ExerciseType { get; set; }
        public int PatientNumber { get; set; }
        public ExerciseUnit ExerciseData { get; set; }
        public DateTime Date { get { return date; } set { date = value; } }
        public DateTime LastAccess { get { return lastAccess; } set { lastAccess = value; } }
        /// <summary>
        /// MinimalExercise divides 1000 by this value to get the horizontal step of its curves:
        /// 1000 / 50 = 20.
        /// </summary>
        public static int DATAPOINT_FREQUENCY = 50;
        /// <summary>
        /// Sets how many sub-exercises MinimalExercise reads from an Exercise.
        /// </summary>
        public static int COUNT_SUBEXERCISES = 10;
        public static int SCALE_FACTOR_SHORT2DOUBLE = 16384;
        public static int DATABASE_TYPE = 102;

        public byte[] byteArrayExercise { get; set; }
        public byte[] byteArrayHeaders { get; set; }


        public Exercise()
        {
            ExerciseData = new ExerciseUnit();
        }

        /// <summary>
        /// Parses straight away, so both arrays have to hold the layouts that the split methods
        /// expect.
        /// </summary>
        public Exercise(byte[] headersBytes, byte[] exerciseBytes)
        {
            ExerciseData = new ExerciseUnit();
            byteArrayHeaders = headersBytes;
            byteArrayExercise = exerciseBytes;
            readByteArraysToData();
        }

        /// <summary>
        /// Replaces ExerciseData with a newly parsed unit, which discards every earlier
        /// sub-exercise.
        /// </summary>
        public void setExerciseHeaders(byte[] headersBytes, byte[] exerciseBytes)
        {
            byteArrayHeaders = headersBytes;
            byteArrayExercise = exerciseBytes;
            readByteArraysToData();
        }

        // byte array of exercise file to Lists of byte array
        // needs field "byteArrayExercise"
        private List<byte[]> splitArrayToListExercise(byte[] byteArrayFullExercise)
        {
            List<byte[]> exercise = new List<byte[]>();
            int countSubexercise;
            int indexLength, indexData, lengthCounter, pointerCounter;
            lengthCounter = 0;
            pointerCounter = 0;
            indexLength = 0;

            // Layout: a four-byte sub-exercise count, then one block per sub-exercise made of a
            // four-byte length followed by that many bytes. Integers are read in the byte order
            // used by BitConverter.
            const int intByteSize = 4;
            const int headerByteInteger = intByteSize;
            countSubexercise = BitConverter.ToInt32((byteArrayExercise.Skip(lengthCounter).Take(headerByteInteger).ToArray()), 0);
            indexLength = lengthCounter + headerByteInteger;
            // The first length is read at offset 4 and the first data at offset 8.
            pointerCounter = indexLength + intByteSize;

            for (int i = 0; i < countSubexercise; i++)
            {
                // Worked example: with count 2 and lengths 3 and 5, the data lies at bytes 8–10.
                // The next length is at 11 and the second block at 15–19. A block cut short by the
                // end of the array comes back shorter, because Take stops early. A length field
                // with fewer than four bytes left makes ToInt32 throw.
                int length = BitConverter.ToInt32((byteArrayExercise.Skip(indexLength).Take(intByteSize).ToArray()), 0);
                exercise.Add(byteArrayExercise.Skip(pointerCounter).Take(length).ToArray());
                indexLength = pointerCounter + length;
                pointerCounter = indexLength + intByteSize;
            }
            return exercise;
        }

        // byte array of header file to Lists of byte array
        private List<byte[]> splitArrayToListHeaders(byte[] byteArrayHeaders, int amountHeaders)
        {
            List<byte[]> headers = new List<byte[]>();
            int length;
            const int intByteSize = 4;
            const int headerByteInteger = intByteSize;
            // This layout has no leading count: the first length is at offset 0 and its data
            // starts at offset 4.
            int indexLength = 0;
            int pointerCounter = indexLength + headerByteInteger;
            for (int i = 0; i < amountHeaders; i++)
            {
                // With a first length of 6, the data is bytes 4–9, the next length is at 10, and
                // the next data starts at 14.
                length = BitConverter.ToInt32((byteArrayHeaders.Skip(indexLength).Take(headerByteInteger).ToArray()), 0);
                headers.Add(byteArrayHeaders.Skip(pointerCounter).Take(length).ToArray());
                indexLength = pointerCounter + length;
                pointerCounter = indexLength + headerByteInteger;
            }
            return headers;
        }
        
        public void readByteArraysToData()
        {
            // The data blocks are split first because their count decides how many headers are
            // read. Both byte array properties must already be set.
            List <byte[]> dataFrames = splitArrayToListExercise(byteArrayExercise);
            List <byte[]> headers = splitArrayToListHeaders(byteArrayHeaders, dataFrames.Count);
            ExerciseData = new ExerciseUnit(headers, dataFrames);
        }

        public override string ToString()
        {
            // For example, Counter 5, PatientNumber 12 and ExerciseType 3 give "#5/ Patient #12 /
            // <date> / Typ: 3". The date text follows the current culture.
            return "#" + Counter + "/ Patient #" + PatientNumber + " / " + Date + " / Typ: " + ExerciseType;
        }

        
        // returns all SubExercises in raw data points as a list of list of points with current header config
        public List<List<XYZ>> getExerciseDataPointsRaw()
        {
            // Unlike ExerciseUnit's stored lists, these lists are recomputed from each header's
            // current configuration.
            List<List<XYZ>> dataPoints = new List<List<XYZ>>();
            foreach (SubExerciseHeaderUnion subExercise in ExerciseData.listSubExercises)
            {
                dataPoints.Add(subExercise.getRawDataPoints());
            }
            return dataPoints;
        }

        // returns single SubExercise in raw data points as a list of points with current header config
        public List<XYZ> getSubExerciseDataPointsRaw(int index)
        {
            // An index outside the sub-exercise list throws ArgumentOutOfRangeException.
            return ExerciseData.listSubExercises[index].getRawDataPoints();
        }
        // returns all SubExercises as a list of list of accel with current header config
        public List<List<XYZ_Accelleration>> getExerciseDataPointsAccel()
        {
            List<List<XYZ_Accelleration>> dataPointsAccel = new List<List<XYZ_Accelleration>>();
            foreach (SubExerciseHeaderUnion subExercise in ExerciseData.listSubExercises)
            {
                dataPointsAccel.Add(subExercise.getAccelDataPoints());
            }
            return dataPointsAccel;
        }

        // returns single SubExercise as a list of accel with current header config
        public List<XYZ_Accelleration> getSubExerciseDataPointsAccel(int index)
        {
            return ExerciseData.listSubExercises[index].getAccelDataPoints();
        }



    }
}
