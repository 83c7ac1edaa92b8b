/*
 * Persistent singleton that fronts the main menu UI, the gameplay UI and the pack switcher. It
 * forwards each request to one of them, so other code only needs UIMaster.Instance. Each screen
 * switch pairs a hide with a show: the main menu hides gameplay before showing itself, and
 * gameplay hides the menu.
 */
using DominoStars.Core;
using DominoStars.UI;
using UnityEngine;

namespace DominoStars.Masters
{
    public class UIMaster : MonoBehaviour
    {
        public static UIMaster Instance { get; private set; }

        [SerializeField] MainUI mainUI;
        [SerializeField] GameplayUI gameplayUI;
        [SerializeField] PackSwitcher packSwitcher;        

        void Awake()
        {
            // Same singleton guard as the other masters: a later copy destroys itself and the
            // first one persists across scene loads.
            if (Instance != null && Instance != this)
            {
                Destroy(gameObject);
                return;
            }

            Instance = this;
            DontDestroyOnLoad(gameObject);
        }

        public void ShowShop()
        {            
            mainUI.ShowShop();
        }
                
        public void LoadPack(int id)
        {
            packSwitcher.SwitchToPack(id);
        }

        public void ShowMainMenu()
        {
            // Gameplay UI is hidden before the menu is shown, so returning from a game leaves only
            // the menu showing.
            gameplayUI.Hide();            
            mainUI.Show(true);
            mainUI.ShowMainMenu();
        }

        public void ShowGameplayUI(bool isDrawGameSelected)
        {
            mainUI.Show(false);
            gameplayUI.Show(isDrawGameSelected);
        }

        public void UpdateScores(int playerScore, int opponentScore)
        {
           gameplayUI.UpdateScores(playerScore, opponentScore);
        }

        public void ShowRoundResults(RoundResults results)
        {                   
           gameplayUI.ShowRoundResults(results);
        }

        public void ShowGameStartPopup()
        {
            gameplayUI.ShowGameStartPopup();
        }

        public void UpdateCoins(int coins)
        {
            mainUI.UpdateCoinsText(coins);
        }

        public void ShowBuyPackPopup(int packId, int price, Sprite packSprite)
        {
            mainUI.ShowBuyPackPopup(packId, price, packSprite);
        }

        public void ShowTutorialHint(bool isDrawGame)
        {
            gameplayUI.ShowTutorialHint(isDrawGame);
        }
    }
}
