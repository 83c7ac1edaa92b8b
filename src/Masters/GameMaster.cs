/*
 * Persistent singleton that runs the top level of the game. It shows the intro, moves to the main
 * menu when the intro ends, and passes start, continue, tutorial and menu requests on to the game
 * table and UIMaster. It owns the coins, the current and unlocked pack ids and the block and draw
 * game states. These are loaded from the save in Start and written back after coin changes, after
 * purchases and whenever a player turn starts. Start needs the LocalizationMaster and UIMaster
 * instances to exist already.
 */
using System.Collections.Generic;
using DominoStars.Core;
using DominoStars.Save;
using DominoStars.UI;
using DominoStars.Events;
using UnityEngine;
using System;

namespace DominoStars.Masters
{
    public class GameMaster : MonoBehaviour
    {
        public static GameMaster Instance { get; private set; }

        [SerializeField] Intro intro;
        [SerializeField] GameTable gameTable;

        const string SaveFileName = "SensitiveData";                        

        public int PlayerCoins { get; private set; }
        public int CurrentDominoPackId { get; private set; }
        public List<int> UnlockedDominoPackIds { get; private set; }
        public GameState BlockGameState { get; private set; }
        public GameState DrawGameState { get; private set; }

        SaveGame _saveGame;

        void OnEnable()
        {
            intro.gameObject.SetActive(true);
            intro.IntroFinished += HandleIntroFinished;
            // This is a static event, so the matching unsubscribe in OnDisable is needed to stop a
            // disabled or destroyed GameMaster from still being called.
            GameEvents.NewTurnStarted += HandleNewTurnStarted;                                    
        }

        void OnDisable()
        {
            intro.IntroFinished -= HandleIntroFinished;
            GameEvents.NewTurnStarted -= HandleNewTurnStarted;
        }

        void Awake()
        {
            // A second GameMaster, such as one in a reloaded scene, destroys itself so Instance
            // keeps pointing at the first, which survives scene loads.
            if (Instance != null && Instance != this)
            {
                Destroy(gameObject);
                return;
            }

            Instance = this;
            DontDestroyOnLoad(gameObject);
        }

        void Start()
        {
            LocalizationMaster.Instance.Initialize(LocalizationMaster.GetApplicationSystemLanguage().ToString());            
            LoadSaveGame();            
        }
        
        public void StartGame(bool isDrawGame)
        {            
            StartNewGame(isDrawGame);
        }

        public void StartNewGame(bool isDrawGame)
        {                   
            UIMaster.Instance.ShowGameplayUI(isDrawGame);
            gameTable.StartNewGame(isDrawGame);            
        }

        public void ContinueGame(bool isDrawGame)
        {
            UIMaster.Instance.ShowGameplayUI(isDrawGame);
            gameTable.ContinueGame(isDrawGame);
        }        

        public void ClearGameState(bool isDrawGame)
        {
            // Replaces only the chosen mode's state. Nothing is saved here, so the reset reaches
            // disk at the next save.
            if (isDrawGame)
                DrawGameState = new GameState();
            else
                BlockGameState = new GameState();
        }

        public void StartBlockTutorial()
        {            
            UIMaster.Instance.ShowGameplayUI(false);
            gameTable.StartTutorial(false);            
        }

        public void StartDrawTutorial()
        {
            UIMaster.Instance.ShowGameplayUI(true);
            gameTable.StartTutorial(true);
        }

        public void StartNextRound()
        {            
            gameTable.StartNextRound();            
        }

        public void RestartCurrentGame()
        {                                    
            gameTable.RestartGame();
        }                

        public void ReturnToMainMenu()
        {            
            gameTable.StopGame();
            UIMaster.Instance.ShowMainMenu();
        }

        public void AddPlayerCoins(int amount)
        {            
            PlayerCoins += amount;

            UIMaster.Instance.UpdateCoins(PlayerCoins);
            SaveTheGame();
        }

        public void BuyPack(int packId, int price)
        {
            // The caller must check the price and ownership first. The id is appended and the
            // price subtracted unconditionally, so buying the same pack twice adds its id twice.
            UnlockedDominoPackIds.Add(packId);
            PlayerCoins -= price;
            UIMaster.Instance.UpdateCoins(PlayerCoins);

            // Switched before saving, so the stored lastUsedPackId is the bought pack.
            SetCurrentDominoPack(packId);
            SaveTheGame();
        }        

        public void SetCurrentDominoPack(int id)
        {
            CurrentDominoPackId = id; 
            UIMaster.Instance.LoadPack(id);
        }        

        void LoadSaveGame()
        {
            // A missing save file yields a fresh SaveGame, whose field defaults then supply the
            // starting values.
            _saveGame = SaveSystem.SaveExists(SaveFileName) ? SaveSystem.LoadData<SaveGame>(SaveFileName)
                                                            : new SaveGame();
            PlayerCoins = _saveGame.coins;
            SetCurrentDominoPack(_saveGame.lastUsedPackId);
            // The list is the same object as _saveGame.unlockedPackIds, so BuyPack's Add changes
            // the save object's list directly.
            UnlockedDominoPackIds = _saveGame.unlockedPackIds;
            BlockGameState = _saveGame.blockGameState;
            DrawGameState = _saveGame.drawGameState;

            // A save may hold null game states. Replacing them here lets callers read
            // BlockGameState and DrawGameState without null checks.
            if (BlockGameState == null)
                BlockGameState = new GameState();

            if (DrawGameState == null)
                DrawGameState = new GameState();
        }

        void SaveTheGame()
        {                                    
            // Copies every tracked value back into the single SaveGame object before writing it
            // out under SaveFileName.
            _saveGame.coins = PlayerCoins;
            _saveGame.unlockedPackIds = UnlockedDominoPackIds;
            _saveGame.lastUsedPackId = CurrentDominoPackId;
            _saveGame.blockGameState = BlockGameState;
            _saveGame.drawGameState = DrawGameState;

            SaveSystem.SaveData<SaveGame>(_saveGame, SaveFileName);
        }

        void HandleIntroFinished(object sender, EventArgs e)
        {
            intro.FadeOut();
            UIMaster.Instance.ShowMainMenu();
            SoundMaster.Instance.PlayMenuMusic();
        }

        void HandleNewTurnStarted(object sender, bool isPlayerTurn)
        {
            if (isPlayerTurn)
                SaveTheGame();
        }
    }
}
