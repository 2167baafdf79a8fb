/*
 * Draws a road between two cities as a sprite stretched along the line joining them. It swaps its
 * sprite to match the state MapController gives it: 1 closed, 2 open, 3 dead.
 */
using UnityEngine;

public class Road : ActiveMapElement
{
	#region Interface
	new SpriteRenderer    renderer;
	public Sprite spriteRoadClose;
	public Sprite spriteRoadOpen;
	public Sprite spriteRoadDelete;
	float striteSize;
	Vector2 spriteSize;
	[HideInInspector]
	public City from;
	[HideInInspector]
	public City to;
	int state;
	public int StateSv
	{
		get
		{
			return state;
		}
	}

	#endregion

	#region life Cycle

	private void Awake()
	{
		renderer  = GetComponent<SpriteRenderer>();
		// Sprite sizes are the texture pixel sizes divided by 100. The height is the length one
		// unstretched sprite covers along the road.
		striteSize = renderer.sprite.textureRect.height / 100f;
		spriteSize = new Vector2(renderer.sprite.textureRect.width / 100f, renderer.sprite.textureRect.height / 100f);
	}
	void Start()
	{

	}

	void Update()
	{

	}
	#endregion

	#region SetRoadState

	public void State(int _state)
	{
		state = _state;
		SetRoadViev();
	}

	/// <summary>
	/// The argument is ignored; the road always becomes open.
	/// </summary>
	public void OpenRoad(bool open)
	{
		state = 2;
		SetRoadViev();
	}

	/// <summary>
	/// The argument is ignored; the inherited disable flag is also set.
	/// </summary>
	public void DeadRaod(bool dead)
	{
		state = 3;
		disable = true;
		SetRoadViev();
	}
	#endregion

	#region ShowViev

	public void SetRoadViev()
	{
		switch (state)
		{
			// State 0 keeps the current sprite.
			case 0:
				break;
			case 1:
				renderer.sprite = spriteRoadClose;
				break;
			case 2:
				renderer.sprite = spriteRoadOpen;
				break;
			case 3:
				renderer.sprite = spriteRoadDelete;
				break;
			default:
				break;
		}
	}

	#endregion

	#region RoadGenerate
	/// <summary>
	/// Puts the road at the midpoint and turns it by the segment's angle plus 90 degrees, so the
	/// sprite's vertical axis lies along the segment. The drawn height equals the distance; e.g. a
	/// distance of 5 with a height of 0.5 gives length 10 and size.y 5.
	/// </summary>
	public void SetRotateAndScale(Vector3 pos1, Vector3 pos2)
	{
		transform.position = (pos1 + pos2) / 2;
		float angle = Mathf.Atan2(pos2.y - pos1.y, pos2.x - pos1.x) * 180 / Mathf.PI;
		transform.rotation = Quaternion.Euler(0, 0, angle + 90);
		float length = (pos1 - pos2).magnitude / striteSize;
		renderer.size = new Vector2(spriteSize.x, length * spriteSize.y);
	}
	#endregion
}
