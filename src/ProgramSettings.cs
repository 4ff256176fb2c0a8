using System; using System.Collections.Generic; using System.Linq; using System.Text; using System.Threading.Tasks;
namespace melroDor
{
    /// <summary>
    /// Field-based serialization stores activeProfile and activeLanguage, so new fields must also
    /// be set in both constructors.
    /// </summary>
    [Serializable]
    /// <summary>
    /// General class to store and handle multiple user defined program settings.
    /// </summary>
    public class ProgramSettings
    {
        public const int PROFILE_DEFAULT = 0;

        //SERIALIZABLE SUPPORT(start)-- VARIABLE DECALARATIONS - REMEMBER TO ADD NEW VARIABLES ALSO IN CONSTRUCTORS!!
        private int activeProfile;
        private LanguageID activeLanguage;
        //SERIALIZABLE SUPPORT(end)---- VARIABLE DECALARATIONS

        //SERIALIZABLE SUPPORT(start)-- VARIABLE ACCESSORS - REMEMBER TO ADD NEW PROPERTIES!
        public int ActiveProfile
        {
            get { return this.activeProfile; }
            set
            {
                // Negative profile numbers fall back to PROFILE_DEFAULT.
                if (value >= 0)
                {
                    this.activeProfile = value;
                }
                else
                {
                    this.activeProfile = PROFILE_DEFAULT;
                }
            }
        }

        public LanguageID ActiveLanguage
        {
            get { return this.activeLanguage; }
            set
            {
                try
                {
                    this.activeLanguage = value;
                }
                catch
                {
                    activeLanguage = Localization.DefaultLanguage;
                }
            }
        }
        //SERIALIZABLE SUPPORT(end)---- VARIABLE PROPERTIES

        /// <summary>
        /// Default constructor to create a new ProgramSettings object.
        /// </summary>
        public ProgramSettings()
        {
            this.activeLanguage = LanguageID.Unknown;
            this.activeProfile = PROFILE_DEFAULT;
        }

        /// <summary>
        /// Overloaded constructor to create a new ProgramSettings object, with given language and profile.
        /// </summary>
        public ProgramSettings(LanguageID language, int profile)
        {
            // Assigns fields directly, so the non-negative rule of ActiveProfile does not apply
            // here.
            this.activeLanguage = language;
            this.activeProfile = profile;
        }
    }
}
