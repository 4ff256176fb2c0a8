/*
 * Reads patient and exercise records from a Firebird database through a local server on HOST:PORT,
 * preferring the Firebird 3 file when the server answers and that file exists, else the Firebird 2
 * file. Each public getter hands one SQL statement and a per-row callback to read, which opens a
 * fresh connection per call, streams the rows, and reports failure as false. On failure it records
 * an error code in the shared MainWindow.ErrorCodes list. The getters then return an empty
 * collection, null or -1 instead of any partly read rows.
 */
using FirebirdSql.Data.FirebirdClient;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;

namespace melroDor
{
    /// <summary>
    /// Reads patients and exercises from the Firebird database of MicroSwing 6.
    /// </summary>
    public static class DBReader
    {
        private const string HOST = "localhost";
        private const int PORT = 3050;
        private const string DEFAULT_USER = "SYSDBA";
        private const string DEFAULT_PASSWORD = "masterkey";

        /// <summary>
        /// Folder of the MicroSwing database, the same one FileHandler keeps its files in.
        /// </summary>
        private static string pathDirDatabase = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Haynl", "MicroSwing", "DB");
        /// <summary>
        /// Static field initializers run in textual order, so pathDirDatabase is already set when
        /// these two paths are combined from it.
        /// </summary>
        private static string pathFileFB2 = Path.Combine(pathDirDatabase, "MICROSWING.FDB");
        private static string pathFileFB3 = Path.Combine(pathDirDatabase, "MICROSWING3.FDB");

        /// <summary>
        /// The column order here fixes the ordinals that getPatients reads, 0 = COUNTER through 9 =
        /// TEXTFINALREPORT.
        /// </summary>
        private const string SQL_PATIENTS = "SELECT COUNTER, PATIENTNUMBER, NAMELAST, NAMEFIRST, BIRTHDATE, BODYSIZE, BODYWEIGHT, TEXTDIAGNOSE, TEXTTREATMENT, TEXTFINALREPORT FROM PATIENT ORDER BY COUNTER";
        /// <summary>
        /// Without an ORDER BY the rows come in whatever order the server returns them.
        /// </summary>
        private const string SQL_EXERCISES_INFO = "SELECT COUNTER, EXERCISEDATE FROM EXERCISE WHERE PATIENT = @patient AND EXERCISETYPE = @type";
        /// <summary>
        /// getExercise reads the first four columns by ordinal but the two blob columns by name.
        /// </summary>
        private const string SQL_EXERCISE = "SELECT COUNTER, PATIENT, EXERCISETYPE, EXERCISEDATE, HEADERS, EXERCISEDATA FROM EXERCISE WHERE COUNTER = @counter";
        private const string SQL_PATIENT_ID = "SELECT PATIENT FROM EXERCISE WHERE COUNTER = @counter";

        public static bool ExistFB2DBFile { get { return File.Exists(pathFileFB2); } }

        public static bool IsFB2RequirementsPresent { get { return IsFB2ServiceRunning() && ExistFB2DBFile; } }

        /// <summary>
        /// Both requirement checks probe the same server port, so they differ only in which
        /// database file must exist.
        /// </summary>
        public static bool IsFB3RequirementsPresent { get { return IsFB2ServiceRunning() && File.Exists(pathFileFB3); } }

        /// <summary>
        /// True when the Firebird server answers on HOST:PORT within a second.
        /// </summary>
        public static bool IsFB2ServiceRunning()
        {
            try
            {
                using (TcpClient client = new TcpClient())
                {
                    // A refused connection makes Wait throw, which the catch turns into false. A
                    // timeout after 1000 ms makes Wait return false.
                    return client.ConnectAsync(HOST, PORT).Wait(1000) && client.Connected;
                }
            }
            catch
            {
                return false;
            }
        }

        public static bool checkConnection()
        {
            try
            {
                // The connection is opened and closed at once. Unlike read, a failure here adds no
                // error code.
                using (FbConnection connection = new FbConnection(getConnectionString(getDatabaseFile())))
                {
                    connection.Open();
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static List<Patient> getPatients()
        {
            List<Patient> patients = new List<Patient>();
            // Null birthdate, size and weight become DateTime's default and 0, and null text
            // columns become "" through getString.
            bool success = read(SQL_PATIENTS, reader => patients.Add(new Patient
            {
                Counter = reader.GetInt32(0),
                PatientNumber = getString(reader, 1),
                NameLast = getString(reader, 2),
                NameFirst = getString(reader, 3),
                Birthdate = reader.IsDBNull(4) ? new DateTime() : reader.GetDateTime(4),
                BodySize = reader.IsDBNull(5) ? 0 : reader.GetInt32(5),
                BodyWeight = reader.IsDBNull(6) ? 0 : reader.GetInt32(6),
                TextDiagnose = getString(reader, 7),
                TextTreatment = getString(reader, 8),
                TextFinalReport = getString(reader, 9)
            }));
            // If read fails after some rows were added, those rows are dropped and an empty list
            // is returned.
            return success ? patients : new List<Patient>();
        }

        /// <summary>
        /// COUNTER -> EXERCISEDATE of the patient's exercises of type <see cref="Exercise.DATABASE_TYPE"/>.
        /// </summary>
        public static Dictionary<int, DateTime> getExercisesInfo(int patientCounter)
        {
            Dictionary<int, DateTime> exercises = new Dictionary<int, DateTime>();
            // A duplicate COUNTER would make Dictionary.Add throw inside read, which then logs
            // DB_FireBirdFailed and the method returns an empty dictionary.
            bool success = read(SQL_EXERCISES_INFO, reader => exercises.Add(reader.GetInt32(0), reader.GetDateTime(1)),
                new FbParameter("@patient", patientCounter), new FbParameter("@type", Exercise.DATABASE_TYPE));
            return success ? exercises : new Dictionary<int, DateTime>();
        }

        public static Exercise getExercise(int counter)
        {
            Exercise exercise = null;
            // With several rows the last one wins. With no row exercise stays null even though
            // read reports success.
            bool success = read(SQL_EXERCISE, reader => exercise = new Exercise((byte[])reader["HEADERS"], (byte[])reader["EXERCISEDATA"])
            {
                Counter = reader.GetInt32(0),
                PatientNumber = reader.GetInt32(1),
                ExerciseType = reader.GetInt32(2),
                Date = reader.GetDateTime(3)
            }, new FbParameter("@counter", counter));
            return success ? exercise : null;
        }

        public static int getPatientID(int exerciseCounter)
        {
            int patientID = -1;
            // An unknown counter yields no row, so patientID keeps -1, the same value a failed
            // read returns.
            bool success = read(SQL_PATIENT_ID, reader => patientID = reader.GetInt32(0), new FbParameter("@counter", exerciseCounter));
            return success ? patientID : -1;
        }

        private static string getString(FbDataReader reader, int index)
        {
            return reader.IsDBNull(index) ? "" : Convert.ToString(reader.GetValue(index));
        }

        /// <summary>
        /// Runs the query and hands each row to readRow. False when the database is missing or the query fails.
        /// </summary>
        private static bool read(string sql, Action<FbDataReader> readRow, params FbParameter[] parameters)
        {
            // getDatabaseFile probes the server each time, so every read can spend up to one
            // second in that check before connecting.
            string databaseFile = getDatabaseFile();
            if (!File.Exists(databaseFile))
            {
                addErrorCode(ErrorCodesTypes.DB_FileNotFound);
                return false;
            }
            try
            {
                using (FbConnection connection = new FbConnection(getConnectionString(databaseFile)))
                using (FbCommand command = new FbCommand(sql, connection))
                {
                    // Parameters are bound before Open. The @names in the SQL constants must match
                    // the FbParameter names the callers pass.
                    command.Parameters.AddRange(parameters);
                    connection.Open();
                    using (FbDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // An exception thrown by readRow is caught below like a database error
                            // and is reported as DB_FireBirdFailed.
                            readRow(reader);
                        }
                    }
                }
                return true;
            }
            catch
            {
                addErrorCode(ErrorCodesTypes.DB_FireBirdFailed);
                return false;
            }
        }

        /// <summary>
        /// The Firebird 3 database when its requirements are present, else the Firebird 2 one.
        /// </summary>
        private static string getDatabaseFile()
        {
            return IsFB3RequirementsPresent ? pathFileFB3 : pathFileFB2;
        }

        /// <summary>
        /// Firebird 3 always takes the default login; Firebird 2 the one of firebird.bin when it exists.
        /// </summary>
        private static string getConnectionString(string databaseFile)
        {
            // The file is told apart by plain path equality with pathFileFB3.
            bool isFB3 = databaseFile == pathFileFB3;
            Tuple<string, string> login = new Tuple<string, string>(DEFAULT_USER, DEFAULT_PASSWORD);
            if (!isFB3 && FileHandler.ExistFileLogin())
            {
                try
                {
                    login = FileHandler.ReadLoginFromFile();
                }
                catch
                {
                    // A failed read of the login file keeps the default login, so the connection
                    // is still attempted.
                    addErrorCode(ErrorCodesTypes.File_DBLogin_ReadFailed);
                }
            }
            FbConnectionStringBuilder builder = new FbConnectionStringBuilder
            {
                DataSource = HOST,
                Port = PORT,
                Database = databaseFile,
                UserID = login.Item1,
                Password = login.Item2,
                Charset = "UTF8"
            };
            // The result names localhost, port 3050, the chosen file, the login and UTF8 as
            // charset.
            return builder.ToString();
        }

        /// <summary>
        /// The only access to <see cref="MainWindow.ErrorCodes"/>, so the reading methods run without the main window.
        /// </summary>
        private static void addErrorCode(ErrorCodesTypes code)
        {
            MainWindow.ErrorCodes.Add(code);
        }
    }
}
