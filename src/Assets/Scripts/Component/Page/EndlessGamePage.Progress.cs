/*
 * Handles progression in the endless-mode game page: awarding coins, raising difficulty after
 * enough shots, checking how low the bubble grid has sunk, recording high scores and per-frame
 * input. UpDifficult changes shared EndlessGameConfig values and the instance downSpeed, so each
 * step builds on the last. CheckGameOver shares flags with the rest of the page (addBubble,
 * moveDown, checkAllIn, beDangrous) that decide whether the grid container starts moving down.
 */
using Assets.Scripts.Component.Element;
using Assets.Scripts.Component.Popup;
using Assets.Scripts.Data;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Assets.Scripts.Util;

namespace Assets.Scripts.Component.Page
{
    public partial class EndlessGamePage : BaseGamePage
    {
        public void GetCoin()
        {
            PlayerData.Instance.Coins += 1;
            // The money display gets the new total as its target, and the data is saved after
            // every single coin.
            moneyEle.tarNumber = PlayerData.Instance.Coins;
            GameRoot.Instance.DataSave("PlayerData");

            // A floating "+1" is spawned in the front container at the money label's position.
            ScoreUpEle scoreUp = frontContainer.gameObject.AddGo("GetCoinUp").AddComponent<ScoreUpEle>();
            scoreUp.Initialize_CoinAdd("+1", moneyEle.numberLabel.gameObject.transform.position);
        }

        void UpDifficult()
        {
            // Nothing changes until shootNum reaches the threshold, and resetting it to 0 restarts
            // the count for the next step.
            if (shootNum >= EndlessGameConfig.UpDifficult)
            {
                shootNum = 0;
                ++EndlessGameConfig.Difficult;

                // The floor check runs before subtracting, so 22 becomes 17 and the value can end
                // just under 20.
                if (EndlessGameConfig.probabilitySame > 20) EndlessGameConfig.probabilitySame -= 5;
                if (EndlessGameConfig.probabilityNoHand > 20) EndlessGameConfig.probabilityNoHand -= 2;
                // Speed grows by 0.6 up to 6, then by 0.3 up to 9; for example 5.7 clamps to 6,
                // the next step gives 6.3, and 8.9 clamps to 9.
                if (downSpeed < 6)
                {
                    if (downSpeed + 6 * 0.1 < 6) downSpeed += 6 * 0.1f;
                    else downSpeed = 6;
                }
                else
                {
                    if (downSpeed + 3 * 0.1f < 9) downSpeed += 3 * 0.1f;
                    else downSpeed = 9;
                }
                // Difficult is already incremented here, so air drops at Difficult 3, 7, 11, and
                // colours and wood rise at 2, 5, 8.
                if (EndlessGameConfig.probabilityAir > 3 && (EndlessGameConfig.Difficult + 1) % 4 == 0) EndlessGameConfig.probabilityAir -= 1;
                if ((EndlessGameConfig.Difficult + 1) % 3 == 0 && EndlessGameConfig.bubbleTypeColor < 9) ++EndlessGameConfig.bubbleTypeColor;
                if ((EndlessGameConfig.Difficult + 1) % 3 == 0 && EndlessGameConfig.probabilityWood < 5) ++EndlessGameConfig.probabilityWood;
            }
        }

        void CheckGameOver()
        {
            // Skipped while a bubble is being added or the grid is already moving down.
            if (addBubble || moveDown) return;

            beDangrous = false;
            endThisCheck = false;
            playLineEffect = false;
            dangrousLineGo.GetComponent<JiGuangEle>().playLineEffect = false;

            // Starts true and is cleared by danger or by a low bubble, so the grid moves down only
            // when the lowest bubble sits above 300.
            moveDownCheck = true;

            // Until the grid is fully in, the first top-row bubble at or below 325 sets checkAllIn
            // and calls HandNewBubble just once.
            if (!checkAllIn)
            {
                for (int j = 0; j < GRID_X_SIZE; j++)
                {
                    if (ExsitBubble[0][j] != null)
                    {
                        if (ExsitBubble[0][j].GetComponent<BubbleEle>().gridX * -40 + gameObjContainer.transform.localPosition.y <= 325)
                        {
                            checkAllIn = true;
                            HandNewBubble();
                            break;
                        }
                    }
                }
            }

            // Rows are scanned bottom-up and each row stops at its first bubble, so the lowest
            // occupied row normally decides the outcome.
            for (int i = GRID_Y_SIZE - 1; i >= 0; i--)
            {
                for (int j = 0; j < GRID_X_SIZE; j++)
                {
                    if (ExsitBubble[i][j] != null)
                    {
                        // Height is local y plus container y: at or below -170 ends the game, at
                        // or below -70 is danger; for example -100 is danger.
                        if (ExsitBubble[i][j].transform.localPosition.y + gameObjContainer.transform.localPosition.y <= -170)
                        {
                            EndlessGameConfig.gameState = GameState.GameOver;

                            rolePlayEle.ChangeStyle(RoundyState.Fail);

                            endThisCheck = true;
                            // The next-bubble preview is hidden and destroyed so it isn't shown
                            // after game over.
                            if (nextSprite != null)
                            {
                                nextSprite.gameObject.SetActive(false);
                                Destroy(nextSprite);
                            }
                            break;
                        }
                        else if (ExsitBubble[i][j].transform.localPosition.y + gameObjContainer.transform.localPosition.y <= -70)
                        {
                            beDangrous = true;
                            moveDownCheck = false;
                            playLineEffect = true;
                            dangrousLineGo.GetComponent<JiGuangEle>().playLineEffect = true;
                            rolePlayEle.ChangeStyle(RoundyState.Nervous);
                            endThisCheck = true;
                            break;
                        }
                        else
                        {
                            rolePlayEle.ChangeStyle(RoundyState.Idle);

                            if (ExsitBubble[i][j].transform.localPosition.y + gameObjContainer.transform.localPosition.y <= 300) moveDownCheck = false;
                            break;
                        }
                    }

                }

                if (endThisCheck) break;

                if (!moveDownCheck) break;
            }

            if (moveDownCheck)
            {
                moveDown = true;
                nowPositionY = gameObjContainer.transform.localPosition.y;
            }


        }

        void SetData()
        {
            // A tie with the high score does not count as a new record.
            if (PlayerData.Instance.Score + PlayerData.Instance.BonusScore > PlayerData.Instance.HighScore)
            {
                PlayerData.Instance.HighScore = PlayerData.Instance.Score + PlayerData.Instance.BonusScore;
                PlayerData.Instance.IsNewRecord = true;
            }
            else
            {
                PlayerData.Instance.IsNewRecord = false;
            }
        }

        protected override void Update()
        {
            base.Update();

            if (UnityEngine.Input.GetKeyDown(KeyCode.Escape))
            {
                // The mouse panel handles the back key if it exists; otherwise pause opens only
                // when the current layer is "UI".
                go_mousepanel = GameObject.Find("MousePanel(Clone)");
                if (go_mousepanel != null)
                {
                    //监听到返回按钮
                    go_mousepanel.GetComponent<MousePanel>().BackKeyPressed();
                }
                else if (GameRoot.Instance != null)
                {
                    if (GameRoot.Instance.CurLayer == "UI") PausePop.Instance.Show(false);
                }
            }

            // The background check runs every frame, after input handling.
            BgChangeDetection();
        }
    }
}
