/*
 * Rules of SUtils: the weighted random pick and the strings of both languages.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using Xunit;

public class UtilsTests : GameTest
{
    [Fact]
    public void RandomIndex_FollowsWeightsAndSkipsZero()
    {
        // A fixed seed makes the 4000 picks repeat the same way on each run.
        Random.InitState(7);
        int[] counts = new int[4];
        // The weights total 4, so index 1 should come up about 3/4 of 4000, 3000 times; the range
        // allows 150 either way, and weight 0 is never picked.
        for (int i = 0; i < 4000; i++)
            counts[SUtils.GetInstance().getRandomIndex(new[] { 0, 3, 0, 1 })]++;
        Assert.Equal(0, counts[0] + counts[2]);
        Assert.InRange(counts[1], 2850, 3150);
        // With a single weight, the only index is 0.
        Assert.Equal(0, SUtils.GetInstance().getRandomIndex(new[] { 5 }));
    }

    [Fact]
    public void Strings_FollowProfileLanguageInBothFiles()
    {
        SUtils utils = SUtils.GetInstance();
        // A fresh profile has language 0, which maps to Spanish.
        Assert.Equal("es", utils.getSystemLanguage());
        Assert.Equal("Jugar", utils.getStringFromXml("play"));
        SGamePackageSave.GetInstance().language = 1;
        Assert.Equal("en", utils.getSystemLanguage());
        Assert.Equal("Play", utils.getStringFromXml("play"));
        // A key not in the file gives an empty string.
        Assert.Equal(string.Empty, utils.getStringFromXml("no such key"));
        // Both languages translate the same keys, none left empty.
        string[][] keys = new[] { "es", "en" }.Select(lang => XDocument.Load(Path.Combine(System.AppContext.BaseDirectory, "Resources", "Strings", lang + ".xml"))
            .Root.Elements("string").Where(e => e.Value.Trim().Length > 0).Select(e => (string)e.Attribute("key")).OrderBy(k => k).ToArray()).ToArray();
        Assert.Equal(keys[0], keys[1]);
    }
}
