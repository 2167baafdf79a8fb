/*
 * Lets the player cycle through factory drug types with less and more buttons, wrapping at both
 * ends; MapController reads FabricSelect when it builds a factory. Each change shows the old
 * choice over the new one and fades the old one out in Update over half a second. The fade uses
 * unscaled time, so it runs while the game is paused. Clicks are ignored until the fade ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WindowScriptFabric : MonoBehaviour
{
	public int FabricSelect
	{
		get
		{
			return fabricSelect;
		}
	}

    int fabricSelect;
	public Image fabricOldImage;
	public Image fabricNewImage;
	public Image fabricOldBackImage;
	public Image fabricNewBackImage;
	public Sprite[] fabricSprite;
	public Sprite[] fabribackcSprite;


	[Header("Buttons")]
	public Button more;
	public Button less;

	int fabricCount;
	private void Awake()
	{
		less.onClick.AddListener(() =>
		{
			btnChange(-1);
		});
		more.onClick.AddListener(() =>
		{
			btnChange(1);
		});

		fabricCount = fabricSprite.Length;
	}
	public void btnChange(int change)
	{

		// Wraps around, e.g. with 4 types 3 + 1 gives 0 and 0 - 1 gives 3.
		int calcChange = fabricSelect + change;
		if (calcChange < 0)
		{
			calcChange = fabricCount - 1;
		}
		if (calcChange >= fabricCount)
		{
			calcChange = 0;
		}
		ShowViev(fabricSelect, calcChange);
	}
	private void ShowViev(int oldFabric, int newfabric)
	{
        // fabricSelect changes only when a change is accepted, i.e. when no fade is running.
        if (!changeColor)
        {
            fabricOldImage.sprite = fabricSprite[oldFabric];
            fabricOldBackImage.sprite = fabribackcSprite[oldFabric];
            fabricNewImage.sprite = fabricSprite[newfabric];
            fabricNewBackImage.sprite = fabribackcSprite[newfabric];
            fabricOldImage.color = Color.white;
            ChangeColor();
            fabricSelect = newfabric;
        }
    }
	Coroutine fadeCoroutine;



    /// <summary>
    /// Arms the half-second fade that Update runs.
    /// </summary>
    private void ChangeColor()
	{
        changeColor = true;
        timeFade = 0.5f;
        startTimer = timeFade;
	}
	IEnumerator FadeFabricCoroutine()
	{
		float timeFade = 0.5f;
		float startTimer = timeFade;
		while (timeFade > 0)
		{
			timeFade -= Time.unscaledDeltaTime;
			Color newFade = new Color(1, 1, 1, timeFade / startTimer);
			fabricOldImage.color = newFade;
			fabricOldBackImage.color = newFade;
			yield return 0;
		}
		fabricOldImage.color = new Color(1, 1, 1, 0);
		fabricOldBackImage.color = new Color(1, 1, 1, 0);
		fadeCoroutine = null;
	}

    bool changeColor = false;

    public Text countText;
	void Start()
	{
		// Shows type 0 on both images, so the first fade shows no visible change.
		ShowViev(0, 0);
	}

	float timeFade = 0.5f, startTimer;
	void Update()
	{
		if (changeColor)
		{
			if (timeFade > 0)
			{
				timeFade -= Time.unscaledDeltaTime;
				// Alpha falls from 1 toward 0, e.g. 0.25 seconds left of 0.5 gives 0.5.
				Color newFade = new Color(1, 1, 1, timeFade / startTimer);
				fabricOldImage.color = newFade;
				fabricOldBackImage.color = newFade;
			}
			else
			{
				fabricOldImage.color = new Color(1, 1, 1, 0);
				fabricOldBackImage.color = new Color(1, 1, 1, 0);
                changeColor = false;
			}
		}

	}

}
