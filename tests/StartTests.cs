using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
    [Theory]
    [InlineData("com.daldevel.idiom.crazy2")]
    [InlineData("com.lanvenex.idiom.crazy")]
    [InlineData("com.pelviza.idiom.zhuangyuan")]
    [InlineData("com.pelviza.idiom.crazy")]
    public void EachProductStartsOnItsMainPanelWithThePrivacyPromptAndMusic(string identifier)
    {
        Play.Start(identifier);
        string show = Play.Do("show");
        Assert.Contains("Canvas/PanelMain", show);
        Assert.True(Play.Active("Canvas/PanelPrivacy(Clone)"), show);
        Assert.True(Play.Get<AudioSource>("SoundBG").isPlaying);
    }
}
