/*
 * Handles the end-of-round side of the classic bubble game: danger and game-over detection, the
 * paid or free rescue, a role animation that clears the top row, level-completion checks, star and
 * coin scoring, and the back key. CheckGameOver reads bubble heights in ExsitBubble and sets
 * ClassicGameConfig flags (willOver, usingSaveMe, hasUsedSaveMe) that SaveMe, SaveMeComplete and
 * UnSaveMe later change, so those flags decide whether a low bubble warns, waits or ends the game.
 * ReindeerScaleComplete moves bubbles into RemoveList and FallList, and ReadyLevelUp stays false
 * until those lists and the grid are empty.
 */
namespace Assets.Scripts.Component.Page {
    using Assets.Scripts.Component.Element;
    using Assets.Scripts.Component.Popup;
    using Assets.Scripts.Data;
    using Assets.Scripts.Util;
    using DG.Tweening;
    using UnityEngine;
    using UnityEngine.UI;

    public partial class ClassicGamePage : BaseGamePage {
        /// <summary>
        /// Adds one coin, saves it at once under the "PlayerData" key, and spawns a floating "+1"
        /// at the coin label; moneyEle is given a target number rather than a direct value.
        /// </summary>
        public void GetCoin() {
            PlayerData.Instance.Coins++;
            moneyEle.tarNumber = PlayerData.Instance.Coins;
            GameRoot.Instance.DataSave("PlayerData");
            ScoreUpEle coinUp = frontContainer.gameObject.AddGo("GetCoinUp", string.Empty).AddComponent<ScoreUpEle>();
            coinUp.Initialize_CoinAdd("+1", moneyEle.numberLabel.gameObject.transform.position);
        }

        private void bubbleLyrDownComplete() {
            bubbleLyrNeedDown = false;
        }

        private void CheckGameOver() {
            if (addBubble) {
                return;
            }
            if (moveDown) {
                return;
            }
            // Every exit below uses the bubble's height plus the container's offset, so the same
            // bubble can change state as the container scrolls.
            endThisCheck = false;
            dangrousLineGo.GetComponent<JiGuangEle>().playLineEffect = false;
            moveDownCheck = true;
            // Rows are scanned from the bottom, and each branch breaks after the first bubble
            // found, so only the leftmost bubble of the lowest occupied row decides the outcome.
            // Example: bubble y -200 with container y 100 gives -100, which passes -70 but not
            // -170, so the role turns nervous.
            for (int row = GRID_Y_SIZE - 1; row >= 0; row--) {
                for (int col = 0; col < GRID_X_SIZE; col++) {
                    if (ExsitBubble[row][col] != null) {
                        endThisCheck = true;
                        if (ExsitBubble[row][col].transform.localPosition.y + gameObjContainer.transform.localPosition.y <= -170f) {
                            // The first crossing of -170 only moves to WillOver and returns; the
                            // game ends on a later call, once willOver is set and no rescue is
                            // running.
                            if (!ClassicGameConfig.willOver && !ClassicGameConfig.usingSaveMe) {
                                ClassicGameConfig.gameState = GameState.WillOver;
                                ClassicGameConfig.willOver = true;
                                return;
                            }
                            // While a rescue is in progress, a bubble below the line is ignored
                            // until SaveMeComplete clears usingSaveMe.
                            if (ClassicGameConfig.usingSaveMe) {
                                return;
                            }
                            ClassicGameConfig.gameState = GameState.GameOver;
                            rolePlayEle.ChangeStyle(RoundyState.Fail);
                            if (CommonSetting.Instance.IsSound) {
                                AudioSource.PlayClipAtPoint(Res.AudioClips["roundyCry"], gameContainer.transform.position);
                            }
                            endThisCheck = true;
                            if (nextSprite != null) {
                                nextSprite.gameObject.SetActive(false);
                                Destroy(nextSprite);
                            }
                            break;
                        }
                        if (ExsitBubble[row][col].transform.localPosition.y + gameObjContainer.transform.localPosition.y <= -70f) {
                            moveDownCheck = false;
                            dangrousLineGo.GetComponent<JiGuangEle>().playLineEffect = true;
                            rolePlayEle.ChangeStyle(RoundyState.Nervous);
                            break;
                        }
                        rolePlayEle.ChangeStyle(RoundyState.Idle);
                        // Above -70 the role is calm, but a bubble at or below 330 still blocks
                        // the move-down below; only a higher bubble, or an empty grid, leaves
                        // moveDownCheck true.
                        if (ExsitBubble[row][col].transform.localPosition.y + gameObjContainer.transform.localPosition.y <= 330f) {
                            moveDownCheck = false;
                        }
                        break;
                    }
                }
                if (endThisCheck || !moveDownCheck) {
                    break;
                }
            }
            // After a rescue has been used once, a high enough grid starts a move-down from the
            // container's current height, with the shot counters reset.
            if (moveDownCheck && ClassicGameConfig.hasUsedSaveMe) {
                shootNum = 0;
                unAddNum = 24;
                moveDown = true;
                nowPositionY = gameObjContainer.transform.localPosition.y;
            }
        }

        public void SaveMe() {
            // Cost is 100 times useSaveTime and doubles after each paid use: 100, then 200, then
            // 400. The free first rescue does not double it.
            if (isFirstSavemeFree || PlayerData.Instance.Coins >= 100 * ClassicGameConfig.useSaveTime) {
                if (isFirstSavemeFree) {
                    isFirstSavemeFree = false;
                } else {
                    int cost = 100 * ClassicGameConfig.useSaveTime;
                    PlayerData.Instance.Coins -= cost;
                    moneyEle.tarNumber = PlayerData.Instance.Coins;
                    ClassicGameConfig.useSaveTime *= 2;
                }
                ClassicGameConfig.popupSaveTip = false;
                ClassicGameConfig.willOver = false;
                ClassicGameConfig.gameState = GameState.Playing;
                usingProtoSave = true;
                ClassicGameConfig.usingSaveMe = true;
                ClassicGameConfig.hasUsedSaveMe = true;
                ClassicGameConfig.useSaveCount++;
            } else {
                ClassicGameConfig.gameState = GameState.Playing;
                ClassicGameConfig.usingSaveMe = false;
            }
            BaseGamePage.Current.enabled = true;
        }

        /// <summary>
        /// Ends the grace period during which CheckGameOver ignores bubbles below the game-over
        /// line.
        /// </summary>
        public void SaveMeComplete() {
            ClassicGameConfig.usingSaveMe = false;
        }

        public void UnSaveMe() {
            ClassicGameConfig.gameState = GameState.Playing;
            ClassicGameConfig.usingSaveMe = false;
            BaseGamePage.Current.enabled = true;
        }

        /// <summary>
        /// First link in a chain of two one-second scale tweens; the last one calls
        /// ReindeerScaleComplete.
        /// </summary>
        public void ReindeerScaleStep1Complete() {
            roleGo.transform.DOScale(0.56f, 1f).OnComplete(ReindeerScaleStep2Complete);
        }

        public void ReindeerScaleStep2Complete() {
            roleGo.transform.DOScale(0.62f, 1f).OnComplete(ReindeerScaleComplete);
        }

        public void ReindeerScaleComplete() {
            if (CommonSetting.Instance.IsSound) {
                AudioSource.PlayClipAtPoint(Res.AudioClips["ele"], gameContainer.transform.position);
            }
            electricEffectStart = true;
            // The loop starts and stops at row 0, so only the top row is cleared.
            for (int row = 0; row >= 0; row--) {
                for (int col = 0; col < GRID_X_SIZE; col++) {
                    if (ExsitBubble[row][col] != null) {
                        ExsitBubble[row][col].GetComponent<BubbleEle>().state = BubbleState.WillFall;
                        ExsitBubble[row][col].GetComponent<BubbleEle>().effect = true;
                        RemoveList.Add(ExsitBubble[row][col]);
                        ExsitBubble[row][col] = null;
                    }
                }
            }
            // Bubbles left hanging by the cleared row are moved from the grid into FallList and
            // added to totalFallCount.
            fallKindNeighbors = CheckFallBobble();
            if (fallKindNeighbors != null) {
                for (int i = 0; i < fallKindNeighbors.Count; i++) {
                    int gridX = fallKindNeighbors[i].GetComponent<BubbleEle>().newGridX;
                    int gridY = fallKindNeighbors[i].GetComponent<BubbleEle>().gridY;
                    if (ExsitBubble[gridX][gridY] != null) {
                        FallList.Add(ExsitBubble[gridX][gridY]);
                        ExsitBubble[gridX][gridY] = null;
                    }
                }
                totalFallCount += fallKindNeighbors.Count;
            }
            // Firing is allowed again only once the clearing has been queued.
            isFireForbiddenByRole = false;
        }

        /// <summary>
        /// True only when nothing is in flight, both removal lists are empty, no iron-ball falls
        /// are counted, and every grid cell is empty.
        /// </summary>
        private bool ReadyLevelUp() {
            if (checkBubble != null) {
                return false;
            }
            if (RemoveList.Count > 0) {
                return false;
            }
            if (FallList.Count > 0) {
                return false;
            }
            if (fireIronball && totalFallCount > 0) {
                return false;
            }
            for (int row = 0; row < GRID_Y_SIZE; row++) {
                for (int col = 0; col < GRID_X_SIZE; col++) {
                    if (ExsitBubble[row][col] != null) {
                        return false;
                    }
                }
            }
            return true;
        }

        private void SetData(bool levelPass) {
            // Score and BonusScore are combined for both the record and the star thresholds;
            // levelPass does not affect either.
            if (CurSceneLevelData.Score + CurSceneLevelData.BonusScore > CurSceneLevelData.HighScore) {
                CurSceneLevelData.HighScore = CurSceneLevelData.Score + CurSceneLevelData.BonusScore;
                CurSceneLevelData.IsNewRecord = true;
            } else {
                CurSceneLevelData.IsNewRecord = false;
            }
            int stars;
            // Example: totalBubbleScore 1000 with starRate 0.3, 0.6 and 0.9 gives cut-offs of 300,
            // 600 and 900, so a total of 700 earns 2 stars.
            if (CurSceneLevelData.Score + CurSceneLevelData.BonusScore < totalBubbleScore * starRate[0]) {
                stars = 0;
            } else if (CurSceneLevelData.Score + CurSceneLevelData.BonusScore < totalBubbleScore * starRate[1]) {
                stars = 1;
            } else if (CurSceneLevelData.Score + CurSceneLevelData.BonusScore < totalBubbleScore * starRate[2]) {
                stars = 2;
            } else {
                stars = 3;
            }
            CurSceneLevelData.StarNum = stars;
            CurSceneLevelData.GetCoin = 0;
            // Coins are paid only on a pass, 10 for each star above the previous best: going from
            // 1 to 3 stars pays 20 and raises MaxStarNum to 3.
            if (levelPass) {
                if (CurSceneLevelData.StarNum > CurSceneLevelData.MaxStarNum) {
                    CurSceneLevelData.GetCoin = (CurSceneLevelData.StarNum - CurSceneLevelData.MaxStarNum) * 10;
                    CurSceneLevelData.MaxStarNum = CurSceneLevelData.StarNum;
                } else {
                    CurSceneLevelData.GetCoin = 0;
                }
            }
        }

        protected override void Update() {
            base.Update();
            if (Input.GetKeyDown(KeyCode.Escape)) {
                // An open MousePanel instance is found by its clone name and gets the Escape key
                // first; otherwise the pause popup opens, but only while GameRoot reports the "UI"
                // layer.
                go_mousepanel = GameObject.Find("MousePanel(Clone)");
                if (go_mousepanel != null) {
                    go_mousepanel.GetComponent<MousePanel>().BackKeyPressed();
                } else if (GameRoot.Instance != null && GameRoot.Instance.CurLayer == "UI") {
                    PausePop.Instance.Show(false);
                }
            }
        }
    }
}
