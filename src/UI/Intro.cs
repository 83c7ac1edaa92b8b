/*
 * Plays the startup splash. Start shows the splash, logo and background and starts a coroutine.
 * The coroutine waits 3 seconds, fades the logo, then counts a percentage up from 21 in random
 * steps with random delays. This count is driven only by random timing. At the end it shows "100
 * %", blinks the text and raises IntroFinished. FadeOut is separate: it fades the splash and then
 * deactivates this object.
 */
using System;
using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DominoStars.UI
{
    /// <summary>
    /// Intro animation which will be shown upon game startup. 
    /// </summary>
    public class Intro : MonoBehaviour
    {
        [SerializeField]
        private Image logoBackground;
        [SerializeField]
        private Image dallefenLogo;
        [SerializeField]
        private Image splash;
        [SerializeField]
        private TMP_Text txtLoadingPercentage;

        [SerializeField]
        private float logoFadingDuration = 0.2f;
        [SerializeField]
        private float splashFadingDuration = 0.65f;

        public event EventHandler IntroFinished;

        private void Start()
        {
            splash.gameObject.SetActive(true);
            logoBackground.gameObject.SetActive(true);
            dallefenLogo.gameObject.SetActive(true);

            logoBackground.color = Color.black;
            dallefenLogo.color = Color.white;
            txtLoadingPercentage.color = Color.white;

            StartCoroutine(SplashAndLoading());
        }

        public void FadeOut()
        {
            splash.DOFade(0, splashFadingDuration).OnComplete(() =>
            {
                gameObject.SetActive(false);
            });
        }

        private IEnumerator SplashAndLoading()
        {
            yield return new WaitForSeconds(3f);

            logoBackground.DOFade(0, logoFadingDuration);
            dallefenLogo.DOFade(0, logoFadingDuration);

            var percent = 1;
            // Each step adds 1 to 3, since integer Random.Range excludes 4, after a delay of 0 to
            // 0.1 s; e.g. 21, 23, 26. The last value shown can fall short of 100, hence the fixed
            // "100 %" afterwards.
            for (int i = 21; i <= 100; i += percent)
            {
                var time = UnityEngine.Random.Range(0.0f, 0.1f);
                yield return new WaitForSeconds(time);
                txtLoadingPercentage.text = string.Format("{0} %", i);
                percent = UnityEngine.Random.Range(1, 4);
            }

            txtLoadingPercentage.text = "100 %";
            // Five yoyo loops of half the splash duration fade the text out, in, out, in and out,
            // so it ends hidden. IntroFinished fires only after all five finish.
            txtLoadingPercentage.DOFade(0, splashFadingDuration * 0.5f).SetLoops(5, LoopType.Yoyo).OnComplete(() =>
            {
                IntroFinished?.Invoke(this, EventArgs.Empty);
            });
        }
    }
}
