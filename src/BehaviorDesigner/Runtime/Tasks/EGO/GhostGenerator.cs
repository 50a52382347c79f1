/*
 * A Behavior Designer action that may spawn one random ghost prefab of the configured rarity when
 * the ghostbusters option is on. The ghost is parented to the path object, and the path's run
 * animation then starts. OnStart loads the three prefab pools from Resources, sets the path
 * Animator's speed and draws one roll. OnUpdate compares that roll with chanceToDropGhost and, on
 * a hit, instantiates from the pool that matches type. The task returns Success on every update,
 * whether or not a ghost appears.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime.Tasks.Unity.UnityGameObject;
using BehaviorDesigner.Runtime.Tasks.Unity.UnityTransform;
using BehaviorDesigner.Runtime.Tasks.Unity.UnityVector3;
using BehaviorDesigner.Runtime.ObjectDrawers;
using System.Linq;
using System.Collections.Generic;
using EGO;

namespace BehaviorDesigner.Runtime.Tasks.EGO
{
	[TaskCategory("EGO")]
	[TaskDescription("Generate ghost for ghostbusters minigame")]
	public class GhostGenerator : Action
	{
		/// <summary>
		/// Each array comes straight from Resources.LoadAll, and its list is built from it by
		/// ToList; the lists are what OnUpdate indexes for the random pick.
		/// </summary>
		List<GameObject> rareGhostsList;
		GameObject[] rareGhostsArray;

		List<GameObject> commonGhostsList;
		GameObject[] commonGhostsArray;

		List<GameObject> uncommonGhostsList;
		GameObject[] uncommonGhostsArray;

		GameOptions _gameO;
		Object Ghost;

		public GhostType type;
		public GameObject path;
		int ghostRandom;
		
		/// <summary>
		/// This is a percent threshold compared with the roll. With a roll of 40, a value of 50
		/// drops a ghost and 30 does not. A value of 0 never drops, because the roll is at least 1,
		/// and 98 or more always drops.
		/// </summary>
		[IntSlider(0, 100)]
		public int chanceToDropGhost;
		/// <summary>
		/// This value is written to the path Animator's speed, so it scales the playback rate of
		/// the path animation.
		/// </summary>
		[FloatSlider(0, 200)]
		public float ghostSpeed;

		public override void OnStart()
		{
			_gameO = GameObject.FindObjectOfType<GameOptions>();

			rareGhostsArray = Resources.LoadAll<GameObject>("RandomGhostsRare");
			rareGhostsList = rareGhostsArray.ToList<GameObject>();

			commonGhostsArray = Resources.LoadAll<GameObject>("RandomGhostsCommon");
			commonGhostsList = commonGhostsArray.ToList<GameObject>();

			uncommonGhostsArray = Resources.LoadAll<GameObject>("RandomGhostsUncommon");
			uncommonGhostsList = uncommonGhostsArray.ToList<GameObject>();

			path.GetComponent<Animator>().speed = ghostSpeed;

			// Unity's integer Range excludes its maximum, so the roll is 1 to 98. It is drawn once
			// here and reused by every OnUpdate until the next OnStart.
			ghostRandom = Random.Range(1, 99);
		}

		public override TaskStatus OnUpdate()
		{
			//GameOptions ghostBusters
			if (_gameO.ghostBustersEnable == true)
			{
				Debug.Log ("speed : " + path.GetComponent<Animator> ().speed);
				Debug.Log ("Random Ghost Int : " + ghostRandom);

				//Ghost ghostType rare
				if (type == GhostType.Rare) 
				{
					Debug.Log ("Rare ghost option checked");

					if (ghostRandom <= chanceToDropGhost)
					{
						// Every prefab in the pool has the same chance, since the index spans 0 to
						// Count minus 1.
						GameObject RareGhost = rareGhostsList [Random.Range (0, rareGhostsList.Count)];
						// Parenting to path makes the spawned ghost follow the path's animated
						// transform.
						Ghost = Object.Instantiate (RareGhost, path.transform.position, path.transform.rotation, path.transform);
						path.GetComponent<Animator> ().SetBool ("run", true);
						Debug.Log ("Rare ghost drop");
					}
				}

				//Ghost ghostType common
				if (type == GhostType.Common) 
				{
					Debug.Log ("Common ghost option checked");

					if (ghostRandom <= chanceToDropGhost)
					{
						GameObject CommonGhost = commonGhostsList [Random.Range (0, commonGhostsList.Count)];
						Ghost = Object.Instantiate (CommonGhost, path.transform.position, path.transform.rotation, path.transform);
						path.GetComponent<Animator> ().SetBool ("run", true);
						Debug.Log ("Common ghost drop");
					}
				}

				//Ghost ghostType uncommon
				if (type == GhostType.Uncommon) 
				{
					Debug.Log ("Uncommon ghost option checked");

					if (ghostRandom <= chanceToDropGhost)
					{
						GameObject UncommonGhost = uncommonGhostsList [Random.Range (0, uncommonGhostsList.Count)];
						Ghost = Object.Instantiate (UncommonGhost, path.transform.position, path.transform.rotation, path.transform);
						path.GetComponent<Animator> ().SetBool ("run", true);
						Debug.Log ("Uncommon ghost drop");
					}
				}
			}
			return TaskStatus.Success;
		}

		public override void OnReset()
		{
			
		}
	}
}
