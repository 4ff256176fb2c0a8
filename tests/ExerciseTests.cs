using System.Collections.Generic;
using System.Linq;
using melroDor;
using Xunit;

public class ExerciseTests
{
    [Fact]
    public void RecordedSamplesComeBackInGWithTheHeadersAxesAndOnlyActiveChannels()
    {
        // X fed by the sensor's Y and inverted, Y by the sensor's X; channel 3 is active, 2 is not.
        byte[] header = ExerciseBytes.Header(new byte[] { 3 }, new byte[] { 1, 0, 2 }, new byte[] { 1, 0, 0 });
        byte[] frames = ExerciseBytes.Frame(3, 2, new[] { 0.25, 0.5, 1.0 }, new[] { -0.125, 0.75, 0.5 }, new[] { 0.9, 0.9, 0.9 })
            .Concat(ExerciseBytes.Frame(2, 1, new[] { 0.3, 0.3, 0.3 }))
            .Concat(ExerciseBytes.Frame(3, 1, new[] { 1.5, -1.0, -0.25 })).ToArray();
        Exercise exercise = new Exercise(
            ExerciseBytes.Blob(new List<byte[]> { header, header, header }, false),
            ExerciseBytes.Blob(new List<byte[]> { frames, ExerciseBytes.Frame(3, 1, new[] { 0.0, 0.0, 0.0 }), frames.Take(40).ToArray() }, true));

        List<XYZ_Accelleration> points = exercise.getSubExerciseDataPointsAccel(0);

        // accel X = -(-sensor Y), accel Y = -sensor X, Z as recorded
        Assert.Equal(new[] { 0.5, 0.75, -1.0 }, points.Select(p => p.X));
        Assert.Equal(new[] { -0.25, 0.125, -1.5 }, points.Select(p => p.Y));
        Assert.Equal(new[] { 1.0, 0.5, -0.25 }, points.Select(p => p.Z));
        Assert.Single(exercise.getSubExerciseDataPointsAccel(1));
        // A truncated recording: its frames are not read.
        Assert.Empty(exercise.getSubExerciseDataPointsAccel(2));
    }
}
