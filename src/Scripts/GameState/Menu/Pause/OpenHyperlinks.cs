/*
 * When a TextMeshPro link tag is clicked, opens that link's ID as a URL.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;

[RequireComponent(typeof(TextMeshProUGUI))]
public class OpenHyperlinks : MonoBehaviour, IPointerClickHandler
{
	TextMeshProUGUI pTextMeshPro;

	void Awake()
	{
		pTextMeshPro = GetComponent<TextMeshProUGUI>();
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		// Tests the mouse position with a null camera, which is the form used for screen-space
		// overlay canvases. A result of -1 means no link was hit.
		int linkIndex = TMP_TextUtilities.FindIntersectingLink(pTextMeshPro, Input.mousePosition, null);

		if (linkIndex != -1) // was a link clicked?
		{
			TMP_LinkInfo linkInfo = pTextMeshPro.textInfo.linkInfo[linkIndex]; // get the link info
			Application.OpenURL(linkInfo.GetLinkID());
		}
	}
}
