/*
 * Tracks a single current UIButton across a toolbar. Clicks arrive at OnClickArea through each
 * button's onClick, and selection changes go through Select and Deselect on the buttons. After
 * each change, every button gets OnToolBarSelectionChanged with the current button so it can open
 * or close itself. The input action in ecsAction clears the whole selection.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.InputSystem;

public class UIButtonManager : MonoBehaviour
{
    /// <summary>
    /// When set, the child buttons found at Start replace whatever list was assigned.
    /// </summary>
    [SerializeField] private bool autoReference = false;
    [SerializeField] private bool manualResetCurrentSelection = false;

    [SerializeField] InputActionReference ecsAction;
    public List<UIButton> toolbarArr;
    public UIButton currentButton; // If set, this will be the default.
    public UnityEvent onChangeSelection;
    private Action<UIButton, UIButtonManager> onSelectionChanged;

    void Start()
    {
        InitializeToolbar();

        SubscribeInputs();
    }

    void SubscribeInputs()
    {
        if (ecsAction != null)
        {
            ecsAction.action.performed += OnEcsClicked;
            ecsAction.action.Enable();
        }
    }

    void OnDestroy()
    {
        if (ecsAction != null)
        {
            ecsAction.action.Disable();
            ecsAction.action.performed -= OnEcsClicked;
        }
    }

    void OnEcsClicked(InputAction.CallbackContext context)
    {
        DeselectAll();
    }

    private void InitializeToolbar()
    {
        if (autoReference) 
            toolbarArr = GetComponentsInChildren<UIButton>().ToList();

        if (toolbarArr != null)
        {
            foreach (var t in toolbarArr)
            {
                t.onClick.AddListener(OnClickArea);
                // The delegate collects every button's handler, so one invoke notifies the whole
                // toolbar.
                onSelectionChanged += t.OnToolBarSelectionChanged;
            }
        }

        if (currentButton)
        {
            // If current tool was preset, the tool must be initialized.
            currentButton.Select();
        }

        // Sent even when no button is preset, so each button starts in its open or closed state.
        onSelectionChanged?.Invoke(currentButton, this);
    }

    public void SetDefaultButton()
    {
        if (toolbarArr != null && toolbarArr.Count > 0)
        {
            SelectTool(toolbarArr[0]);
        }
    }

    public void OnEnable()
    {
        // On the first enable this runs before Start has filled the delegate, so only later
        // re-enables rebroadcast.
        onSelectionChanged?.Invoke(currentButton, this);
    }

    public void OnDisable()
    {
        if (!manualResetCurrentSelection)
        {
            // Account for situation where tab is closed when a non-Retractable button is selected.
            DeselectAll();
        }
    } 
    
    public void DeselectAll()
    {
        foreach (var t in toolbarArr)
        {
            t.Deselect();
            // onClose fires on every button, selected or not, and no selection broadcast follows.
            t.onClose.Invoke();
        }
        currentButton = null;
    }

    public void SelectTool(UIButton trigger)
    {
        // Unlike OnClickArea, choosing the current button again leaves it selected.
        if (currentButton != trigger)
        {
            if (currentButton) currentButton.Deselect();
            onChangeSelection?.Invoke();
            trigger.Select();
            currentButton = trigger;
            onSelectionChanged?.Invoke(currentButton, this);
        }
    }
    
    public void OnClickArea(UIButton trigger)
    {
        if (currentButton != trigger)
        {
            if (currentButton) currentButton.Deselect();
            onChangeSelection?.Invoke();
            trigger.Select();
            currentButton = trigger;
            onSelectionChanged?.Invoke(currentButton, this);
        }
        else
        {
            // In this branch the clicked button is already current, so a second click clears the
            // selection only when its selectAndDeselect is set.
            if (currentButton && (trigger != currentButton || trigger.selectAndDeselect))
            {
                currentButton.Deselect(); // When self clicked.
                onChangeSelection?.Invoke();
                currentButton = null;
                onSelectionChanged?.Invoke(currentButton, this);
            }
        }
    }
}
