using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

namespace HVAC.Task.DragDrop
{
    /// <summary>
    /// The class is for the drag item OR the item that will be dragged.
    /// You can use the [onSucessKeepToolBoxEnable] in the DragItem to keep the toolbox visible, incase you need to drag multiple Dragitme to dropTargets. 
    /// IMP: The item that you're are dragging should be matching the drop target. You need to make sure both drag item and drop target have the same itemName.
    /// </summary>
    [RequireComponent(typeof(CanvasGroup))]
    public class DragItem : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        #region Member variables
        public string itemName;
        // Seconds for item to go back to its original position after drag is unsucessful
        [Range(0.1f, 1f)]
        [SerializeField] private float returnDuration = 0.3f;

        // Distance from the camera for the working drag position
        [SerializeField] private float workingDistance = 100f;
        /// <summary>
        /// Only colliders on these layers are tested when the item is dropped.
        /// </summary>
        [SerializeField] private LayerMask layerMask;

        // Icon Image that will display the lock and unlock icons
        [SerializeField] private Image displayIcon;
        // This is for the UI Lock and unlock. So each time, when the Close_Button is pressed, you have to call [UpdateDragItem(false)]
        [SerializeField] private Sprite availableIcon;
        [SerializeField] private Sprite unavailableIcon;

        [HideInInspector]
        public bool isDragDropSucess = false;
        public bool onSucessKeepToolBoxEnable = false;
        /// <summary>
        /// Starts false, so the item can't be dragged until UpdateDragItem(true) is called.
        /// </summary>
        private bool isActive;

        public UnityEvent<DragItem> OnDragBegin;
        public UnityEvent<DragItem> OnDragEnd;

        // Internal Refrenences
        private RectTransform canvas;
        private Camera mainCam;
        private RectTransform rectTransform;
        private CanvasGroup canvasGroup;
        private Vector3 originalPos;
        #endregion
        #region Unity LifeCycle

        void Awake()
        {
            rectTransform = GetComponent<RectTransform>();
            canvasGroup = GetComponent<CanvasGroup>();
            // The start position is recorded once in Awake and every failed drop returns here.
            originalPos = rectTransform.localPosition;

            // Check for Canvas first
            Canvas parentCanvas = GetComponentInParent<Canvas>();
            if (parentCanvas != null)
            {
                canvas = parentCanvas.GetComponent<RectTransform>();
            }
            else
            {
                Debug.LogError("DragItem: No Canvas found in parent hierarchy.");
            }

            // Check for Camera separately
            mainCam = Camera.main;
            if (mainCam == null)
            {
                Debug.LogError("DragItem: No Camera tagged as MainCamera found in the scene.");
            }
        }

        #endregion
        #region API
        public void UpdateDragItem(bool state)
        {
            // The drag state changes even when the icon references are missing; only the sprite
            // swap is skipped.
            isActive = state;
            if (displayIcon == null || availableIcon == null || unavailableIcon == null)
            {
                Debug.LogError("Please Check refrences in DragItem Icons" + itemName + " ");
                return;
            }
            displayIcon.sprite = state ? availableIcon : unavailableIcon;
        }
        #endregion
        #region  Drag_Methods
        public void OnBeginDrag(PointerEventData eventData)
        {
            if (!isActive) return;

            // Turning off raycast blocking lets the pointer reach what lies under the dragged
            // item.
            canvasGroup.blocksRaycasts = false; // Disable raycast to prevent self-collisions
            OnDragBegin?.Invoke(this); // Notify listeners that dragging has started
        }
        public void OnDrag(PointerEventData eventData)
        {
            if (!isActive) return;

            Vector2 localPoint;
            // The item follows the pointer in the canvas's local space, using the event camera so
            // camera and overlay canvases both work.
            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas, eventData.position, eventData.pressEventCamera, out localPoint))
            {
                rectTransform.localPosition = localPoint;
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (!isActive) return;

            canvasGroup.blocksRaycasts = true; // Re-enable raycast

            // The drop is tested against 3D colliders, so the target needs a Collider on a layer
            // in layerMask.
            Ray ray = mainCam.ScreenPointToRay(eventData.position);
            if (Physics.Raycast(ray, out RaycastHit hit, workingDistance, layerMask))
            {
                DropTarget dropTarget;
                hit.collider.TryGetComponent(out dropTarget);
                // The match is decided only by the two itemName strings being equal.
                if (dropTarget != null && dropTarget.itemName == itemName)
                {
                    isDragDropSucess = true;
                    dropTarget.TriggerMatch(gameObject);
                    // On a match the item snaps back to its start position and the target is
                    // notified.
                    ResetDragItem();

                }
            }
            // isDragDropSucess is never reset here, so after one success later failed drops no
            // longer animate back.
            if (!isDragDropSucess)
            {
                StartCoroutine(SmoothReturn());
            }

            // Drag end is reported for matches and misses alike.
            OnDragEnd?.Invoke(this); // Notify listeners that dragging has ended
        }

        private System.Collections.IEnumerator SmoothReturn()
        {
            Vector3 start = rectTransform.localPosition;

            float time = 0;
            while (time < returnDuration)
            {
                // Lerp over returnDuration: at 0.3 seconds, halfway through gives the midpoint
                // between the drop spot and the start.
                rectTransform.localPosition = Vector3.Lerp(start, originalPos, time / returnDuration);
                time += Time.deltaTime;
                yield return null;
            }

            // Snaps to the exact start because the loop stops before reaching t equal to 1.
            ResetDragItem();
        }
        private void ResetDragItem()
        {
            rectTransform.localPosition = originalPos;
        }
        #endregion

    }

}
