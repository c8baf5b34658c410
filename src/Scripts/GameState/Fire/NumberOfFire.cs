/*
 * Shows the remaining fire count as a row of icons and sizes the container from the current theme.
 * Negative counts are clamped to 0 before use.
 */
using UnityEngine;
using Pelnelin;

public class NumberOfFire : MonoBehaviour
{
	public GameObject[] fires;

	bool initialized = false;

	void Awake()
	{
		OnThemeChanged();
	}

	void OnEnable()
	{
		GameThemeManager.EventThemeChange += OnThemeChanged;
		FireManager.EventFireNumberChange.Register(OnFireNumberChanged);
	}

	void OnDisable()
	{
		FireManager.EventFireNumberChange.Unregister(OnFireNumberChanged);
		GameThemeManager.EventThemeChange -= OnThemeChanged;
	}

	void OnFireNumberChanged(int nFire)
	{
		ChangeFireNumber(Mathf.Max(nFire, 0));
	}

	void OnThemeChanged()
	{
		gameObject.GetRectTransform().sizeDelta = GameThemeManager.Theme.fireIconContainerSize;
	}

	void ChangeFireNumber(int number)
	{
		// The first update sets each icon active or inactive directly. For example, a count of 2
		// with four icons shows icons 0 and 1.
		if (!initialized)
		{
			for (int i = 0; i < fires.Length; i++)
			{
				if (i < number)
				{
					fires[i].SetActive(true);
				}
				else
				{
					fires[i].SetActive(false);
				}
			}
			initialized = true;
		}
		else
		{
			// Later updates never deactivate icons. Active icons past the count get the "Used"
			// animator trigger instead, so going from 3 to 1 triggers icons 1 and 2.
			for (int i = 0; i < fires.Length; i++)
			{
				if (i < number)
				{
					fires[i].SetActive(true);
				}
				else if (fires[i].activeSelf)
				{
					fires[i].GetComponent<Animator>().SetTrigger(Animator.StringToHash("Used"));
				}
			}
		}
	}

}
