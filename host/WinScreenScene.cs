/*
 * Builds the WinScreen scene by hand. It makes the menu sounds, calls Doors.Build, and adds a
 * SoundManager object with a PhotonView and five theme sources as children. It then adds a
 * WinScreen object with its own PhotonView, whose fields point at two fighter models and at the
 * buttons, texts and banners on a Canvas. Only the canvas is passed to Placeholders.Fill, so the
 * objects at the scene root keep just what is set here.
 */
using UnityEngine;
using UnityEngine.UI;

// The results scene, "WinScreen": WinScreen with its PhotonView, the two posed models, the vote
// buttons, banners, doors, menu sounds and SoundManager's fighter themes.
public static class WinScreenScene
{
    public static bool Build()
    {
        Scenes.MenuSounds();
        Doors.Build(true);

        GameObject sound = Scenes.Make("SoundManager");
        SoundManager manager = sound.AddComponent<SoundManager>();
        // The PhotonView sits on the SoundManager's own object, not on a child.
        manager.pv_sound = sound.AddComponent<PhotonView>();
        manager.theme_kseth = Scenes.Sound("theme_kseth", sound.transform);
        manager.theme_ndoul = Scenes.Sound("theme_ndoul", sound.transform);
        manager.theme_unchained = Scenes.Sound("theme_unchained", sound.transform);
        manager.theme_zolwani = Scenes.Sound("theme_zolwani", sound.transform);
        manager.theme_xernok = Scenes.Sound("theme_xernok", sound.transform);

        Transform canvas = Scenes.Make("Canvas").transform;
        canvas.gameObject.AddComponent<Canvas>();

        GameObject go = Scenes.Make("WinScreen");
        go.AddComponent<PhotonView>();
        WinScreen w = go.AddComponent<WinScreen>();
        w.redModel = Model("redModel");
        w.blueModel = Model("blueModel");
        w.rematch = Button("rematch", canvas);
        w.charselect = Button("charselect", canvas);
        w.quit = Button("quit", canvas);
        w.countDownText = Scenes.Make<Text>("countDownText", canvas);
        w.winPercent = Scenes.Make<Text>("winPercent", canvas);
        w.p1Win = Scenes.Make("p1Win", canvas, false);
        w.p2Win = Scenes.Make("p2Win", canvas, false);

        Placeholders.Fill(canvas.gameObject);
        return true;
    }

    // A Win_Lose_model with the five fighters, hidden until SetModel picks one.
    static Win_Lose_model Model(string name)
    {
        Win_Lose_model m = Scenes.Make<Win_Lose_model>(name);
        m.KSeth = Fighter("KSeth", m.transform);
        m.NDoul = Fighter("NDoul", m.transform);
        m.Zolwani = Fighter("Zolwani", m.transform);
        m.Unchained = Fighter("Unchained", m.transform);
        m.Xernok = Fighter("Xernok", m.transform);
        return m;
    }

    static GameObject Fighter(string name, Transform parent)
    {
        // Each fighter starts hidden, with empty clips added under the names Win and Lose.
        GameObject go = Scenes.Make(name, parent, false);
        Animation a = go.AddComponent<Animation>();
        a.AddClip(new AnimationClip(), "Win");
        a.AddClip(new AnimationClip(), "Lose");
        return go;
    }

    /// <summary>
    /// The vote buttons reuse RoomButton with an Image, as the lobby's room entries do, and start
    /// active.
    /// </summary>
    static RoomButton Button(string name, Transform parent)
    {
        GameObject go = Scenes.Make(name, parent);
        go.AddComponent<Image>();
        return go.AddComponent<RoomButton>();
    }
}
