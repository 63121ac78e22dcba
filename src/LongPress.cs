/*
 * Fires the single-player gun once per frame while its UI element is held down. Pointer down and
 * up toggle _pressed, and Update acts on it.
 */
using UnityEngine;

using UnityEngine.EventSystems;

public class LongPress : MonoBehaviour,IPointerDownHandler,IPointerUpHandler
{
	public static LongPress instance;
	bool _pressed;
	void Awake()
	{

		instance = this;
	
	}

	public void OnPointerDown(PointerEventData eventData)
	{	 
		_pressed = true;
	}
	public void OnPointerUp(PointerEventData eventData)
	{ 
		_pressed = false;
	}


	void Update()
	{
		if (_pressed) 
		{
			
			// This call runs every frame while pressed, so the firing rate is set by the frame
			// rate unless GenerateBullet limits it.
			RayCastShootSinglePlayer.instance.GenerateBullet ();
			
		}
	}

}
