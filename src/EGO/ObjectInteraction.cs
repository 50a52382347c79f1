/*
 * Base for objects that react to a tap. Interact runs a coroutine that marks the object busy,
 * enables the optional behavior tree and waits for the OnInteract override. If a tree is set, it
 * keeps waiting until StopInteraction clears the busy flag or the tree component becomes inactive.
 * Subclasses customise OnCheck, OnInteract and OnStop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BehaviorDesigner.Runtime;

namespace EGO {

	public class ObjectInteraction : MonoBehaviour
	{
		public BehaviorTree onInteractBT;

		GameObject _target;
		GameObject _source;
		bool isBusy = false;

		void Awake()
		{
			_target = this.gameObject;
		}

		public GameObject GetTarget()
		{
			return _target;
		}

		public GameObject GetSource()
		{
			return _source;
		}

		public bool IsBusy()
		{
			return (isBusy);
		}

		public bool Check(GameObject source, Vector3 hitPos)
		{
			return OnCheck(source, hitPos);
		}

		public void Interact(GameObject source, Vector3 hitPos)
		{
			StartCoroutine(InteractCoroutine(source, hitPos));
		}

		IEnumerator InteractCoroutine(GameObject source, Vector3 hitPos)
		{
			_source = source;
			isBusy = true;
			if (onInteractBT!=null)
				onInteractBT.EnableBehavior();
			if (isBusy)
				yield return StartCoroutine(OnInteract(source, hitPos));
			if (onInteractBT!=null)
			{
				// Polled once per frame, so the interaction counts as busy for the whole time the
				// tree runs.
				while (isBusy && onInteractBT.isActiveAndEnabled)
				{
					yield return new WaitForEndOfFrame();
				}
			}
			isBusy = false;
		}

		public void StopInteraction()
		{
			if (onInteractBT!=null)
				onInteractBT.DisableBehavior();
			isBusy = false;
			OnStop();
		}

		/// <summary>
		/// Re-enables the tree one frame later, and only if the interaction is still running.
		/// </summary>
		protected IEnumerator StartDuringBehavior()
		{
			yield return new WaitForEndOfFrame();
			if (onInteractBT!=null && isBusy)
				onInteractBT.EnableBehavior();
			yield return null;
		}

		protected virtual void OnStop()
		{
		}

		protected virtual bool OnCheck(GameObject source, Vector3 hitPos)
		{
			return true;
		}

		protected virtual IEnumerator OnInteract(GameObject source, Vector3 hitPos)
		{
			yield return null;
		}
	}
}
