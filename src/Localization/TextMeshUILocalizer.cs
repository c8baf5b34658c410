/*
 * Sets the sibling TextMeshProUGUI text to the localized string once in Start, then raises
 * OnTextLocalized with it, so handlers must subscribe before Start.
 */
using System;
using UnityEngine;
using TMPro;

[DisallowMultipleComponent]
[RequireComponent(typeof(TextMeshProUGUI))]
public class TextMeshUILocalizer : MonoBehaviour
{
    public string textId = "TEST";
    public string[] parameters;

    public event Action<string> OnTextLocalized;

    private void Start()
    {
        TextMeshProUGUI thisText = GetComponent<TextMeshProUGUI>();
        string localizedText = thisText.text = Localizer.GetText(textId, parameters);
        OnTextLocalized?.Invoke(localizedText);
    }
}
