/*
 * Drives one drug amount selector in the send popup. Less and more buttons step the chosen count
 * between 0 and a maximum taken from the stock, and each step asks MapController to refresh the
 * send buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class SendDrug : MonoBehaviour
{
    private int countSelect;

    private int maxCount = 10;

    [Header("Buttons")]
    public Button more;

    public Button less;

    public MapController controller;

    Text countText;

    public int CountSelect { get => countSelect; }

    private void Awake()
    {
        countText = GetComponentInChildren<Text>();
        less.onClick.AddListener(() =>
        {
            btnChange(-1);
        });
        more.onClick.AddListener(() =>
        {
            btnChange(1);
        });
        controller = FindObjectOfType<MapController>();
    }

    public void btnChange(int change)
    {
        countSelect += change;
        // Clamps to 0..maxCount, e.g. 10 plus 1 stays 10. The button at a reached bound is
        // disabled.
        countSelect = Mathf.Min(maxCount, Mathf.Max(0, countSelect));
        less.interactable = countSelect != 0;
        more.interactable = countSelect != maxCount;
        controller.UpdateCountSendDrug();
        ShowViev();
    }

    private void ShowViev()
    {
        countText.text = countSelect.ToString();
    }

    /// <summary>
    /// A preselection above the maximum is cut down, e.g. max 2 with select 3 gives 2. The
    /// controller is not notified here; ClickedCity calls UpdateCountSendDrug itself.
    /// </summary>
    public void SetStartCount(int max, int select)
    {
        maxCount = max;
        if (select > max)
            select = max;
        countSelect = select;
        ShowViev();
        less.interactable = countSelect != 0;
        more.interactable = countSelect != maxCount;
    }

    private void Start()
    {
    }

    private void Update()
    {
    }
}
