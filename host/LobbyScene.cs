/*
 * Builds the NetVsLobby scene by hand and wires its objects into a new LobbyScript. It makes the
 * menu sounds at the scene root, then a Canvas holding the lobby's texts, panels and grids, most
 * of them inactive, and two room-button templates turned into prefabs. The sounds must exist
 * before the AudioSource fields are looked up by name. Placeholders.Fill runs last, so art fields
 * still unset get blanks.
 */
using UnityEngine;
using UnityEngine.UI;

// "NetVsLobby": LobbyScript with its panels, the room-button prefabs and grids, and the menu sounds.
public static class LobbyScene
{
    public static bool Build()
    {
        // Must run before the GameObject.Find calls below, because without these objects Find
        // returns null and GetComponent on it throws.
        Scenes.MenuSounds();

        Transform canvas = Scenes.Make("Canvas").transform;
        canvas.gameObject.AddComponent<Canvas>();

        GameObject go = Scenes.Make("LobbyScript");
        LobbyScript l = go.AddComponent<LobbyScript>();
        l.connecting = Scenes.Make("connecting", canvas);
        l.connecting.AddComponent<Text>();
        l.online_text = Scenes.Make("online_text", canvas, false);
        l.CreateRoom = Scenes.Make<Animator>("CreateRoom", canvas);
        l.JoinRoom = Scenes.Make<Animator>("JoinRoom", canvas);
        l.roomNameTxt = Scenes.Make<InputField>("roomNameTxt", canvas, false);
        // Both templates are made at the scene root, outside canvas and go, so Prefab fills them
        // itself before turning them into prefabs.
        l.RoomButton = Prefab("RoomButton");
        l.RoomButtonFull = Prefab("RoomButtonFull");
        l.RoomGrid = Scenes.Make("RoomGrid", canvas, false);
        l.RoomGridFull = Scenes.Make("RoomGridFull", canvas, false);
        l.refreshTxt = Scenes.Make("refreshTxt", canvas, false);
        l.roomAvailableTxt = Scenes.Make("roomAvailableTxt", canvas, false);
        l.RandomRoom = Scenes.Make("RandomRoom", canvas, false);
        l.RandomRoom.AddComponent<Image>();
        l.RandomRoom.AddComponent<RoomButton>();
        l.s_move = GameObject.Find("menu_move").GetComponent<AudioSource>();
        l.s_select = GameObject.Find("menu_select").GetComponent<AudioSource>();
        l.s_deselect = GameObject.Find("menu_deselect").GetComponent<AudioSource>();

        Placeholders.Fill(go);
        Placeholders.Fill(canvas.gameObject);
        return true;
    }

    // A room entry: Image, RoomButton, and child 0 with the room's name Text.
    static GameObject Prefab(string name)
    {
        GameObject go = Scenes.Make(name);
        go.AddComponent<Image>();
        go.AddComponent<RoomButton>();
        Scenes.Make<Text>("RoomName", go.transform);
        Placeholders.Fill(go);
        Engine.MakePrefab(go);
        return go;
    }
}
