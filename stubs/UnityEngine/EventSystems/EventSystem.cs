// Stand-in for UnityEngine.EventSystems: two files import the namespace and use nothing from it.
namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Empty here, while Unity's EventSystem dispatches input to UI.
    /// </summary>
    public class EventSystem : MonoBehaviour
    {
    }
}
