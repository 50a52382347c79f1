// Stand-in for DOTween: DOMove tweens a Transform linearly to its end position, driven by a hidden "[DOTween]" runner object.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public enum LogBehaviour { Default, Verbose, ErrorsOnly }

	public delegate void TweenCallback();

	public static class DOTween
	{
		public static void Init(bool recycleAllByDefault, bool useSafeMode, LogBehaviour logBehaviour)
		{
			// This stub only logs; DOTween uses these arguments to set recycling, safe mode and
			// log level.
			Debug.Log("DOTween initialised (recycle " + recycleAllByDefault + ", safe mode " + useSafeMode + ", log " + logBehaviour + ")");
		}
	}

	public class Tween
	{
	}

	public class Tweener : Tween
	{
		readonly Transform target;
		readonly Vector3 start, end;
		readonly float duration;
		readonly bool snapping;
		float elapsed;
		TweenCallback onComplete;

		internal Tweener(Transform target, Vector3 end, float duration, bool snapping)
		{
			this.target = target;
			start = target.position;
			this.end = end;
			this.duration = duration;
			this.snapping = snapping;
		}

		public Tweener OnComplete(TweenCallback action)
		{
			onComplete = action;
			return this;
		}

		// Advances the tween; true once it is over (completed, or its target was destroyed).
		internal bool Step(float deltaTime)
		{
			if (!target)
				return true;
			elapsed += deltaTime;
			if (elapsed >= duration)
			{
				target.position = end;
				if (onComplete != null)
					onComplete();
				return true;
			}
			// The motion here is always linear, while DOTween eases with Ease.OutQuad unless told
			// otherwise.
			Vector3 p = Vector3.Lerp(start, end, elapsed / duration);
			target.position = snapping ? new Vector3(System.MathF.Round(p.x), System.MathF.Round(p.y), System.MathF.Round(p.z)) : p;
			return false;
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			Tweener tweener = new Tweener(target, endValue, duration, snapping);
			TweenRunner.Add(tweener);
			return tweener;
		}
	}

	class TweenRunner : MonoBehaviour
	{
		static TweenRunner runner;
		readonly List<Tweener> tweens = new List<Tweener>();

		internal static void Add(Tweener tweener)
		{
			if (!runner)
			{
				GameObject go = new GameObject("[DOTween]");
				DontDestroyOnLoad(go);
				runner = go.AddComponent<TweenRunner>();
			}
			runner.tweens.Add(tweener);
		}

		void Update()
		{
			foreach (Tweener tweener in tweens.ToArray())
				if (tweener.Step(Time.deltaTime))
					tweens.Remove(tweener);
		}
	}
}
