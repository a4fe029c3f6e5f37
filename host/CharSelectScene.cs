/*
 * Builds the two character-select scenes in code. BuildNetVs creates the door canvas and a UI
 * canvas. The canvas holds five fighter tiles wired into a wrap-around navigation grid, plus map
 * buttons and info panels; red and blue model turntables are made beside it. Every piece is then
 * handed to one NetVsCharSelect component as its fields. BuildVs only sets up a SoundManager with
 * menu music and an object carrying vsCharSelect. Both methods return true once their objects
 * exist.
 */
using UnityEngine;
using UnityEngine.UI;

// "NetVsCharSelect" (NetVsCharSelect, offline and online) and "vsCharSelect" (the key-cycling picker).
public static class CharSelectScene
{
    public static bool BuildNetVs()
    {
        // This runs before the GameObject.Find lookups at the end, which read sound objects by
        // name. If no active object has one of those names, Find returns null and the chained
        // GetComponent throws.
        Scenes.MenuSounds();
        // Passing false builds the doors open: Doors.Build places its panels at x = ±600 instead
        // of ±200.
        Doors.Build(false);

        Transform canvas = Scenes.Make("Canvas").transform;
        canvas.gameObject.AddComponent<Canvas>();

        // The grid: K'Seth, N'Doul, Unchained on top, Xernok and Zolwani below.
        GameObject charSelect = Scenes.Make("charSelect", canvas);
        Animator kseth = Tile("kseth", charSelect.transform, PlayerSelect.Kseth);
        Animator ndoul = Tile("ndoul", charSelect.transform, PlayerSelect.Ndoul);
        Animator unchain = Tile("unchain", charSelect.transform, PlayerSelect.Chain);
        Animator xernok = Tile("xernok", charSelect.transform, PlayerSelect.Mech);
        Animator zolwani = Tile("zolwani", charSelect.transform, PlayerSelect.Croc);
        // Each Link sets a tile's up, down, left and right neighbours. The top row wraps sideways:
        // from kseth, pressing right three times goes ndoul, unchain, kseth. Up and down switch
        // rows, with ndoul and unchain both dropping to zolwani and xernok rising to kseth.
        Link(kseth, xernok, xernok, unchain, ndoul);
        Link(ndoul, zolwani, zolwani, kseth, unchain);
        Link(unchain, zolwani, zolwani, ndoul, kseth);
        Link(xernok, kseth, kseth, zolwani, zolwani);
        Link(zolwani, ndoul, ndoul, xernok, xernok);

        // The red viewer starts on ndoul and the blue on kseth, the same fighters p1Info and
        // p2Info start on below.
        GameObject red = Viewer("modelViewerRed", ColorID.RED, "ndoul");
        GameObject blue = Viewer("modelViewerBlue", ColorID.BLUE, "kseth");

        // The third argument is the active flag, so mapSelect starts hidden, and the three map
        // buttons made under it below are hidden with it.
        GameObject mapSelect = Scenes.Make("mapSelect", canvas, false);

        GameObject go = Scenes.Make("NetVsCharSelect");
        go.AddComponent<PhotonView>();
        NetVsCharSelect s = go.AddComponent<NetVsCharSelect>();
        s.kseth = kseth;
        s.ndoul = ndoul;
        s.xernok = xernok;
        s.zolwani = zolwani;
        s.unchain = unchain;
        s.modelViewerRed = red;
        s.modelViewerBlue = blue;
        // The names, titles, ready marks and waiting screen all start inactive.
        s.p1_name = Scenes.Make<Text>("p1_name", canvas, false);
        s.p2_name = Scenes.Make<Text>("p2_name", canvas, false);
        s.versusTitle = Scenes.Make("versusTitle", canvas, false);
        s.onlineTitle = Scenes.Make("onlineTitle", canvas, false);
        s.p1Rdy = Scenes.Make("p1Rdy", canvas, false);
        s.p2Rdy = Scenes.Make("p2Rdy", canvas, false);
        s.charSelect = charSelect;
        s.mapSelect = mapSelect;
        s.palace = Map("palace", mapSelect.transform);
        s.cave = Map("cave", mapSelect.transform);
        s.oasis = Map("oasis", mapSelect.transform);
        s.waiting = Scenes.Make("waiting", canvas, false);
        s.p1Info = Info("p1Info", canvas, PlayerSelect.Ndoul);
        s.p2Info = Info("p2Info", canvas, PlayerSelect.Kseth);
        s.s_move = GameObject.Find("menu_move").GetComponent<AudioSource>();
        s.s_select = GameObject.Find("menu_select").GetComponent<AudioSource>();
        s.s_deselect = GameObject.Find("menu_deselect").GetComponent<AudioSource>();

        // Fill runs on the canvas and on both viewers separately, because the viewers were made
        // without a parent, outside the canvas hierarchy.
        Placeholders.Fill(canvas.gameObject);
        Placeholders.Fill(red);
        Placeholders.Fill(blue);
        return true;
    }

    /// <summary>
    /// Builds the key-cycling picker's scene: a SoundManager whose pv_sound is its own PhotonView
    /// and whose menuMusic is a sound child, plus an object carrying vsCharSelect.
    /// </summary>
    public static bool BuildVs()
    {
        GameObject sound = Scenes.Make("SoundManager");
        SoundManager manager = sound.AddComponent<SoundManager>();
        manager.pv_sound = sound.AddComponent<PhotonView>();
        manager.menuMusic = Scenes.Sound("menuMusic", sound.transform);
        Scenes.Make<vsCharSelect>("vsCharSelect");
        return true;
    }

    /// <summary>
    /// Puts an Animator, a PhotonView and CharSelectTransitions on one object, with playerType
    /// naming the fighter. The Animator is returned so Link and NetVsCharSelect can refer to the
    /// tile by it.
    /// </summary>
    static Animator Tile(string name, Transform parent, PlayerSelect type)
    {
        GameObject go = Scenes.Make(name, parent);
        Animator a = go.AddComponent<Animator>();
        go.AddComponent<PhotonView>();
        go.AddComponent<CharSelectTransitions>().playerType = type;
        return a;
    }

    /// <summary>
    /// Reaches CharSelectTransitions through the Animator's GameObject, so every tile passed in
    /// must have come from Tile.
    /// </summary>
    static void Link(Animator tile, Animator up, Animator down, Animator left, Animator right)
    {
        CharSelectTransitions t = tile.GetComponent<CharSelectTransitions>();
        t.Up = up;
        t.Down = down;
        t.Left = left;
        t.Right = right;
    }

    // An info panel (InfoSelector) with one child panel per fighter; the first pick's is shown.
    static GameObject Info(string name, Transform parent, PlayerSelect first)
    {
        GameObject go = Scenes.Make(name, parent);
        InfoSelector info = go.AddComponent<InfoSelector>();
        // Only the child whose fighter equals first is active. For example, for p1Info with Ndoul,
        // p1Info_ndoul is on and the other four are off.
        info.kseth = Scenes.Make(name + "_kseth", go.transform, first == PlayerSelect.Kseth);
        info.ndoul = Scenes.Make(name + "_ndoul", go.transform, first == PlayerSelect.Ndoul);
        info.unchain = Scenes.Make(name + "_unchain", go.transform, first == PlayerSelect.Chain);
        info.xernok = Scenes.Make(name + "_xernok", go.transform, first == PlayerSelect.Mech);
        info.zolwani = Scenes.Make(name + "_zolwani", go.transform, first == PlayerSelect.Croc);
        return go;
    }

    static GameObject Map(string name, Transform parent)
    {
        GameObject go = Scenes.Make(name, parent);
        go.AddComponent<Image>();
        go.AddComponent<RoomButton>();
        return go;
    }

    // A turntable (ModelViewerFade): child 0 "model" holds the five fighters, each an Animation with
    // a "Burst" clip and its renderers; the one shown first is active.
    static GameObject Viewer(string name, ColorID color, string first)
    {
        GameObject go = Scenes.Make(name);
        go.AddComponent<PhotonView>();
        ModelViewerFade v = go.AddComponent<ModelViewerFade>();
        v.myColor = color;
        v.model = Scenes.Make("model", go.transform);
        Transform model = v.model.transform;
        // Child names get a side suffix, so the red viewer's fighters are named kseth_red,
        // ndoul_red and so on.
        string side = color == ColorID.RED ? "_red" : "_blue";
        v.kseth = Fighter("kseth", side, model, first);
        v.ndoul = Fighter("ndoul", side, model, first);
        v.zolwani = Fighter("zolwani", side, model, first);
        v.unchained = Fighter("unchained", side, model, first);
        v.xernok = Fighter("xernok", side, model, first);
        // The smoke is made after model, so model stays child 0 of the viewer.
        v.smokeEffect = Scenes.Make<ParticleSystem>("smoke", go.transform);

        v.ksethMesh_body = Mesh("body", v.kseth);
        v.ksethMesh_sash = Mesh("sash", v.kseth);
        v.ksethMesh_wing1 = Mesh("wing1", v.kseth);
        v.ksethMesh_wing2 = Mesh("wing2", v.kseth);
        v.ndoulMesh_body = Mesh("body", v.ndoul);
        v.ndoulMesh_sash = Mesh("sash", v.ndoul);
        v.ndoulMesh_wing1 = Mesh("wing1", v.ndoul);
        v.ndoulMesh_wing2 = Mesh("wing2", v.ndoul);
        // Zolwani's three meshes go into one array, while K'Seth and N'Doul each get four named
        // fields and the other two fighters one body mesh.
        v.zolwaniMesh = new SkinnedMeshRenderer[] { Mesh("body", v.zolwani), Mesh("head", v.zolwani), Mesh("tail", v.zolwani) };
        v.unchainedMesh = Mesh("body", v.unchained);
        v.xernokMesh = Mesh("body", v.xernok);
        return go;
    }

    static Animation Fighter(string name, string side, Transform parent, string first)
    {
        // The comparison uses the unsuffixed name, so first must be kseth, ndoul, zolwani,
        // unchained or xernok. The viewer spells "unchained", while the grid tile is "unchain".
        Animation a = Scenes.Make<Animation>(name + side, parent, name == first);
        // Each fighter carries an empty clip under the name Burst, so a lookup of that clip name
        // finds one.
        a.AddClip(new AnimationClip(), "Burst");
        return a;
    }

    static SkinnedMeshRenderer Mesh(string name, Animation fighter)
    {
        // Mesh names repeat across fighters ("body" under each), but each sits under its own
        // fighter object.
        return Scenes.Make<SkinnedMeshRenderer>(name, fighter.transform);
    }
}
