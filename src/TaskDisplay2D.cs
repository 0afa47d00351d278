using HVAC.UI.Display;
using UnityEngine;

/// <summary>
/// This adds nothing to UITaskDisplay.
/// </summary>
public class TaskDisplay2D : UITaskDisplay
{ 
    /* Task display in Screen Space UI overlay or Canvas Space Worls that is not parented to Camera*/
}
