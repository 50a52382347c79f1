// Stand-in for Unity's UI and event system components: the text, image and button state the scripts set and read.
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		string value = string.Empty, logged;
		float setAt;

		public string text
		{
			get => value;
			set
			{
				// Emptied in an earlier frame and not refilled in it, so shown empty: logged as cleared at the next set.
				if (setAt != Time.time && this.value == string.Empty && !string.IsNullOrEmpty(logged))
				{
					Debug.Log("Text " + gameObject.name + " cleared");
					logged = null;
				}
				setAt = Time.time;
				if (logged != value && !string.IsNullOrEmpty(value))
				{
					Debug.Log("Text " + gameObject.name + ": " + value);
					logged = value;
				}
				this.value = value;
			}
		}
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
		public Color color = new Color(1, 1, 1, 1);
		public float fillAmount = 1;
	}

	public class Button : Behaviour
	{
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : Behaviour
	{
	}
}
