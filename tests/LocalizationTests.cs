/*
 * Checks the localization table read from the shipped file: exactly four languages are supported,
 * an unsupported language gets the German text, and every text ID except None has matching German
 * defaults and a real text in each language.
 */
using System;
using System.Linq;
using melroDor;
using Xunit;

public class LocalizationTests
{
    /// <summary>
    /// xUnit creates a new instance for each test, so the localizations are read before every test.
    /// </summary>
    public LocalizationTests()
    {
        FileHandler.ReadLocalizations();
    }

    [Fact]
    public void ShippedFileMakesItsLanguagesSupportedAndOthersFallBackToGerman()
    {
        Assert.Equal(new[] { LanguageID.cze, LanguageID.eng, LanguageID.fre, LanguageID.ger }, Localization.getSupportedLanguageKeys().OrderBy(l => l).ToArray());
        Assert.Equal("Cancel", Localization.getText(LanguageID.eng, TextID.button_cancel));
        // Dutch is not among the four supported keys, so its text comes from German.
        Assert.Equal("Abbrechen", Localization.getText(LanguageID.dut, TextID.button_cancel));
    }

    [Fact]
    public void FileHoldsTheGermanDefaultsAndATextForEveryIdInEveryLanguage()
    {
        foreach (TextID id in Enum.GetValues(typeof(TextID)).Cast<TextID>().Where(id => id != TextID.None))
        {
            Assert.Equal(Localization.getDefaultText(id), Localization.getText(LanguageID.ger, id));
            foreach (LanguageID language in Localization.getSupportedLanguageKeys())
                Assert.DoesNotContain(Localization.getText(language, id), new[] { "<ID UNKNOWN>", "<NO TEXT>" });
        }
    }
}
