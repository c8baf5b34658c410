using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// The five scenes of the game, each built by a builder (Unity would load them from scene files), and the
// helpers the builders share. Builders run with Awake deferred, so fields are set right after AddComponent.
public static partial class Scenes
{
    public static void Register()
    {
        Host.RegisterScene("Preload", BuildPreload);
        Host.RegisterScene("MainMenu", BuildMainMenu);
        Host.RegisterScene("LevelMenu", BuildLevelMenu);
        Host.RegisterScene("Game", BuildGame);
        Host.RegisterScene("ThemePreviewMenu", BuildThemePreviewMenu);
    }

    // What every scene has: the main camera (with SlideCamera) and an EventSystem.
    static void Common()
    {
        GameObject cameraObject = new GameObject("Main Camera");
        cameraObject.tag = "MainCamera";
        cameraObject.transform.position = new Vector3(0f, 0f, -10f);
        Camera camera = cameraObject.AddComponent<Camera>();
        camera.orthographic = true;
        camera.orthographicSize = 5f;
        cameraObject.AddComponent<SlideCamera>();
        new GameObject("EventSystem").AddComponent<EventSystem>();
    }

    static GameObject Go(string name, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        return go;
    }

    static T Go<T>(string name, Transform parent = null) where T : Component
    {
        return Go(name, parent).AddComponent<T>();
    }

    // An instance of the prefab Resources/<name>, under parent if given.
    static GameObject Prefab(string name, Transform parent = null)
    {
        GameObject prefab = Resources.Load<GameObject>(name);
        if (prefab == null)
        {
            Debug.LogError("Scenes: no prefab " + name);
            return Go(name, parent);
        }
        return parent != null ? Object.Instantiate(prefab, parent) : Object.Instantiate(prefab);
    }

    static GameObject Res(string name)
    {
        return Resources.Load<GameObject>(name);
    }

    static Sprite Art(string name)
    {
        return Resources.Load<Sprite>("Art/" + name);
    }

    // A root screen-space-overlay canvas: the screen in pixels, centred on the screen's middle as in Unity.
    static Canvas Canvas(string name, int sortingOrder = 0)
    {
        RectTransform rt = Ui(name, null, Screen.width * 0.5f, Screen.height * 0.5f, Screen.width, Screen.height);
        Canvas canvas = rt.gameObject.AddComponent<Canvas>();
        canvas.renderMode = RenderMode.ScreenSpaceOverlay;
        canvas.sortingOrder = sortingOrder;
        return canvas;
    }

    // A UI object at (x, y) from its parent's middle, w x h pixels.
    static RectTransform Ui(string name, Transform parent, float x, float y, float w, float h)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        RectTransform rt = (RectTransform)go.transform;
        rt.anchoredPosition = new Vector2(x, y);
        rt.sizeDelta = new Vector2(w, h);
        return rt;
    }

    static T Ui<T>(string name, Transform parent, float x, float y, float w, float h) where T : Component
    {
        return Ui(name, parent, x, y, w, h).gameObject.AddComponent<T>();
    }

    static Image Img(string name, Transform parent, float x, float y, float w, float h, string art = null)
    {
        Image image = Ui<Image>(name, parent, x, y, w, h);
        image.sprite = Art(art ?? name);
        return image;
    }

    // A text filling its parent; with textId, a TextLocalizer sets it at Start.
    static Text Txt(string name, Transform parent, string text, string textId = null)
    {
        RectTransform rt = Ui(name, parent, 0f, 0f, 0f, 0f);
        rt.anchorMin = Vector2.zero;
        rt.anchorMax = Vector2.one;
        Text t = rt.gameObject.AddComponent<Text>();
        t.text = text;
        if (textId != null)
        {
            rt.gameObject.AddComponent<TextLocalizer>().textId = textId;
        }
        return t;
    }

    // A button as the prefabs make them: Image, Button, UIClickSoundPlayer, and a label if textId is given.
    static Button Button(string name, Transform parent, float x, float y, string textId = null, float w = 400f, float h = 120f)
    {
        Image image = Img(name, parent, x, y, w, h, "Button");
        Button button = image.gameObject.AddComponent<Button>();
        button.targetGraphic = image;
        image.gameObject.AddComponent<UIClickSoundPlayer>();
        if (textId != null)
        {
            Txt(name + "Text", image.transform, textId, textId);
        }
        return button;
    }

    // The diamond counter button (prefab), placed at the top right.
    static DiamondMenuButton DiamondButton(Transform canvas)
    {
        GameObject go = Prefab("DiamondMenuButton", canvas);
        go.name = "DiamondButton";
        ((RectTransform)go.transform).anchoredPosition = new Vector2(380f, 880f);
        return go.GetComponent<DiamondMenuButton>();
    }

    // A ShapeBehaviour whose lines join the corners into a closed outline (local points, object at pos).
    static ShapeBehaviour Outline(string name, ShapeGroup.Id groupId, Vector2 pos, params Vector2[] corners)
    {
        GameObject go = Go(name);
        go.transform.position = pos;
        ShapeBehaviour shapeBehaviour = go.AddComponent<ShapeBehaviour>();
        shapeBehaviour.groupId = groupId;
        Node first = null;
        Node last = null;
        foreach (Vector2 corner in corners)
        {
            Node node = shapeBehaviour.shape.AddNode(corner);
            if (last != null)
            {
                shapeBehaviour.shape.AddEdge(last, node);
            }
            first = first ?? node;
            last = node;
        }
        if (corners.Length > 2)
        {
            shapeBehaviour.shape.AddEdge(last, first);
        }
        return shapeBehaviour;
    }

    static ShapeBehaviour Box(string name, ShapeGroup.Id groupId, Vector2 pos, float half)
    {
        return Outline(name, groupId, pos, new Vector2(-half, -half), new Vector2(-half, half),
                       new Vector2(half, half), new Vector2(half, -half));
    }
}
