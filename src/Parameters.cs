/*
 * Defines the nine analysis parameters, their display text, and the per-parameter settings that
 * sort a measured value into classes 1 (better) to 3 (worse). A ParameterProfile holds one
 * Parameter per ParameterID in a list indexed by the enum's integer value, so the enum order and
 * the list order must match. Each Parameter keeps two borders whose order encodes its direction;
 * its setters keep that order, and getClassRounded and getClassRaw rely on it. The factory
 * profiles set fixed borders and weights, and GetTotalWeight adds up the weights of the enabled
 * parameters.
 */
using System.Collections.Generic;

namespace melroDor
{
    /// <summary>
    /// IDs der Parameter, die Reihenfolge steht fest!! Datenbankabfrage erfolgt mittels Index, daher <para/> 
    /// OHNE die Reihenfolge zu änder aus der Datenbank zu lesen!
    /// </summary>
    public enum ParameterID
    {
        /// <summary>
        /// The integer values 0 to 8 follow declaration order and serve as list indices in
        /// ParameterProfile and in the int overloads of ParameterStrings, so inserting or
        /// reordering members shifts every stored parameter.
        /// </summary>
        b1,
        b2,
        b3,
        Q,
        P,
        ShortStable,
        Percent10,
        Percent15,
        Diff2Ideal
    }
    public static class ParameterStrings
    {
        /// <summary> Menschlich lesbarer Parameter Name, zB zur Anzeige im GUI </summary>
        /// <param name="id"> ID des Parameters </param>
        public static string GetName(ParameterID id)
        {
            // Each ParameterID maps to a localized text key; an int cast from outside 0 to 8
            // reaches the default branch and yields "[unknown]".
            switch (id)
            {
            case ParameterID.b1:        return Localization.getText(TextID.parameter_1a);
            case ParameterID.b2:        return Localization.getText(TextID.parameter_1b);
            case ParameterID.b3:        return Localization.getText(TextID.parameter_1c);
            case ParameterID.Q:         return Localization.getText(TextID.parameter_q);
            case ParameterID.P:         return Localization.getText(TextID.parameter_p);
            case ParameterID.ShortStable: return Localization.getText(TextID.parameter_shortstable);
            case ParameterID.Percent10: return Localization.getText(TextID.parameter_percent10);
            case ParameterID.Percent15: return Localization.getText(TextID.parameter_percent15);
            case ParameterID.Diff2Ideal: return Localization.getText(TextID.parameter_diff2ideal);
            default:                return "[unknown]";
            }
        }
        /// <summary> Nummer des Parameters, zB zur Darstellung im Protokoll </summary>
        /// <param name="id"> ID des Parameters </param>
        public static string GetNumber(ParameterID id)
        {
            // Numbering follows the item order of the parameter description; b1 to b3 share item 1
            // as the sub items a) to c).
            switch (id)
            {
            case ParameterID.b1:          return "1.a)";
            case ParameterID.b2:          return "1.b)";
            case ParameterID.b3:          return "1.c)";
            case ParameterID.Q:           return "2.";
            case ParameterID.P:           return "3.";
            case ParameterID.ShortStable: return "4.";
            case ParameterID.Percent10:   return "5.";
            case ParameterID.Percent15:   return "6.";
            case ParameterID.Diff2Ideal:  return "7.";
            default:                  return "?";
            }
        }
        
        /// <summary> 
        /// Wert eines Parameters formatiert als string, zB für die Darstellung im GUI
        /// </summary>
        /// <param name="id"> ID des Parameters </param>
        /// <param name="value"> Der Wert </param>
        public static string GetFormatedValue(ParameterID id, double value)
        {
            // Percent10 and Percent15 print rounded to whole numbers, e.g. 7.6 becomes "8". Any
            // other value prints with two decimals, e.g. 1.234 as "1.23", but only if it exceeds
            // Analysis.defaultValue; otherwise it prints as "-". The decimal separator comes from
            // the current culture, and any exception during formatting also yields "-".
            try
            {
            // Prozentuale Begrenzung: Werte in Ganzen Zahlen
            if (id == ParameterID.Percent10 || id == ParameterID.Percent15)   return string.Format("{0:0}", value);
            else if (value > Analysis.defaultValue) return string.Format("{0:0.00}", value);
            else return "-";
            }
            catch { return "-"; }
        }
        /// <summary>
        /// The int overloads cast without a range check; values outside 0 to 8 fall to the default
        /// branches of the switches, and GetFormatedValue formats them like a non-percent
        /// parameter.
        /// </summary>
        public static string GetName(int id) { return GetName((ParameterID)id);}
        public static string GetNumber(int id) { return GetNumber((ParameterID)id);}
        public static string GetFormatedValue(int id, double value) { return GetFormatedValue((ParameterID)id, value); }
    }

    /// <summary> Parameter Class, speichert notwendige Daten eines Parameters
    /// Um umrechnungen zu vereinfachen, werden alle Borderwerte einheitlich als 
    /// Borderwert_&lt;schlechter&gt;_&lt;besser&gt; gespeichert
    /// Beispiel: BorderValue 1.0_1.2 -> 1.2 ist besser (unabhängig von direction!)
    /// </summary> 
    [System.Serializable]
    public class Parameter
    {
        /// <summary>
        /// Class result for negative input or an unknown direction; real classes run from 1 (best)
        /// to 3.
        /// </summary>
        public const int NO_CLASS = 0;
        /// <summary>
        /// Direction codes; the Direction setter ignores any other int.
        /// </summary>
        public const int GREATER_BETTER = 0;
        public const int SMALLER_BETTER = 1;
        private bool isEnable;
        private double weight;
        /// <summary>
        /// border_1_2 separates class 1 from class 2, and border_2_3 separates class 2 from class
        /// 3. For GREATER_BETTER border_1_2 is the larger value, for SMALLER_BETTER the smaller
        /// one, and the setters below keep this order.
        /// </summary>
        private double border_1_2;
        private double border_2_3;
        private int direction;

        public bool IsEnable {      get { return isEnable; } set { isEnable = value; } }

        public bool getEnabled()
        {
            return isEnable;
        }
        public double Weight
        {
            get { return weight; }
            // Non-positive weights are replaced with 1, e.g. 0 or -2 become 1; the four-argument
            // constructor writes the field directly and does not apply this rule.
            set
            {
                if (value > 0) weight = value;
                else weight = 1;
            }
        }

        public double BorderValue1_2
        {
            get { return border_1_2; }
            // A value that would break the border order for the current direction, or that equals
            // border_2_3, is dropped without notice. Both borders must therefore be moved in the
            // right order: with GREATER_BETTER borders 2 and 1, getting 5 and 4 needs
            // BorderValue1_2 set to 5 first, because setting BorderValue2_3 to 4 first is rejected
            // (4 is not below 2).
            set
            {
                if (direction == SMALLER_BETTER)
                {
                    if (value < border_2_3) border_1_2 = value;
                }
                if (direction == GREATER_BETTER)
                {
                    if (value > border_2_3) border_1_2 = value;
                }
            }
        }

        public double BorderValue2_3
        {
            get { return border_2_3; }
            // Mirrors the BorderValue1_2 check from the other side: border_2_3 must stay strictly
            // below border_1_2 for GREATER_BETTER and strictly above it for SMALLER_BETTER.
            set
            {
                if (direction == SMALLER_BETTER)
                {
                    if (value > border_1_2) border_2_3 = value;
                }
                if (direction == GREATER_BETTER)
                {
                    if (value < border_1_2) border_2_3 = value;
                }
            }
        }

        public int Direction
        {
            get { return direction; }
            // Switching direction swaps the borders when needed so the order rule still holds. For
            // example, borders 2 and 1 under SMALLER_BETTER become 1 and 2, keeping the same two
            // values. Values other than 0 and 1 leave both direction and borders unchanged.
            set
            {
                if (value == SMALLER_BETTER)
                {
                    direction = value;
                    if (border_1_2 > border_2_3)
                    {
                        double tmp = border_1_2;
                        border_1_2 = border_2_3;
                        border_2_3 = tmp;
                    }
                }
                if (value == GREATER_BETTER)
                {
                    direction = value;
                    if (border_1_2 < border_2_3)
                    {
                        double tmp = border_1_2;
                        border_1_2 = border_2_3;
                        border_2_3 = tmp;
                    }
                }
            }
        }

        /// <summary>
        /// Weight 1, enabled, GREATER_BETTER with borders 2 and 1, which satisfy the order rule.
        /// </summary>
        public Parameter()
        {
            weight = 1;
            isEnable = true;
            border_1_2 = 2;
            border_2_3 = 1;
            direction = GREATER_BETTER;
        }

        /// <summary>
        /// Direction is derived from the border order rather than passed in: 2.8 and 1.5 give
        /// GREATER_BETTER, 10.52 and 16.6 give SMALLER_BETTER, and equal borders fall to
        /// SMALLER_BETTER.
        /// </summary>
        public Parameter(bool enable, double weight, double border_1_2, double border_2_3)
        {
            this.weight = weight;
            isEnable = enable;
            this.border_1_2 = border_1_2;
            this.border_2_3 = border_2_3;
            if (border_1_2 > border_2_3) direction = GREATER_BETTER;
            else direction = SMALLER_BETTER;
        }

        public override string ToString()
        {
            return "Weight: " + weight + ", Border 1-2: " + border_1_2 + ", Border 2-3: " + border_2_3;
        }

        
        /// <summary>Klassifiziert einen Wert, siehe Parameterbeschreibung (p.4)</summary>
        /// <param name="value">Wert der klassifiziert werden soll</param>
        public int getClassRounded(double value)
        {
            // Negative values get NO_CLASS instead of a class.
            if (value < 0) return NO_CLASS;
            int result;
            // The comparisons are strict, so a value equal to a border falls into the worse class.
            // With GREATER_BETTER borders 2.8 and 1.5, the value 3.0 gives 1, 2.8 gives 2, 2.0
            // gives 2 and 1.5 gives 3.
            switch (direction)
            {
                case GREATER_BETTER:
                    if (value > border_1_2) result = 1;
                    else if (value > border_2_3) result = 2;
                    else result = 3;
                    break;
                case SMALLER_BETTER:
                    if (value < border_1_2) result = 1;
                    else if (value < border_2_3) result = 2;
                    else result = 3;
                    break;
                default: result = NO_CLASS; break;
            }

            return result;
        }

        /// <summary> RAW Berechnung nach Parameterbeschreibung (p.4 Wert klassifiziert, besser 1, schlechter 3)</summary>
        /// <param name="value">Wert der klassifiziert werden soll</param>
        public double getClassRaw(double value)
        {
            // Negative values return 0, as does an unknown direction.
            if (value < 0) return 0;
            // Between the borders the class is interpolated linearly from 1 at border_1_2 to 3 at
            // border_2_3, so the result is continuous. For example, borders 2.8 and 1.5 with the
            // value 2.15 give 3 - (0.65 / 1.3) * 2 = 2.0. With equal borders the range between
            // them is empty and the division is never reached.
            if (direction == GREATER_BETTER)
            {
                if (value > border_1_2) return 1;
                else if (value > border_2_3) return 3 - ((value - border_2_3) / (border_1_2 - border_2_3) * (3 - 1));
                return 3;
            }
            else if (direction == SMALLER_BETTER)
            {
                // The same interpolation, rising from 1: Q borders 10.52 and 16.6 with the value
                // 13.56 give 1 + (3.04 / 6.08) * 2 = 2.0.
                if (value < border_1_2) return 1;
                else if (value < border_2_3) return 1 + (value - border_1_2) / (border_2_3 - border_1_2) * (3 - 1);
                return 3;
            }
            return 0;
        }
    }

    /// <summary> 
    /// Parameterprofil, Einstellung der Parameter für die OPS Analyse
    /// </summary> 
    [System.Serializable]
    public class ParameterProfile
    {
        public string name;
        /// <summary>
        /// Holds one entry per ParameterID, at index (int)id. Entries are only replaced, never
        /// added or removed after construction, so the count stays equal to the enum's member
        /// count.
        /// </summary>
        private List<Parameter> listParameters;
        
        public ParameterProfile()
        {
            name = "Parametereinstellungen";
            listParameters = new List<Parameter>();
            // The enum names only serve to count members, creating one default Parameter per ID.
            foreach (string s in System.Enum.GetNames(typeof(ParameterID)))
            {
                listParameters.Add(new Parameter());
            }
        }

        /// <summary>
        /// Gibt Parametereinstellungen des angegeben Parameter zurück
        /// </summary>
        /// <param name="id">ID des Parameters</param>
        public Parameter GetParameter(ParameterID id)
        {
            // Returns the stored instance itself, so changes made through it change the profile;
            // an index outside the list throws ArgumentOutOfRangeException.
            return listParameters[(int)id];
        }
        /// <summary>
        /// Setzt Parametereinstellungen des angegeben Parameters
        /// </summary>
        /// <param name="id">ID des Parameters</param>
        /// <param name="value">Parametereinstellung</param>
        public void SetParameter(ParameterID id, Parameter value)
        {
            // Replaces the entry at that index with a reference to the passed object, not a copy.
            listParameters[(int)id] = value;
        }

        /// <summary>
        /// Gibt Gewichtung des angegebener Parameters relativ zum Gesamtgewicht an
        /// </summary>
        /// <param name="parameter">Parameter</param>
        public double GetParameterWeightPercentage(ParameterID parameter)
        {
            double result;
            // The result is a fraction, not a percent: with all nine weights at 1, each parameter
            // gets 1/9, about 0.111.
            result = listParameters[(int)parameter].Weight / GetTotalWeight() ;
            return result;
        }

        /// <summary>
        /// Summe der Gewichtung der aktiven Parameter
        /// </summary>
        public double GetTotalWeight()
        {
            double result = 0;
            foreach(Parameter p in listParameters)
            {
                // Disabled parameters add nothing; the 7-parameter default gives a total of 7.
                if (p.IsEnable) result = result + p.Weight;
            }
            return result;
        }

        public static ParameterProfile GetDefault_9Parameters()
        {
            ParameterProfile result = new ParameterProfile();
            // The border order sets each direction: b1 to b3 and Percent10 are GREATER_BETTER,
            // while Q, P, ShortStable, Percent15 and Diff2Ideal are SMALLER_BETTER.
            result.SetParameter(ParameterID.b1, new Parameter(true, 1, 2.8, 1.5));
            result.SetParameter(ParameterID.b2, new Parameter(true, 1, 2.8, 1.5));
            result.SetParameter(ParameterID.b3, new Parameter(true, 1, 2.8, 1.5));
            result.SetParameter(ParameterID.Q, new Parameter(true, 1, 10.52, 16.6));
            result.SetParameter(ParameterID.P, new Parameter(true, 1, 13.0, 21));
            result.SetParameter(ParameterID.ShortStable, new Parameter(true, 1, 1.55, 1.95));
            result.SetParameter(ParameterID.Percent10, new Parameter(true, 1, 10, 5));
            result.SetParameter(ParameterID.Percent15, new Parameter(true, 1, 2, 6));
            result.SetParameter(ParameterID.Diff2Ideal, new Parameter(true, 1, 44, 75));
            // The name is read in the language active at the time of the call.
            result.name = Localization.getText(Localization.ActiveLanguage, TextID.factorysettings_9P);
            return result;
        }
        public static ParameterProfile GetDefault_7Parameters()
        {
            ParameterProfile result = GetDefault_9Parameters();
            // Starts from the 9-parameter profile and disables only b2 and b3; their borders and
            // weights stay, and GetTotalWeight drops from 9 to 7.
            result.listParameters[(int)ParameterID.b2].IsEnable = false;
            result.listParameters[(int)ParameterID.b3].IsEnable = false;
            
            result.name = Localization.getText(Localization.ActiveLanguage, TextID.factorysettings_7P);
            return result;
        }

        public override string ToString()
        {
            // The profile's string form is its name, e.g. the localized factory settings name.
            return name;
        }
    }




}
