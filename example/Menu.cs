/*
 * Makes 24 level buttons that all start locked, with the locked sprite, a button that is not
 * interactable, an empty text label child, and an OpenLevels holding level number n and the shared
 * open sprites; buttons[n - 1] holds level n.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the menu's level select: a button per level with OpenLevels and its child label.
/// </summary>
public static class Menu
{
    public const int Levels = 24;

    public static OpenLevels[] LevelSelect()
    {
        // The order is kept: open first, then one to three stars.
        Sprite[] open = LevelScene.Sprites("open", "1star", "2stars", "3stars");
        Sprite locked = LevelScene.Asset<Sprite>("locked");
        OpenLevels[] buttons = new OpenLevels[Levels];
        for (int n = 1; n <= Levels; n++)
        {
            GameObject b = LevelScene.Make("LevelButton" + n, Vector3.zero);
            b.AddComponent<Image>().sprite = locked;
            b.AddComponent<Button>().interactable = false;
            LevelScene.Make("Label", Vector3.zero, b.transform).AddComponent<TextMeshProUGUI>();
            buttons[n - 1] = b.AddComponent<OpenLevels>();
            buttons[n - 1].lvlNumber = n;
            buttons[n - 1].open = open;
        }
        return buttons;
    }
}
