using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows;
using Microsoft.Win32;

namespace melroDor
{
    /// <summary>
    /// Enthält Datenhaltung der Parameterprofile und Symptome.
    /// </summary>
    public static class FileHandler
    {
        /// <summary>
        /// Ordner in dem die Programmeisntellungen liegen.
        /// </summary>
        private static string pathDirSettings = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\Haynl\MicroSwing\DB\";

        /// <summary>
        /// Ordner in dem die ausgeführte Executable liegt.
        /// </summary>
        private static string pathDirExecutable = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\";

        /// <summary>
        /// Datei in ProgramData worin die Parameterprofile gespeichert werden.
        /// </summary>
        private static string pathFileProfiles = pathDirSettings + "parameterConfig.bin";

        /// <summary>
        /// Datei in ProgramData worin die Symptomliste gespeichert wird.
        /// </summary>
        private static string pathFileSymptoms = pathDirSettings + "symptoms.bin";

        /// <summary>
        /// Datei in ProgramData, in die die generellen Einstellungen gespeichert werden.
        /// </summary>
        private static string pathFileSettings = pathDirSettings + "setting.bin";

        /// <summary>
        /// Datei die Firebird DB User Logindaten in verschlüsselter Form speichert.
        /// </summary>
        private static string pathFileFirebird = pathDirSettings + "firebird.bin";

        /// <summary>
        /// Datei die Übersezungen für verschiedene Sprachen beinhaltet.
        /// </summary>
        private static string pathFileLocalization = pathDirExecutable + "lang.csv";

        /// <summary>
        /// Char der für das Trennen von Inhalten in der Localization Datei genutzt wird.
        /// </summary>
        private static char csvDivChar = ';';

        /// <summary>
        /// Cellname der Identifikatorzeile.
        /// </summary>
        private static string cellID = "ID";

        /// <summary>
        /// Persistiert die Parameterprofile in <see cref="pathFileProfiles"/> im "application data" Ornder.
        /// </summary>
        /// <param name="listProfiles">Liste der Profile die gespeichert werden sollen. Die Ersten 2 Parameter(0,1)
        /// werden ignoriert, da IMMER auf die werkseinstellungen zurückgegriffen wird.</param>
        public static void WriteProfiles(List<ParameterProfile> listProfiles)
        {
            // Indexes 0 and 1 are the built-in default profiles and are never saved; with 5
            // profiles, indexes 2 to 4 (3 profiles) are written. A list with fewer than 2 entries
            // throws here, outside the try, so no error code is added.
            List<ParameterProfile> listProfilesToSerialize = listProfiles.GetRange(2, listProfiles.Count - 2);

            try
            {
                // FileMode.Create empties an existing file. A missing settings directory throws
                // here and ends in the catch.
                using (Stream fs = File.Open(pathFileProfiles, FileMode.Create))
                {
                    BinaryFormatter bf = new BinaryFormatter();

                    // Both branches write a List<ParameterProfile>, even an empty one, so
                    // ReadProfiles can always cast the result.
                    if (listProfilesToSerialize.Count > 0)
                    {
                        bf.Serialize(fs, listProfilesToSerialize);
                    }
                    else
                    {
                        bf.Serialize(fs, new List<ParameterProfile>());
                    }
                }
            }
            catch
            {
                // Failures are not thrown. They are recorded for MainWindow to report, and the
                // file may already be emptied by the open above.
                MainWindow.ErrorCodes.Add(ErrorCodesTypes.File_Profiles_WriteFailed);
                return;
            }
        }

        /// <summary>
        /// Persistiert die Symptome in <see cref="pathFileSymptoms"/> im AppData Ornder.
        /// </summary>
        /// <param name="listStrings">Symptomliste die gepseichert werden soll.</param>
        public static void WriteSymptoms(List<string> listStrings)
        {
            try
            {
                using (Stream fs = File.Open(pathFileSymptoms, FileMode.Create))
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    bf.Serialize(fs, listStrings);
                }
            }
            catch
            {
                MainWindow.ErrorCodes.Add(ErrorCodesTypes.File_Symptoms_WriteFailed);
                return;
            }
        }

        /// <summary>
        /// Persistiert die allgemeine Programmeinstellungen wie Sprache, und letztes DMU im AppData Ordner.
        /// </summary>
        /// <param name="settings">Zu persistierende Einstellungen.</param>
        public static void WriteSettings(ProgramSettings settings)
        {
            // This writes into the caller's object, so the change is still visible after return.
            settings.ActiveLanguage = Localization.ActiveLanguage;
            try
            {
                using (Stream fs = File.Open(pathFileSettings, FileMode.Create))
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    bf.Serialize(fs, settings);
                }
            }
            catch (Exception)
            {
                MainWindow.ErrorCodes.Add(ErrorCodesTypes.File_Settings_WriteFailed);
                return;
            }
        }

        /// <summary>
        /// Schreibt die DB Logindaten in <see cref="pathFileFirebird"/>, das Passwort verschlüsselt.
        /// </summary>
        /// <param name="login">Benutzername und Passwort.</param>
        public static void WriteLogin(Tuple<string, string> login)
        {
            try
            {
                using (Stream fs = File.Open(pathFileFirebird, FileMode.Create))
                {
                    BinaryFormatter bf = new BinaryFormatter();

                    // Only the password goes through Crypto.Encrypt256; the user name is stored as
                    // given.
                    bf.Serialize(fs, new Tuple<string, string>(login.Item1, Crypto.Encrypt256(login.Item2)));
                }
            }
            catch (Exception)
            {
                // Removes the file the open above may have emptied, so ExistFileLogin reports
                // false afterwards. If the delete itself throws, that exception leaves the method
                // and no error code is added.
                if (ExistFileLogin())
                {
                    File.Delete(pathFileFirebird);
                }
                MainWindow.ErrorCodes.Add(ErrorCodesTypes.File_DBLogin_WriteFailed);
                return;
            }
        }

        /// <summary>
        /// Liest Paramterprofile aus <see cref="pathFileProfiles"/> die in AppData geschrieben wurden.
        /// Die ersten 2 Profile sind hart eingestellt und werden immer an Index 0 und 1 der erstellten Liste geschrieben.
        /// Falls erster Start des Programms: Profile werden mit den harten werten aus Index 0 un 1 gesetzt.
        /// 
        /// Falls die Harten Werte in der geladenen Liste auftauchen werden diese entfernt.
        ///     Wenn die Harten Profie geändert werden, sollte das also für Gültigkeit der Profile verhindern,
        ///     dass veraltete Parameter nicht auftauchen.
        /// </summary>
        public static List<ParameterProfile> ReadProfiles()
        {
            List<ParameterProfile> profiles = new List<ParameterProfile>();
            try
            {
                using (Stream fs = File.Open(pathFileProfiles, FileMode.Open))
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    bf.Binder = new SettingsFileBinder();

                    // Indexes 0 and 1 always hold the built-in defaults. They are added before
                    // deserializing so the loaded profiles start at index 2.
                    profiles.Add(ParameterProfile.GetDefault_9Parameters());
                    profiles.Add(ParameterProfile.GetDefault_7Parameters());

                    profiles.AddRange((List<ParameterProfile>)bf.Deserialize(fs));
                    // Index 3 is checked before index 2. Removing 2 first would shift the old
                    // index 3 down and skip it. Example: loaded [9-default, 7-default] gives [d9,
                    // d7, 9-default, 7-default]; removing 3, then 2, leaves [d9, d7]. Stored
                    // defaults at other positions stay.
                    if (profiles.Count > 3)
                    {
                        if (profiles[3].name.Equals("Werkseinstellungen - 7 Parameter") || profiles[3].name.Contains("Factory Defaults - 7 Parameters"))
                        {
                            profiles.RemoveAt(3);
                        }
                    }
                    if (profiles.Count > 2)
                    {
                        // The German name must match exactly; the English one matches as a
                        // substring.
                        if (profiles[2].name.Equals("Werkseinstellungen - 9 Parameter") || profiles[2].name.Contains("Factory Defaults - 9 Parameters"))
                        {
                            profiles.RemoveAt(2);
                        }
                    }
                }
            }
            catch
            {
                // On first start the file is missing and File.Open throws before anything is
                // added, so the result is just the two defaults.
                MainWindow.ErrorCodes.Add(ErrorCodesTypes.File_Profiles_ReadFailed);
                profiles.Add(ParameterProfile.GetDefault_9Parameters());
                profiles.Add(ParameterProfile.GetDefault_7Parameters());
            }
            return profiles;
        }

        /// <summary>
        /// Liest Symptome aus <see cref="pathFileSymptoms"/>
        /// </summary>
        public static List<string> ReadSymptoms()
        {
            // Stays empty when the file is missing or unreadable.
            List<string> symptoms = new List<string>();
            try
            {
                using (Stream fs = File.Open(pathFileSymptoms, FileMode.Open))
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    bf.Binder = new SettingsFileBinder();
                    symptoms = (List<string>)bf.Deserialize(fs);
                }
            }
            catch
            {
                MainWindow.ErrorCodes.Add(ErrorCodesTypes.File_Symptoms_ReadFailed);
            }
            return symptoms;
        }

        /// <summary>
        /// Liest <see cref="pathFileSettings"/>.
        /// </summary>
        /// <returns>Die gelesenen Einstellungen oder Standardeinstellungen.</returns>
        public static ProgramSettings ReadSettings()
        {
            ProgramSettings settings;
            try
            {
                // FileShare.Read lets other readers open the file at the same time.
                using (Stream fs = new FileStream(pathFileSettings, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    bf.Binder = new SettingsFileBinder();
                    settings = (ProgramSettings)bf.Deserialize(fs);
                }
            }
            catch
            {
                settings = new ProgramSettings();
                MainWindow.ErrorCodes.Add(ErrorCodesTypes.File_Settings_ReadFailed);
            }
            return settings;
        }

        /// <summary>
        /// liest firebird.bin in <see cref="pathFileFirebird"/>.
        /// </summary>
        /// <returns></returns>
        public static Tuple<string, string> ReadLoginFromFile()
        {
            // The rethrow keeps the original exception. Unlike the other readers, no error code is
            // added, so the caller must handle a missing file, a type rejected by the binder, and
            // decryption errors.
            Tuple<string, string> deserializedEncryptedTupleValue;
            Tuple<string, string> decryptedTuple;
            try
            {
                using (Stream fs = new FileStream(pathFileFirebird, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    bf.Binder = new SettingsFileBinder();
                    deserializedEncryptedTupleValue = (Tuple<string, string>)bf.Deserialize(fs);
                    // Item1, the user name, is passed through unchanged.
                    decryptedTuple = new Tuple<string, string>(deserializedEncryptedTupleValue.Item1, Crypto.Decrypt256(deserializedEncryptedTupleValue.Item2));
                }
            }
            catch
            {
                throw;
            }
            return decryptedTuple;
        }

        /// <summary>
        /// Liest die <see cref="pathFileLocalization"/> Datei aus.
        /// </summary>
        public static void ReadLocalizations()
        {
            List<String[]> fileText = new List<String[]>();
            Dictionary<LanguageID, int> dicLanguageIndex = new Dictionary<LanguageID, int>();
            try
            {
                using (StreamReader encodingReader = new StreamReader(pathFileLocalization, detectEncodingFromByteOrderMarks: true))
                using (StreamReader reader = new StreamReader(pathFileLocalization, encodingReader.CurrentEncoding))
                {
                    while (!reader.EndOfStream)
                    {
                        // Each line is trimmed and then split on ';'. Cells are not trimmed one by
                        // one, and a trailing ';' gives an empty last cell.
                        fileText.Add(reader.ReadLine().Trim().Split(csvDivChar));
                    }
                }
            }
            catch (Exception)
            {
                // On a read error nothing is loaded and no error code is added.
                return;
            }
            // leere Zeilen entsorgen
            fileText.RemoveAll(item =>
            {
                // Split always yields at least one cell, so item[0] exists. Rows whose first cell
                // is blank are dropped.
                return string.IsNullOrEmpty(item[0].Trim());
            });


            // The first row whose first cell is "ID" (any case) is the header. Find returns null
            // when there is none.
            string[] header = fileText.Find(item =>
            {
                return string.Equals(item[0], cellID, StringComparison.OrdinalIgnoreCase);
            });

            if (header == null || header.Length == 0)
            {
                // not a valid lanng file
                return;
            }

            // getting every language and it's index in the Lang-List
            foreach (string languageString in header)
            {
                try
                {
                    // Matching ignores case. A numeric cell also parses, to the value it names.
                    if (Enum.TryParse(languageString, true, out LanguageID resultID))
                    {
                        // FindIndex returns the first exact match of the cell text. A language
                        // appearing in two columns makes Add throw, so the first column wins.
                        dicLanguageIndex.Add(resultID, Array.FindIndex(header, item => item.Equals(languageString)));
                    }
                    else
                    {
                        // Cells that are not a LanguageID, "ID" included, are skipped by the empty
                        // catch.
                        throw new ArgumentException();
                    }
                }
                catch
                {
                }
            }

            // Without at least one known language column, nothing is loaded.
            if (dicLanguageIndex.Count < 1)
            {
                return;
            }

            foreach (var languageFileRow in fileText)
            {
                try // jede zeile analysieren
                {
                    // Only rows whose first cell names a TextID are loaded. Other rows are
                    // skipped.
                    if (Enum.TryParse(languageFileRow[0], true, out TextID textID))
                    {
                        foreach (KeyValuePair<LanguageID, int> item in dicLanguageIndex)
                        {
                            // A row shorter than a language's column index throws, and its
                            // remaining languages are dropped. Example: header "ID;de;en" and row
                            // "X;Text" give no "en" text. Languages already added for that row
                            // stay.
                            Localization.addText(item.Key, textID, languageFileRow[item.Value]);
                        }

                    }
                } 
                catch 
                { }
            }
        }

        /// <summary>
        /// Prüft ob <see cref="pathFileFirebird"/> existiert.
        /// </summary>
        /// <returns></returns>
        public static bool ExistFileLogin()
        {
            return File.Exists(pathFileFirebird);
        }

        /// <summary>
        /// Prüft ob <see cref="pathFileLocalization"/> existiert.
        /// </summary>
        public static bool ExistsFileLocalization()
        {
            return File.Exists(pathFileLocalization);
        }


        /// <summary>
        /// Prüft ob <see cref="pathFileLocalization"/> lesbar ist.
        /// </summary>
        public static bool IsLocalizationFileReadable()
        {
            return isFileReadable(new FileInfo(pathFileLocalization));
        }
        #region MicroSwing-Checking
        /// <summary>
        /// Prüft ob die aktuell vorhandene MicroSwing Version evlt. zu alt is.
        /// </summary>
        /// <returns>Error/OkayCodes</returns>
        public static ErrorCodesTypes IsMicroSwingVersionValid()
        {
            // Minimum version 6.3.2. Version compares the parts as numbers, so 6.3.10 counts as
            // newer than 6.3.2.
            int minVersionMajor = 6;
            int minVersionMinor = 3;
            int minVersionBuild = 2;
            string microSwingExecutable = "MicroSwing6.exe";
            // The two directories can differ when this assembly is loaded from elsewhere. The
            // first directory wins when the executable exists in both.
            string localHostExecutablePath = Path.GetDirectoryName(Application.ResourceAssembly.Location);
            string ownExecutablePath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            string localHostExecutablePathFile = localHostExecutablePath + "\\" + microSwingExecutable;
            string ownExecutablePathFile = ownExecutablePath + "\\" + microSwingExecutable;

            // The registry is consulted only when the executable is found in neither directory.
            if (File.Exists(localHostExecutablePathFile) || File.Exists(ownExecutablePathFile))
            {
                if (File.Exists(localHostExecutablePathFile))
                {
                    // The revision part is ignored. An executable without a version resource
                    // reports 0.0.0 and counts as outdated.
                    if (new Version(FileVersionInfo.GetVersionInfo(localHostExecutablePathFile).FileMajorPart, FileVersionInfo.GetVersionInfo(localHostExecutablePathFile).FileMinorPart,
                        FileVersionInfo.GetVersionInfo(localHostExecutablePathFile).FileBuildPart) >= new Version(minVersionMajor, minVersionMinor, minVersionBuild))
                    {
                        return (ErrorCodesTypes.None);
                    }
                    else
                    {
                        return (ErrorCodesTypes.MicroSwing6_LocalExeDeprecated);
                    }
                }
                else if (File.Exists(ownExecutablePathFile))
                {
                    if (new Version(FileVersionInfo.GetVersionInfo(ownExecutablePathFile).FileMajorPart, FileVersionInfo.GetVersionInfo(ownExecutablePathFile).FileMinorPart,
                        FileVersionInfo.GetVersionInfo(ownExecutablePathFile).FileBuildPart) >= new Version(minVersionMajor, minVersionMinor, minVersionBuild))
                    {
                        return (ErrorCodesTypes.None);
                    }
                    else
                    {
                        return (ErrorCodesTypes.MicroSwing6_LocalExeDeprecated);
                    }
                }

            }
            else if (!isRegistryKeyMicroSwingPresent()) // no file, check registry
            {
                return ErrorCodesTypes.MicroSwing6_LocalExeNotFoundRegistryEntryNotFound;
            }
            else
            {
                if (isMicroSwingRegistryVersionValid(minVersionMajor, minVersionMinor, minVersionBuild))
                {
                    return ErrorCodesTypes.MicroSwing6_LocalExeNotFoundRegistryEntryOkay;
                }
                else
                {
                    return ErrorCodesTypes.MicroSwing6_LocalExeNotFoundRegistryEntryDeprecated;
                }
            }
            return ErrorCodesTypes.None;
        }
        /// <summary>
        /// Prüft auf Exklusivzugriff auf einer Datei.
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        private static bool isFileReadable(FileInfo file)
        {
            FileStream stream = null;

            try
            {
                // FileShare.Read means the open fails only while another handle writes or denies
                // read sharing. Other readers do not make it fail.
                stream = file.Open(FileMode.Open, FileAccess.Read, FileShare.Read);
            }
            catch (IOException)
            {
                //IOExeption = kein Zugriff
                return false;
            }
            finally
            {
                // The stream is closed right away; only the open itself is tested.
                if (stream != null) stream.Close();
            }

            // A missing file counts as not readable, because FileNotFoundException is an
            // IOException. UnauthorizedAccessException is not caught and leaves the method.
            return true;

        }
        /// <summary>
        /// Prüft ob in der Registry ein MicroSwing Eintrag vorhanden ist.
        /// </summary>
        private static bool isRegistryKeyMicroSwingPresent()
        {
            // This is the 32-bit registry view path under 64-bit Windows. Where the node is
            // absent, key is null and the result is false.
            RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\WOW6432Node\Nornenia-Elektronik GmbH");
            if (key == null)
            {
                return false;
            }
            // The names are copied before Close, so the loop does not need the key.
            string[] subKeyNames = key.GetSubKeyNames();
            key.Close();

            string microSwingRegistryContentText = "microswing"; // check in registry folder

            foreach (var item in subKeyNames)
            {
                if (item != null)
                {
                    // This is a case-insensitive substring match on each subkey name.
                    if (item.ToLower().Contains(microSwingRegistryContentText.ToLower()))// bedeutet Microswing6 ist installiert
                    {
                        return true;
                    }
                }
            }
            return false; // nothing found
        }
        private static bool isMicroSwingRegistryVersionValid(int minVersionMajor, int minVersionMinor, int minVersionBuild)
        {
            string[] subKeyNames;
            string microSwingRegistryFilepathWithMicroSwingVersion = @"SOFTWARE\WOW6432Node\Nornenia-Elektronik GmbH\MICROSWING6"; // check in registry folder

            RegistryKey key = Registry.LocalMachine.OpenSubKey(microSwingRegistryFilepathWithMicroSwingVersion);
            if (key == null)
            {
                return false;
            }
            subKeyNames = key.GetSubKeyNames();
            key.Close();

            // Any subkey name with a version at or above the minimum is enough; order does not
            // matter.
            foreach (var item in subKeyNames)
            {
                if (item != null)
                {
                    if (item.Contains("."))
                    {
                        int indexOfFirstDot = item.IndexOf('.');
                        int indexOfLastDot = item.LastIndexOf('.');

                        // z.B für 5.6.16: 5 6 16
                        string xVersionMajor = item.Substring(0, indexOfFirstDot);
                        string xVersionMinor = item.Substring(indexOfFirstDot + 1, indexOfLastDot - indexOfFirstDot - 1);
                        string xVersionBuild = item.Substring(indexOfLastDot + 1, item.Length - indexOfLastDot - 1);

                        if (new Version(Convert.ToInt32(xVersionMajor), Convert.ToInt32(xVersionMinor), Convert.ToInt32(xVersionBuild)) >=
                            new Version(minVersionMajor, minVersionMinor, minVersionBuild))
                        {
                            return true; // Version okay
                        }
                    }
                }
            }
            return false; // Version out of date?
        }
        #endregion

        /// <summary>
        /// Lets the BinaryFormatter build only the types that the files in <see cref="pathDirSettings"/>
        /// hold, so a file replaced by another user of the shared folder cannot make it create any other type.
        /// </summary>
        private class SettingsFileBinder : SerializationBinder
        {
            /// <summary>
            /// The array types are listed because a List&lt;T&gt; is stored together with its inner
            /// T[] array.
            /// </summary>
            private static readonly Type[] fileTypes = { typeof(List<ParameterProfile>), typeof(ParameterProfile[]), typeof(ParameterProfile),
                typeof(List<Parameter>), typeof(Parameter[]), typeof(Parameter), typeof(List<string>), typeof(ProgramSettings), typeof(LanguageID), typeof(Tuple<string, string>) };

            public override Type BindToType(string assemblyName, string typeName)
            {
                // A name that cannot be resolved gives null, which is not in the list, so it is
                // rejected too.
                Type type = Type.GetType(typeName + ", " + assemblyName);
                if (Array.IndexOf(fileTypes, type) < 0)
                {
                    throw new SerializationException(typeName);
                }
                return type;
            }
        }
    }
}
