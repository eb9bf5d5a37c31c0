/*
 * Jobs 9-14 of shared/JOBS.md: the workshop's upgrades, album, panels, shop and buttons.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test boots a saved profile past the tutorial and opens the workshop through OpenWorkshop.
/// </summary>
public class WorkshopTests : GameTest
{
    /// <summary>Saves a profile past the tutorial, boots and opens the workshop from the main menu.</summary>
    void OpenWorkshop(int money, int velocity = 0, int weight = 0, int burner = 0, int camera = 0, int record = 0, params string[] birds)
    {
        // The parameters follow SaveProfile's order.
        SaveProfile(money, velocity, weight, burner, camera, record, birds);
        Start();
        // With the tutorial done, Play on the main menu opens the workshop.
        Do("wait 0.2", "click Play", "wait 0.2");
        Assert.Equal("SN_WORKSHOP", Engine.CurrentScene);
    }

    /// <summary>
    /// The icon's sprite name carries the level, and a null price means the price box must be
    /// hidden.
    /// </summary>
    static void AssertSkill(GameObject skill, string icon, string price)
    {
        Assert.Equal(icon, skill.transform.Find("Icon").GetComponent<Image>().sprite.name);
        GameObject box = skill.transform.Find("PriceBox").gameObject;
        Assert.Equal(price != null, box.activeSelf);
        if (price != null)
            Assert.Equal(price, box.transform.Find("Price").GetComponent<Text>().text);
    }

    [Fact]
    public void Workshop_ShowsCoinsAndUpgradeLevels()
    {
        // Each skill shows its own level in the icon; the burner at 3 shows no price box.
        OpenWorkshop(300, velocity: 1, weight: 0, burner: 3, camera: 2);
        SWorkShop shop = Find<SWorkShop>();
        Assert.Equal("300", Seen.Text("Coins"));
        AssertSkill(shop.m_SpeedSkill, "speed1", "250");
        AssertSkill(shop.m_WeigthSkill, "weight0", "100");
        AssertSkill(shop.m_BurnerSkill, "burner3", null);
        AssertSkill(shop.m_CameraSkill, "camera2", "500");
    }

    [Fact]
    public void BuyUpgrade_NoKeepsYesPaysAndTooFewCoinsOffersShop()
    {
        // Worked trace: 150 coins pay the speed upgrade's 100 and leave 50, which is below the
        // weight upgrade's 100, so the second purchase offers the shop.
        OpenWorkshop(150);
        Do("click Speed", "wait 1");
        Assert.True(Seen.PopupOpen("BuyPopup"));
        Do("click No", "wait 0.1");
        Assert.False(Seen.PopupOpen("BuyPopup"));
        Assert.Equal("150", Seen.Text("Coins"));
        Assert.Equal(0, Saved().velocity);
        Do("click Speed", "wait 1", "click Yes", "wait 0.1");
        Assert.Equal("50", Seen.Text("Coins"));
        AssertSkill(Find<SWorkShop>().m_SpeedSkill, "speed1", "250");
        Assert.Equal(new[] { 50, 1 }, new[] { Saved().money, Saved().velocity });
        Do("click Weight", "wait 1");
        Assert.True(Seen.PopupOpen("NoCoinsPopup"));
        Do("click Yes", "wait 0.1");
        // Yes on the no-coins popup switches to the shop tab and shows its panel at full alpha.
        Assert.True(Find<SWorkShop>().m_ToggleShop.isOn);
        Assert.Equal(1f, Seen.Named("ShopPanel").GetComponent<CanvasGroup>().alpha);
        // Neither the coins nor the weight level changed in the stored profile.
        Assert.Equal(new[] { 50, 0 }, new[] { Saved().money, Saved().weight });
    }

    [Fact]
    public void Album_ShowsPhotographedBirdsAndOpensTheirPhoto()
    {
        // Birds "1" and "12" are album places 0 and 11, as places are numbered from 1.
        OpenWorkshop(0, birds: new[] { "1", "12" });
        Do("toggle MapTab on", "wait 0.1");
        Button[] places = Find<SWorkShop>().m_ContentBirdPictures.GetComponentsInChildren<Button>();
        Assert.Equal(40, places.Length);
        for (int i = 0; i < 40; i++)
        {
            bool owned = i == 0 || i == 11;
            string folder = owned ? "images/PlayGame/Pajaros/" : "images/Taller/SombrasPajaros/";
            // An owned place shows the bird's sprite and can be pressed; the others show a shadow
            // and cannot.
            Assert.Same(Resources.Load<Sprite>(folder + (i + 1)), places[i].GetComponent<Image>().sprite);
            Assert.Equal(owned, places[i].interactable);
        }
        // The first owned place opens the polaroid at the centre, with its name and the same
        // sprite.
        Do("click BirdPicture", "wait 1.2");
        SMenuPhotoGame photo = Find<SMenuPhotoGame>();
        Assert.Equal(Vector3.zero, photo.m_Polaroid.transform.localPosition);
        Assert.Equal("Gaviota Pepa", Seen.Text("PhotoName"));
        Assert.Same(places[0].GetComponent<Image>().sprite, Seen.Named("PhotoBird").GetComponent<Image>().sprite);
        Assert.StartsWith("world", photo.m_Polaroid.GetComponent<Image>().sprite.name);
        // Back hides its own button and slides the polaroid to y -1000.
        Do("click PhotoBack", "wait 1");
        Assert.False(Seen.Named("PhotoBack").activeSelf);
        Assert.Equal(-1000f, photo.m_Polaroid.transform.localPosition.y, 1);
        // Outside the tutorial the album must leave the tutorial's stored step alone.
        Assert.Equal(0, SPermanentGameVariables.GetInstance().tutorialStep);
    }

    /// <summary>A dot at each frame 7 degrees on from the last, also past a whole turn (a record of 5000: 424 degrees).</summary>
    [Theory]
    [InlineData(1100, 6, 144, 20)]
    [InlineData(5000, 16, 64, 55)]
    public void Panels_SwitchAndMapSpinsToRecord(int record, int seconds, float angle, int dots)
    {
        // The angle follows (record + 900) * 72 / 1000: 1100 gives 144, and 5000 gives 424, which
        // eulerAngles reports as 424 - 360 = 64.
        OpenWorkshop(0, record: record);
        Do("toggle MapTab on", "wait " + seconds);
        Assert.Equal(new[] { 0f, 1f, 0f }, new[] { "WorkshopPanel", "MapPanel", "ShopPanel" }
            .Select(p => Seen.Named(p).GetComponent<CanvasGroup>().alpha));
        GameObject map = Seen.Named("Map");
        Assert.Equal(angle, map.transform.rotation.eulerAngles.z, 1);
        Assert.InRange(map.transform.childCount, dots - 1, dots + 1);
        // Leaving the map tab resets its rotation to 0 and removes every dot.
        Do("toggle ShopTab on", "wait 0.1");
        Assert.Equal(new[] { 0f, 0f, 1f }, new[] { "WorkshopPanel", "MapPanel", "ShopPanel" }
            .Select(p => Seen.Named(p).GetComponent<CanvasGroup>().alpha));
        Assert.Equal(0f, map.transform.rotation.eulerAngles.z);
        Assert.Equal(0, map.transform.childCount);
        Do("toggle WorkshopTab on", "wait 0.1");
        Assert.Equal(1f, Seen.Named("WorkshopPanel").GetComponent<CanvasGroup>().alpha);
    }

    [Fact]
    public void Shop_ShowsPacksStoreNeverPaysCallbacksAnswer()
    {
        OpenWorkshop(300);
        // The product request is made as soon as the workshop opens.
        Assert.Contains("About to getProducts, will trigger onProductRequestSuccess event", Log);
        Do("toggle ShopTab on", "wait 0.1");
        string[] prices = { "0.99 €", "1.99 €", "4.99 €", "9.99 €" };
        string[] coins = { "500", "1000", "3000", "10000" };
        for (int i = 0; i < 4; i++)
        {
            Assert.Equal(prices[i], Seen.Text("Pack" + coins[i] + "Price"));
            Assert.Equal(coins[i], Seen.Text("Pack" + coins[i] + "Coins"));
        }
        // A cancelled pack purchase leaves the coins, the stored profile and the bought flag
        // unchanged.
        Do("click Pack1000", "wait 0.1");
        Assert.Contains("IAP: purchase of coins1000 cancelled, nothing charged", Log);
        Assert.Equal("300", Seen.Text("Coins"));
        Assert.Equal(300, Saved().money);
        Assert.False(Saved().gameBought);
        Do("click Refresh", "click Restore");
        Assert.Contains("About to refresh", Log);
        // The product list is logged once when the workshop opens and once more on Refresh.
        Assert.Equal(2, Log.Count(l => l == "IAP: 4 products"));
        Assert.Contains("PurchaseHandler.onRestoreComplete: nothing to restore", Log);
        // Only test code completes a purchase: the pack's coins are added, shown and saved.
        Find<IAProductCard>().onSuccess(new Sdkbox.Product { name = "coins1000" });
        // 300 + 1000 = 1300 is shown and saved, and any completed purchase also marks the game as
        // bought.
        Assert.Equal("1300", Seen.Text("Coins"));
        Assert.Equal(1300, Saved().money);
        Assert.True(Saved().gameBought);
    }

    [Fact]
    public void WorkshopPlay_GoesToFirstWorldAndCheatAddsShownCoins()
    {
        OpenWorkshop(300);
        // The cheat adds 1000 to the coins shown: 300 becomes 1300.
        Do("click Cheat");
        Assert.Equal("1300", Seen.Text("Coins"));
        // The world is set to the forest, yet Play still leads to the first world, so the
        // workshop's Play does not keep the stored world.
        SPermanentGameVariables.GetInstance().world = WorldType.WT_FOREST;
        Do("click Play");
        Assert.Equal("SN_TRANSITION", Engine.CurrentScene);
        Do("wait 3");
        Assert.Equal("WT_POCOYOWORLD", Engine.CurrentScene);
    }

    [Theory]
    [InlineData("click Back")]
    [InlineData("key Escape")]
    public void WorkshopBack_GoesToMainMenu(string command)
    {
        // Both the Back button and Escape return to the main menu.
        OpenWorkshop(0);
        Do(command);
        Assert.Equal("SN_MAINSCREEN", Engine.CurrentScene);
    }
}
