using UnityEngine;
using Xunit;

public class LevelTests : SceneTest
{
    [Fact]
    public void J1_Level4_PlaysToCompletion()
    {
        Driver.LoadScene("Level4");
        LevelScene scene = LevelScene.Build("Level4");
        Assert.True(Program.Play(scene, 300f));
        Assert.True(scene.completePanel.activeSelf);
    }
}
