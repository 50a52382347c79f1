// Stand-in for HeavyDutyInspector: the HideConditional inspector attribute, a marker only.
namespace HeavyDutyInspector
{
	public class HideConditionalAttribute : System.Attribute
	{
		public HideConditionalAttribute(string conditionVariableName, bool visibleState)
		{
		}
	}
}
