/*
 * Instantiates each listed prefab under inactiveContainer, then deactivates the copy. Awake and
 * OnEnable of active prefabs still run during Instantiate.
 */
using UnityEngine;

public class PreloadCache : MonoBehaviour
{
	public GameObject[] cachedPrefabList;
	public Transform inactiveContainer;

	void Awake()
	{
		for (int i = 0; i < cachedPrefabList.Length; i++)
		{
			var go = Instantiate(cachedPrefabList[i], inactiveContainer);
			go.SetActive(false);
		}
	}
}
