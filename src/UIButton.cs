using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// A toolbar button that reports pointer events and keeps its own selected state; UIButtonManager
/// decides which one is selected.
/// </summary>
[RequireComponent(typeof(MaskableGraphic))]
public class UIButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    [System.Serializable] public class ToolbarEvent : UnityEvent<UIButton> {}
    public ToolbarEvent onMouseEnter;
    public ToolbarEvent onMouseExit;
    public ToolbarEvent onSelect;
    public ToolbarEvent onDeselect;
    public ToolbarEvent onClick;
    private bool isSelected = false;

    public bool isRetractable = false; // Can auto deselect.
    public bool selectAndDeselect = true; // False: Does not allow select toggling.
    public bool closeAllWhenSelected; // Close others retractable whenever selected.
    
    public UnityEvent onOpen, onClose;
    
    // Used when interacting with the mouse.
    public void OnPointerEnter(PointerEventData eventData) => onMouseEnter.Invoke(this);
    public void OnPointerExit(PointerEventData eventData) => onMouseExit.Invoke(this);
    public void OnPointerClick(PointerEventData eventData) => onClick.Invoke(this);

    /// <summary>
    /// Guarded so repeated selects raise onSelect and onOpen only once.
    /// </summary>
    public void Select()
    {
        if (isSelected) return;
        isSelected = true;
        onSelect.Invoke(this);
        // Retractable buttons get onOpen and onClose from OnToolBarSelectionChanged instead.
        if (!isRetractable) onOpen.Invoke();
    }
    
    public void Deselect()
    {
        if (!isSelected) return;
        isSelected = false;
        onDeselect.Invoke(this);
        if (!isRetractable) onClose.Invoke();
    }

    // Called by the manager.
    public void OnToolBarSelectionChanged(UIButton button, UIButtonManager manager)
    {
        // A button with closeAllWhenSelected closes every other button, non-retractable ones
        // included.
        if (button != null && button != this && button.closeAllWhenSelected)
        {
            onClose.Invoke();
            return;
        }
        
        if (!isRetractable)
        {
            onOpen.Invoke(); // All non-retractable button are to be open all the time.
            return;
        }
        
        if (manager.currentButton == null || !manager.toolbarArr.Exists(t => t != this && t.isSelected) || (button != null && !button.isRetractable))
            onOpen.Invoke(); // This button can be retracted, so it will be visible as long as no other button is selected, or trigger button is not retractable.
        else
            onClose.Invoke(); // This button can be retracted.
    }
}
