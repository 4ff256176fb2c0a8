/*
 * Builds a Firebird 2 database at the file path DBReader reads when no Firebird 3 file is present,
 * with two patients and four exercises. It then checks that DBReader's getters read them back. A
 * Firebird server must answer on localhost:3050. The fixture writes and reads with the default
 * login, which DBReader uses for this file only when no login file exists or reading it fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FirebirdSql.Data.FirebirdClient;
using melroDor;
using Xunit;

// A MicroSwing database at DBReader's Firebird 2 path, made from the stand-in's schema.sql on the
// running Firebird server (stubs/microswing6/start.sh).
public class MicroSwingDatabase
{
    /// <summary>
    /// If a Firebird 3 file also sits in this folder and the server runs, DBReader reads that file
    /// instead of this one.
    /// </summary>
    public static readonly string PathFB2 = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Haynl", "MicroSwing", "DB", "MICROSWING.FDB");
    public static readonly DateTime ExerciseDate = new DateTime(2026, 3, 4, 10, 30, 15);
    public readonly List<double[]> Xs = new List<double[]>();
    public readonly List<double[]> Ys = new List<double[]>();

    public MicroSwingDatabase()
    {
        string connectionString = new FbConnectionStringBuilder { DataSource = "localhost", Port = 3050, Database = PathFB2, UserID = "SYSDBA", Password = "masterkey", Charset = "UTF8" }.ToString();
        // overwrite replaces any earlier database, so every fixture run starts from an empty file.
        FbConnection.CreateDatabase(connectionString, overwrite: true);
        for (int a = 0; a < Exercise.COUNT_SUBEXERCISES; a++)
        {
            // Each attempt gets its own sawtooth on X and a constant offset plus a 9-sample ripple
            // on Y. The exact comparison further down needs these values to survive the Int16
            // round trip of Frame and MicroswingFrame.
            Xs.Add(Enumerable.Range(0, 400).Select(k => ((k * (a + 3)) % 200 - 100) / 1024.0).ToArray());
            Ys.Add(Enumerable.Range(0, 400).Select(k => (a - 5) / 64.0 + (k % 9) / 4096.0).ToArray());
        }
        Tuple<byte[], byte[]> blobs = ExerciseBytes.Build(Xs, Ys);
        using (FbConnection connection = new FbConnection(connectionString))
        {
            connection.Open();
            // The schema script is found by going four directories up from the test output
            // directory.
            string schema = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "stubs", "microswing6", "schema.sql"));
            // Statements are split on ';' and lines starting with "--" are dropped, so the script
            // may hold no ';' inside a statement.
            foreach (string statement in schema.Split(';').Select(s => string.Join("\n", s.Split('\n').Where(l => !l.StartsWith("--")))).Where(s => s.Trim().Length > 0))
                execute(connection, statement);
            string patient = "INSERT INTO PATIENT VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9)";
            execute(connection, patient, 1, "P-001", "Müller", "Anna", new DateTime(1970, 5, 4), 168, 61, "Schwindel, Knie links", "Physiotherapie", "stabil");
            // The null values become DBNull.Value in execute, which lets the test check the ""
            // that getString returns for null text.
            execute(connection, patient, 2, "P-002", "Berg", "Otto", null, null, null, null, null, null);
            string exercise = "INSERT INTO EXERCISE VALUES (@p0, @p1, @p2, @p3, @p4, @p5)";
            // Only 10 and 13 belong to patient 1 with DATABASE_TYPE. Exercise 11 has another type
            // and exercise 12 another patient, which the exercise list test relies on.
            execute(connection, exercise, 10, 1, Exercise.DATABASE_TYPE, ExerciseDate, blobs.Item1, blobs.Item2);
            execute(connection, exercise, 11, 1, Exercise.DATABASE_TYPE + 1, ExerciseDate, blobs.Item1, blobs.Item2);
            execute(connection, exercise, 12, 2, Exercise.DATABASE_TYPE, ExerciseDate.AddDays(1), blobs.Item1, blobs.Item2);
            execute(connection, exercise, 13, 1, Exercise.DATABASE_TYPE, ExerciseDate.AddDays(2), blobs.Item1, blobs.Item2);
        }
    }

    private static void execute(FbConnection connection, string sql, params object[] values)
    {
        using (FbCommand command = new FbCommand(sql, connection))
        {
            for (int i = 0; i < values.Length; i++)
                command.Parameters.Add(new FbParameter("@p" + i, values[i] ?? DBNull.Value));
            command.ExecuteNonQuery();
        }
    }
}

/// <summary>
/// IClassFixture creates the database once and shares it across all tests of this class.
/// </summary>
public class DBReaderTests : IClassFixture<MicroSwingDatabase>
{
    private readonly MicroSwingDatabase database;

    public DBReaderTests(MicroSwingDatabase database)
    {
        this.database = database;
    }

    [Fact]
    public void PatientsComeAsTheMainWindowListsThem()
    {
        List<Patient> patients = DBReader.getPatients();

        Assert.Equal(new[] { 1, 2 }, patients.Select(p => p.Counter));
        Patient anna = patients[0];
        Assert.Equal(new object[] { "P-001", "Müller", "Anna", new DateTime(1970, 5, 4), 168, 61, "Schwindel, Knie links", "Physiotherapie", "stabil" },
            new object[] { anna.PatientNumber, anna.NameLast, anna.NameFirst, anna.Birthdate, anna.BodySize, anna.BodyWeight, anna.TextDiagnose, anna.TextTreatment, anna.TextFinalReport });
        Assert.Equal(new[] { "", "", "" }, new[] { patients[1].TextDiagnose, patients[1].TextTreatment, patients[1].TextFinalReport });
    }

    [Fact]
    public void ExerciseListHoldsOnlyThePatientsExercisesOfTheDatabaseType()
    {
        Dictionary<int, DateTime> exercises = DBReader.getExercisesInfo(1);

        Assert.Equal(new Dictionary<int, DateTime> { { 10, MicroSwingDatabase.ExerciseDate }, { 13, MicroSwingDatabase.ExerciseDate.AddDays(2) } }, exercises);
    }

    [Fact]
    public void ExerciseReadByItsCounterGivesItsSamplesAndData()
    {
        Exercise exercise = DBReader.getExercise(10);

        Assert.Equal(new object[] { 10, 1, Exercise.DATABASE_TYPE, MicroSwingDatabase.ExerciseDate },
            new object[] { exercise.Counter, exercise.PatientNumber, exercise.ExerciseType, exercise.Date });
        for (int a = 0; a < Exercise.COUNT_SUBEXERCISES; a++)
        {
            // ExerciseBytes negated X and Y when writing, so equality here shows the reader undoes
            // that.
            Assert.Equal(database.Xs[a], exercise.getSubExerciseDataPointsAccel(a).Select(p => p.X));
            Assert.Equal(database.Ys[a], exercise.getSubExerciseDataPointsAccel(a).Select(p => p.Y));
        }
    }

    [Fact]
    public void CommandLineLookupFindsTheExercisesPatientAndNothingForAnUnknownCounter()
    {
        Assert.Equal(2, DBReader.getPatientID(12));
        // An unknown counter returns no row, so read succeeds and the getters give their empty
        // results, -1 and null.
        Assert.Equal(-1, DBReader.getPatientID(999));
        Assert.Null(DBReader.getExercise(999));
    }

    [Fact]
    public void RequirementsArePresentWithServerAndFileAndGoneWithTheFile()
    {
        Assert.True(DBReader.checkConnection());
        Assert.True(DBReader.IsFB2RequirementsPresent);

        string aside = MicroSwingDatabase.PathFB2 + ".aside";
        // With the file moved away the server still runs, so only the missing file makes the
        // requirements false. finally restores the file for the other tests.
        File.Move(MicroSwingDatabase.PathFB2, aside);
        try
        {
            Assert.False(DBReader.IsFB2RequirementsPresent);
        }
        finally
        {
            File.Move(aside, MicroSwingDatabase.PathFB2);
        }
    }
}
