/*
 * Steps through infoBoxes one ShowNext call at a time, hiding the shown box and showing the next.
 */
using UnityEngine;
using HVAC.UI.Display;

public class UIManager : UITaskDisplay
{
    [SerializeField] public GameObject[] infoBoxes;
    private int currentIndex = 0;
    public void ShowNext()
    {
        if (currentIndex < infoBoxes.Length)
            infoBoxes[currentIndex].SetActive(false);

        // Completed runs once, when the index passes the last box; later calls change nothing.
        currentIndex++;

        if (currentIndex < infoBoxes.Length)
            infoBoxes[currentIndex].SetActive(true);
        else if (currentIndex == infoBoxes.Length)
            Completed();
    }
}
