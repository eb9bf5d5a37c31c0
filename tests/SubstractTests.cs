/*
 * The sack menu's rules (SMenuSubstractGame): the sacks each recipe gives, the check that the
 * weight left can still be cleared, and the result lines.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SubstractTests : FlightTest
{
    /// <summary>New rounds (the menu's own startSubstract) until one has sacks that pass the test.</summary>
    static int[] Reroll(Func<int[], int, bool> wanted)
    {
        for (int i = 0; i < 5000; i++, Menu.startSubstract())
            if (wanted(Values(), Menu.getNumberToSubstract()))
                return Values();
        throw new Exception("no such round");
    }

    /// <summary>Whether the sacks but the tapped ones can clear the weight left (0 counts).</summary>
    static bool Reachable(int[] values, int weight, params int[] tapped)
    {
        int[] rest = values.Select((v, i) => tapped.Contains(i) ? 1000 : v).ToArray();
        return weight == 0 || Sum(rest, weight) != null;
    }

    /// <summary>Here in a flight whose scene has no tutorial object (none active) for the rounds to ask.</summary>
    [Fact]
    public void EveryRoundHasSacksThatClearTheWeight()
    {
        Fly();
        Named("Tutorial").SetActive(false);
        Round();
        for (int world = 0; world < 5; world++)
        {
            Run.world = (WorldType)world;
            for (int i = 0; i < 50; i++)
            {
                Menu.startSubstract();
                int[] values = Values();
                Assert.All(values, v => Assert.True(v > 0));
                Assert.NotNull(Sum(values, Menu.getNumberToSubstract()));
            }
        }
    }

    /// <summary>
    /// A sack that leaves a weight no other sacks can clear, or sacks that go below 0: a wrong
    /// answer (sad face, red sacks, not counted), then a new round.
    /// </summary>
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void AWeightThatCannotBeClearedIsWrong(bool below)
    {
        Fly();
        Round();
        int[] sacks = null;
        Reroll((v, n) =>
        {
            sacks = Enumerable.Range(0, 25).Select(k => new[] { k / 5, k % 5 }).FirstOrDefault(s => s[0] != s[1]
                && (below ? Reachable(v, n - v[s[0]], s[0]) && v[s[0]] + v[s[1]] > n : !Reachable(v, n - v[s[0]], s[0])));
            return sacks != null;
        });
        TapSacks(below ? sacks : sacks.Take(1));
        Assert.Equal(Say("wronganswer"), Text("Message"));
        Assert.Equal("face_sad", Named("Face").GetComponent<Image>().sprite.name);
        Assert.All(Menu.m_ListBags, b => Assert.Equal(Color.red, b.GetComponent<Image>().color));
        Assert.Equal(0, Run.substracts);
        Round();
        Assert.All(Menu.m_ListBags, b => Assert.Equal(Color.white, b.GetComponent<Image>().color));
    }

    /// <summary>
    /// Four sacks that clear the weight one by one: each leaves a weight the rest can clear, and
    /// the fourth line scrolls the first out.
    /// </summary>
    [Fact]
    public void AFourthStepScrollsTheLines()
    {
        Fly();
        Round();
        int weight = 0;
        int[] values = Reroll((v, n) => v.Contains(v.Sum() - (weight = n)));
        int[] sacks = Enumerable.Range(0, 5).Where(i => i != Array.IndexOf(values, values.Sum() - weight)).ToArray();
        TapSacks(sacks);
        Assert.Equal(Say("goodanswer"), Text("Message"));
        string[] lines = new string[4];
        for (int k = 0, left = weight; k < 4; left -= values[sacks[k]], k++)
            lines[k] = left + " - " + values[sacks[k]] + " = " + (left - values[sacks[k]]);
        Assert.Equal(lines.Skip(1), new[] { "Line1", "Line2", "Line3" }.Select(n => Engine.Objects.First(o => o.name == n).GetComponent<Text>().text));
    }
}
