/*
 * A Unity Button that shows its on or off look by switching between two assigned objects, and uses
 * the on object's visibility as its state.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DominoStars.UI
{
    public class ToggleButton : Button
    {
        [SerializeField] private GameObject onState;
        [SerializeField] private GameObject offState;

        /// <summary>
        /// Toggles the button to next state.
        /// </summary>
        /// <returns>True when button is active, otherwise false.</returns>
        public bool Press()
        {
            // activeInHierarchy is false whenever a parent is inactive; Press then turns the
            // button on, and IsOn reports off.
            if (onState.activeInHierarchy)
            {
                onState.SetActive(false);
                offState.SetActive(true);
                return false;
            }

            onState.SetActive(true);
            offState.SetActive(false);
            return true;
        }

        public void SetState(bool on)
        {
            onState.SetActive(on);
            offState.SetActive(!on);
        }

        public bool IsOn()
        {
            return onState.activeInHierarchy;
        }
    }
}
