using UnityEngine;

/// <summary>The Menu scene: the objects the menu's buttons and code reach.</summary>
public static partial class GameScenes
{
    static partial void BuildMenu()
    {
        Add<UIInputHandler>(null, "UIInputHandler");
    }
}
