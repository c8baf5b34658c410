// Stand-in for UnityEngine.UI.Image (Unity UI, not available here).
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        public Sprite sprite;

        [SerializeField] float m_FillAmount = 1f;

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }

        // Sizes the rect to the sprite's pixel size (100 pixels per unit on both sprite and canvas).
        public void SetNativeSize()
        {
            if (sprite == null || rectTransform == null)
            {
                return;
            }
            rectTransform.anchorMax = rectTransform.anchorMin;
            rectTransform.sizeDelta = sprite.rect.size;
        }
    }
}
