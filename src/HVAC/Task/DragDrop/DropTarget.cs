using UnityEngine;
using UnityEngine.Events;

namespace HVAC.Task.DragDrop
{
    /// <summary>
    /// The class is for the drop target or the target to where the DragItem should match and drop.
    /// You need to make sure there is a collider attached to the same gameobject.
    /// You can use the onMatchedDrop callback UnityEvent to associate any methods you would want to call, for example Play correct animations.
    /// </summary>
    public class DropTarget : MonoBehaviour
    {
        /// <summary>
        /// This must equal the DragItem's itemName for the drop to count as a match.
        /// </summary>
        public string itemName;
        /// <summary>
        /// Called only on a matching drop, with the dragged item's GameObject.
        /// </summary>
        public UnityEvent<GameObject> onMatchedDrop;

        public void TriggerMatch(GameObject droppedItem)
        {
            Debug.Log("Success! " + droppedItem.name + " matched with " + gameObject.name);
            onMatchedDrop?.Invoke(droppedItem); // Notify success
        }
    }
}
