// Stand-in for Prime31's MonoBehaviourGUI: the base class of its demo GUI scripts (used as a base class only).
namespace Prime31
{
	public class MonoBehaviourGUI : UnityEngine.MonoBehaviour
	{
	}
}
