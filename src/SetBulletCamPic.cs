using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Swaps this Image between two sprites to show the bullet-cam setting; a click saves the shown
/// setting as the "bulletCamOn" preference and hands it to the rockets.
/// </summary>
public class SetBulletCamPic : MonoBehaviour {
    Image img;
    public Sprite camOn;
    public Sprite camOff;
    bool bulletCamOn;
    void Start()
    {
        img = GetComponent<Image>();
        bulletCamOn = false;
        // Off unless the key exists and holds exactly 1; any other stored value leaves the off
        // sprite.
        if (PlayerPrefs.HasKey("bulletCamOn")&& PlayerPrefs.GetInt("bulletCamOn") == 1)
        {
            bulletCamOn = true;
            img.sprite = camOn;
        }
        // Start is called before the first frame update
    }

    public void Clicked()
    {
        if (bulletCamOn)
        {
            bulletCamOn = false;
            img.sprite = camOff;
        }
        else
        {
            bulletCamOn = true;
            img.sprite = camOn;
        }
        PlayerPrefs.SetInt("bulletCamOn", bulletCamOn ? 1 : 0);
        FireWeapon.bulletCamOn = bulletCamOn;
    }
}
