/*
 * Shows a current value against a maximum, both as an image fill fraction and as "current / max"
 * text. Setup sets both values and AddValue adds to the current one; each clamps the current value
 * down to the maximum and then redraws the bar.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DominoStars.UI
{
    /// <summary>
    /// A UI component representing a progress bar with a title and value.
    /// </summary>
    public class ProgressBar : MonoBehaviour
    {
        [SerializeField] private TMP_Text txtTitle;
        [SerializeField] private Image imgFill;
        [SerializeField] private TMP_Text txtValue;

        private int _maxValue;
        private int _currentValue;

        public void Setup(int maxValue, int currentValue)
        {
            _maxValue = maxValue;
            _currentValue = currentValue;
            // Only the upper bound is clamped: Setup(10, 12) stores 10 and shows "10 / 10" with a
            // full fill.
            if (_currentValue > _maxValue)
            {
                _currentValue = _maxValue;
            }
            UpdateBar();
        }

        public void AddValue(int value)
        {
            // A negative value lowers the current value, and no lower bound is applied.
            _currentValue+= value;
            if (_currentValue > _maxValue)
            {
                _currentValue = _maxValue;
            }
            UpdateBar();
        }

        private void UpdateBar()
        {
            // Float division gives the fill fraction; 3 of 8 gives 0.375.
            imgFill.fillAmount = (float)_currentValue / (float)_maxValue;
            txtValue.text = $"{_currentValue} / {_maxValue}";
        }
    }
}
