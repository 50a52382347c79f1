/*
 * Holds the ordered list of carried items and the single selected item, and turns slot taps into
 * select, deselect or craft. List and selection changes redraw through
 * UiManager.UpdateInventoryUI, which draws list entry i on button i. A failed combination writes a
 * message to DialogText, and Update blanks that text once a one-second timer runs out.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace EGO {
	public class InventoryHolder : MonoBehaviour
	{
		InventoryItem _selected = null;
		List<InventoryItem> _inv = new List<InventoryItem>();
		UiManager _ui;
		/// <summary>
		/// Seconds left before the dialog text is blanked; once below zero the text is cleared
		/// every frame until a new message sets the timer back to 1.
		/// </summary>
		float clearTime = 1f;

		GameObject dText;

		void Awake()
		{
			_ui = FindObjectOfType<UiManager>();
			dText = GameObject.Find ("DialogText");
		}

		void Update(){
			if(clearTime > 0){
				clearTime -= Time.deltaTime;
			}
			if(clearTime < 0 && dText != null){
			dText.GetComponent<Text>().text = string.Empty;
			}
		}

		public void Save()
		{
		}

		public void Restore()
		{

		}

		/// <summary>
		/// The UI flag is reset even when nothing was selected; the inventory is redrawn only if a
		/// selection existed.
		/// </summary>
		public void ClearSelect()
		{
			
			_ui.isInventoryItemSelected = false;
			if (_selected != null)
			{
				_selected = null;
				_ui.UpdateInventoryUI();
			}
		}
		public void SelectItem(int ndx)
		{
			if (ndx >= 0 && ndx < _inv.Count)
			{
				SelectItem(_inv[ndx]);
			}
		}
		/// <summary>
		/// With another item selected, that item's first recipe is tried against the tapped item,
		/// then its second. If neither matches, the message appears only when no other text is
		/// showing, and the selection is dropped.
		/// </summary>
		public void ToggleSelectItem(int ndx)
		{
			if (ndx >= 0 && ndx < _inv.Count)
			{
				if (_inv[ndx] == GetSelected())
				{
					ClearSelect();
				}
				else
				{
					// check for crafting
					InventoryItem selected = GetSelected();
					if (selected != null)
					{
						if (selected.CanCraft(_inv[ndx]) )
						{
							selected.Craft(_inv[ndx]);
						}else if (selected.CanCraftWithSecond(_inv[ndx]))
						{
							selected.CraftWithSecond(_inv[ndx]);
						}
						else {
							if (dText.GetComponent<Text> ().text == string.Empty) {
								dText.GetComponent<Text> ().text = TextInitialization.instance.dictionary ["Can't be combined."];
								clearTime = 1f;
							}
							ClearSelect ();
						}
					}
					else
					{
						SelectItem(_inv[ndx]);
					}
				}
			}
		}
		/// <summary>
		/// An item not in the list leaves nothing selected.
		/// </summary>
		public void SelectItem(InventoryItem itm)
		{
			_selected = null;
			if (CheckInventory(itm))
			{
				_selected = itm;
			}
			_ui.UpdateInventoryUI();
		}
		public InventoryItem GetSelected()
		{
			return _selected;
		}
		public bool CheckInventory(InventoryItem itm)
		{
			return (_inv.Contains(itm));
		}

		public List<InventoryItem> GetInventoryList()
		{
			return _inv;
		}

		public void AddToInventory(InventoryItem itm)
		{
			_inv.Add(itm);
			_ui.UpdateInventoryUI();
		}

		/// <summary>
		/// Puts newItm at oldItm's index so a crafted result keeps the slot: with oldItm at index 2
		/// the loop counts 0, 1, then the match adds one more, giving 2.
		/// </summary>
		public void ReplaceInInventory(InventoryItem oldItm, InventoryItem newItm)
		{
			int ndx = -1;
			foreach (InventoryItem itm in _inv)
			{
				if (itm == oldItm)
				{
					ndx++;
					break;
				}
				ndx++;
			}
			if (ndx >= 0)
			{
				_inv.RemoveAt(ndx);
				_inv.Insert(ndx, newItm);
			}
			else
			{
				AddToInventory(newItm);
			}
			_ui.UpdateInventoryUI();
		}

		public void DeleteFromInventory(InventoryItem itm)
		{
			Debug.Log ("Delete from inventory" + itm);
			_inv.Remove(itm);
			_ui.UpdateInventoryUI();
			
		}
	}
}
