/*
 * Tests the player's pickups, damage and directional blood-flash panels. Each test builds a
 * LevelScene, gets its player through LevelScene.Player and steps Driver once to run Start. It
 * then calls the stats or PlayerManager directly and checks the UI text, the health bar's fill,
 * the clips recorded on audio sources and the Animator flags. Panel and Flashing find the four
 * BloodyScreenPnl panels by name.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerTests : SceneTest
{
    static BloodyScreen Panel(string side)
    {
        return GameObject.Find("BloodyScreenPnl" + side).GetComponent<BloodyScreen>();
    }

    static string Flashing()
    {
        string on = "";
        // Sides are tested in a fixed order, so two lit panels always read as, for example,
        // "UpLeft" and never "LeftUp", and no lit panel gives the empty string.
        foreach (string side in new[] { "Up", "Down", "Left", "Right" })
        {
            if (Panel(side).GetComponent<Image>().enabled)
                on += side;
        }
        return on;
    }

    [Fact]
    public void J16_Pickups_CashLoadedAndShown_HealthQuarterCapped()
    {
        // Set before the scene is built so the stats load 120; the label check after the first
        // step confirms it.
        PlayerPrefs.SetInt("cash", 120);
        LevelScene scene = new LevelScene();
        PlayerManager pm = LevelScene.Player(scene);
        Driver.Step();
        TextMeshProUGUI label = GameObject.Find("Cash").GetComponent<TextMeshProUGUI>();
        Assert.Equal("Cash: 120 $", label.text);
        scene.stats.CashReceived(30);
        Assert.Equal(150, scene.stats.cash);
        Assert.Equal("Cash: 150 $", label.text);
        Assert.Equal("+ 30 $", scene.stats.cashReceived.GetComponent<TextMeshProUGUI>().text);
        Assert.True(scene.stats.cashReceived.activeSelf);
        AudioSource audio = pm.GetComponent<AudioSource>();
        Assert.Equal(new[] { scene.stats.getCash }, audio.played);
        Image bar = GameObject.Find("bar").GetComponent<Image>();
        // A health pickup adds 50, a quarter of the 200 maximum: 100 becomes 150, while 180 + 50 =
        // 230 is capped at 200. The fill is health / 200, so 0.75 and then 1.
        foreach ((float before, float after) in new[] { (100f, 150f), (180f, 200f) })
        {
            PlayerManager.health = before;
            scene.stats.HealthReceived();
            Assert.Equal(after, PlayerManager.health);
            Assert.Equal(after / 200f, bar.fillAmount);
            Assert.Same(pm.collect, audio.played[audio.played.Count - 1]);
        }
    }

    [Fact]
    public void J17_Damage_HurtSoundAndAnimationEveryHalfSecond_DeathUnlessInvincible()
    {
        PlayerManager pm = LevelScene.Player(new LevelScene());
        Driver.Step();
        AudioSource hurt = pm.GetComponent<AudioSource>();
        AudioSource main = GameObject.Find("Main Camera").GetComponent<AudioSource>();
        Animator anim = pm.transform.parent.GetComponent<Animator>();
        Vector3 front = pm.transform.position + Vector3.forward;
        // InjectDamage returns false while the player survives; 50 off 200 leaves 150, a 0.75
        // fill.
        Assert.False(pm.InjectDamage(front, 50f));
        Assert.Equal(150f, PlayerManager.health);
        Assert.Equal(0.75f, GameObject.Find("bar").GetComponent<Image>().fillAmount);
        Assert.Single(hurt.played);
        Assert.True(anim.GetBool("takingDamage"));
        // Clearing the flag lets the next check show whether another hit sets it again.
        anim.parameters.Remove("takingDamage");
        Driver.Run(0.4f);
        // 0.4 s after the first hit is inside the half-second window, so neither the hurt sound
        // nor the animation repeats.
        Assert.False(pm.InjectDamage(front, 50f));
        Assert.Single(hurt.played);
        Assert.False(anim.GetBool("takingDamage"));
        Driver.Run(0.2f);
        // 0.6 s after the first hit the window has passed, so a second clip, taken from pm.hurts,
        // plays.
        Assert.False(pm.InjectDamage(front, 50f));
        Assert.Equal(2, hurt.played.Count);
        Assert.Contains(hurt.played[1], pm.hurts);
        Driver.Run(0.6f);
        pm.invincible = true;
        // While invincible, even a 60-point hit returns false, with no death clip on the camera's
        // source and no die flag.
        Assert.False(pm.InjectDamage(front, 60f));
        Assert.Empty(main.played);
        Assert.False(anim.GetBool("die"));
        pm.invincible = false;
        // The killing hit returns true and plays no hurt clip. Exactly one clip from pm.deaths
        // goes to the main camera's source, and die is set.
        Assert.True(pm.InjectDamage(front, 10f));
        Assert.Equal(2, hurt.played.Count);
        Assert.Contains(Assert.Single(main.played), pm.deaths);
        Assert.True(anim.GetBool("die"));
    }

    [Theory]
    [InlineData(-1f, 1f, 0f, "UpLeft")]
    [InlineData(-1f, -1f, 0f, "DownLeft")]
    [InlineData(1f, 1f, 0f, "UpRight")]
    [InlineData(1f, -1f, 0f, "DownRight")]
    [InlineData(1f, 1f, 180f, "DownLeft")]
    public void J17_Damage_FlashesPanelsOnEnemysSide(float x, float z, float yaw, string flashing)
    {
        PlayerManager pm = LevelScene.Player(new LevelScene());
        // Sides are taken relative to the player's facing. With yaw 180 the world offset (1, 0, 1)
        // lies behind and to the left, hence "DownLeft".
        pm.transform.parent.rotation = Quaternion.Euler(0f, yaw, 0f);
        Driver.Step();
        pm.InjectDamage(pm.transform.position + new Vector3(x, 0f, z), 10f);
        Assert.Equal(flashing, Flashing());
    }

    [Fact]
    public void J18_BloodFlash_ShowsForPointEightSeconds_NoNewFlashMeanwhile()
    {
        PlayerManager pm = LevelScene.Player(new LevelScene());
        Driver.Step();
        Assert.Equal("", Flashing());
        Vector3 p = pm.transform.position;
        pm.InjectDamage(p + new Vector3(-1f, 0f, 1f), 10f);
        Assert.True(Panel("Up").isOn);
        Assert.Equal(1, Panel("Up").GetComponent<Animation>().plays);
        Driver.Run(0.7f);
        // At 0.7 s the first flash is still showing, so both hits from other sides are ignored and
        // "UpLeft" remains.
        pm.InjectDamage(p + new Vector3(1f, 0f, -1f), 10f);
        pm.InjectDamage(p + new Vector3(1f, 0f, 1f), 10f);
        Assert.Equal("UpLeft", Flashing());
        // At 0.9 s the 0.8 s flash is over and the panels are off, so the next hit lights a new
        // pair.
        Driver.Run(0.2f);
        Assert.Equal("", Flashing());
        Assert.False(Panel("Up").isOn);
        pm.InjectDamage(p + new Vector3(1f, 0f, -1f), 10f);
        Assert.Equal("DownRight", Flashing());
    }
}
