/*
 * Keeps localized UI texts in memory per language and resolves a TextID to a string, with built-in
 * German texts as the fallback. Texts enter only through addText, which creates the language table
 * on first use and one TextSet per language. Until then the supported-language list is null, the
 * support check is false and every lookup returns a built-in text. getText(TextID) picks its
 * language through ActiveLanguage, then getText(LanguageID, TextID) chooses between that
 * language's TextSet and the getDefaultText switch, while SystemLanguage maps the installed OS UI
 * culture to a LanguageID.
 */
#region [Imports]

using System.Collections.Generic;
using System.Globalization;

#endregion

namespace melroDor
{
    /// <summary>
    /// Provides access to localized text in the supported languages.
    /// </summary>
    public static class Localization
    {
        /// <summary>
        /// Table of loaded texts, keyed by language, with one TextSet per language. It stays null
        /// until the first addText call, and that null state is what the query methods check to
        /// report that nothing is loaded. Entries are only ever added here, never removed.
        /// </summary>
        private static Dictionary<LanguageID, TextSet> localizedTexts;

        /// <summary>
        /// Unknown marks "no active language chosen". The ActiveLanguage getter never returns it
        /// and gives defaultLanguage instead, so getText(TextID) falls back to the default language
        /// while this is unset.
        /// </summary>
        private static LanguageID activeLanguage = LanguageID.Unknown;
        /// <summary>
        /// No member of this class assigns this field, so it stays ger. That matches
        /// getDefaultText, whose built-in texts are German, and getTextAllLanguages keys the
        /// built-in text under this language.
        /// </summary>
        private static LanguageID defaultLanguage = LanguageID.ger;

        /// <summary>
        /// Not referenced by any member. Missing default texts return "&lt;NO
        /// DEFAULT&gt;" instead.
        /// </summary>
        private const string LANGUAGE_UNKNOWN = "<LANGUAGE UNKNOWN>";

        /// <summary>
        /// Gets the list of languages which are supported by the application.
        /// </summary>
        /// <returns>List of supported <see cref="LanguageID"/> items.</returns>
        public static List<LanguageID> getSupportedLanguageKeys()
        {
            // Null here means addText has never run. Callers get null rather than an empty list
            // and must check for it, as getTextAllLanguages does.
            if (localizedTexts != null)
            {
                // Builds a new list from the current keys, so a caller that changes the returned
                // list does not change the table. The order follows the dictionary's enumeration
                // and is not sorted.
                return new List<LanguageID>(localizedTexts.Keys);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Gets if a language is supported by the application.
        /// </summary>
        /// <param name="language">Language to check for supported.</param>
        /// <returns>True if the language is supported.</returns>
        public static bool isLanguageSupported(LanguageID language)
        {
            // A language counts as supported only after at least one addText call for it. Having
            // built-in default texts does not make ger supported; before any text is loaded this
            // returns false for every language.
            if (localizedTexts != null && localizedTexts.ContainsKey(language))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gets current language defined by the system.
        /// </summary>
        public static LanguageID SystemLanguage
        {
            get
            {
                // Reads the culture the OS was installed with, not the culture of the current
                // thread, so changing the thread's UI culture does not change this result. The
                // three-letter ISO 639-2 code is lower-cased to match the case labels, for example
                // "deu" on a German system.
                string systemLanguage = System.Globalization.CultureInfo.InstalledUICulture.ThreeLetterISOLanguageName.ToLower();
                // The explicit cases turn an OS code into the LanguageID member that uses a
                // different three-letter spelling. Each of them returns at once, so the enum parse
                // below is never reached for these codes. Example: "deu" returns ger directly,
                // whereas a parse of "deu" would look for a member with that exact name.
                switch (systemLanguage)
                {
                    // Nasty mis-matches between Microsoft three letter codes (ISO 639-2/T) and the value of the LanguageID:
                    case "sqi": return LanguageID.alb;
                    case "hye": return LanguageID.arm;
                    case "eus": return LanguageID.baq;
                    case "mya": return LanguageID.bur;
                    case "zho": return LanguageID.chi;
                    case "ces": return LanguageID.cze;
                    case "nld": return LanguageID.dut;
                    case "fra": return LanguageID.fre;
                    case "kat": return LanguageID.geo;
                    case "deu": return LanguageID.ger;
                    case "ell": return LanguageID.gre;
                    case "isl": return LanguageID.ice;
                    case "mkd": return LanguageID.mac;
                    case "mri": return LanguageID.mao;
                    case "msa": return LanguageID.may;
                    case "fas": return LanguageID.per;
                    case "ron": return LanguageID.rum;
                    case "slk": return LanguageID.slo;
                    case "bod": return LanguageID.tib;
                    case "cym": return LanguageID.wel;

                    // Any other code is matched against the LanguageID member names without regard
                    // to case. A code equal to a member name returns that member, and anything
                    // else returns Unknown.
                    default:
                        LanguageID systemLanguageID;
                        if (System.Enum.TryParse(systemLanguage, true, out systemLanguageID) == true)
                        {
                            return systemLanguageID;
                        }
                        // Unknown here tells the caller that no matching LanguageID exists.
                        // Nothing in this class stores that result; a caller that assigns it to
                        // ActiveLanguage gets the default language back from the getter.
                        return LanguageID.Unknown;
                }
            }
        }

        /// <summary>
        /// Gets the default language of the application.
        /// </summary>
        public static LanguageID DefaultLanguage
        {
            get
            {
                // Read-only view of the default language. Its value is also the fallback of the
                // ActiveLanguage getter and the single key in getTextAllLanguages when no texts
                // are loaded.
                return defaultLanguage;
            }
        }

        /// <summary>
        /// Gets or sets the active language of the application.
        /// </summary>
        public static LanguageID ActiveLanguage
        {
            get
            {
                // Unknown acts as the "unset" marker, so setting ActiveLanguage to Unknown makes
                // the getter report the default language again.
                if (activeLanguage != LanguageID.Unknown)
                {
                    return activeLanguage;
                }
                else
                {
                    return defaultLanguage;
                }
            }
            set
            {
                // Stores the value without checking support. An unsupported language is kept and
                // returned by the getter as it is, and getText then answers every ID with its
                // built-in default text, because that language has no TextSet.
                activeLanguage = value;
            }
        }

        /// <summary>
        /// Gets all languages for a specified text ID.
        /// </summary>
        /// <param name="textID">Text ID to search for.</param>
        /// <returns>Dictionary with language ID as key and the text as content.</returns>
        public static Dictionary<LanguageID, string> getTextAllLanguages(TextID textID)
        {
            // Builds a fresh result on each call; nothing is cached between calls.
            Dictionary<LanguageID, string> output = new Dictionary<LanguageID, string>();

            // Each call to getSupportedLanguageKeys copies the key list again, so this condition
            // and the loop below build up to three lists. The else branch covers the state before
            // any text has been loaded.
            if (getSupportedLanguageKeys() != null && getSupportedLanguageKeys().Count > 0)
            {
                foreach (LanguageID language in getSupportedLanguageKeys())
                {
                    // Goes through the language-specific getText for each loaded language, so
                    // every entry comes from that language's TextSet. The built-in text is added
                    // only in the else branch, so when texts are loaded but none for ger, the
                    // result has no ger entry.
                    output.Add(language, Localization.getText(language, textID));
                } 
            }
            else
            {
                // With nothing loaded, the result holds exactly one entry: the default language
                // mapped to its built-in text. For example, button_save gives { ger: "Speichern"
                // }.
                output.Add(defaultLanguage, getDefaultText(textID));
            }

            return output;
        }

        /// <summary>
        /// Gets the localized text for the active language from the text ID.
        /// </summary>
        /// <param name="id">Text ID for text to look up.</param>
        /// <returns>Text in active language or defined default language.</returns>
        public static string getText(TextID id)
        {
            // Because ActiveLanguage never yields Unknown, an unset active language resolves here
            // to defaultLanguage. That language's TextSet is used if ger texts were loaded,
            // otherwise the built-in text.
            return getText(ActiveLanguage, id);
        }

        /// <summary>
        /// Gets the text for the specified language and text ID.
        /// This is mainly used by the page content and in configuration dialogs.
        /// </summary>
        /// <param name="language">Language whose localized text set is used.</param>
        /// <param name="textID">Text ID for the text.</param>
        /// <returns>Localized text or the default text.</returns>
        public static string getText(LanguageID language, TextID textID)
        {
            // Three separate cases fall back to the built-in text: an Unknown language, an empty
            // table, or a language with no loaded TextSet. Only a loaded language reaches
            // TextSet.getText.
            if (language == LanguageID.Unknown)
            {
                return getDefaultText(textID);
            }

            if (localizedTexts == null)
            {
                // Is null until the first text is added.
                return getDefaultText(textID);
            }

            if (localizedTexts.ContainsKey(language))
            {
                // The TextSet of this language decides what comes back for an ID it does not hold,
                // since this method does not fall back to getDefaultText once a TextSet exists for
                // the language.
                return localizedTexts[language].getText(textID);
            }
            else
            {
                // The language is valid but has no loaded texts, for example fre when only ger
                // texts were added, so the built-in text is returned.
                return getDefaultText(textID);
            }
        }

        /// <summary>
        /// Adds a localized text to the set of all currently loaded localization files.
        /// </summary>
        /// <param name="language">Language of the text.</param>
        /// <param name="textID">Text ID to set.</param>
        /// <param name="content">Text in that language.</param>
        public static void addText(LanguageID language, TextID textID, string content)
        {
            // Creates the table on first use, so callers can add texts without any set-up call
            // beforehand.
            if (localizedTexts == null)
            {
                reset();
            }

            // The first text of a language creates its TextSet, and from then on
            // isLanguageSupported reports true for it and getSupportedLanguageKeys lists it.
            if (!localizedTexts.ContainsKey(language))
            {
                localizedTexts.Add(language, new TextSet());
            }

            // Whether a repeated textID replaces the earlier content is decided by
            // TextSet.setText.
            localizedTexts[language].setText(textID, content);
        }

        /// <summary>
        /// Replaces the table with an empty one. Its only caller is addText when the table is null,
        /// so no loaded texts are thrown away by it.
        /// </summary>
        private static void reset()
        {
            localizedTexts = new Dictionary<LanguageID, TextSet>();
        }

        /// <summary>
        /// Gets the default text for the specified text ID.
        /// Returns formatted error on unknown Text ID.
        /// </summary>
        /// <param name="textID">Text ID to identify the text.</param>
        /// <returns>Default text.</returns>
        public static string getDefaultText(TextID textID)
        {
            // Built-in texts, all German, used whenever no TextSet applies. Each ID that has a
            // case returns a fixed literal, and any ID without a case returns the marker in the
            // default branch.
            switch (textID)
            {
                // Program Meta Infromation(1xxx):
                case TextID.ID: return "default_ger";
                case TextID.language_name: return "Deutsch";

                // Page Content(2xxx):
                #region

                    #region Common Buttons
                    case TextID.button_okay: return "OK";
                    case TextID.button_cancel: return "Abbrechen";
                    case TextID.button_new: return "Neu";
                    case TextID.button_load: return "Laden";
                    case TextID.button_save: return "Speichern";
                    case TextID.button_rename: return "Umbennnen";
                    case TextID.button_delete: return "Löschen";
                    case TextID.button_apply: return "Verwenden";
                    case TextID.button_print: return "Drucken";
                    #endregion

                    #region Common Card Texts
                    case TextID.profile: return "Profil";
                    case TextID.profiles: return "Profile";
                    case TextID.parameter: return "Parameter";
                    case TextID.parameter_profile: return "Parameterprofil";
                    case TextID.parameter_configuration: return "Parametereinstellungen";
                    case TextID.value: return "Wert";
                    case TextID.weight: return "Wichtung";
                    case TextID.enabled: return "Aktiv";
                    case TextID.total: return "Gesamt";
                    #endregion

                    #region Common Classification Texts
                    case TextID.classes: return "Klassen";
                    case TextID.classification: return "Klassifikation";
                    case TextID.class_1: return "Klasse 1";
                    case TextID.class_2: return "Klasse 2";
                    case TextID.class_3: return "Klasse 3";
                    case TextID.class_unknown: return "unbekannt";
                    case TextID.result_stable: return "stabil";
                    case TextID.result_unstable_semi: return "leicht instabil";
                    case TextID.result_unstable_fully: return "hoch instabil"; 
                    #endregion

                    #region Common Parameter Texts
                    case TextID.parameter_1a: return "1. Dämpfungskoeffizient";
                    case TextID.parameter_1b: return "2. Dämpfungskoeffizient";
                    case TextID.parameter_1c: return "3. Dämpfungskoeffizient";
                    case TextID.parameter_q: return "Koeffizient der gedämpften Energie Q";
                    case TextID.parameter_p: return "Dämpfung zur max. Amplitude (in %)";
                    case TextID.parameter_shortstable: return "Kurzfristige Stabilisierung";
                    case TextID.parameter_percent10: return "Dämpfung unter 10%";
                    case TextID.parameter_percent15: return "Dämpfung über 15%";
                    case TextID.parameter_diff2ideal: return "Flächendifferenz zur Idealen";


                    // Parameter texts:
                    case TextID.parameter_long_title_1a: return "1. Durchschnittlicher Dämpfungskoeffizient";
                    case TextID.parameter_long_title_1b: return "2. Durchschnittlicher Dämpfungskoeffizient";
                    case TextID.parameter_long_title_1c: return "3. Durchschnittlicher Dämpfungskoeffizient";
                    case TextID.parameter_long_title_q: return "Durchschnittlicher Koeffizient der gedämpften Energie Q";
                    case TextID.parameter_long_title_p: return "Durchschnittliche Dämpfung gegenüber der maximalen Amplitude";
                    case TextID.parameter_long_title_shortstable: return "Durchschnittlicher amplitudaler Parameter der kurzfristigen Stabilisierung";
                    case TextID.parameter_long_title_percent10: return "Durchschnittliche Dämpfung unter 10% der maximalen Amplitude";
                    case TextID.parameter_long_title_percent15: return "Durchschnittliche Dämpfung über 15% der maximalen Amplitude";
                    case TextID.parameter_long_title_diff2ideal: return "Durschnittliche Flächendifferenz zur idealen Umhüllungskuve";

                    // Parameter info texts:
                    case TextID.parameter_description_1a: return "Beschreibt die Fähigkeit der posturalen Stabilitätssteuerung nachdem initialen Stehen auf einem Bein erfolgt.";
                    case TextID.parameter_description_1b: return "Beschreibt die Fähigkeit der posturalen Stabilitätssteuerung nachdem dem System während der Durchführung erneut Energie zugeführt wurde, z.B. durch Wackeln oder Zittern.";
                    case TextID.parameter_description_1c: return "Beschreibt die Fähigkeit der posturalen Stabilitätssteuerung nachdem dem System während der Durchführung ein zweites Mal Energie zugeführt wurde, z.B. durch Wackeln oder Zittern.";
                    case TextID.parameter_description_q: return "Beschreibt das Verhältnis zwischen der Energie des Oszillators und der durchschnittlich während einer Periode verlorenen Energie.";
                    case TextID.parameter_description_p: return "Beschreibt das prozentuale Verhältnis zwischen der maximalen und minimalen positiven Amplitude.";
                    case TextID.parameter_description_shortstable: return "Beschreibt den durchschnittlichen Grad der kurzfristigen Stabilisierung, der aus Über- bzw. Unterschreiten der Grenzen von 15% bzw. 10% der maximalen Amplitude abgeleitet wird.";
                    case TextID.parameter_description_percent10: return "Beschreibt, wie oft es dem Patienten durschnittlich gelungen ist mindestens eine Amplitude kleiner als 10% der maximalen Amplitude zu erzeugen. Pro Kurve kann dies nur genau einmal erreicht werden. Desto höher dieser Wert, desto besser ist die Leistung des Patienten.";
                    case TextID.parameter_description_percent15: return "Beschreibt, wie oft es dem Patienten durschnittlich >nicht< gelungen ist, mindestens eine Amplitude kleiner als 15% der maximalen Amplitude zu erzeugen. Pro Messkurve kann dies nur genau einmal erreicht werden. Desto höher dieser Wert, desto schlechter ist die Leistung des Patienten.";
                    case TextID.parameter_description_diff2ideal: return "Beschreibt, wie stark die Umhüllungskurve der Messung von der idealen Umhüllunskurve abweicht."; 
                    #endregion


                    #region Special Button Parameters
                    case TextID.factorysettings: return "Werkseinstellungen";
                    case TextID.factorysettings_9P: return "Werkseinstellungen (9 Parameter)";
                    case TextID.factorysettings_7P: return "Werkseinstellungen (7 Parameter)";
                    #endregion

                    #region Selection Texts
                    case TextID.attempts_all: return "Alle Versuche";
                    case TextID.attempts_left: return "Nur linkes Bein";
                    case TextID.attempts_right: return "Nur rechtes Bein";
                    case TextID.attempts_single: return "Versuch";
                    case TextID.leg_left: return "Linkes Bein";
                    case TextID.leg_right: return "Rechtes Bein";
                    case TextID.axis_x: return "X-Achse";
                    case TextID.axis_y: return "Y-Achse";
                    case TextID.axis_xy: return "X- & Y-Achse";
                    case TextID.exercise: return "Messung";
                    case TextID.exercises: return "Messungen";
                    #endregion

                    #region Patient Information Texts
                    case TextID.patient_information_diagnosis: return "Diagnose";
                    case TextID.patient_information_treatment: return "Behandlungsverlauf";
                    case TextID.patient_information_final: return "Abschlussbericht";
                    case TextID.patient_information_id: return "Patienten Nr.";
                    case TextID.patient_information_birthdate: return "Geburtsdatum";
                    case TextID.patient_information_bodysize: return "Körpergröße";
                    case TextID.patient_information_bodyweight: return "Körpergewicht"; 
                    #endregion
                #endregion

                #region

                    #region Program Warning Messages
                    case TextID.warning_parameter_settings_loading: return "Parametereinstellungen konnten nicht geladen werden.";
                    case TextID.warning_parameter_settings_saving: return "Parametereinstellungen konnten nicht gespeichert werden.";
                    case TextID.warning_program_settings_loading: return "Programmeinstellungen konnten nicht geladen werden.";
                    case TextID.warning_program_settings_saving: return "Programmeinstellungen konnten nicht gespeichert werden.";
                    case TextID.warning_symptoms_settings_loading: return "Symptomliste konnten nicht geladen werden.";
                    case TextID.warning_symptoms_settings_saving: return "Symptomliste konnten nicht gespeichert werden.";
                    case TextID.warning_dbaccess_loading: return "Anmeldedaten für Firebird konnten nicht geladen werden.";
                    case TextID.warning_dbaccess_saving: return "Neue Anmeldedaten für Firebird konnten nicht gespeichert werden.";
                    #endregion
                #endregion

                #region

                    #region Program Error Messages
                    // General Application Messages:
                    case TextID.error_writing_file: return "Fehler beim Schreiben der Datei.";
                    case TextID.error_reading_file: return "Fehler beim Lesen der Datei.";
                    case TextID.error_description: return "Fehlerbeschreibung";
                    case TextID.warning_reset_factory_default: return "Werkseinstellungen werden wiederhergestellt.";
                    case TextID.error_exercise_not_found: return "Die Übung konnte in der Datenbank nicht gefunden werden.";
                    case TextID.error_exercise_cannot_show: return "Unerwarteter Fehler beim Anzeigen der Messung.";
                    case TextID.error_exercise_load_undefined: return "Unbekannter Fehler beim Laden der Messung.";
                    // This message states that the program falls back to German, which matches
                    // defaultLanguage being ger; changing the default language would leave this
                    // text out of step with it.
                    case TextID.error_language_not_detected: return "Systemsprache konnte nicht erkannt werden oder wird nicht unterstützt. Programmsprache wird auf Deutsch gesetzt.";
                    case TextID.error_new_profile_name_invalid: return "Die Eingabe für den neuen Profilnamen enhält ungültige Zeichen oder ist leer.";


                    // Database Errors:
                    case TextID.error_dbfile_not_found: return "Es konnte keine Microswing 6 Datenbank gefunden werde. Bitte überprüfen Sie die Installation von Microswing.";
                    case TextID.error_db_firebird_failed: return "Kein Datenbankzugriff möglich. ";
                    case TextID.error_db_firebird_not_found: return "Firebird Server Dienst nicht vorhanden.";
                    case TextID.error_db_firebird_not_running: return "Firebird Server Dienst nicht gestartet.";
                    case TextID.error_db_firebird_access_denied: return "Firebird Standardlogin wurde nicht akzeptiert.";
                    case TextID.error_db_no_patients: return "Es konnten keine Patienten aus der Datenbank geladen werden.";
                    case TextID.error_exercise_reading: return "Fehler bei dem Auslesen der Übungsdaten.";
                    case TextID.warning_patient_none_selected: return "Kein Patient ausgewählt";
                    case TextID.warning_patient_has_no_exercise_data: return "Keine Übungsdaten verfügbar";
                    case TextID.warning_exercise_data_none_selected: return "Bitte wählen Sie eine Übung für die Auswertung aus.";
                    case TextID.warning_factory_default_no_modify: return "Werkseinstellungen können nicht verändert werden.";

                    // Exercise Load Errors:
                    case TextID.error_exercise_left_not_found: return "Linke Übung konnte nicht in der Datenbank gefunden werden.";
                    case TextID.error_exercise_right_not_found: return "Rechte Übung konnte nicht in der Datenbank gefunden werden.";
                    case TextID.error_transfer_exercise_data_to_results_window: return "Fehler bei der Weitergabe der Übungsdaten zur Einzelauswertung.";
                    case TextID.error_transfer_exercise_data_to_compare_window: return "Fehler bei der Weitergabe der Übungsdaten zur Vergleichsauswertung.";
                    case TextID.error_exercise_selection: return "Es konnte keine Messung ausgewählt werden.";
                    #endregion
                #endregion

                #region

                    #region Windows -> Title
                    case TextID.window_main_title: return "PSOG-Auswertung";
                    #endregion

                    #region Windows -> Main -> Menu
                    // In WPF menu headers an underscore marks the following letter as the access
                    // key and is not drawn. Example: "_Datei" shows "Datei" with D as the Alt
                    // shortcut, and "Symptom_liste" on the line below uses l.
                    case TextID.window_main_menu_data: return "_Datei";
                    case TextID.window_main_menu_data_close: return "Beenden";
                    case TextID.window_main_menu_settings: return "_Einstellungen";
                    case TextID.window_main_menu_settings_parameter: return "Parameterprofile";
                    case TextID.window_main_menu_settings_symptoms: return "Symptom_liste";
                    case TextID.window_main_menu_settings_language: return "Sprache";
                    case TextID.window_main_menu_help: return "_Hilfe";
                    case TextID.window_main_menu_help_about: return "Über PSOG";
                    #endregion

                    #region Windows -> Main -> Search Box
                    case TextID.window_main_groupbox_patient: return "Patientenauswahl";
                    case TextID.choose_symptoms: return "Symptom wählen...";
                    case TextID.choose_patientname: return "Patientenname wählen...";
                    case TextID.choose_patientnumber: return "Patientennummer wählen...";
                    case TextID.choose_exercise: return "Messung wählen...";
                    case TextID.choose_attempt: return "Versuch wählen...";
                    #endregion

                    #region Windows -> About
                    case TextID.window_about_title: return "Über PSOG-Auswertung";
                    case TextID.window_about_caption: return "PSOG-Auswertung für MicroSwing 6";
                    case TextID.window_about_version: return "Version";
                    case TextID.window_about_text: return "Diese Software dient der detaillierten Visualisierung, Analyse und Vergleich von MicroSwing 6 Übungsdaten zur besseren."; 
                    #endregion

                    #region Windows -> Single Canvas
                    case TextID.window_canvas_title: return "Grossanzeige";
                    case TextID.window_canvas_axis_time: return "Zeit [s]";
                    case TextID.window_canvas_axis_value: return "Beschleunigung [g]";
                    #endregion

                    #region Windows -> Login -> Firebird
                    case TextID.window_login_firebird_title: return "Firebird Server Zugriffsdaten";
                    case TextID.window_login_firebird_prompt: return "Bitte geben Sie Nutzernamen und Passwort für den Firebird Server ein.";
                    case TextID.window_login_firebird_text_user: return "Nutzer";
                    case TextID.window_login_firebird_text_pass: return "Passwort";
                    #endregion

                    #region Windows -> Login -> Settings
                    case TextID.window_login_settings_title: return "Passwortabfrage";
                    case TextID.window_login_settings_text: return "Bitt geben Sie das Passwort ein.";
                    #endregion

                    #region Windows -> Select Symptoms
                    case TextID.window_symptoms_title: return "Symptomliste";
                    #endregion

                    #region Windows -> New Parameter Profile
                    case TextID.window_newprofile_title: return "Neues Parameterprofil";
                    case TextID.window_newprofile_text: return "Bitte geben Sie die Bezeichnung für das neue Parameterprofil an.";
                    case TextID.window_newprofile_name: return "Bitte geben Sie die Bezeichnung des neuen Parameterprofiles ein";
                    #endregion

                    #region Windows -> Analysis -> Single
                    case TextID.window_results_single_title: return "Einzelauswertung";
                    #endregion

                    #region Windows -> Analysis -> Compare
                    case TextID.window_results_compare_title: return "Vergleichsauswertung";
                    #endregion
                #endregion

                #region

                    #region Printout -> Single
                    case TextID.print_single_title:     return "PSOG Einzelauswertung";
                    case TextID.print_single_info:      return "Weitere Informationen"; 
                    #endregion

                    #region Printout -> Compare
                    case TextID.print_compare_title:    return "PSOG Vergleich"; 
                    #endregion

                    #region Printout -> Confirmation
                    case TextID.print_confirm_title:    return "Ausdruck bestätigen";
                    case TextID.print_confirm_question: return "Sollen folgende Übungsdaten ausgedruckt werden?"; 
                    #endregion
                #endregion

                #region MessageBoxes -> Headers
                case TextID.messagebox_error: return "Fehler";
                case TextID.messagebox_warning: return "Warnung";
                case TextID.messagebox_info: return "Achtung"; 
                #endregion

                #region Misc Texts
                case TextID.spiderchart: return "Netzdiagramm";
                case TextID.patient: return "Patient"; 
                #endregion

                // IDs without a case return this fixed marker instead of throwing. The marker
                // appears in the UI, which makes a missing default text easy to spot.
                default:
                    return "<NO DEFAULT>";
            }
        }
    }
}
