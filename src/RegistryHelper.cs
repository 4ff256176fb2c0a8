/*
 * Reads a language code string from a value under a current-user registry key and maps it to a
 * LanguageID, falling back to LanguageID.Unknown whenever the key or value is missing, unreadable
 * or unrecognized.
 */
using System;
using Microsoft.Win32;

namespace melroDor
{
    public static class RegistryHelper
    {
        public static LanguageID getMicroswing6Language()
        {
            object tmpRegKey;
            string keyName = @"LocalizerExt";
            string registryLocation = @"Software\Nornenia\Microswing6";
            
            LanguageID returnValue = LanguageID.Unknown;
            
            // STEP 1: Get language from registry
            try
            {
                using (RegistryKey subKey = Registry.CurrentUser.OpenSubKey(registryLocation))
                {
                    // A missing subkey is turned into a NullReferenceException so it lands in the
                    // "not found" handler.
                    if (subKey == null)
                    {
                        throw new System.NullReferenceException();
                    }
                    Console.WriteLine(" >> Trying to read the value of " + registryLocation + "\\" + keyName);
                    // GetValue returns null for a missing value, and the ToUpper call below then
                    // throws NullReferenceException, reported as not found; a non-string value
                    // fails the cast and reaches the general handler.
                    tmpRegKey = (string)subKey.GetValue(keyName);
                    subKey.Close();
                    Console.WriteLine(" >> Value for \"" + keyName + "\" is : " + tmpRegKey);
                }

                // STEP 2: Evaluate the value read from the registry.
                switch (((string)tmpRegKey).ToUpper())
                {
                    // Codes are matched case-insensitively after ToUpper; any other code gives
                    // Unknown.
                    case "EN":
                        return LanguageID.eng;
                    case "FR":
                        return LanguageID.fre;
                    case "CSY":
                        return LanguageID.cze;
                    case "EXE":
                        return LanguageID.ger;
                    default:
                        returnValue = LanguageID.Unknown;
                        break;
                }
            }
            catch (System.NullReferenceException)
            {
                Console.WriteLine( " [ERROR] >> The registry key was not found.");
                return LanguageID.Unknown;
            }
            catch (Exception)
            {
                Console.WriteLine( " [ERROR] >> Something went wrong while reading the key from registry.");
                return LanguageID.Unknown;
            }
            return returnValue;
        }
        
    }
}
