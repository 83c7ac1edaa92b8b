/*
 * Offers a choice between the block and draw tutorials. Either button plays a click, asks
 * GameMaster to start that tutorial and closes the popup. Listeners are added in OnEnable and all
 * removed in OnDisable, so reopening does not register them twice.
 */
using DominoStars.Masters;
using UnityEngine.UI;

namespace DominoStars.UI
{
    public class TutorialSelectPopup : Popup
    {
        [UnityEngine.SerializeField] private Button btnBlockTutorial;
        [UnityEngine.SerializeField] private Button btnDrawTutorial;

        protected override void OnEnable()
        {
            base.OnEnable();
            btnBlockTutorial.onClick.AddListener(BlockTutorialButton_Click);
            btnDrawTutorial.onClick.AddListener(DrawTutorialButton_Click);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            btnBlockTutorial.onClick.RemoveAllListeners();
            btnDrawTutorial.onClick.RemoveAllListeners();
        }

        private void BlockTutorialButton_Click()
        {
            SoundMaster.Instance.PlayButtonClick();
            // The tutorial is started before ClosePopup runs.
            GameMaster.Instance.StartBlockTutorial();
            ClosePopup();
        }

        private void DrawTutorialButton_Click()
        {
            SoundMaster.Instance.PlayButtonClick();
            GameMaster.Instance.StartDrawTutorial();
            ClosePopup();
        }
    }
}
