/*
 * Turns the menu controls of the current scene on or off. In "MainGame" it switches both the upper
 * and lower menus, and in "Pre" only the pre-game upper menu. Any other scene, or a menu that is
 * not present, leaves things unchanged.
 */
using System;
using UnityEngine;

public class MenuHelper
{
    public static void EnableMenu(bool enable)
    {
        // Every exception is caught and dropped, so callers can call this without guarding it.
        try
        {
            // Both menu singletons must exist. If only one is present, nothing is toggled and the
            // "Pre" branch is not tried either, because the scene name already matched "MainGame".
            if (SceneManager.CurrentScene.SceneName.Equals("MainGame") && UpMenu.Instance != null && DownMenu.Instance != null)
            {
                if (enable)
                {
                    UpMenu.Instance.SetControlsEnabled();
                    DownMenu.Instance.SetControlsEnabled();
                }
                else
                {
                    UpMenu.Instance.SetControlsDisabled();
                    DownMenu.Instance.SetControlsDisabled();
                }
            }
            else if (SceneManager.CurrentScene.SceneName.Equals("Pre") && PreUpMenu.Instance != null)
            {
                if (enable)
                {
                    PreUpMenu.Instance.SetControlsEnabled();
                }
                else
                {
                    PreUpMenu.Instance.SetControlsDisabled();
                }
            }
        }
        catch (Exception)
        {
        }
    }
}
