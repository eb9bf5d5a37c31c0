/*
 * Rule of SPopups: a press is ignored until the popup has faded in and become touchable.
 */
using Xunit;

public class PopupsTests : GameTest
{
    [Fact]
    public void Popup_IgnoresPressBeforeTouchable()
    {
        SGamePackageSave.GetInstance().tutorial = true;
        SSaveLoad.save();
        Start();
        Do("wait 0.2", "click Options", "wait 0.2", "click Close", "wait 0.5");
        Assert.True(Seen.PopupOpen("OptionsPopup"));
        Do("click Close", "wait 0.1");
        Assert.False(Seen.PopupOpen("OptionsPopup"));
    }
}
