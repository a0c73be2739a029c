/*
 * Turns a tracked target's child renderers and colliders on or off as the target is found or lost,
 * and reports each change by target name to TargetConnection. Start looks up the
 * TrackableBehaviour on the same GameObject and registers this component with it, so that it
 * receives OnTrackableStateChanged calls. Statuses DETECTED, TRACKED and EXTENDED_TRACKED lead to
 * OnTrackingFound, and every other status leads to OnTrackingLost. A found target named "loge"
 * also activates the Conf joystick object, and nothing in this class turns it off again.
 */
using UnityEngine;

namespace Vuforia
{
	/// <summary>
	/// A custom handler that implements the ITrackableEventHandler interface.
	/// </summary>
	public class DefaultTrackableEventHandler : MonoBehaviour,
    ITrackableEventHandler
	{
		#region PRIVATE_MEMBER_VARIABLES

		/// <summary>
		/// Set in Start and read by both tracking methods for the target name; stays null when the
		/// GameObject has no TrackableBehaviour.
		/// </summary>
		private TrackableBehaviour mTrackableBehaviour;

		#endregion // PRIVATE_MEMBER_VARIABLES



		#region UNTIY_MONOBEHAVIOUR_METHODS


		void Start()
		{
			mTrackableBehaviour = GetComponent<TrackableBehaviour>();
			// Unity's bool conversion is false for a missing component, so registration is skipped
			// and this handler gets no state changes from it.
			if (mTrackableBehaviour)
			{
				mTrackableBehaviour.RegisterTrackableEventHandler(this);
			}

		}

		#endregion// UNTIY_MONOBEHAVIOUR_METHODS



		#region PUBLIC_METHODS

		/// <summary>
		/// Implementation of the ITrackableEventHandler function called when the
		/// tracking state changes.
		/// </summary>
		public void OnTrackableStateChanged(
			TrackableBehaviour.Status previousStatus,
			TrackableBehaviour.Status newStatus)
		{
			if (newStatus == TrackableBehaviour.Status.DETECTED ||
				newStatus == TrackableBehaviour.Status.TRACKED ||
				newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
			{
				OnTrackingFound();
			}
			else
			{
				OnTrackingLost();
			}
		}

		#endregion // PUBLIC_METHODS



		#region PRIVATE_METHODS


		private void OnTrackingFound()
		{
			// Passing true includes inactive children, so components under disabled child objects
			// are switched as well.
			var rendererComponents = GetComponentsInChildren<Renderer>(true);
			var colliderComponents = GetComponentsInChildren<Collider>(true);

			// Enable rendering:
			foreach (var component in rendererComponents)
				component.enabled = true;

			// Enable colliders:
			foreach (var component in colliderComponents)
				component.enabled = true;

			MonoSingleton<TargetConnection>.instance.TrackableFoundEventHandler(mTrackableBehaviour.TrackableName);

			// Exact, case-sensitive match on the trackable name, so only a target named exactly
			// "loge" shows the joystick.
			if (mTrackableBehaviour.TrackableName == "loge")
			{
				MonoSingleton<Conf>.instance.Joystick.SetActive(true);
			}

			Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " found");
		}


		private void OnTrackingLost()
		{
			var rendererComponents = GetComponentsInChildren<Renderer>(true);
			var colliderComponents = GetComponentsInChildren<Collider>(true);

			// Disable rendering:
			foreach (var component in rendererComponents)
				component.enabled = false;

			// Disable colliders:
			foreach (var component in colliderComponents)
				component.enabled = false;

			MonoSingleton<TargetConnection>.instance.TrackableLostEventHandler(mTrackableBehaviour.TrackableName);


			Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " lost");
		}


		#endregion // PRIVATE_METHODS
	}
}
