/*
 * Shows one of four floor sprites in an image according to a serialized floor value. The image
 * refreshes both when the property is set from code and when the value is edited in the inspector.
 */
using UnityEngine;
using UnityEngine.UI;


namespace DemoScripts
{
    /// <summary>
    /// The display image of the selected floor will change based on the enum select by editor without writing any code.
    /// </summary>
    public class FloorSelector : MonoBehaviour
    {
        [SerializeField]
        private FloorEnums floorEnum;
        public Sprite[] floorImages;
        public Image displayImage;

        public FloorEnums FloorEnum
        {
            get
            {
                return floorEnum;
            }
            set
            {
                floorEnum = value;
                SetFloor(floorEnum);
            }
        }

        /// <summary>
        /// Each case reads a fixed slot of floorImages, so the array needs at least four sprites in
        /// floor order. Any other value only logs a message and keeps the current sprite.
        /// </summary>
        private void SetFloor(FloorEnums floorEnum)
        {
            switch (floorEnum)
            {
                case FloorEnums.First:
                    displayImage.sprite = floorImages[0];
                    break;
                case FloorEnums.Second:
                    displayImage.sprite = floorImages[1];
                    break;
                case FloorEnums.Third:
                    displayImage.sprite = floorImages[2];
                    break;
                case FloorEnums.Fourth:
                    displayImage.sprite = floorImages[3];
                    break;
                default:
                    Debug.Log("Invalid Floor Enum Value");
                    break;
            }
        }

        /// <summary>
        /// Unity calls OnValidate in the editor after inspector edits, so changing the field swaps
        /// the sprite without entering play mode.
        /// </summary>
        private void OnValidate()
        {
            SetFloor(floorEnum);
        }
    }
}
