/*
 * Pops the listed transforms in one after another each time the popup is enabled. All start at
 * zero scale, then each grows to full size over scalingDuration, and the next one starts after 65%
 * of that time, so the animations overlap. The coroutine is restarted on each enable and stopped
 * on disable.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

namespace DominoStars.UI
{
    /// <summary>
    /// A popup which shows the game instructions at the beginning of the game. 
    /// </summary>
    public class InstructionsPopup : Popup
    {
        [SerializeField]
        private Transform[] animatedTransforms;
        [SerializeField]
        private float scalingDuration = 0.2f;

        private Coroutine _animationCoroutine;

        protected override void OnEnable()
        {
            base.OnEnable();

            // Stops any earlier run first, so two loops never tween the same transforms at once.
            if (_animationCoroutine != null)
            {
                StopCoroutine(_animationCoroutine);
            }

            _animationCoroutine = StartCoroutine(AnimateTexts());
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            if (_animationCoroutine != null)
            {
                StopCoroutine(_animationCoroutine);
            }
        }

        private IEnumerator AnimateTexts()
        {
            if (animatedTransforms.Length == 0)
            {
                yield break;
            }

            for (int i = 0; i < animatedTransforms.Length; i++)
            {
                // Zeroing every item first keeps the later items hidden until their turn comes.
                animatedTransforms[i].localScale = Vector3.zero;
            }

            for (int i = 0; i < animatedTransforms.Length; i++)
            {
                animatedTransforms[i].DOScale(Vector3.one, scalingDuration).SetEase(Ease.Linear);
                // With the default 0.2 s the next item starts after 0.13 s, while the previous one
                // still has 0.07 s left to reach full size.
                yield return new WaitForSeconds(scalingDuration * 0.65f);
            }
        }
    }
}
