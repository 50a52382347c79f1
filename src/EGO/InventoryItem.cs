/*
 * Describes one collectable item: its slot icons and up to two crafting recipes, each naming a
 * partner item and a result. Items marked startsInInventory join the InventoryHolder on Start. The
 * crafting methods are called on the selected item, with the tapped item as argument.
 */
using HeavyDutyInspector;
using UnityEngine;

namespace EGO {
	public class InventoryItem : MonoBehaviour
	{
		public bool		startsInInventory = false;
		public Sprite	icon = null;
		public Sprite	iconSelected = null;
		public bool		canCraft = false;
		/// <summary>
		/// Partner and result of the first recipe, shown in the inspector depending on canCraft.
		/// </summary>
		[HideConditional("canCraft",true)]
		public InventoryItem craftWith = null;
		[HideConditional("canCraft",true)]
		public InventoryItem craftResult = null;
		public bool		canCraftWithSecond = false;
		[HideConditional("canCraftWithSecond",true)]
		public InventoryItem craftWithSecond = null;
		[HideConditional("canCraftWithSecond",true)]
		public InventoryItem craftResultSecond = null;

		InventoryHolder	_holder;

		/* Disable if you need some item not to show in Inventory */
		public bool showInUI = true;

		void Start()
		{
			_holder = FindObjectOfType<InventoryHolder>();
			if (startsInInventory)
			{
				_holder.AddToInventory(this);
			}
		}
		public bool CanCraft(InventoryItem itm)
		{
			print ("CanCraft in function");
			if (canCraft && itm == craftWith)
			{
				return (true);
			}
			return (false);
		}

		public bool CanCraftWithSecond(InventoryItem itm)
		{
			print ("CanCraft in function");
			if (canCraftWithSecond && itm == craftWithSecond)
			{
				return (true);
			}
			return (false);
		}

		/// <summary>
		/// On success the result takes this item's slot, the partner is removed and the selection
		/// cleared; otherwise nothing changes and false is returned.
		/// </summary>
		public bool Craft(InventoryItem itm)
		{
			if (CanCraft(itm) && itm==craftWith)
			{
				_holder.ReplaceInInventory(this, craftResult);
				_holder.DeleteFromInventory(itm);
				_holder.ClearSelect();
				return (true);
			}
			return (false);
		}

		public bool CraftWithSecond(InventoryItem itm)
		{
			print ("CraftWithSecond in function");
			if (CanCraftWithSecond(itm) && itm==craftWithSecond)
			{
				print ("CraftWithSecond in if");
				_holder.ReplaceInInventory(this, craftResultSecond);
				_holder.DeleteFromInventory(itm);
				_holder.ClearSelect();
				return (true);
			}
			return (false);
		}
	}
}
