/*
 * Listens for EasyTouch simple taps while enabled. When a tap picked this GameObject, it
 * deactivates and reactivates obj so that obj's components run OnDisable and then OnEnable.
 */
using HedgehogTeam.EasyTouch;
using UnityEngine;

public class TapMe : MonoBehaviour
{
	public GameObject obj;
	void OnEnable()
	{
		EasyTouch.On_SimpleTap += On_SimpleTap;
	}

	void OnDisable()
	{
		UnsubscribeEvent();
	}

	void OnDestroy()
	{
		UnsubscribeEvent();
	}

	void UnsubscribeEvent()
	{
		EasyTouch.On_SimpleTap -= On_SimpleTap;
	}

	void On_SimpleTap(Gesture gesture)
	{
		if (gesture.pickedObject == gameObject)
		{
			obj.SetActive(false);
			obj.SetActive(true);
		}
	}
}
