/*
 * Clears bubbles from a classic round frame by frame. Matched bubbles in RemoveList and detached
 * ones in FallList are scored, released a few at a time at 0.04 s gaps, and destroyed once their
 * objects go inactive. Per-batch counters and flags on the page are reset when a list empties.
 * Time.deltaTime is added to set_t and set_fall_t, so these passes expect one call per frame. The
 * same partial class also gathers a bomb's blast cells from ExsitBubble, hands the previewed next
 * bubble to the launcher, and checks the grid for bubbles in the Breth state.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Util;
using Assets.Scripts.Data;
using Assets.Scripts.Component.Element;
namespace Assets.Scripts.Component.Page
{
    public partial class ClassicGamePage : BaseGamePage
    {
        /// <summary>
        /// Each frame this scores the removal batch, releases the next group of matched bubbles,
        /// destroys finished ones, adds any combo score, then does the same for falling bubbles.
        /// Normal shots score a whole batch once; with fireIronball the score is paid in steps as
        /// bubbles are released.
        /// </summary>
        private void RemoveDisBubble()
        {
            // Position of the lowest removed bubble below world y 1, used for the combo popup; if
            // none is lower, or RemoveList is empty this frame, the popup goes to (0, 1).
            float lowestX = 0;
            float lowestY = 1f;
            if (RemoveList.Count > 0)
            {
                if (!fireIronball && !getRemoveScore)
                {
                    // getRemoveScore makes the batch score paid once; it is cleared only when
                    // RemoveList has emptied.
                    getRemoveScore = true;
                    int CurScore = CurSceneLevelData.Score;
                    // Money bubbles are left out of the count the shot score is based on.
                    int addScore = getscore.GetShootScore(RemoveList.Where(c => c.GetComponent<BubbleEle>().kind != BubbleKind.Money).Count());
                    CurSceneLevelData.Score = CurScore + addScore;

                    bgScore += addScore;
                }

                for (int i = 0; i < RemoveList.Count; i++)
                {
                    GameObject RemoveSprite = RemoveList[i];

                    if (RemoveSprite.transform.position.y < lowestY)
                    {
                        lowestX = RemoveSprite.transform.position.x;
                        lowestY = RemoveSprite.transform.position.y;
                    }
                }
                set_t += Time.deltaTime;
                // At most one group is released per 0.04 s of accumulated time; set_t is reset
                // only when a group is released, so once none is left to release the check passes
                // every frame.
                if (set_t >= 0.04f)
                {
                    for (int i = 0; i < RemoveList.Count; i++)
                    {
                        GameObject RemoveSprite = RemoveList[i];
                        // Money bubbles reached before the break are marked Disappar with no popup
                        // and no count.
                        if (RemoveSprite != null && RemoveSprite.GetComponent<BubbleEle>().kind == BubbleKind.Money)
                        {
                            RemoveSprite.GetComponent<BubbleEle>().state = BubbleState.Disappar;
                            continue;
                        }
                        // The first bubble not yet disappearing opens a group: it and every later
                        // entry with the same orderIndex are marked together, and the break leaves
                        // the rest for later ticks.
                        if (RemoveSprite.GetComponent<BubbleEle>().state != BubbleState.Disappar)
                        {
                            for (int j = i + 1; j < RemoveList.Count; j++)
                            {
                                // Example: orderIndex values 3, 3, 5 with the counter at 0; this
                                // tick the second entry gets count 1 and the first entry count 2,
                                // and at least 0.04 s later the third gets count 3.
                                if (RemoveSprite.GetComponent<BubbleEle>().orderIndex == RemoveList[j].GetComponent<BubbleEle>().orderIndex)
                                {
                                    RemoveList[j].GetComponent<BubbleEle>().state = BubbleState.Disappar;
                                    removeCountOnFire++;

                                    ScoreUpEle scoreup = gameContainer.gameObject.AddGo("score").AddComponent<ScoreUpEle>();
                                    scoreup.Initialize_BubbleScore(getscore.GetRemoveScoreByCount(removeCountOnFire).ToString(), RemoveList[j].transform.position);

                                }
                            }

                            // The group's opening bubble is counted after its partners, so its
                            // popup shows the highest count of the group.
                            removeCountOnFire++;
                            ScoreUpEle scoreup2 = gameContainer.gameObject.AddGo("score").AddComponent<ScoreUpEle>();
                            scoreup2.Initialize_BubbleScore(getscore.GetRemoveScoreByCount(removeCountOnFire).ToString(), RemoveList[i].transform.position);
                            set_t = 0.00f;
                            RemoveList[i].GetComponent<BubbleEle>().state = BubbleState.Disappar;
                            break;

                        }
                    }
                }
                // A marked bubble is destroyed only after its object has gone inactive; i-- keeps
                // the entry that shifted into slot i from being skipped.
                for (int i = 0; i < RemoveList.Count; i++)
                {
                    GameObject RemoveSprite = RemoveList[i];
                    if (RemoveSprite.GetComponent<BubbleEle>().state == BubbleState.Disappar && !RemoveSprite.activeSelf)
                    {
                        RemoveList.RemoveAt(i);
                        Destroy(RemoveSprite);
                        i--;
                    }
                }

                // With the iron ball the score is paid for bubbles released since the last
                // payment: e.g. released count 3 with 1 already paid calls GetShootScore(3, 1),
                // and then 3 counts as paid.
                if (fireIronball && removeCountHaveGotScore < removeCountOnFire)
                {
                    int CurScore = CurSceneLevelData.Score;
                    int addScore = getscore.GetShootScore(removeCountOnFire, removeCountHaveGotScore);
                    CurSceneLevelData.Score = CurScore + addScore;


                    bgScore += addScore;

                    removeCountHaveGotScore = removeCountOnFire;
                }
            }

            else
            {
                // An empty list closes the batch: any iron-ball count left is scored with both
                // counters, then the counters and getRemoveScore are reset for the next shot.
                if (fireIronball && removeCountOnFire > 0)
                {
                    int CurScore = CurSceneLevelData.Score;
                    int addScore = getscore.GetShootScore(removeCountOnFire, removeCountHaveGotScore);
                    CurSceneLevelData.Score = CurScore + addScore;


                    bgScore += addScore;

                }
                removeCountHaveGotScore = 0;
                /// 火球移除数目
                removeCountOnFire = 0;
                getRemoveScore = false;
            }

            // isCombo is a one-shot request, cleared here so the combo score is added once, with
            // getscore.Combo taken from ClassicGameConfig.Combo first.
            if (isCombo)
            {

                isCombo = false;
                int CurScore = CurSceneLevelData.Score;
                getscore.Combo = ClassicGameConfig.Combo;
                int addScore = getscore.GetComboScore();
                CurSceneLevelData.Score = CurScore + addScore;

                bgScore += addScore;


                // The popup and sound appear only for a combo above 0, while the score above is
                // added in any case.
                if (ClassicGameConfig.Combo > 0)
                {
                    var comboUp = frontContainer.gameObject.AddGo("ComboUp").AddComponent<ComboUpEle>();
                    comboUp.Initialize(new Vector3(lowestX, lowestY));
                    comboUp.Set(ClassicGameConfig.Combo, addScore);
                    if (CommonSetting.Instance.IsSound)
                    {
                        AudioSource.PlayClipAtPoint(Res.AudioClips["bubble_combo"], gameContainer.gameObject.transform.position);
                    }
                }
            }


            if (FallList.Count > 0)
            {
                // Fall scoring mirrors the removal: paid once per batch from the FallList count
                // unless the iron ball is firing.
                if (!fireIronball && !getFallScore)
                {
                    getFallScore = true;
                    int CurScore = CurSceneLevelData.Score;
                    int addScore = getscore.GetFallScore(FallList.Count);
                    CurSceneLevelData.Score = CurScore + addScore;
                    bgScore += addScore;
                }
                #region

                set_fall_t += Time.deltaTime;
                // Every 0.04 s one more bubble starts falling: the loop walks from the end of the
                // list and breaks right after marking the first one not yet in Fall.
                if (set_fall_t >= 0.04)
                {
                    float gridX = -1;
                    for (int i = FallList.Count - 1; i >= 0; i--)
                    {
                        if (FallList[i].GetComponent<BubbleEle>().state != BubbleState.Fall)
                        {
                            if (gridX != -1 && FallList[i].GetComponent<BubbleEle>().newGridX == gridX)
                            {
                                set_fall_t = 0.00f;
                                FallList[i].GetComponent<BubbleEle>().state = BubbleState.Fall;
                            }
                            else if (gridX == -1)
                            {
                                gridX = FallList[i].GetComponent<BubbleEle>().newGridX;
                                set_fall_t = 0.00f;
                                FallList[i].GetComponent<BubbleEle>().state = BubbleState.Fall;
                                break;
                            }

                        }

                    }
                }
                #endregion
                // Walks backwards so RemoveAt does not move entries still to be visited. A falling
                // bubble whose object is inactive plays the fall sound if sound is on, shows 100 ×
                // (totalFallCount − i) and is destroyed after 1 s; e.g. totalFallCount 5 gives 100
                // at index 4 and 500 at index 0.
                for (int i = FallList.Count - 1; i >= 0; i--)
                {
                    if (FallList[i].GetComponent<BubbleEle>().state == BubbleState.Fall && !FallList[i].gameObject.activeSelf)
                    {
                        if (CommonSetting.Instance.IsSound)
                        {
                            AudioSource.PlayClipAtPoint(Res.AudioClips["bubble_fall"], FallList[i].transform.position);
                        }

                        ScoreUpEle scoreup = gameContainer.gameObject.AddGo("score").AddComponent<ScoreUpEle>();
                        scoreup.Initialize_BubbleScore((100 * (totalFallCount - i)).ToString(), FallList[i].transform.position);
                        Destroy(FallList[i], 1f);
                        FallList.RemoveAt(i);
                    }

                }

                // Iron-ball fall score for bubbles counted since the last payment, kept like the
                // removal counters above.
                if (fireIronball && fallCountHaveGotScore < totalFallCount)
                {
                    int CurScore = CurSceneLevelData.Score;
                    int addScore = getscore.GetShootScore(totalFallCount, fallCountHaveGotScore);
                    CurSceneLevelData.Score = CurScore + addScore;

                    bgScore += addScore;

                    fallCountHaveGotScore = totalFallCount;
                }
            }
            else
            {
                // When FallList empties, any unpaid iron-ball fall count is scored with
                // GetFallScore, and the fall counters and getFallScore are reset.
                if (fireIronball && fallCountHaveGotScore < totalFallCount)
                {
                    int CurScore = CurSceneLevelData.Score;
                    int addScore = getscore.GetFallScore(totalFallCount, fallCountHaveGotScore);
                    CurSceneLevelData.Score = CurScore + addScore;

                    bgScore += addScore;
                }
                fallCountHaveGotScore = 0;
                totalFallCount = 0;
                getFallScore = false;
            }
        }
        /// <summary>
        /// A fall pass without scoring, sound, popups or the 0.04 s gate: each call starts the
        /// first non-falling bubble from the front of the list, and any entry whose object is
        /// inactive is removed and destroyed after 1 s, whatever its state. It also resets
        /// set_fall_t, which restarts the gate RemoveDisBubble uses.
        /// </summary>
        private void RemoveFallBubble()
        {
            if (FallList.Count > 0)
            {
                set_fall_t += Time.deltaTime;
                float gridX = -1;
                for (int i = 0; i < FallList.Count; i++)
                {
                    if (FallList[i].GetComponent<BubbleEle>().state != BubbleState.Fall)
                    {
                        if (gridX != -1 && FallList[i].GetComponent<BubbleEle>().newGridX == gridX)
                        {
                            set_fall_t = 0.00f;
                            FallList[i].GetComponent<BubbleEle>().state = BubbleState.Fall;
                        }
                        else if (gridX == -1)
                        {
                            gridX = FallList[i].GetComponent<BubbleEle>().newGridX;
                            set_fall_t = 0.00f;
                            FallList[i].GetComponent<BubbleEle>().state = BubbleState.Fall;
                            break;
                        }

                    }

                }

                // i-- after RemoveAt keeps the shifted entry from being skipped.
                for (int i = 0; i < FallList.Count; i++)
                {
                    if (!FallList[i].gameObject.activeSelf)
                    {
                        Destroy(FallList[i], 1f);
                        FallList.RemoveAt(i);
                        i--;
                    }

                }

            }
        }
        /// <summary>
        /// Collects the bomb's blast area from ExsitBubble, indexed [newGridX][gridY] as row and
        /// column: cells up to two away in the staggered grid, ending with the bomb's own cell.
        /// Cells are added without a null check, so the list can hold nulls for empty cells. Rows
        /// are bounded by GRID_Y_SIZE and columns by GRID_X_SIZE; the branches split inner rows,
        /// row 0 and the remaining rows, then the left edge column, while inner checks on gridY
        /// trim offsets toward the right edge.
        /// </summary>
        private List<GameObject> RemoveNearBombBubble(GameObject bombSprite)
        {
            List<GameObject> nearBubbles = new List<GameObject>();
            int row = bombSprite.GetComponent<BubbleEle>().newGridX;
            int col = bombSprite.GetComponent<BubbleEle>().gridY;
            // Inner rows: both neighbouring rows are searched, and the rows two away where the row
            // allows.
            if (bombSprite.GetComponent<BubbleEle>().newGridX > 0 && bombSprite.GetComponent<BubbleEle>().newGridX < GRID_Y_SIZE - 1)
            {
                if (bombSprite.GetComponent<BubbleEle>().gridY > 0 && bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE)
                {
                    // On even rows the diagonal neighbours in the rows above and below are at col
                    // − 1 and col; e.g. at row 4, col 3 they are (3,2), (3,3), (5,2) and (5,3).
                    if (bombSprite.GetComponent<BubbleEle>().newGridX % 2 == 0)	//偶数行
                    {
                        nearBubbles.Add(ExsitBubble[row - 1][col - 1]);
                        nearBubbles.Add(ExsitBubble[row - 1][col]);
                        nearBubbles.Add(ExsitBubble[row][col - 1]);
                        if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 1)
                        {
                            nearBubbles.Add(ExsitBubble[row][col + 1]);
                        }
                        nearBubbles.Add(ExsitBubble[row + 1][col - 1]);
                        nearBubbles.Add(ExsitBubble[row + 1][col]);

                        // Rows two away are added only when they exist: row − 2 needs row > 1, and
                        // row + 2 needs row < GRID_Y_SIZE − 2.
                        if (bombSprite.GetComponent<BubbleEle>().newGridX > 1)
                        {
                            nearBubbles.Add(ExsitBubble[row - 2][col - 1]);
                            nearBubbles.Add(ExsitBubble[row - 2][col]);
                            if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 1)
                            {
                                nearBubbles.Add(ExsitBubble[row - 2][col + 1]);
                            }
                        }

                        if (bombSprite.GetComponent<BubbleEle>().newGridX < GRID_Y_SIZE - 2)
                        {
                            nearBubbles.Add(ExsitBubble[row + 2][col - 1]);
                            nearBubbles.Add(ExsitBubble[row + 2][col]);
                            if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 1)
                            {
                                nearBubbles.Add(ExsitBubble[row + 2][col + 1]);
                            }
                        }

                        if (bombSprite.GetComponent<BubbleEle>().gridY > 1)
                        {
                            nearBubbles.Add(ExsitBubble[row - 1][col - 2]);
                            nearBubbles.Add(ExsitBubble[row][col - 2]);

                        }
                        if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 2)
                        {
                            nearBubbles.Add(ExsitBubble[row - 1][col + 2]);
                            nearBubbles.Add(ExsitBubble[row][col + 2]);

                        }
                        if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 1)
                        {
                            nearBubbles.Add(ExsitBubble[row - 1][col + 1]);
                            nearBubbles.Add(ExsitBubble[row + 1][col + 1]);
                        }
                    }
                    else
                    {
                        // Odd rows are shifted the other way, so their diagonal neighbours are at
                        // col and col + 1; the last column takes the smaller set in the else
                        // branch.
                        if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 1)
                        {
                            nearBubbles.Add(ExsitBubble[row - 1][col]);
                            nearBubbles.Add(ExsitBubble[row - 1][col + 1]);
                            nearBubbles.Add(ExsitBubble[row][col - 1]);
                            nearBubbles.Add(ExsitBubble[row][col + 1]);
                            nearBubbles.Add(ExsitBubble[row + 1][col]);
                            nearBubbles.Add(ExsitBubble[row + 1][col + 1]);

                            if (bombSprite.GetComponent<BubbleEle>().newGridX > 1)
                            {
                                nearBubbles.Add(ExsitBubble[row - 2][col - 1]);
                                nearBubbles.Add(ExsitBubble[row - 2][col]);
                                nearBubbles.Add(ExsitBubble[row - 2][col + 1]);
                            }

                            if (bombSprite.GetComponent<BubbleEle>().newGridX < GRID_Y_SIZE - 2)
                            {
                                nearBubbles.Add(ExsitBubble[row + 2][col - 1]);
                                nearBubbles.Add(ExsitBubble[row + 2][col]);
                                nearBubbles.Add(ExsitBubble[row + 2][col + 1]);
                            }


                            nearBubbles.Add(ExsitBubble[row - 1][col - 1]);
                            nearBubbles.Add(ExsitBubble[row + 1][col - 1]);
                            if (bombSprite.GetComponent<BubbleEle>().gridY > 1)
                            {
                                nearBubbles.Add(ExsitBubble[row][col - 2]);
                            }
                            if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 2)
                            {
                                nearBubbles.Add(ExsitBubble[row - 1][col + 2]);
                                nearBubbles.Add(ExsitBubble[row][col + 2]);
                                nearBubbles.Add(ExsitBubble[row + 1][col + 2]);
                            }
                        }
                        else
                        {
                            nearBubbles.Add(ExsitBubble[row - 1][col]);
                            nearBubbles.Add(ExsitBubble[row - 1][col + 1]);
                            nearBubbles.Add(ExsitBubble[row][col - 1]);
                            nearBubbles.Add(ExsitBubble[row + 1][col]);
                            nearBubbles.Add(ExsitBubble[row + 1][col + 1]);
                            if (bombSprite.GetComponent<BubbleEle>().newGridX > 1)
                            {
                                nearBubbles.Add(ExsitBubble[row - 2][col - 1]);
                                nearBubbles.Add(ExsitBubble[row - 2][col]);
                            }

                            if (bombSprite.GetComponent<BubbleEle>().newGridX < GRID_Y_SIZE - 2)
                            {
                                nearBubbles.Add(ExsitBubble[row + 2][col - 1]);
                                nearBubbles.Add(ExsitBubble[row + 2][col]);
                            }
                            nearBubbles.Add(ExsitBubble[row][col - 2]);
                            nearBubbles.Add(ExsitBubble[row - 1][col - 1]);
                            nearBubbles.Add(ExsitBubble[row + 1][col - 1]);
                        }
                    }
                }
                else if (bombSprite.GetComponent<BubbleEle>().gridY == 0)
                {
                    if (bombSprite.GetComponent<BubbleEle>().newGridX % 2 == 0)	//偶数行
                    {
                        nearBubbles.Add(ExsitBubble[row - 1][col]);
                        nearBubbles.Add(ExsitBubble[row][col + 1]);
                        nearBubbles.Add(ExsitBubble[row + 1][col]);
                        if (bombSprite.GetComponent<BubbleEle>().newGridX > 1)
                        {
                            nearBubbles.Add(ExsitBubble[row - 2][col]);
                            nearBubbles.Add(ExsitBubble[row - 2][col + 1]);
                        }
                        if (bombSprite.GetComponent<BubbleEle>().newGridX < GRID_Y_SIZE - 2)
                        {
                            nearBubbles.Add(ExsitBubble[row + 2][col]);
                            nearBubbles.Add(ExsitBubble[row + 2][col + 1]);
                        }
                        nearBubbles.Add(ExsitBubble[row][col + 2]);
                        nearBubbles.Add(ExsitBubble[row - 1][col + 1]);
                        nearBubbles.Add(ExsitBubble[row + 1][col + 1]);
                    }
                    else
                    {
                        nearBubbles.Add(ExsitBubble[row - 1][col]);
                        nearBubbles.Add(ExsitBubble[row - 1][col + 1]);
                        nearBubbles.Add(ExsitBubble[row][col + 1]);
                        nearBubbles.Add(ExsitBubble[row + 1][col]);
                        nearBubbles.Add(ExsitBubble[row + 1][col + 1]);
                        if (bombSprite.GetComponent<BubbleEle>().newGridX > 1)
                        {
                            nearBubbles.Add(ExsitBubble[row - 2][col]);
                            nearBubbles.Add(ExsitBubble[row - 2][col + 1]);
                        }

                        if (bombSprite.GetComponent<BubbleEle>().newGridX < GRID_Y_SIZE - 2)
                        {
                            nearBubbles.Add(ExsitBubble[row + 2][col]);
                            nearBubbles.Add(ExsitBubble[row + 2][col + 1]);
                        }
                        nearBubbles.Add(ExsitBubble[row][col + 2]);
                        nearBubbles.Add(ExsitBubble[row - 1][col + 2]);
                        nearBubbles.Add(ExsitBubble[row + 1][col + 2]);
                    }
                }
            }
            else if (bombSprite.GetComponent<BubbleEle>().newGridX == 0)
            {
                if (bombSprite.GetComponent<BubbleEle>().gridY > 0 && bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE)
                {
                    nearBubbles.Add(ExsitBubble[row][col - 1]);
                    if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 1)
                    {
                        nearBubbles.Add(ExsitBubble[row][col + 1]);
                    }
                    nearBubbles.Add(ExsitBubble[row + 1][col - 1]);
                    nearBubbles.Add(ExsitBubble[row + 1][col]);
                    nearBubbles.Add(ExsitBubble[row + 2][col - 1]);
                    nearBubbles.Add(ExsitBubble[row + 2][col]);
                    if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 1)
                    {
                        nearBubbles.Add(ExsitBubble[row + 2][col + 1]);
                    }

                    if (bombSprite.GetComponent<BubbleEle>().gridY > 1)
                    {
                        nearBubbles.Add(ExsitBubble[row][col - 2]);
                        nearBubbles.Add(ExsitBubble[row + 1][col - 2]);
                    }
                    if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 2)
                    {
                        nearBubbles.Add(ExsitBubble[row][col + 2]);
                    }

                    if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 1)
                    {
                        nearBubbles.Add(ExsitBubble[row + 1][col + 1]);
                    }
                }
                else
                {
                    // Row 0 at column 0: a fixed six-cell set to the right and below.
                    nearBubbles.Add(ExsitBubble[row][col + 1]);
                    nearBubbles.Add(ExsitBubble[row + 1][col]);
                    nearBubbles.Add(ExsitBubble[row][col + 2]);
                    nearBubbles.Add(ExsitBubble[row + 1][col + 1]);
                    nearBubbles.Add(ExsitBubble[row + 2][col]);
                    nearBubbles.Add(ExsitBubble[row + 2][col + 1]);
                }
            }
            else if (bombSprite.GetComponent<BubbleEle>().gridY > 0 && bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE)
            {
                nearBubbles.Add(ExsitBubble[row][col - 1]);
                if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 1)
                {
                    nearBubbles.Add(ExsitBubble[row][col + 1]);
                }
                nearBubbles.Add(ExsitBubble[row - 1][col - 1]);
                nearBubbles.Add(ExsitBubble[row - 1][col]);
                nearBubbles.Add(ExsitBubble[row - 2][col - 1]);
                nearBubbles.Add(ExsitBubble[row - 2][col]);
                if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 1)
                {
                    nearBubbles.Add(ExsitBubble[row - 2][col + 1]);
                }
                if (bombSprite.GetComponent<BubbleEle>().gridY > 1)
                {
                    nearBubbles.Add(ExsitBubble[row][col - 2]);
                    nearBubbles.Add(ExsitBubble[row - 1][col - 2]);
                }
                if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 2)
                {
                    nearBubbles.Add(ExsitBubble[row][col + 2]);
                }

                if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 1)
                {
                    nearBubbles.Add(ExsitBubble[row - 1][col + 1]);

                }
            }
            else
            {
                nearBubbles.Add(ExsitBubble[row][col + 1]);
                nearBubbles.Add(ExsitBubble[row - 1][col]);
                nearBubbles.Add(ExsitBubble[row][col + 2]);
                nearBubbles.Add(ExsitBubble[row - 1][col + 1]);
                nearBubbles.Add(ExsitBubble[row - 2][col]);
                nearBubbles.Add(ExsitBubble[row - 2][col + 1]);
            }
            // The bomb's own cell always ends the list.
            nearBubbles.Add(ExsitBubble[row][col]);
            return nearBubbles;
        }

        /// <summary>
        /// Moves the previewed next bubble into the launcher over several calls. The first call of
        /// a cycle (hasPlayOnce false) switches the character to its throw animation and starts
        /// nextSprite's Effect state once; later calls wait until that effect reports over, or the
        /// bubble is in Return, and then hand over. nextSprite is read on every call and set to
        /// null at the hand-over, so a new one must be in place before the next cycle.
        /// </summary>
        private void AddBubbleEffect()
        {
            #region 添加泡泡

            if (!addBubble)
            {
                addBubble = true;
            }
            if (!playAddEffect)
            {
                playAddEffect = true;
            }
            if (!hasPlayOnce)
            {
                hasPlayOnce = true;
                // Only Normal leads to Throw and only Nervous to NervousThrow; any other state
                // keeps its animation.
                if (rolePlayEle.CurrentState == RoundyState.Normal &&
                    rolePlayEle.CurrentState != RoundyState.Throw
                    && rolePlayEle.CurrentState != RoundyState.NervousThrow)
                {
                    rolePlayEle.ChangeStyle(RoundyState.Throw);
                }
                else if (rolePlayEle.CurrentState == RoundyState.Nervous &&
                   rolePlayEle.CurrentState != RoundyState.Throw
                   && rolePlayEle.CurrentState != RoundyState.NervousThrow)
                {
                    rolePlayEle.ChangeStyle(RoundyState.NervousThrow);
                }

                // hasPlayedEffect together with the state check keeps the Effect state from being
                // restarted while it plays.
                if (!nextSprite.GetComponent<BubbleEle>().effectPlayOver
                    && nextSprite.GetComponent<BubbleEle>().state != BubbleState.Effect
                    && !hasPlayedEffect)
                {
                    hasPlayedEffect = true;
                    nextSprite.GetComponent<BubbleEle>().ChangeState(BubbleState.Effect);
                }
            }
            if (playAddEffect)
            {
                if (nextSprite.GetComponent<BubbleEle>().effectPlayOver || nextSprite.GetComponent<BubbleEle>().state == BubbleState.Return)
                {
                    // The shooting bubble is a new instance of the Bubble prefab, initialised with
                    // -1, -1 and the preview's kind, aimed at the current angle and placed at
                    // BubbleEle.curBublePosition under batteryAndBubbleGo.
                    playerSprite = Instantiate(Res.GameObjects["Bubble"]);
                    BubbleEle bubbleEle = playerSprite.GetComponent<BubbleEle>();
                    bubbleEle.Initialize(-1, -1, nextSprite.GetComponent<BubbleEle>().kind);

                    playerSprite.GetComponent<BubbleEle>().MoveAngle = angle;

                    batteryAndBubbleGo.gameObject.AddGo(playerSprite, "Bubble_Cur");
                    playerSprite.transform.localPosition = BubbleEle.curBublePosition;

                    if (isDrawLineOfSight)
                    {
                        batteryPlayLineVEle.SetColor(playerSprite.GetComponent<BubbleEle>().kind);
                    }

                    // The preview is hidden and destroyed, and the four flags are cleared so the
                    // next call starts a fresh cycle.
                    nextSprite.gameObject.SetActive(false);
                    Destroy(nextSprite);
                    nextSprite = null;


                    hasPlayedEffect = false;
                    playAddEffect = false;
                    addBubble = false;
                    hasPlayOnce = false;

                    // The launcher object is shown again and coloured to the loaded bubble's kind.
                    batteryVGo.SetActive(true);
                    batteryVGo.GetComponent<BatteryPlayVEle>().SetColor(bubbleEle.kind);
                }
            }
            #endregion
        }
        /// <summary>
        /// Scans every cell, GRID_Y_SIZE rows by GRID_X_SIZE columns, skipping empty ones, and
        /// returns true at the first bubble in the Breth state; an empty grid gives false.
        /// </summary>
        private bool CheckBubbleBreath()
        {
            for (int i = 0; i < GRID_Y_SIZE; i++)
            {
                for (int j = 0; j < GRID_X_SIZE; j++)
                {
                    if (ExsitBubble[i][j] != null && ExsitBubble[i][j].GetComponent<BubbleEle>().state == BubbleState.Breth)
                    {
                        return true;
                    }
                }
            }
            return false;
        }


    }
}
