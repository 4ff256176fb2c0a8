using System;
using System.Collections.Generic;
using System.Linq;
using melroDor;

// Builds exercise blobs in the layout MicroSwing 6 stores them, as Exercise reads them.
internal static class ExerciseBytes
{
    public static byte[] Header(byte[] channels, byte[] axes, byte[] inverts)
    {
        return new[] { (byte)channels.Length }.Concat(channels).Concat(axes).Concat(inverts).ToArray();
    }

    // samples: {x, y, z} in g, at most 5; bufCount valid ones.
    public static byte[] Frame(byte channel, int bufCount, params double[][] samples)
    {
        byte[] frame = new byte[MicroswingFrame.byteSize];
        frame[0] = channel;
        frame[1] = (byte)bufCount;
        for (int i = 0; i < samples.Length; i++)
            for (int axis = 0; axis < 3; axis++)
                BitConverter.GetBytes((short)Math.Round(samples[i][axis] * Exercise.SCALE_FACTOR_SHORT2DOUBLE)).CopyTo(frame, 2 + i * 6 + axis * 2);
        return frame;
    }

    // Int32 length + bytes per part, led by the Int32 count for the data blob.
    public static byte[] Blob(IList<byte[]> parts, bool withCount)
    {
        IEnumerable<byte> blob = withCount ? BitConverter.GetBytes(parts.Count) : new byte[0];
        foreach (byte[] part in parts)
            blob = blob.Concat(BitConverter.GetBytes(part.Length)).Concat(part);
        return blob.ToArray();
    }

    // Headers and data of attempts whose acceleration curves are xs and ys: channel 1, plain axes;
    // getAccelDataPoints negates X and Y, so the recorded samples are negated here.
    public static Tuple<byte[], byte[]> Build(IList<double[]> xs, IList<double[]> ys)
    {
        List<byte[]> headers = new List<byte[]>();
        List<byte[]> attempts = new List<byte[]>();
        for (int a = 0; a < xs.Count; a++)
        {
            headers.Add(Header(new byte[] { 1 }, new byte[] { 0, 1, 2 }, new byte[] { 0, 0, 0 }));
            List<byte> frames = new List<byte>();
            for (int i = 0; i < xs[a].Length; i += 5)
            {
                double[][] samples = Enumerable.Range(i, Math.Min(5, xs[a].Length - i))
                    .Select(k => new[] { -xs[a][k], -ys[a][k], 1.0 }).ToArray();
                frames.AddRange(Frame(1, samples.Length, samples));
            }
            attempts.Add(frames.ToArray());
        }
        return Tuple.Create(Blob(headers, false), Blob(attempts, true));
    }

    public static Exercise Create(IList<double[]> xs, IList<double[]> ys)
    {
        Tuple<byte[], byte[]> blobs = Build(xs, ys);
        return new Exercise(blobs.Item1, blobs.Item2);
    }
}
