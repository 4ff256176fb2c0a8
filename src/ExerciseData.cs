using System;
using System.Collections.Generic;
using System.Windows;

namespace melroDor
{
    /* one sample of the three sensor axes */
    public class XYZ
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
    }

    /* one sample as acceleration in g */
    public class XYZ_Accelleration
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }

        public XYZ_Accelleration(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }
    }

    /* X and Y curve of one attempt, time in ms against acceleration in g */
    public class MinimalSubExercise
    {
        public List<Point> curveX = new List<Point>();
        public List<Point> curveY = new List<Point>();
    }

    /* which sensor axis feeds X, Y and Z (0 = X, 1 = Y, 2 = Z) and whether it is inverted */
    public class AxisConfiguration
    {
        public int axisX = 0;
        public int axisY = 1;
        public int axisZ = 2;
        public bool invertX;
        public bool invertY;
        public bool invertZ;
    }

    /* header of one attempt: byte 0 = count n of active channels, bytes 1..n = channels,
       then axisX, axisY, axisZ, then invertX, invertY, invertZ (0 or 1) */
    public class Header
    {
        public List<int> ActiveChannels { get; set; }
        public AxisConfiguration AxisConfiguration { get; set; }

        public Header()
        {
            ActiveChannels = new List<int>();
            AxisConfiguration = new AxisConfiguration();
        }

        public Header(byte[] byteArray)
            : this()
        {
            int count = byteArray[0];
            for (int i = 1; i <= count; i++)
            {
                ActiveChannels.Add(byteArray[i]);
            }
            AxisConfiguration.axisX = byteArray[count + 1];
            AxisConfiguration.axisY = byteArray[count + 2];
            AxisConfiguration.axisZ = byteArray[count + 3];
            AxisConfiguration.invertX = byteArray[count + 4] != 0;
            AxisConfiguration.invertY = byteArray[count + 5] != 0;
            AxisConfiguration.invertZ = byteArray[count + 6] != 0;
        }
    }

    /* one frame of the sensor: byte 0 channel, byte 1 count of valid samples,
       then 5 samples of X, Y, Z as little-endian Int16 */
    public class MicroswingFrame
    {
        public const int byteSize = 32;
        public const int countSamples = 5;

        public byte DevByte { get; set; }
        public byte BufCount { get; set; }
        public XYZ[] Werte { get; set; }

        public MicroswingFrame(byte[] byteArray)
        {
            DevByte = byteArray[0];
            BufCount = byteArray[1];
            Werte = new XYZ[countSamples];
            for (int i = 0; i < countSamples; i++)
            {
                int offset = 2 + i * 6;
                Werte[i] = new XYZ
                {
                    X = toG(byteArray, offset),
                    Y = toG(byteArray, offset + 2),
                    Z = toG(byteArray, offset + 4)
                };
            }
        }

        private static double toG(byte[] byteArray, int offset)
        {
            return (double)BitConverter.ToInt16(byteArray, offset) / Exercise.SCALE_FACTOR_SHORT2DOUBLE;
        }
    }

    /* a patient as MicroSwing 6 records him */
    public class Patient
    {
        public int Counter { get; set; }
        public string PatientNumber { get; set; } = "";
        public string NameLast { get; set; } = "";
        public string NameFirst { get; set; } = "";
        public string TextDiagnose { get; set; } = "";
        public string TextTreatment { get; set; } = "";
        public string TextFinalReport { get; set; } = "";
        public DateTime Birthdate { get; set; }
        public int BodySize { get; set; }
        public int BodyWeight { get; set; }
    }
}
