/*
 * Drives one level button on the level menu. Setup compares the button's level number with the
 * saved last level to show it as current, completed or locked, colours its images from the active
 * theme and wires the click handler. A click on a reached level fires the level-select event once;
 * a static flag shared by every button guards this, and Setup clears it again. A coroutine spins
 * the dashed ring while the component is enabled, and a theme change reruns Setup.
 */
using Pelnelin;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour
{
    public class EventLevelSelect : DalEvent<EventLevelSelect, int> { }

    public int levelNo;

    public Button button;
    public Text levelNoText;
    public Image unlockedStroked;
    public Image currentDashed;
    public Image currentStroked;
    public Image completedFilled;

    /// <summary>
    /// Shared by all buttons, so only the first click fires the select event. Any button's Setup
    /// resets it.
    /// </summary>
    public static bool loading = false;

    Coroutine rotate;

    private bool active = false;

    public void Setup(int lvlNo)
    {
        // Naming the object after its level number lets GameObject.Find locate it by number.
        name = "" + lvlNo;
        levelNo = lvlNo;
        loading = false;

        int lastLevel = DataManager.Data.lastLevel;
        levelNoText.enabled = true;

        if(lastLevel == levelNo)
        {
            SetCurrent();
        }
        else if(lastLevel > levelNo)
        {
            SetCompleted();
        }
        else
        {
            SetInComplete();
        }

        levelNoText.text = "" + levelNo;

        // Removing the listener first keeps repeated Setup calls, such as on a theme change, from
        // stacking duplicate listeners.
        button.onClick.RemoveListener(OnLevelButtonClicked);
        button.onClick.AddListener(OnLevelButtonClicked);

        unlockedStroked.color = GameThemeManager.Theme.levelMenuLevelButtonColor;
        currentDashed.color = GameThemeManager.Theme.levelMenuLevelButtonColor;
        currentStroked.color = GameThemeManager.Theme.levelMenuLevelButtonColor;
        completedFilled.color = GameThemeManager.Theme.levelMenuLevelButtonColor;
    }

    void SetCurrent()
    {
        unlockedStroked.enabled = false;
        currentDashed.enabled = true;
        currentStroked.enabled = true;
        completedFilled.enabled = false;

        levelNoText.color = GameThemeManager.Theme.levelMenuLevelButtonTextCurrent;

        // Stops any running spin before starting a new one, so two coroutines never rotate the
        // ring at once.
        if (rotate != null)
            StopCoroutine(rotate);

        rotate = StartCoroutine(RotateDashedCircle());
    }

    void SetCompleted()
    {
        unlockedStroked.enabled = false;
        currentDashed.enabled = false;
        currentStroked.enabled = false;
        completedFilled.enabled = true;

        levelNoText.color = GameThemeManager.Theme.levelMenuLevelButtonTextCompleted;
    }

    void SetInComplete()
    {
        unlockedStroked.enabled = true;
        currentDashed.enabled = false;
        currentStroked.enabled = false;
        completedFilled.enabled = false;
        levelNoText.enabled = false;
    }
    
    void OnEnable()
    {
        if(rotate == null)
            rotate = StartCoroutine(RotateDashedCircle());

        GameThemeManager.EventThemeChange += OnThemeChanged;
    }

    void OnDisable()
    {
        if (rotate != null)
        {
            StopCoroutine(rotate);
            rotate = null;
        }

        GameThemeManager.EventThemeChange -= OnThemeChanged;
    }

    void OnThemeChanged()
    {
        Setup(levelNo);
    }

    IEnumerator RotateDashedCircle()
    {
        while(this != null && enabled)
        {
            // Rotates by 15 degrees per second, scaled by the frame time so the speed doesn't
            // depend on frame rate.
            Quaternion rot = Quaternion.Euler(new Vector3(0, 0, -15 * Time.deltaTime));
            currentDashed.transform.rotation = rot * currentDashed.transform.rotation;
            yield return null;
        }
    }

    private void OnLevelButtonClicked()
    {
        // Levels above the last reached level ignore clicks.
        if (DataManager.Data.lastLevel < levelNo)
            return;

        if (!loading)
        {
            loading = true;
            EventLevelSelect.Fire(levelNo);
        }

    }

    public void Activate()
    {
        // Runs only once; later calls return early.
        if (active)
            return;

        active = true;

        unlockedStroked.gameObject.SetActive(true);
        currentDashed.gameObject.SetActive(true);
        currentStroked.gameObject.SetActive(true);
        completedFilled.gameObject.SetActive(true);
        levelNoText.gameObject.SetActive(true);
    }
}
