// Stand-in for Unity's UnityEngine.EventSystems: the selection of the UI and pointer events.
// Nothing is drawn: a pointer click is delivered by UnityEngine.UI.StandInUI.Click (the player's hook).
namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        static EventSystem s_current;

        // Every Unity UI scene carries an EventSystem object; here the first use makes one if the scene has none.
        public static EventSystem current
        {
            get
            {
                if (!s_current) s_current = new GameObject("EventSystem").AddComponent<EventSystem>();
                return s_current;
            }
        }

        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;

        void OnEnable() { s_current = this; }
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
        public Vector2 position { get; set; }
        // Every canvas here is a screen-space overlay canvas, which has no camera.
        public Camera pressEventCamera => null;
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
