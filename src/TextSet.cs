using System;
using System.Collections.Generic;

namespace melroDor
{
    /// <summary>
    /// Den Text der zu der jeweiligen TextID gehört
    /// </summary>
    public class TextSet
    {
        /// <summary>
        /// These placeholders are returned instead of null, so callers always get a displayable
        /// string.
        /// </summary>
        private const string NO_TEXT_SET = "<NO TEXT>";
        private const string TEXTID_UNKNOWN = "<ID UNKNOWN>";


        /// <summary>
        /// DIe Menge der verschiedenen Texten bezogen auf eine Sprachen (TextID als Key und der String als Value)
        /// </summary>
        private Dictionary<TextID, string> textDictionary;

        public TextSet()
        {
            textDictionary = new Dictionary<TextID, string>();
        }

        /// <summary>
        /// The entries are copied, so later changes to oldDictionary do not affect this set. A null
        /// oldDictionary throws.
        /// </summary>
        public TextSet(Dictionary<TextID, string> oldDictionary)
          : this()
        {
            foreach (var kvp in oldDictionary) {
                textDictionary.Add(kvp.Key, kvp.Value);
            }
        }

        /// <summary>
        /// gebe den String der ID-Zuordnung respektiv der aktuell Eingestellten Sprache zurück
        /// </summary>
        /// <param name="id">Wort wird in der jeweiligen Sprache ausgegeben</param>
        /// <returns>String</returns>
        public string getText(TextID id)
        {
            if (textDictionary.ContainsKey(id))
            {
                // Whitespace-only text counts as not set. A null text stored via setText throws
                // here.
                if (string.Empty.Equals(textDictionary[id].Trim()))
                {
                    return NO_TEXT_SET;
                }
                else
                {
                    return textDictionary[id];
                }

            }
            else
            {
                return TEXTID_UNKNOWN;
            }
        }

        /// <summary>
        /// fügt eine neue Textzuordnung ein oder überschreibt einen existierende.
        /// </summary>
        /// <param name="id">Text-ID</param>
        /// <param name="text">jewieliger String</param>
        public void setText(TextID id, string text)
        {
            // Same effect as the indexer alone: it adds the entry or replaces it.
            if (textDictionary.ContainsKey(id))
            {
                textDictionary[id] = text;
            }
            else
            {
                textDictionary.Add(id, text);
            }
        }

    }
}
