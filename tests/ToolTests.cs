/*
 * Exercises the level-editing and effect tools inside a running level: the serializer's round
 * trip, the closed outlines made by the shape generators, and a playground of burn, particle,
 * blur, path, movement, level-map and scroll-camera components. Make sets a component's fields
 * before Unity wakes it. Until steps frames while waiting for a state. RenderCapture keeps the
 * last render target so that its blits can be counted.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static ShapeGeneration;
using static UnityEngine.Object;
using static Xunit.Assert;

public class ToolTests
{
    public class RenderCapture : MonoBehaviour
    {
        public RenderTexture destination;
        /// <summary>
        /// Keeps the destination that Unity passes to OnRenderImage so the test can read its blit
        /// counters.
        /// </summary>
        void OnRenderImage(RenderTexture source, RenderTexture destination) { this.destination = destination; }
    }

    static T Make<T>(Action<T> set, GameObject go = null) where T : Component
    {
        go ??= new GameObject();
        // Unity defers Awake and OnEnable of a component added to an inactive object until
        // activation, so set runs first.
        go.SetActive(false);
        var c = go.AddComponent<T>();
        set(c);
        go.SetActive(true);
        return c;
    }

    static ShapeBehaviour Sb(GameObject go)
    {
        return go.GetComponent<ShapeBehaviour>();
    }

    static void Until(Func<bool> f)
    {
        // Gives up after 600 frames; the final True then fails the test instead of letting it
        // hang.
        for (int i = 0; i < 600 && !f(); i++) Host.Frame();
        True(f());
    }

    [Fact]
    public void LevelRoundTrip()
    {
        new Play().ToMainMenu().Do("tap 0 -0.5\nwait 5");
        var hint = FindObjectOfType<Hint>();
        // Parenting the level's hint to a shape gives it a parentShapeId in the saved data.
        hint.transform.parent = FindObjectOfType<ShapeBehaviour>().transform;
        var a = CreateShapeObject(new Vector2(1, 2), CreateCircle(6));
        Sb(a).generatorFlame = true;
        a.AddComponent<PingPongMovement>().distance = 1.5f;
        var b = CreateShapeObject(new Vector2(-1, -2), CreateStar(0.5f, 5));
        b.transform.localScale = new Vector3(0.8f, 0.8f, 1);
        Sb(b).nonFlammable = true;
        b.AddComponent<ScaleMovement>().endScale = 1.2f;
        // The copied hint's condition points at the original hint.
        Instantiate(hint, a.transform).condition = hint;
        var c = Instantiate(Resources.Load<GameObject>("ShapeTransformController"));
        c.GetComponent<ShapeTransformController>().shapeTransform = b.transform;
        var levelData = LevelSerializer.SerializeLevel();
        Equal("fire_1_nf_gf_mp_ms", levelData.GetLevelCode());
        levelData.GetLevelInfo(out bool nf, out bool gf, out bool mp, out bool ms);
        True(nf && gf && mp && ms);
        string json = JsonUtility.ToJson(levelData);
        Matches("scale\":0.8.*parentShapeId\":1,\"condition\":0.*shapeId\":2", json);
        // Everything is removed before loading, so the second serialization can only see what
        // DeserializeLevel rebuilt.
        foreach (var x in FindObjectsOfType<ShapeBehaviour>()) DestroyImmediate(x.gameObject);
        DestroyImmediate(c);
        LevelDeserializer.DeserializeLevel(levelData);
        Equal(json, JsonUtility.ToJson(LevelSerializer.SerializeLevel()));
    }

    /// <summary>
    /// Checks that a shape is one closed loop of n nodes: every node touches exactly two edges and
    /// all nodes are connected. Node ids serve as array indices, so they must run from 0 to n-1.
    /// Each edge pulls both of its ends to the smaller label, and each pass over the n edges
    /// spreads label 0 at least one hop around the ring, so n passes (n * n steps) reach every
    /// node, and a max of 0 means all are joined to node 0.
    /// </summary>
    static void Loop(Shape s, int n)
    {
        Equal(n, s.nodes.Count);
        Equal(n, s.edges.Count);
        All(s.nodes, x => Equal(2, s.edges.Count(e => e.node1 == x.id || e.node2 == x.id)));
        var l = s.nodes.Select(x => x.id).ToArray();
        for (int i = 0; i < n * n; i++)
        {
            var e = s.edges[i % n];
            l[e.node1] = l[e.node2] = Math.Min(l[e.node1], l[e.node2]);
        }
        Equal(0, l.Max());
    }

    [Fact]
    public void ShapeGenerators()
    {
        Loop(CreateCircle(7), 7);
        Loop(CreateRectangular(2, 1), 4);
        Loop(CreateShell(5), 5);
        Loop(CreateSpiral(2, 6), 24);
        // Five points give 10 nodes, twice the point count.
        Loop(CreateStar(0.5f, 5), 10);
    }

    [Fact]
    public void PlaygroundEffectsAndLevelMap()
    {
        var p = new Play().ToMainMenu();
        p.Do("tap 0 -0.5\nwait 5");
        var t = CreateShapeObject(new Vector2(-2, 3), CreateRectangular(2, 1));
        Sb(t).secondaryLine = true;
        t.AddComponent<ShapeTest>();
        var go = CreateShapeObject(new Vector2(2, 3), CreateRectangular(2, 1));
        var preview = Make<PreviewShape>(s => { s.burn = true; s.burnPos = new Vector2(2, 3.5f); }, go);
        Host.Frame();
        // After one frame only the first two of the line drawer's six child meshes carry
        // triangles.
        Equal(new[] { 84, 48, 0, 0, 0, 0 }, LineDrawer.Instance.GetComponentsInChildren<MeshFilter>().Select(f => f.mesh.triangles.Length));
        FindObjectOfType<FireManager>().numberOfFires = 2;
        Make<ParticleTest>(s => (s.fakeInputPoint = new GameObject().transform).position = new Vector2(-2, 3.5f)).sendFakeInput = false;
        Until(() => Sb(go).NumberOfBurningPoints > 0);
        // The first burning point, taken to world space, must land within 0.01 of burnPos.
        True(Vector2.Distance(go.transform.TransformPoint(Sb(go).burningPoints.First.Value.Pos), preview.burnPos) < 0.01f);
        // Both shapes burn away, then both come back.
        Until(() => !Sb(t));
        Until(() => !Sb(go));
        Until(() => Sb(t) && Sb(go));
        var img = new GameObject("I", typeof(RectTransform)).AddComponent<Image>();
        img.transform.SetParent(GameObject.Find("GameCanvas").transform, false);
        var tex = new Texture2D(64, 64);
        // Pixel i sits at row i / 64 and column i % 64, so i > 2047 keeps rows 32 to 63 and i % 64
        // > 31 keeps columns 32 to 63: only the top-right quarter is white.
        tex.SetPixels(Enumerable.Range(0, 4096).Select(i => i > 2047 && i % 64 > 31 ? Color.white : Color.clear).ToArray());
        img.sprite = Sprite.Create(tex, new Rect(0, 0, 64, 64), Vector2.zero);
        var ib = img.gameObject.AddComponent<ImageBurner>();
        var ui = Make<UIBurner>(b => { b.material = new Material(); b.graphics = new Graphic[] { img }; });
        var tmp = new GameObject().AddComponent<TMPro.TextMeshProUGUI>();
        tmp.text = "AB CD";
        var tr = tmp.gameObject.AddComponent<TextRevealEffect>();
        ib.StartCoroutine(ib.Burn(0.5f));
        ui.StartCoroutine(ui.Burn(1));
        tr.StartCoroutine(tr.Reveal(1));
        Host.Run(0.3f);
        // At 0.3 s the half-second burn is partway, so fillAmount lies strictly between 0.1 and
        // 0.9.
        InRange(img.fillAmount, 0.1f, 0.9f);
        var ps = new ParticleSystem.Particle[9999];
        int n = ParticleController.Instance.burningParticleSystem.GetParticles(ps);
        True(n > 64 && ps.Take(n).All(q => q.position.x > -0.02f && q.position.y > -0.02f));
        Host.Run(0.8f);
        // After 1.1 s all three effects have run out: the image is empty, all five characters of
        // "AB CD" show, and the threshold is at zero or below.
        Equal("0 5", img.fillAmount + " " + tmp.maxVisibleCharacters);
        True(ui.material.GetFloat("_Threshold") <= 0);
        var cap = Camera.main.gameObject.AddComponent<RenderCapture>();
        cap.gameObject.AddComponent<PostProcessingBlur>().numberOfIterations = 2;
        var path = Make<PathTest>(s => s.curve = new AnimationCurve(new Keyframe(0, 1)));
        p.Do("key G");
        Equal("1 1", cap.destination.blitCount + " " + cap.destination.lastBlitPass);
        InRange(path.curve.keys[0].value, 0, 0.5f);
        var mover = new GameObject().AddComponent<TestMovement>().transform;
        // Each 5 s run leaves the mover at the next of -2, 0 and 2 on x, checked to two decimals.
        foreach (float x in new[] { -2, 0, 2 })
        {
            Host.Run(5);
            Equal(x, mover.position.x, 2);
        }
        p.Do("key Escape\nwait 3");
        False(FindObjectOfType<VerticalLayoutGroup>().enabled);
        DataManager.Data.lastLevel = 4;
        var unlockedLines = new GameObject().AddComponent<LineRenderer>();
        var lockedLines = new GameObject().AddComponent<LineRenderer>();
        Make<LevelMenuLines>(l => { l.unlockedLevelLines = unlockedLines; l.lockedLevelLines = lockedLines; });
        Equal(4, unlockedLines.positionCount);
        Equal(FindObjectsOfType<LevelButton>().Length - 3, lockedLines.positionCount);
        var cam = Camera.main.transform;
        float y = GameObject.Find("4").transform.position.y;
        // The camera starts one unit below button 4, and dragging up by 1 moves it down by 1;
        // after release it keeps moving down while slowing, so the first half second covers more
        // than the second.
        Make<ScrollCamera>(s => { s.lowerYBound = -1e4f; s.upperYBound = y + 4; }, cam.gameObject);
        Equal(y - 1, cam.position.y);
        p.Do("down 0 0\nmove 0 1");
        Equal(y - 2, cam.position.y, 2);
        p.Do("up");
        y = cam.position.y;
        Host.Run(0.5f);
        float y2 = cam.position.y;
        Host.Run(0.5f);
        True(y - y2 > y2 - cam.position.y && y2 > cam.position.y);
    }
}
