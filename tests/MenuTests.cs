/*
 * Tests menu and settings components on bare GameObjects built at runtime, checking what they show
 * and what they save in PlayerPrefs. Make attaches components by type through reflection, and
 * Printed captures what a call writes to Console, where store and analytics calls appear as text
 * lines. Many tests repeat a scene load, creating the component again after it, to check that a
 * saved setting outlasts the load. Statics such as RotateGun.speed, SetCam.firstCam and the
 * GMCannon flags are set before each run and reset where they are shared.
 */
using System;
using System.IO;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : SceneTest
{
    static GameObject Make(string name, params Type[] parts)
    {
        GameObject go = LevelScene.Make(name, Vector3.zero);
        foreach (Type t in parts)
            typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(t).Invoke(go, null);
        return go;
    }

    static string Printed(Action action)
    {
        // The original writer is restored in finally, even if the action throws.
        TextWriter old = Console.Out;
        StringWriter w = new StringWriter();
        Console.SetOut(w);
        try { action(); }
        finally { Console.SetOut(old); }
        return w.ToString();
    }

    static Zoom MakeZoom()
    {
        GameObject z = Make("Zoom", typeof(Camera));
        Zoom zoom = z.AddComponent<Zoom>();
        // The Zoom is given the camera on the same object.
        zoom.cam = z.GetComponent<Camera>();
        return zoom;
    }

    [Theory]
    [InlineData(-1)]
    [InlineData(0)]
    [InlineData(3)]
    public void J7_LevelSelect_OpensUpToNextLevelWithStars(int progress)
    {
        if (progress >= 0)
            PlayerPrefs.SetInt("FirstMapCompleted", progress);
        // Level n gets n % 3 + 1 stars: 1 gives 2, 2 gives 3, and 3 gives 1.
        for (int n = 1; n <= progress; n++)
            PlayerPrefs.SetInt("m" + n, n % 3 + 1);
        OpenLevels[] buttons = Menu.LevelSelect();
        Driver.Step();
        foreach (OpenLevels b in buttons)
        {
            int n = b.lvlNumber;
            // With progress 3, levels 1 to 3 show their star sprite and number, level 4 shows
            // "open", and every later level is locked with no text.
            bool open = progress >= 0 && n <= progress + 1;
            string sprite = !open ? "locked" : n == progress + 1 ? "open" : b.open[n % 3 + 1].name;
            Assert.Equal(open, b.GetComponent<Button>().interactable);
            Assert.Equal(sprite, b.GetComponent<Image>().sprite.name);
            Assert.Equal(open ? n.ToString() : "", b.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text);
        }
    }

    [Fact]
    public void J8_LoadingImage_ShowsTwoSecondsOnFirstStartOnly()
    {
        // Clearing the private static firstTimePassed makes the first pass behave like a first
        // launch. Because it is static it survives the scene load, so the second pass sees it
        // already set.
        typeof(LoadingMenu).GetField("firstTimePassed", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        for (int start = 0; start < 2; start++)
        {
            Driver.LoadScene("menu");
            GameObject loading = Make("Loading", typeof(Image), typeof(LoadingMenu));
            loading.GetComponent<Image>().enabled = false;
            Driver.Step();
            Assert.Equal(start == 0, loading.GetComponent<Image>().enabled);
            Assert.Equal(start == 0, loading.activeSelf);
            // On the first start the image shows at 1.9 s and is gone by 2.1 s. On the second
            // start it is already hidden after the first frame.
            Driver.Run(1.9f);
            Assert.Equal(start == 0, loading.activeSelf);
            Driver.Run(0.2f);
            Assert.False(loading.activeSelf);
        }
    }

    [Fact]
    public void J9_RateButton_OpensStoreAndStaysHiddenAfterwards()
    {
        GameObject rate = Make("Rate", typeof(RateScript));
        Driver.Step();
        Assert.True(rate.activeSelf);
        string output = Printed(() => rate.GetComponent<RateScript>().Clicked());
        Assert.Contains("OpenURL market://details?id=", output);
        // After a reload, a new rate button hides itself, so the click was saved.
        Driver.LoadScene("menu");
        rate = Make("Rate", typeof(RateScript));
        Driver.Step();
        Assert.False(rate.activeSelf);
    }

    [Fact]
    public void J10_OfficeButton_HiddenOnceClickedOfficeSaved()
    {
        GameObject office = Make("Office", typeof(GetOfficeClicked));
        Driver.Step();
        Assert.True(office.activeSelf);
        // Saving ClickedOffice, even as 0, is enough to hide the button after the reload.
        PlayerPrefs.SetInt("ClickedOffice", 0);
        Driver.LoadScene("menu");
        office = Make("Office", typeof(GetOfficeClicked));
        Driver.Step();
        Assert.False(office.activeSelf);
    }

    [Fact]
    public void J11_Sensitivity_RestoredInAwake_ChangeSavedAndAppliedToZoom()
    {
        RotateGun.speed = 1f;
        Zoom zoom = MakeZoom();
        PlayerPrefs.SetFloat("sensitivity", 0.7f);
        Driver.Step();
        // Slider is added before SensSlider, so the saved 0.7 is in the slider as soon as the
        // component wakes, without a Step.
        GameObject s = Make("Sens", typeof(Slider));
        SensSlider sens = s.AddComponent<SensSlider>();
        Slider slider = s.GetComponent<Slider>();
        Assert.Equal(0.7f, slider.value);
        slider.value = 1.5f;
        sens.SensChanged();
        Assert.Equal(1.5f, PlayerPrefs.GetFloat("sensitivity"));
        Assert.Equal(1.5f, RotateGun.speed);
        RotateGun.speed = 0.2f;
        // RestoreZoom sets the speed back from the saved sensitivity, not from the slider.
        zoom.RestoreZoom();
        Assert.Equal(1.5f, RotateGun.speed);
    }

    [Fact]
    public void J12_BulletCamButton_SavesSettingThatTheNextRocketFollows()
    {
        // Only a saved 1 is on; a click saves the shown setting, which outlasts a scene load.
        foreach ((int saved, bool click, bool on) in new[] { (2, false, false), (1, false, true), (-1, true, false), (-1, true, true), (-1, false, true) })
        {
            if (saved >= 0)
                PlayerPrefs.SetInt("bulletCamOn", saved);
            LevelScene s = LevelScene.Build("Level2");
            CannonCam cam = LevelScene.Make("CannonCam", Vector3.zero).AddComponent<CannonCam>();
            cam.bulletCam = LevelScene.Make("BulletCam", Vector3.zero);
            cam.bulletCam.SetActive(false);
            // A ball stands where the rocket is fired, so exactly one explosion is expected.
            WeaponTests.Ball(new Vector3(0f, 10f, 10f), 0, 0.5f, 1f);
            Image img = Make("BulletCamButton", typeof(Image)).GetComponent<Image>();
            SetBulletCamPic pic = img.gameObject.AddComponent<SetBulletCamPic>();
            pic.camOn = LevelScene.Asset<Sprite>("camOn");
            img.sprite = pic.camOff = LevelScene.Asset<Sprite>("camOff");
            Driver.Step();
            if (click)
            {
                pic.Clicked();
                Assert.Equal(on ? 1 : 0, PlayerPrefs.GetInt("bulletCamOn"));
            }
            Assert.Same(on ? pic.camOn : pic.camOff, img.sprite);
            // SwitchGuns is called once and the shot is expected to produce the explosion, so the
            // bullet camera follows the rocket only when the setting is on.
            s.weapon.SwitchGuns();
            WeaponTests.Shoot(s.weapon, new Vector3(0f, 10f, 10f));
            Driver.Run(1f);
            Assert.Equal(1, WeaponTests.Count("Explosion(Clone)"));
            Assert.Equal(on, cam.bulletCam.activeSelf);
            // Reloading clears the objects built for the pass but keeps PlayerPrefs for the next
            // row.
            Driver.LoadScene("Level2");
        }
    }

    [Fact]
    public void J13_CameraView_TogglesFirstPerson_ResetForcesThirdPerson()
    {
        LevelScene.Player(new LevelScene());
        GameObject main = GameObject.Find("Main Camera");
        GameObject first = Make("FirstCam", typeof(Camera), typeof(AudioListener));
        first.SetActive(false);
        // Clearing the static firstCam lets SetCam pick up the camera that CannonCam holds.
        SetCam.firstCam = null;
        Make("CannonCam").AddComponent<CannonCam>().firstCam = first;
        GameObject button = Make("CamButton");
        TextMeshProUGUI label = LevelScene.Make("Label", Vector3.zero, button.transform).AddComponent<TextMeshProUGUI>();
        SetCam cam = button.AddComponent<SetCam>();
        Driver.Step();
        // Each SetCamera toggles the view. First person turns the main camera and its listener
        // off, sets timeScale to 0.4 and labels the button "3rd".
        foreach (bool firstOn in new[] { true, false, true })
        {
            cam.SetCamera();
            Assert.Equal(firstOn, first.activeSelf);
            Assert.Equal(!firstOn, main.GetComponent<Camera>().enabled);
            Assert.Equal(!firstOn, main.GetComponent<AudioListener>().enabled);
            Assert.Equal(firstOn ? 0.4f : 1f, Time.timeScale);
            Assert.Equal(firstOn ? "3rd" : "1st", label.text);
            Assert.Equal(firstOn, SetCam.firstOn);
        }
        // Reset forces third person and clears SetCam.firstOn, so the next SetCamera turns first
        // person on again.
        cam.Reset();
        Assert.False(first.activeSelf);
        Assert.True(main.GetComponent<Camera>().enabled && main.GetComponent<AudioListener>().enabled);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("1st", label.text);
        cam.SetCamera();
        Assert.True(first.activeSelf);
    }

    [Fact]
    public void J14_AmmoChooser_ShowsSaved_WrapsBothWays_SavesOnOK()
    {
        GameObject[] models = new GameObject[3], small = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            (models[i] = Make("Model" + i)).SetActive(false);
            (small[i] = Make("Small" + i)).SetActive(false);
        }
        SetAmmo ammo = Make("Ammo").AddComponent<SetAmmo>();
        // models is private, so it is set through reflection.
        typeof(SetAmmo).GetField("models", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(ammo, models);
        ammo.smallModels = small;
        (ammo.smallCannon = Make("SmallCannon")).SetActive(false);
        PlayerPrefs.SetInt("currentModel", 2);
        Driver.Step();
        // OnEnableThis saves ammoShown. At 0.2 s the saved model is not shown yet, and by 0.3 s
        // the small cannon is.
        ammo.OnEnableThis();
        Assert.Equal(1, PlayerPrefs.GetInt("ammoShown"));
        Driver.Run(0.2f);
        Assert.False(models[2].activeSelf);
        Driver.Run(0.1f);
        Assert.True(ammo.smallCannon.activeSelf);
        Action<int> shows = m =>
        {
            for (int i = 0; i < 3; i++)
                Assert.True(models[i].activeSelf == (i == m) && small[i].activeSelf == (i == m));
        };
        shows(2);
        // Next wraps from 2 to 0, and Prev wraps from 0 back to 2 and then goes down to 1.
        ammo.Next();
        shows(0);
        ammo.Prev();
        shows(2);
        ammo.Prev();
        shows(1);
        // SetOK hides every model and the small cannon, saves the model shown, and logs its type.
        string output = Printed(ammo.SetOK);
        shows(-1);
        Assert.False(ammo.smallCannon.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("currentModel"));
        Assert.Contains("Analytics AmmoSelected type=1", output);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void J15_RocketButton_FirstPressOffers_LaterPressGivesLauncher(bool noAds)
    {
        FireWeapon weapon = LevelScene.Gun(LevelScene.Make("GUNORIGPOS", Vector3.zero).transform, LevelScene.Explosion());
        Zoom zoom = MakeZoom();
        RewardScript reward = Make("Reward").AddComponent<RewardScript>();
        // Each public GameObject field gets its own object, named after the field.
        foreach (FieldInfo f in typeof(RewardScript).GetFields())
        {
            if (f.FieldType == typeof(GameObject))
                f.SetValue(reward, Make(f.Name));
        }
        reward.rocketText.SetActive(false);
        reward.rocketTextTMPRo = reward.rocketText.AddComponent<TextMeshProUGUI>();
        reward.doubleDialog.SetActive(false);
        reward.shade.SetActive(false);
        RotateGun.speed = 1f;
        GMCannon.adTime = 100f;
        RewardScript.isWalk = true;
        float scaleSeen = -1f, volumeSeen = -1f;
        // Records timeScale and volume when a reward video is validated. -1 means the callback
        // never ran.
        Action<Tapdaq.TDVideoReward> seen = r => { scaleSeen = Time.timeScale; volumeSeen = AudioListener.volume; };
        Tapdaq.TDCallbacks.RewardVideoValidated += seen;
        try
        {
            GMCannon.noAds = noAds;
            Driver.Step();
            zoom.cam.fieldOfView = 20f;
            RotateGun.speed = 0.3f;
            // The first press only opens the offer: the dialog and shade appear, rocketShown is
            // saved, and the rifle stays. The offer text is filled only with noAds.
            reward.CLickedRocketButt();
            Assert.True(reward.doubleDialog.activeSelf && reward.shade.activeSelf);
            Assert.Equal(noAds ? "Get<color=#00ff00ff> ROCKET LAUNCHER</color>" : "", reward.rocketTextTMPRo.text);
            Assert.Equal(1, PlayerPrefs.GetInt("rocketShown"));
            Assert.True(weapon.rifle.activeSelf);
            // The second press swaps to the launcher, hides the walk button, and sets the field of
            // view to 60 and the speed to 1. Without noAds the reward runs with time and audio at
            // 0, adTime grows from 100 to 125, and the watch is logged. With noAds none of this
            // happens. Both end at timeScale 1 and volume 1.
            string output = Printed(reward.CLickedRocketButt);
            Assert.False(weapon.rifle.activeSelf);
            Assert.True(weapon.rocketLauncher.activeSelf);
            Assert.True(reward.rocketText.activeSelf);
            Assert.False(reward.walkbut.activeSelf);
            Assert.Equal(60f, zoom.cam.fieldOfView);
            Assert.Equal(1f, RotateGun.speed);
            Assert.Equal(noAds ? -1f : 0f, scaleSeen);
            Assert.Equal(noAds ? -1f : 0f, volumeSeen);
            Assert.Equal(noAds ? 100f : 125f, GMCannon.adTime);
            Assert.Equal(noAds ? "" : "Analytics RocketWatched ni=0", output.Trim());
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(1f, AudioListener.volume);
        }
        finally
        {
            // These statics are shared with other tests, so they are reset even when an assert
            // fails.
            GMCannon.noAds = RewardScript.isWalk = false;
            Tapdaq.TDCallbacks.RewardVideoValidated -= seen;
        }
    }
}
