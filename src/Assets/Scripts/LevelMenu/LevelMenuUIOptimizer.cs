/*
 * One frame after Start, it disables every vertical layout group, grid layout group and content
 * size fitter in the scene. The positions they computed in the first frame stay fixed.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LevelMenuUIOptimizer : MonoBehaviour
{
    IEnumerator Start ()
    {
        yield return null;
 		var layoutGroups = FindObjectsOfType<VerticalLayoutGroup>();
        foreach (var layoutGroup in layoutGroups)
            layoutGroup.enabled = false;

        var gridLayoutGroups = FindObjectsOfType<GridLayoutGroup>();
        foreach (var gridLayoutGroup in gridLayoutGroups)
            gridLayoutGroup.enabled = false;

        var fitters = FindObjectsOfType<ContentSizeFitter>();
        foreach (var fitter in fitters)
            fitter.enabled = false;		
	}
}
