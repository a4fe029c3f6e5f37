using UnityEngine;

// The Unity player's scene files: for each scene name, the objects, components and inspector wiring
// that src reads. Engine.SceneBuilder calls Build; false means an unknown (empty) scene.
// A scene whose scripts are not in the build yet has its file left out of host.csproj; its partial
// hook then drops out and the name gives an empty scene.
public static partial class Scenes
{
    public static bool Build(string name)
    {
        bool built = false;
        switch (name)
        {
            case "TitleScreen":
                return TitleScreenScene.Build();
            case "NetVsCharSelect":
            case "vsCharSelect":
                BuildCharSelect(name, ref built);
                break;
            case "WinScreen":
                BuildWinScreen(ref built);
                break;
            case "NetVsLobby":
                BuildLobby(ref built);
                break;
            case "Level":
#if HAS_LEVEL_SCENE
                built = LevelScene.Build();
#endif
                break;
        }
        return built;
    }

    static partial void BuildCharSelect(string name, ref bool built);
    static partial void BuildWinScreen(ref bool built);
    static partial void BuildLobby(ref bool built);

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
