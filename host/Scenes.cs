using UnityEngine;

// The Unity player's scene files: for each scene name, the objects, components and inspector wiring
// that src reads. Engine.SceneBuilder calls Build; false means an unknown (empty) scene.
public static class Scenes
{
    public static bool Build(string name)
    {
        switch (name)
        {
            case "TitleScreen":
                return TitleScreenScene.Build();
            case "NetVsCharSelect":
                return CharSelectScene.BuildNetVs();
            case "vsCharSelect":
                return CharSelectScene.BuildVs();
            case "WinScreen":
                return WinScreenScene.Build();
            case "NetVsLobby":
                return LobbyScene.Build();
            case "Level":
                return LevelScene.Build();
        }
        return false;
    }

    // A new object under parent (null: the scene root), active or not.
    public static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        if (!active)
        {
            go.SetActive(false);
        }
        return go;
    }

    public static T Make<T>(string name, Transform parent = null, bool active = true) where T : Component
    {
        return Make(name, parent, active).AddComponent<T>();
    }

    // An object with an AudioSource, as the menu sound objects.
    public static AudioSource Sound(string name, Transform parent = null)
    {
        return Make<AudioSource>(name, parent);
    }

    // The four menu sound objects several scenes find by name.
    public static void MenuSounds()
    {
        Sound("menuMusic");
        Sound("menu_move");
        Sound("menu_select");
        Sound("menu_deselect");
    }
}
