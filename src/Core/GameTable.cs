/*
 * Runs a game of dominoes between the human player and a computer opponent, in either a draw game
 * (with a boneyard to draw from) or a block game, and also a scripted tutorial variant. A new
 * game, a continued game or a tutorial each rebuilds the full tile set, deals or restores hands,
 * line of play and boneyard, then hands control to PlayerTurn or OpponentTurn. Turns alternate
 * through PlayerTurn, the delayed StartOpponentTurn and the public DominoTilePlaced callback until
 * a hand empties or both sides pass, and then EndRound scores the round. Hands, boneyard, turn,
 * round and line of play are written to the GameMaster state for the current mode so a game can be
 * continued later.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using DominoStars.Databases;
using DominoStars.Events;
using DominoStars.Masters;
using DominoStars.UI;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace DominoStars.Core
{
    public class GameTable : MonoBehaviour
    {
        [SerializeField] private PlayerHand playerHand;
        [SerializeField] private OpponentHand opponentHand;
        [SerializeField] private BoneyardPopup boneyard;
        [SerializeField] private LineOfPlay lineOfPlay;
        [SerializeField] private Transform dominoTilesParent;
        [SerializeField] private GameObject dominoTilePrefab;
        [SerializeField] private Transform opponentBoneyardDominoPosition;
        [SerializeField] private GameObject boneyardToHandDomino;
        
        [Header("UI")]
        [SerializeField] private GameObject messagePlayerName;
        [SerializeField] private GameObject messageOpponentName;
        [SerializeField] private GameObject messageOpponentPass;
        [SerializeField] private GameObject messageOpponentDrawsFromBoneyard;

        /// <summary>
        /// Declared but not read or written anywhere in this class.
        /// </summary>
        private Coroutine _opponentCoroutine;
        /// <summary>
        /// Pool of tile instances not yet dealt or restored; deals and restores remove from it, so
        /// one tile never sits in two places.
        /// </summary>
        private List<DominoTile> _remainingDominoes;
        /// <summary>
        /// Picks which saved state (DrawGameState or BlockGameState) is written and whether a
        /// player who cannot play may draw from the boneyard.
        /// </summary>
        private bool _isDrawGame;
        private int _currentRound;
        private int _playerScore;
        private int _opponentScore;
        /// <summary>
        /// Each pass flag is set when that side cannot play and cleared when it places a tile; a
        /// turn that starts with both set ends the round.
        /// </summary>
        private bool _playerPassed;
        private bool _opponentPassed;
        
        private bool _isTutorialGame;
        /// <summary>
        /// Counts the opponent's scripted tutorial moves; only values 0 to 2 force a tile in
        /// StartOpponentTurn.
        /// </summary>
        private int _tutorialOpponentMoveCount = 0;
        /// <summary>
        /// Keeps the tutorial hint to one showing per tutorial game, whichever of the two hint
        /// cases comes first.
        /// </summary>
        private bool _tutorialHintShowed = false;

        #region Starting the Game

        /// <summary>
        /// Resets scores and the saved state for this mode, then starts round one; StartNextRound
        /// raises _currentRound from 0 to 1.
        /// </summary>
        public void StartNewGame(bool isDrawGame)
        {
            _isTutorialGame = false;
            
            boneyard.gameObject.SetActive(false);
            boneyardToHandDomino.SetActive(false);

            // The flying tile used for boneyard draws shows the tile back, so the drawn tile's
            // face is not revealed during the animation.
            boneyardToHandDomino.GetComponent<Image>().sprite = DatabaseMaster.Instance.GetDominoTileBackSprite();
            
            _isDrawGame = isDrawGame;
            _currentRound = 0;
            _playerScore = 0;
            _opponentScore = 0;
            UIMaster.Instance.UpdateScores(_playerScore, _opponentScore);
            UIMaster.Instance.ShowGameStartPopup();

            // Cleared before StartNextRound so the saves that round makes start from an empty
            // state.
            GameMaster.Instance.ClearGameState(isDrawGame);
            
            StartNextRound();
        }

        /// <summary>
        /// Deals a fresh round: 7 random tiles each, every tile left over is saved as boneyard,
        /// then the round values and empty line are saved before the first turn.
        /// </summary>
        public void StartNextRound()
        {
            _currentRound++;
            lineOfPlay.Setup(this);

            ResetRemainingDominoes();
            DrawPlayerHand();
            DrawOpponentHand();

            // In a new round the boneyard is exactly what is left in _remainingDominoes after both
            // hands are dealt.
            foreach (var d in _remainingDominoes)
            {
                SaveBoneyardTile(d);
            }
            boneyard.Setup(this, _remainingDominoes);

            _playerPassed = false;
            _opponentPassed = false;
            
            SaveRoundValues();
            // The new round's empty line is saved too, so a game continued before its first tile
            // is played does not meet the last round's line or none.
            (_isDrawGame ? GameMaster.Instance.DrawGameState : GameMaster.Instance.BlockGameState).SetLineOfPlayData(lineOfPlay.LineOfPlayData);
            SoundMaster.Instance.PlayRoundStart();

            // The side holding the tile with the most pips starts; on a tie the player starts,
            // because the comparison is >=.
            var playerMostPips = playerHand.GetMostTilePips();
            var opponentMostPips = opponentHand.GetMostTilePips();

            if (playerMostPips >= opponentMostPips)
                PlayerTurn();
            else
                OpponentTurn();
        }

        /// <summary>
        /// Rebuilds a saved game: scores and round come from the saved state, tiles are rebuilt
        /// from the full set and sorted back into hands, line of play and boneyard, and the saved
        /// turn decides who moves.
        /// </summary>
        public void ContinueGame(bool isDrawGame)
        {
            _isTutorialGame = false;
            
            _playerPassed = false;
            _opponentPassed = false;
            boneyard.gameObject.SetActive(false);
            boneyardToHandDomino.SetActive(false);

            boneyardToHandDomino.GetComponent<Image>().sprite = DatabaseMaster.Instance.GetDominoTileBackSprite();
            
            _isDrawGame = isDrawGame;
            var gameState = isDrawGame ? GameMaster.Instance.DrawGameState : GameMaster.Instance.BlockGameState;
            _currentRound = gameState.CurrentRound;
            _playerScore = gameState.PlayerScore;
            _opponentScore = gameState.OpponentScore;
            UIMaster.Instance.UpdateScores(_playerScore, _opponentScore);

            // The full set has to exist before the Restore calls, since each of them finds its
            // tiles in _remainingDominoes by pips and removes them.
            ResetRemainingDominoes();
            RestorePlayerHand(gameState);
            RestoreOpponentHand(gameState);
            RestoreLineOfPlay(gameState);
            RestoreBoneyard(gameState);

            if (gameState.IsPlayerTurn)
                PlayerTurn();
            else
                OpponentTurn();
        }
        
        /// <summary>
        /// Same reset as StartNewGame but without clearing any saved state; the Save helpers skip
        /// turn, hand and line writes while _isTutorialGame is true.
        /// </summary>
        public void StartTutorial(bool isDrawGame)
        {
            _isTutorialGame = true;
            _tutorialHintShowed = false;
            
            boneyard.gameObject.SetActive(false);
            boneyardToHandDomino.SetActive(false);

            boneyardToHandDomino.GetComponent<Image>().sprite = DatabaseMaster.Instance.GetDominoTileBackSprite();
            
            _isDrawGame = isDrawGame;
            _currentRound = 0;
            _playerScore = 0;
            _opponentScore = 0;
            UIMaster.Instance.UpdateScores(_playerScore, _opponentScore);
            
            UIMaster.Instance.ShowGameStartPopup();

            StartTutorialRound();
        }

        /// <summary>
        /// Deals fixed tutorial hands, does not write the boneyard to the saved state, and always
        /// lets the opponent move first.
        /// </summary>
        private void StartTutorialRound()
        {
            _currentRound++;
            lineOfPlay.Setup(this);

            ResetRemainingDominoes();
            DrawPlayerHandTutorial();
            DrawOpponentHandTutorial();
            
            boneyard.Setup(this, _remainingDominoes);

            _playerPassed = false;
            _opponentPassed = false;
            
            SoundMaster.Instance.PlayRoundStart();

            OpponentTurn();
        }

        #endregion

        /// <summary>
        /// Restarts in the same mode and the same tutorial or normal variant as the game that is
        /// running.
        /// </summary>
        public void RestartGame()
        {
            StopGame();
            if (_isTutorialGame)
                StartTutorial(_isDrawGame);
            else
                StartNewGame(_isDrawGame);
        }

        /// <summary>
        /// Cancels the pending Invoke calls (StartOpponentTurn, PlayerTurn) so a stopped game takes
        /// no further delayed turn; running tweens are not touched.
        /// </summary>
        public void StopGame()
        {
            CancelInvoke();
        }

        #region Drawing the Dominoes

        /// <summary>
        /// Destroys the previous round's tile objects and instantiates one hidden DominoTile per
        /// entry from the database, in database order.
        /// </summary>
        private void ResetRemainingDominoes()
        {
            if (dominoTilesParent.childCount > 0)
            {
                // Destroy only takes effect at the end of the frame, so childCount stays the same
                // while this loop runs and every old child is visited.
                for (var i = 0; i < dominoTilesParent.childCount; i++)
                {
                    Destroy(dominoTilesParent.GetChild(i).gameObject);
                }
            }
            
            var dominoData = DatabaseMaster.Instance.GetAllDominoTileData();

            _remainingDominoes = new List<DominoTile>();

            for (var i = 0; i < dominoData.Count; i++)
            {
                var tile = Instantiate(dominoTilePrefab, dominoTilesParent).GetComponent<DominoTile>();
                tile.Setup(dominoData[i]);
                tile.Show(false);
                _remainingDominoes.Add(tile);
            }
            
        }
        
        /// <summary>
        /// Removing each picked tile before the next Random.Range call means the range shrinks by
        /// one each time and no tile is dealt twice.
        /// </summary>
        private void DrawPlayerHand()
        {
            var hand = new List<DominoTile>();
            for (var i = 0; i < 7; i++)
            {
                var randomIndex = Random.Range(0, _remainingDominoes.Count);
                var tile = _remainingDominoes[randomIndex];
                hand.Add(tile);
                SavePlayerTile(tile);
                _remainingDominoes.Remove(tile);
            }
            playerHand.Setup(this, hand);
        }

        /// <summary>
        /// Matches saved tiles to fresh instances by Pips1 and Pips2 in that order, so a saved 2-5
        /// only finds the instance set up as Pips1 2 and Pips2 5.
        /// </summary>
        private void RestorePlayerHand(GameState gameState)
        {
            var savedPlayerTiles = gameState.GetTilesInPlayerHand();
            var hand = new List<DominoTile>();
            for (var i = 0; i < savedPlayerTiles.Count; i++)
            {
                var savedTile = savedPlayerTiles[i];
                var tile = _remainingDominoes.FirstOrDefault(d => d.Pips1 == savedTile.Pips1 && d.Pips2 == savedTile.Pips2);
                hand.Add(tile);
                _remainingDominoes.Remove(tile);
            }
            playerHand.Setup(this, hand);
        }
        
        /// <summary>
        /// Deals a fixed seven-tile hand whose set depends on the mode; nothing is saved for the
        /// tutorial.
        /// </summary>
        private void DrawPlayerHandTutorial()
        {
            var hand = new List<DominoTile>();
            
            var playerTile = _remainingDominoes.FirstOrDefault(d => d.Pips1 == 0 && d.Pips2 == 1);
            var playerTile1 = _remainingDominoes.FirstOrDefault(d => d.Pips1 == 0 && d.Pips2 == 2);
            var playerTile2 = _remainingDominoes.FirstOrDefault(d => d.Pips1 == 3 && d.Pips2 == 6);
            var playerTile3 = _remainingDominoes.FirstOrDefault(d => d.Pips1 == 2 && d.Pips2 == 5);
            var playerTile4 = _remainingDominoes.FirstOrDefault(d => d.Pips1 == 1 && d.Pips2 == 2);
            var playerTile5 = _remainingDominoes.FirstOrDefault(d => d.Pips1 == 4 && d.Pips2 == 4);
            var playerTile6 = _remainingDominoes.FirstOrDefault(d => d.Pips1 == 5 && d.Pips2 == 5);
            
            // In a draw game the block-game picks are replaced before any tile is removed, so both
            // sets are looked up in the full pool.
            if (_isDrawGame)
            {
                playerTile = _remainingDominoes.FirstOrDefault(d => d.Pips1 == 0 && d.Pips2 == 2);
                playerTile1 = _remainingDominoes.FirstOrDefault(d => d.Pips1 == 1 && d.Pips2 == 3);
                playerTile2 = _remainingDominoes.FirstOrDefault(d => d.Pips1 == 4 && d.Pips2 == 4);
                playerTile3 = _remainingDominoes.FirstOrDefault(d => d.Pips1 == 0 && d.Pips2 == 6);
                playerTile4 = _remainingDominoes.FirstOrDefault(d => d.Pips1 == 5 && d.Pips2 == 5);
                playerTile5 = _remainingDominoes.FirstOrDefault(d => d.Pips1 == 4 && d.Pips2 == 6);
                playerTile6 = _remainingDominoes.FirstOrDefault(d => d.Pips1 == 2 && d.Pips2 == 6); 
            }
            
            hand.Add(playerTile);
            hand.Add(playerTile1);
            hand.Add(playerTile2);
            hand.Add(playerTile3);
            hand.Add(playerTile4);
            hand.Add(playerTile5);
            hand.Add(playerTile6);
            
            _remainingDominoes.Remove(playerTile);
            _remainingDominoes.Remove(playerTile1);
            _remainingDominoes.Remove(playerTile2);
            _remainingDominoes.Remove(playerTile3);
            _remainingDominoes.Remove(playerTile4);
            _remainingDominoes.Remove(playerTile5);
            _remainingDominoes.Remove(playerTile6);
            
            playerHand.Setup(this, hand);
        }

        /// <summary>
        /// Same random seven-tile deal as DrawPlayerHand, written to the opponent's saved hand
        /// instead.
        /// </summary>
        private void DrawOpponentHand()
        {
            var hand = new List<DominoTile>();
            for (var i = 0; i < 7; i++)
            {
                var randomIndex = Random.Range(0, _remainingDominoes.Count);
                var tile = _remainingDominoes[randomIndex];
                hand.Add(tile);
                SaveOpponentTile(tile);
                _remainingDominoes.Remove(tile);
            }
            opponentHand.Setup(this, hand);
        }
        
        private void RestoreOpponentHand(GameState gameState)
        {
            var savedOpponentTiles = gameState.GetTilesInOpponentHand();
            var hand = new List<DominoTile>();
            for (var i = 0; i < savedOpponentTiles.Count; i++)
            {
                var savedTile = savedOpponentTiles[i];
                var tile = _remainingDominoes.FirstOrDefault(d => d.Pips1 == savedTile.Pips1 && d.Pips2 == savedTile.Pips2);
                hand.Add(tile);
                _remainingDominoes.Remove(tile);
            }
            opponentHand.Setup(this, hand);
        }
        
        /// <summary>
        /// Deals four fixed tiles plus three random ones, seven in all; the first three fixed tiles
        /// are the ones StartOpponentTurn forces in the opening tutorial moves.
        /// </summary>
        private void DrawOpponentHandTutorial()
        {
            var hand = new List<DominoTile>();
            
            var opponentTile = _remainingDominoes.FirstOrDefault(d => d.Pips1 == 6 && d.Pips2 == 6);
            var opponentTile1 = _remainingDominoes.FirstOrDefault(d => d.Pips1 == 3 && d.Pips2 == 4);
            var opponentTile2 = _remainingDominoes.FirstOrDefault(d => d.Pips1 == 4 && d.Pips2 == 6);
            var opponentTile3 = _remainingDominoes.FirstOrDefault(d => d.Pips1 == 3 && d.Pips2 == 5);

            if (_isDrawGame)
            {
                opponentTile = _remainingDominoes.FirstOrDefault(d => d.Pips1 == 1 && d.Pips2 == 1);
                opponentTile1 = _remainingDominoes.FirstOrDefault(d => d.Pips1 == 3 && d.Pips2 == 5);
                opponentTile2 = _remainingDominoes.FirstOrDefault(d => d.Pips1 == 1 && d.Pips2 == 5);
                opponentTile3 = _remainingDominoes.FirstOrDefault(d => d.Pips1 == 6 && d.Pips2 == 6);
            }
            
            hand.Add(opponentTile);
            hand.Add(opponentTile1);
            hand.Add(opponentTile2);
            hand.Add(opponentTile3);
            
            _remainingDominoes.Remove(opponentTile);
            _remainingDominoes.Remove(opponentTile1);
            _remainingDominoes.Remove(opponentTile2);
            _remainingDominoes.Remove(opponentTile3);
            
            // The random tiles come from the pool left after both fixed hands are removed, so they
            // cannot duplicate a tutorial tile.
            for (int i = 0; i < 3; i++)
            {
                var randomIndex = Random.Range(0, _remainingDominoes.Count);
                var tile = _remainingDominoes[randomIndex];
                hand.Add(tile);
                _remainingDominoes.Remove(tile);
            }
            
            opponentHand.Setup(this, hand);
            
            // Reset here so every tutorial round starts its scripted opponent moves from the first
            // one.
            _tutorialOpponentMoveCount = 0;
        }
        
        /// <summary>
        /// Pulls the saved line-of-play tiles from the pool in saved order and lets LineOfPlay
        /// rebuild their placement from the same saved state.
        /// </summary>
        private void RestoreLineOfPlay(GameState gameState)
        {
            var lineOfPlayDominoes = new List<DominoTile>();
            var savedDominoTiles = gameState.GetTilesInLineOfPlay();
            
            for (int i = 0; i < savedDominoTiles.Count; i++)
            {
                var savedTile = savedDominoTiles[i];
                var tile = _remainingDominoes.FirstOrDefault(d => d.Pips1 == savedTile.Pips1 && d.Pips2 == savedTile.Pips2);
                lineOfPlayDominoes.Add(tile);
                _remainingDominoes.Remove(tile);
            }
            lineOfPlay.Restore(this, gameState, lineOfPlayDominoes);
        }

        /// <summary>
        /// Runs after hands and line have taken their tiles; the boneyard gets its own list built
        /// from the saved entries, not the pool itself.
        /// </summary>
        private void RestoreBoneyard(GameState gameState)
        {
            var boneyardData = gameState.GetTilesInBoneyard();
            var boneyardDominoes = new List<DominoTile>();
            
            for (int i = 0; i < boneyardData.Count; i++)
            {
                var savedBoneyardTile = boneyardData[i];
                var tile = _remainingDominoes.FirstOrDefault(d => d.Pips1 == savedBoneyardTile.Pips1 && d.Pips2 == savedBoneyardTile.Pips2);
                boneyardDominoes.Add(tile);
                _remainingDominoes.Remove(tile);
            }

            boneyard.Setup(this, boneyardDominoes);
        }
        
        #endregion
        
        #region Game Flow
        
        /// <summary>
        /// Records the turn first, so a save made now continues with the player even if the round
        /// then ends.
        /// </summary>
        private void PlayerTurn()
        {
            SaveTurn(true);
            opponentHand.Activate(false);
            GameEvents.OnNewTurnStarted(true);

            if (_playerPassed && _opponentPassed)
            {
                EndRound();
                return;
            }

            ShowMessage(GamePlayMessage.PlayerName);

            // With an empty line any tile may open the round, so the whole hand is enabled.
            if (lineOfPlay.IsEmpty())
            {
                playerHand.Activate(true);
                return;
            }

            var leftEdgeFreePips = lineOfPlay.LineOfPlayData.leftEdgeDominoPlacementData.FreePips;
            var rightEdgeFreePips = lineOfPlay.LineOfPlayData.rightEdgeDominoPlacementData.FreePips;
            // ActivateByPips is given both free edge values and its result tells whether any tile
            // in the hand was enabled.
            if (playerHand.ActivateByPips(leftEdgeFreePips, rightEdgeFreePips))
            {
                _playerPassed = false;
            }
            else
            {
                // No playable tile: in a draw game with tiles left the boneyard popup opens and
                // the turn waits for PlayerChoseTileFromBoneyard; otherwise the player passes.
                if (_isDrawGame && boneyard.VisibleDominoes() > 0)
                {
                    boneyard.gameObject.SetActive(true);

                    if (_isTutorialGame && !_tutorialHintShowed)
                    {
                        _tutorialHintShowed = true;
                        UIMaster.Instance.ShowTutorialHint(true);
                    }
                }
                else
                {
                    _playerPassed = true;
                    // In the tutorial the first pass waits for the continue request instead of
                    // moving straight to the opponent.
                    if (_isTutorialGame && !_tutorialHintShowed)
                    {
                        _tutorialHintShowed = true;
                        GameEvents.ContinueTutorialRequested += HandleContinueTutorialRequest;
                        UIMaster.Instance.ShowTutorialHint(false);
                        return;
                    }
                    OpponentTurn();
                }
            }
        }
        
        /// <summary>
        /// Unsubscribes before acting so one continue request moves the game to the opponent only
        /// once.
        /// </summary>
        private void HandleContinueTutorialRequest(object sender, System.EventArgs e)
        {
            GameEvents.ContinueTutorialRequested -= HandleContinueTutorialRequest;
            OpponentTurn();
        }

        /// <summary>
        /// Animates a tile back from the world origin to the player hand over 0.2 seconds, then
        /// adds the chosen tile in the tween's OnComplete.
        /// </summary>
        public void PlayerChoseTileFromBoneyard(DominoTile tile)
        {
            boneyardToHandDomino.transform.position = Vector3.zero;
            boneyardToHandDomino.SetActive(true);
            
            SoundMaster.Instance.PlayDrawFromBoneyard();
            
            boneyardToHandDomino.transform.DOMove(playerHand.transform.position, 0.2f).SetEase(Ease.OutSine).OnComplete(() =>
            {
                boneyardToHandDomino.SetActive(false);
                AddTileToPlayerHand(tile);
            });

            // This check runs right away, before the tween finishes, so the popup can close as
            // soon as its last tile is taken.
            if (boneyard.VisibleDominoes() == 0)
            {
                boneyard.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// After each draw the hand is rechecked: a playable tile closes the boneyard, an empty
        /// boneyard turns the turn into a pass, and otherwise the popup stays open for another
        /// draw.
        /// </summary>
        private void AddTileToPlayerHand(DominoTile tile)
        {
            playerHand.AddTile(tile);
            SavePlayerTile(tile);
            
            var leftEdgeFreePips = lineOfPlay.LineOfPlayData.leftEdgeDominoPlacementData.FreePips;
            var rightEdgeFreePips = lineOfPlay.LineOfPlayData.rightEdgeDominoPlacementData.FreePips;
            if (playerHand.ActivateByPips(leftEdgeFreePips, rightEdgeFreePips))
            {
                _playerPassed = false;
                boneyard.gameObject.SetActive(false);
                return;
            }

            if (boneyard.VisibleDominoes() != 0) return;
            
            _playerPassed = true;
            OpponentTurn();
        }

        /// <summary>
        /// Hands control to the opponent: the player's tiles are disabled and the actual move waits
        /// 2 seconds through Invoke, which StopGame can cancel.
        /// </summary>
        private void OpponentTurn()
        {
            SaveTurn(false);
            playerHand.Activate(false);
            opponentHand.Activate(true);
            ShowMessage(GamePlayMessage.OpponentName);
            GameEvents.OnNewTurnStarted(false);
            Invoke(nameof(StartOpponentTurn), 2f);
        }

        /// <summary>
        /// Picks a tile for the opponent, any tile on an empty line, or one fitting a free edge,
        /// then plays, draws or passes.
        /// </summary>
        private void StartOpponentTurn()
        {
            ShowMessage(GamePlayMessage.OpponentName);

            if (_playerPassed && _opponentPassed)
            {
                EndRound();
                return;
            }

            var chosenTile = lineOfPlay.IsEmpty() ? opponentHand.ChooseRandomTile() : opponentHand.ChooseTileByPips(
                lineOfPlay.LineOfPlayData.leftEdgeDominoPlacementData.FreePips,
                lineOfPlay.LineOfPlayData.rightEdgeDominoPlacementData.FreePips);
            
            // The first three tutorial moves are forced by passing the pips of the fixed tutorial
            // tiles, e.g. a block-game tutorial opens with 6-6, then 3-4, then 4-6.
            if (_isTutorialGame && _tutorialOpponentMoveCount < 3)
            {
                switch (_tutorialOpponentMoveCount)
                {
                    case 0:
                        chosenTile = _isDrawGame ? opponentHand.ChooseTileByPips(1, 1) : opponentHand.ChooseTileByPips(6, 6);
                        _tutorialOpponentMoveCount += 1;
                        break;
                    case 1:
                        chosenTile = _isDrawGame ? opponentHand.ChooseTileByPips(3, 5) : opponentHand.ChooseTileByPips(3, 4);
                        _tutorialOpponentMoveCount += 1;
                        break;
                    case 2:
                        chosenTile = _isDrawGame ? opponentHand.ChooseTileByPips(1, 5) : opponentHand.ChooseTileByPips(4, 6);
                        _tutorialOpponentMoveCount += 1;
                        break;
                }
            }
            
            // After placing, this method does not pass the turn itself; DominoTilePlaced does that
            // when it is called with the hand that played.
            if (chosenTile != null)
            {
                _opponentPassed = false;
                lineOfPlay.PlaceNextDominoTile(chosenTile, opponentHand, false);
            }
            else
            {
                if (_isDrawGame && boneyard.VisibleDominoes() > 0)
                {
                    OpponentDrawsFromBoneyard();
                }
                else
                {
                    // A pass hands back to PlayerTurn after 2 seconds; if the player had also
                    // passed, that turn ends the round.
                    ShowMessage(GamePlayMessage.OpponentPass);
                    _opponentPassed = true;
                    Invoke(nameof(PlayerTurn), 2f);
                }
            }
            
        }

        /// <summary>
        /// Takes a random boneyard tile, animates it into the opponent hand over 0.4 seconds, saves
        /// it, and retries the opponent's turn after 1 second, so the opponent keeps drawing until
        /// it can play or the boneyard is empty.
        /// </summary>
        private void OpponentDrawsFromBoneyard()
        {
            ShowMessage(GamePlayMessage.OpponentDrawsFromBoneyard);
            var tileFromBoneyard = boneyard.GetRandomTile();
            
            boneyardToHandDomino.transform.position = opponentBoneyardDominoPosition.position;
            boneyardToHandDomino.SetActive(true);
            SoundMaster.Instance.PlayDrawFromBoneyard();
            
            boneyardToHandDomino.transform.DOMove(opponentHand.transform.position, 0.4f).SetEase(Ease.InQuad).OnComplete(() =>
            {
                boneyardToHandDomino.SetActive(false);
                opponentHand.AddTile(tileFromBoneyard);
                SaveOpponentTile(tileFromBoneyard);
                Invoke(nameof(StartOpponentTurn), 1f);
            });
        }

        /// <summary>
        /// Scores the round from the pips left in both hands, shows the results, and settles the
        /// game once a side reaches 100.
        /// </summary>
        private void EndRound()
        {
            var roundResults = new RoundResults();
            roundResults.GameWinner = Winner.Undecided;
            roundResults.CurrentRound = _currentRound;
            roundResults.PreviousPlayerScore = _playerScore;
            roundResults.PreviousOpponentScore = _opponentScore;
            roundResults.PlayerTiles = playerHand.GetAllTiles();
            roundResults.OpponentTiles = opponentHand.GetAllTiles();
            
            var playerPips = GetAllPipsFromTiles(roundResults.PlayerTiles);
            var opponentPips = GetAllPipsFromTiles(roundResults.OpponentTiles);
            // The lower total wins the round and scores the loser's pips; a tie goes to the
            // player, e.g. player 9 against opponent 12 gives the player 12 points.
            if (playerPips <= opponentPips)
            {
                _playerScore += opponentPips;
                roundResults.RoundWinner = Winner.Player;
            }
            else
            {
                _opponentScore += playerPips;
                roundResults.RoundWinner = Winner.Opponent;
            }

            roundResults.CurrentPlayerScore = _playerScore;
            roundResults.CurrentOpponentScore = _opponentScore;
            
            // A player win pays 200 minus the opponent's score, e.g. 40 gives 160 coins, and pays
            // 1000 when the opponent has no points at all.
            if (_playerScore >= 100)
            {
                roundResults.GameWinner = Winner.Player;
                var coinsEarned = 200 - _opponentScore;
                if (_opponentScore == 0) coinsEarned = 1000;
                GameMaster.Instance.ClearGameState(_isDrawGame);
                GameMaster.Instance.AddPlayerCoins(coinsEarned);
                roundResults.CoinsEarned = coinsEarned;
            }
            else if (_opponentScore >= 100)
            {
                // A loss still pays the player's own score in coins, e.g. 65 points gives 65
                // coins.
                roundResults.GameWinner = Winner.Opponent;
                var coinsEarned = _playerScore;
                GameMaster.Instance.ClearGameState(_isDrawGame);
                GameMaster.Instance.AddPlayerCoins(coinsEarned);
                roundResults.CoinsEarned = coinsEarned;
            }

            // The tutorial marks the result as Tutorial even when a score passed 100, so the
            // results screen gets Winner.Tutorial.
            if (_isTutorialGame)
            {
                roundResults.GameWinner = Winner.Tutorial;
            }
                
            SoundMaster.Instance.PlayResults();
            UIMaster.Instance.ShowRoundResults(roundResults);
        }

        /// <summary>
        /// Adds both halves of every tile, so 3-4 and 6-6 give 19; an empty hand gives 0.
        /// </summary>
        private int GetAllPipsFromTiles(List<DominoTile> tiles)
        {
            if (tiles.Count == 0)
                return 0;
            return tiles.Sum(t => t.Pips1 + t.Pips2);
        }
        
        #endregion
        
        #region External Calls

        /// <summary>
        /// Places the tile from the player hand; LineOfPlay decides which edge it joins.
        /// </summary>
        public void PlayerSelectedDominoTile(DominoTile tile)
        {
            lineOfPlay.PlaceNextDominoTile(tile, playerHand, true);
        }
        
        /// <summary>
        /// Emptying a hand ends the round right away; otherwise the turn passes to the other side,
        /// chosen by comparing the hand reference with playerHand.
        /// </summary>
        public void DominoTilePlaced(Hand hand)
        {
            if (hand.GetAllTiles().Count == 0)
            {
                EndRound();
                return;
            }

            if (hand == playerHand)
                OpponentTurn();
            else
                PlayerTurn();
        }
        
        #endregion
        
        #region UI

        /// <summary>
        /// Hides all four banners first so only the requested one is shown; a value not in the
        /// switch leaves every banner hidden.
        /// </summary>
        private void ShowMessage(GamePlayMessage message)
        {
            messagePlayerName.SetActive(false);
            messageOpponentName.SetActive(false);
            messageOpponentPass.SetActive(false);
            messageOpponentDrawsFromBoneyard.SetActive(false);
            switch (message)
            {
                case GamePlayMessage.PlayerName:
                    messagePlayerName.SetActive(true);
                    break;
                case GamePlayMessage.OpponentName:
                    messageOpponentName.SetActive(true);
                    break;
                case GamePlayMessage.OpponentPass:
                    messageOpponentPass.SetActive(true);
                    break;
                case GamePlayMessage.OpponentDrawsFromBoneyard:
                    messageOpponentDrawsFromBoneyard.SetActive(true);
                    break;
            }
        }
        
        #endregion

        #region Save

        /// <summary>
        /// Saves round number and both scores to the state of the current mode; only called when a
        /// new round starts.
        /// </summary>
        private void SaveRoundValues()
        {
            if (_isDrawGame)
                GameMaster.Instance.DrawGameState.SetRoundValues(_currentRound, _playerScore, _opponentScore);
            else
                GameMaster.Instance.BlockGameState.SetRoundValues(_currentRound, _playerScore, _opponentScore);
        }

        /// <summary>
        /// Each Save helper writes to DrawGameState or BlockGameState by _isDrawGame, and this one
        /// and the hand and line helpers write nothing during a tutorial.
        /// </summary>
        private void SaveTurn(bool isPlayerTurn)
        {
            if (_isTutorialGame) return;
            if (_isDrawGame)
                GameMaster.Instance.DrawGameState.SetPlayerTurn(isPlayerTurn);
            else
                GameMaster.Instance.BlockGameState.SetPlayerTurn(isPlayerTurn);
        }
        
        private void SavePlayerTile(DominoTile playerTile)
        {
            if (_isTutorialGame) return;
            if (_isDrawGame)
                GameMaster.Instance.DrawGameState.SetDominoTileToPlayerHand(playerTile.Pips1, playerTile.Pips2);
            else
                GameMaster.Instance.BlockGameState.SetDominoTileToPlayerHand(playerTile.Pips1, playerTile.Pips2);
        }
        
        private void SaveOpponentTile(DominoTile opponentTile)
        {
            if (_isTutorialGame) return;
            if (_isDrawGame)
                GameMaster.Instance.DrawGameState.SetDominoTileToOpponentHand(opponentTile.Pips1, opponentTile.Pips2);
            else
                GameMaster.Instance.BlockGameState.SetDominoTileToOpponentHand(opponentTile.Pips1, opponentTile.Pips2);
        }
        
        /// <summary>
        /// Has no tutorial check of its own; the tutorial round never calls it.
        /// </summary>
        private void SaveBoneyardTile(DominoTile boneyardTile)
        {
            if (_isDrawGame)
                GameMaster.Instance.DrawGameState.SetDominoTileToBoneyard(boneyardTile.Pips1, boneyardTile.Pips2);
            else
                GameMaster.Instance.BlockGameState.SetDominoTileToBoneyard(boneyardTile.Pips1, boneyardTile.Pips2);
        }

        /// <summary>
        /// Saves the placed tile with its position and rotation together with the updated line
        /// data, so a continued game rebuilds the line exactly as laid out.
        /// </summary>
        public void SaveLineOfPlayTile(LineOfPlayData lopData, int pips1, int pips2, Vector3 position, Quaternion rotation)
        {
            if (_isTutorialGame) return;
            if (_isDrawGame)
            {
                GameMaster.Instance.DrawGameState.SetDominoTileToLineOfPlay(pips1, pips2, position, rotation);
                GameMaster.Instance.DrawGameState.SetLineOfPlayData(lopData);
            }
            else
            {
                GameMaster.Instance.BlockGameState.SetDominoTileToLineOfPlay(pips1, pips2, position, rotation);
                GameMaster.Instance.BlockGameState.SetLineOfPlayData(lopData);
            }
        }
        
        #endregion
    }
}
