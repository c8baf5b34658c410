/*
 * Puts the localized string for textId and parameters into the sibling Text once, in Start.
 */
using UnityEngine;
using UnityEngine.UI;

[DisallowMultipleComponent]
[RequireComponent(typeof(Text))]
public class TextLocalizer : MonoBehaviour
{
    public string textId = "TEST";
    public string[] parameters;

    private void Start()
    {
        Text thisText = GetComponent<Text>();
        thisText.text = Localizer.GetText(textId, parameters);
    }
}
