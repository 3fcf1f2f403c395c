/*
 * Checks start-up and localization: the loading scene hands over to the game scene, the machine
 * culture picks the text table, and a scan of the key source confirms that each declared string
 * key has text in all six languages.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Harness;

public class LoadingTests
{
    [Fact]
    public void LoadingScreenShowsLoadingSpinsTheIconThenTheGarage()
    {
        // With zero frames run, the loading text is checked before any update has turned the icon.
        Start(frames: 0);
        Assert.Equal("Loading", Text("Loading/text"));
        Transform icon = Find("Loading/icon").transform;
        Do("frames 1");
        // Euler angles read back in 0..360, so 357 means the icon has turned by -3 degrees after
        // one frame.
        Assert.Equal(357f, icon.localEulerAngles.z, 1);
        Assert.Equal("loading", SceneManager.GetSceneAt(0).name);
        // Four frames in total are enough for the switch to the game scene, which then holds the
        // garage.
        Do("frames 3");
        Assert.Equal("game", SceneManager.GetSceneAt(0).name);
        Assert.NotNull(Player.Find("Garage"));
    }

    [Fact]
    public void MachineLanguagePicksTheTableUnknownKeysAreEmptyAndCaseModesApply()
    {
        Start(culture: "de-DE");
        Assert.Equal("Händler", Text("Garage/tk2dCamera/Anchor (LowerLeft)/MenuButtons/Dealer/ButtonGraphic/Text"));
        Assert.Equal("", LocalizationManager.i.GetText("NO_SUCH_KEY"));

        // Japanese has no table of its own here, so the text falls back to English.
        Start(culture: "ja-JP");
        Assert.Equal("Dealer", Text("Garage/tk2dCamera/Anchor (LowerLeft)/MenuButtons/Dealer/ButtonGraphic/Text"));
        // UPPER_FIRST capitalizes the first letter of each word.
        foreach (var (caseType, expected) in new[] { (CASE_TYPE.UPPER, "NOT ENOUGH MONEY"), (CASE_TYPE.LOWER, "not enough money"), (CASE_TYPE.UPPER_FIRST, "Not Enough Money") })
        {
            // The label stays inactive while its components are added, so the localized text is
            // applied only on activation, after StringID and caseType are set.
            GameObject label = new GameObject("label");
            label.SetActive(false);
            tk2dTextMesh text = label.AddComponent<tk2dTextMesh>();
            SetLocalizedText localized = label.AddComponent<SetLocalizedText>();
            localized.StringID = "NO_ENOUGH_MONEY";
            localized.caseType = caseType;
            label.SetActive(true);
            Assert.Equal(expected, text.text);
        }
    }

    [Fact]
    public void EveryKeyHasAllSixLanguages()
    {
        string keys = File.ReadAllText(Path.Combine(Root(), "src/LString.cs"));
        // ToDictionary throws if two string elements share an id.
        var table = XDocument.Load(Path.Combine(Root(), "src/Resources/localized_texts/LStrings.xml")).Descendants("string").ToDictionary(s => (string)s.Attribute("id"));
        // Each quoted word assigned in LString.cs is taken as a key; a key missing from the XML
        // makes the lookup throw, and a missing language element casts to null and fails with the
        // key and language in the message.
        foreach (Match key in Regex.Matches(keys, "= \"(\\w+)\""))
            foreach (string language in new[] { "en", "de", "fr", "es", "pt", "it" })
                Assert.False(string.IsNullOrEmpty((string)table[key.Groups[1].Value].Element(language)), key.Groups[1].Value + " " + language);
    }

    static string Root()
    {
        string dir = System.AppContext.BaseDirectory;
        // Walks up from the test binaries to the folder holding README.md; if none is found,
        // GetDirectoryName ends at null and Path.Combine throws instead of looping.
        while (!File.Exists(Path.Combine(dir, "README.md")))
            dir = Path.GetDirectoryName(dir);
        return dir;
    }
}
