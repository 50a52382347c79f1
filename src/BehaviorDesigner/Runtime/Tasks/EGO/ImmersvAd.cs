/*
 * A Behavior Designer action that shows an ad only when the game is neither premium nor the touch
 * version. In VR mode it shows a stereoscopic ad, and in normal mode a monoscopic one; after
 * either, it asks the manager to cache the next ad. Other game states show nothing, and the task
 * always succeeds.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime.Tasks.Unity.UnityGameObject;
using BehaviorDesigner.Runtime.Tasks.Unity.UnityTransform;
using BehaviorDesigner.Runtime.Tasks.Unity.UnityVector3;
using EGO;

namespace BehaviorDesigner.Runtime.Tasks.EGO
{
	[TaskCategory("EGO")]
	[TaskDescription("Show immersv ad")]
	public class ImmersvAd : Action 
	{
		GameOptions _gameO;

		public override void OnStart()
		{
			_gameO = GameObject.FindObjectOfType<GameOptions>();
		}

		public override TaskStatus OnUpdate()
		{
			if (_gameO.isPremium == false && _gameO.touchVersion == false)
			{
				if (_gameO.myState == GameOptions.gameState.vrMode)
				{
					ImmersvManager.instance.ShowAd();
					ImmersvManager.instance.CacheAd();
				}
				else if (_gameO.myState == GameOptions.gameState.normalMode)
				{
					ImmersvManager.instance.ShowMonoscopicAd();
					ImmersvManager.instance.CacheAd();
				}
			}

			return TaskStatus.Success;
		}

		public override void OnReset()
		{
		}
	}
}
