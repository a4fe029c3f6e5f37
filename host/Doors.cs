using UnityEngine;
using UnityEngine.UI;

// The door transition several scenes hold: "DoorCanvas" (Canvas + doorBehavior) with its walls, doors
// and loss overlays, and the "door_open"/"door_close" sound objects doorBehavior finds by name.
public static class Doors
{
    public static doorBehavior Build(bool closed)
    {
        Scenes.Sound("door_open");
        Scenes.Sound("door_close");

        GameObject canvas = Scenes.Make("DoorCanvas");
        canvas.AddComponent<Canvas>();
        doorBehavior doors = canvas.AddComponent<doorBehavior>();
        float x = closed ? 200 : 600;
        doors.m_leftWall = Part("leftWall", canvas.transform, -x, true);
        doors.m_rightWall = Part("rightWall", canvas.transform, x, true);
        doors.m_leftDoor = Part("leftDoor", canvas.transform, -x, false);
        doors.m_rightDoor = Part("rightDoor", canvas.transform, x, false);
        doors.m_redLoss = Part("redLoss", canvas.transform, -x, false);
        doors.m_blueLoss = Part("blueLoss", canvas.transform, x, false);
        doors.m_redLoss.SetActive(false);
        doors.m_blueLoss.SetActive(false);
        Placeholders.Fill(canvas);
        return doors;
    }

    // A 400x450 panel at x; walls show the fighter's picture (RawImage).
    static GameObject Part(string name, Transform parent, float x, bool picture)
    {
        GameObject go = Scenes.Make(name, parent);
        RectTransform rect = go.AddComponent<RectTransform>();
        rect.sizeDelta = new Vector2(400, 450);
        go.transform.localPosition = new Vector3(x, 0, 0);
        if (picture)
        {
            go.AddComponent<RawImage>();
        }
        else
        {
            go.AddComponent<Image>();
        }
        return go;
    }
}
