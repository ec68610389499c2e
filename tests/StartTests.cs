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
}
