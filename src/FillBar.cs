/*
 * Shows a fill fraction by sliding the RectTransform left by (1 − fill) × its width, measured once
 * in Awake.
 */
using UnityEngine;

public class FillBar : MonoBehaviour {
    [Range(0, 1)]
    public float fillAmount;

    private float rectSize;
    private RectTransform rectTransform;

    void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
        rectSize = rectTransform.sizeDelta.x;
    }

    public void OnValidate()
    {

    }

    public float FillAmount
    {
        set
        {
            fillAmount = Mathf.Clamp01(value);
            // Example: with a width of 200 and a fill of 0.25, x is (0.25 − 1) × 200 = −150.
            rectTransform.anchoredPosition = new Vector2((fillAmount-1) * rectSize, 0);
        }
    }
}
