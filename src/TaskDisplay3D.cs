using HVAC.UI.Display;
using UnityEngine;
/// <summary>
/// Task display in Canvas World Space that is parented to Camera
/// </summary>
public class TaskDisplay3D : UITaskDisplay
{

}
