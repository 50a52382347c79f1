/*
 * Behavior tree action that moves the picked item's icon from the screen centre toward the
 * inventory bar for a fixed time and then hides it. OnStart finds the shared scene objects, reads
 * the InventoryItem from the shared variable and resets the timer. OnUpdate returns Running while
 * time remains and Success afterwards. During the flight it marks the inventory open and blocks
 * mode changes on GameOptions, and it lifts both at the end.
 */
using UnityEngine;
using UnityEngine.UI;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using EGO;

namespace BehaviorDesigner.Runtime.Tasks.EGO
{
	public class PickAnimation : Action 
	{
		public bool HintForInventory;
		public SharedGameObject inventoryItem;
		InventoryItem _itm;
		TrackGUI _trG;
		InventoryHolder _holder;

		private GameObject inventoryBar;
		private GameObject pickAnimationGameobject;
		private GameOptions _gameO;

		private Vector3 desiredPosition;

		private float speed = 5;
		private float timeLeft;
		private float animationTime = 2.0f;


		public override void OnStart()
		{
			_gameO = Object.FindObjectOfType<GameOptions>();
			_holder = Object.FindObjectOfType<InventoryHolder>();
			_trG = Object.FindObjectOfType<TrackGUI>();
			pickAnimationGameobject = GameObject.Find("PickAnimationImage");
			inventoryBar = GameObject.Find("InventoryBar");
			GameObject item = GetDefaultGameObject(inventoryItem.Value);
			if (item != null) 
			{
				_itm = item.GetComponent<InventoryItem>();
			}

			pickAnimationGameobject.transform.localPosition = Vector3.zero;
			timeLeft = animationTime;

		}

		public override TaskStatus OnUpdate()
		{
			// The target x advances 80 units per inventory entry, offset by two: with 5 items x is
			// (5-2)*80 = 240. The target y is half the bar's height above the bar's local
			// position.
			desiredPosition = new Vector3((_holder.GetInventoryList().Count-2)*80,_trG.InventoryBarPosition.localPosition.y + inventoryBar.GetComponent<RectTransform>().rect.height/2,0);
			timeLeft -= Time.deltaTime;

			pickAnimationGameobject.GetComponent<Image>().sprite = _itm.icon;
			pickAnimationGameobject.GetComponent<Image>().color = new Color32(255,255,255,255);

			if(timeLeft > 0)
			{
				_gameO.disableChangeMode = true;
				_trG.isInventoryOpen = true;
				// Lerp with speed times frame time moves a share of the remaining distance each
				// frame, so the icon slows as it nears the target.
				pickAnimationGameobject.transform.localPosition = Vector3.Lerp(pickAnimationGameobject.transform.localPosition,desiredPosition,speed*Time.deltaTime);
				return TaskStatus.Running;
			}
			else
			{
				if(HintForInventory && _trG.isVR)
				{
					_trG.LookDownForInventory.SetActive(true);
				}
				_trG.isInventoryOpen = false;
				pickAnimationGameobject.GetComponent<Image>().color = new Color32(255,255,255,0);
				pickAnimationGameobject.transform.localPosition = new Vector3(0,500,0);
				_gameO.disableChangeMode = false;
				return TaskStatus.Success;
			}
		}

		public override void OnReset()
		{
			animationTime = 0.8f;
			inventoryItem = null;
			speed = 6;
		}
	}
}
