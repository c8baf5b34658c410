/*
 * Button that restarts the current level through the Level singleton when clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using Pelnelin;

[RequireComponent(typeof(Button))]
public class RestartButton : MonoBehaviour
{
	private void Awake()
	{
		GetComponent<Button>().onClick.AddListener(OnRestartButtonClicked);
	}

	private void OnRestartButtonClicked()
	{
		Level.Instance.Restart();
	}
}
