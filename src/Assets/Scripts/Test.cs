/*
 * A debugging harness that estimates a level's difficulty by brute force. On Awake it loads one
 * level. On Space it samples world points along every line of every shape in the default group, at
 * the endpoints and every 0.25 units, with duplicates removed. A coroutine then tests each point
 * from last to first: it reloads the level, touches the point through the group's FireManager at
 * 20x time scale, and waits for game over or level complete. The share of points that did not
 * complete is logged as the difficulty.
 */
using Pelnelin;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Test : MonoBehaviour
{
    private const float distance = 0.25f;

    public LevelList levelList;
    private List<Vector2> points = new List<Vector2>();
    /// <summary>
    /// points keeps insertion order for the test loop and gizmos, while pointMap gives fast
    /// exact-match duplicate checks, so shared line endpoints are added once.
    /// </summary>
    private HashSet<Vector2> pointMap = new HashSet<Vector2>();

    int levelNo = 1;
    int nSolverPoints = 0;

    // Use this for initialization
	void Awake ()
    {
        DontDestroyOnLoad(gameObject);

        LevelDeserializer.DeserializeLevel(levelList.GetLevelInfo(levelNo).LevelData);
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            UpdatePoints();

        }
    }

    private Vector2 AddPoint(ShapeBehaviour shape, Vector2 localPos)
    {
        Vector2 worldPos = shape.transform.TransformPoint(localPos);
        AddPoint(worldPos);
        return worldPos;
    }

    private void AddPoint(Vector2 worldPos)
    {
        if (pointMap.Contains(worldPos))
        {
            return;
        }
        pointMap.Add(worldPos);
        points.Add(worldPos);
    }

    private void UpdatePoints()
    {
        ShapeGroup group = ShapeGroup.GetShapeGroup(ShapeGroup.Id.Default, false);
        points.Clear();
        pointMap.Clear();

        foreach (ShapeBehaviour shape in group.shapeList)
        {
            foreach (Line line in shape.path.lines)
            {
                Vector2 p1 = AddPoint(shape, line.p1.Pos);
                Vector2 p2 = AddPoint(shape, line.p2.Pos);

                float d = Vector2.Distance(p1, p2);
                // For example, d = 1.0 gives steps 4 and interior points at 0.25, 0.5 and 0.75,
                // since the endpoint itself is already added; d = 0.6 gives steps 2 and adds only
                // 0.25.
                int steps = (int)(d/distance);
                Vector2 v = (p2 - p1).normalized;
                for (int i = 1; i < steps; ++i)
                {
                    AddPoint(p1 + v * distance * i);
                }

            }
        }

        StartCoroutine(TestPoints());
    }

    private IEnumerator TestPoints()
    {
        var nPoints = points.Count;
        nSolverPoints = 0;

        // Walking backwards lets RemoveAt(i) drop the tested point without shifting the ones still
        // to visit.
        for (int i = points.Count - 1; i >= 0; --i)
        {
            // Each point is tested on a freshly deserialized level.
            LevelDeserializer.DeserializeLevel(levelList.GetLevelInfo(levelNo).LevelData);

            Debug.Log("Test" + i + ", " + points.Count);
            // Time scale is reapplied at each step so any other change during the run is
            // overridden.
            Time.timeScale = 20;
            yield return TestPoint(points[i]);

            Time.timeScale = 20;
            points.RemoveAt(i);
        }
        // Difficulty is 1 − solved/total: for example, 10 points with 3 completions log 0.7.
        Debug.Log("Difficulty: " + (1 - (float)nSolverPoints / (float)nPoints));
    }
    IEnumerator TestPoint(Vector2 worldPos)
    {
        // The point is converted to screen coordinates because HandleTouch takes a screen
        // position.
        Vector2 screenPos = (Vector2)Camera.main.WorldToScreenPoint(worldPos);

        // The waiters are created before the touch so that an event raised right after it is still
        // caught.
        var waitGameOver = new DalEvent<Level.EventGameOver>.WaitForEvent();
        var waitLevelComplete = new DalEvent<Level.EventComplete>.WaitForEvent();

        // The touch is retried every frame until HandleTouch accepts it.
        while(!ShapeGroup.GetShapeGroup(ShapeGroup.Id.Default, false).FireManager.HandleTouch(screenPos))
        {
            Time.timeScale = 20;
            yield return null;
        }
        Time.timeScale = 20;

        while(waitGameOver.keepWaiting && waitLevelComplete.keepWaiting)
        {
            Time.timeScale = 20;
            yield return null;
        }

        // Game over is checked first, so if both events fired, the point counts as unsolved.
        if(!waitGameOver.keepWaiting)
        {
            Debug.Log("GameOver");
        }
        else if(!waitLevelComplete.keepWaiting)
        {
            nSolverPoints++;
            Debug.Log("LevelComplete");
        }
    }

    /// <summary>
    /// Draws every sampled point as a red wire sphere in the Scene view.
    /// </summary>
    void OnDrawGizmos()
    {
        foreach(Vector2 worldPos in points)
        {
            Gizmos.color = Color.red;
            Gizmos.DrawWireSphere(worldPos, 0.1f);
        }
    }
}
