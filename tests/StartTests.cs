/*
 * Boots the app into LogoScene and checks where it leads: without a server it reaches the launch
 * scene after at least 2.3 seconds of game time with the logo gone; with the server it reaches
 * home, and a later fade opens no launch scene within a limit of 3.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartGoesFromTheLogoToLaunchScene()
    {
        Harness.Boot();
        ElroLin.SceneManager.Instance.ShowScene("LogoScene", null, null);
        float begin = Time.time;
        Assert.True(Harness.Wait(() => Harness.Find<EkLaunchController>() != null, 10));
        Assert.True(Time.time - begin >= 2.3f);
        Assert.Null(Harness.Find<EkLogoController>());
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void AFadeAfterTheLogoSceneClosedOpensNothing()
    {
        Harness.Boot();
        Harness.StartServer();
        ElroLin.SceneManager.Instance.ShowScene("LogoScene", null, null);
        Assert.True(Harness.Wait(() => Harness.Find<EkHomeSceneController>() != null, 20));
        Fader.Instance.FadeIn(0.3f);
        Assert.False(Harness.Wait(() => Harness.Find<EkLaunchController>() != null, 3));
        Assert.NotNull(Harness.Find<EkHomeSceneController>());
        Assert.Empty(Player.Errors);
    }
}
