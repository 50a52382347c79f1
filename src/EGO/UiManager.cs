/*
 * Draws the inventory on five buttons named EgoInv0 to EgoInv4 and, in VR mode, mirrors the
 * selected item's icon on the crosshair. Awake caches and hides the buttons. UpdateInventoryUI
 * hides them all again, then re-shows one for each displayed item among the first five list
 * entries, using the selected icon for the current selection.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BehaviorDesigner.Runtime;

namespace EGO {
	public class UiManager : MonoBehaviour
	{
		public GameObject Crosshair;
		public Image dotForCrosshair;

		InventoryHolder	_inv;
		GameOptions _gameO;

		/// <summary>
		/// Fixed at five slots; list entries past the fifth are never drawn.
		/// </summary>
		Button[] _invButtons = new Button[5];

		void Awake()
		{

			isInventoryItemSelected = false;
			_gameO = FindObjectOfType<GameOptions>();
			for (int i = 0; i<_invButtons.Length; i++)
			{
				GameObject go = GameObject.Find("EgoInv" + i);
				if (go)
				{
					Button button = go.GetComponent<Button>();
					if (button)
					{
						_invButtons[i] = button;
							go.SetActive(false);
					}
				}
			}
			_inv = FindObjectOfType<InventoryHolder>();
		}

		ObjectInteraction iBottom;
		BehaviorTree btBottom;

		ObjectInteraction iTop;
		BehaviorTree btTop;

		ObjectInteraction iLeft;
		BehaviorTree btLeft;

		ObjectInteraction iRight;
		BehaviorTree btRight;

		/// <summary>
		/// Set true when VR draws a selected item on the crosshair and reset by
		/// InventoryHolder.ClearSelect; while true, neither this class nor InputManager puts the
		/// dot back on the crosshair.
		/// </summary>
		public bool isInventoryItemSelected = false;

		bool isVR(){
			if (_gameO.myState == GameOptions.gameState.vrMode) {
				return true;
			}
			return false;
		}

		void Start()
		{
			if (!isVR ()) {
				this.gameObject.transform.position = Vector3.zero;
			}
		}
			
		public void UpdateInventoryUI() {

			Debug.Log ("Update Inventory");
			int i;
			for (i = 0; i < _invButtons.Length; i++)
			{
				_invButtons[i].gameObject.SetActive(false);
			}
			List<InventoryItem> list = _inv.GetInventoryList();
			int j = 0;
			foreach (InventoryItem itm in list)
			{
				if (itm.showInUI)
				{
					Image image = _invButtons[j].GetComponent<Image>();
					if (image)
					{
						image.sprite = itm.icon;
						if (_gameO.myState == GameOptions.gameState.normalMode) {
							if (itm == _inv.GetSelected () && itm.iconSelected != null) {
								image.sprite = itm.iconSelected;
							} else {
								image.sprite = itm.icon;
							}
							image.gameObject.SetActive (true);
						}
						else if (_gameO.myState == GameOptions.gameState.vrMode) {

							if (itm == _inv.GetSelected () && itm.iconSelected != null) {
								Debug.Log("CROSSHAIR - item " + _inv.GetSelected() + " " + itm);
								// The crosshair gets the plain icon while the slot gets the
								// selected icon.
								Crosshair.GetComponent<Image> ().sprite = itm.icon;
								image.sprite = itm.iconSelected;
								isInventoryItemSelected = true;
							} 
							else {
								Debug.Log("CROSSHAIR - dot " + _inv.GetSelected() + " " + itm);
								if(!isInventoryItemSelected){
								
									Crosshair.GetComponent<Image>().sprite = dotForCrosshair.sprite;
								}
							}
							image.gameObject.SetActive(true);
						}
					}
				}
				// j advances for hidden items too, so an item with showInUI off leaves its slot
				// empty and list index still matches button index, which ToggleSelectItem relies
				// on.
				j++;
				if (j >= _invButtons.Length)
				{
					break;
				}
			}
		}

	}
}
