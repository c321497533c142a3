/*
 * Drives the per-frame removal, falling and intro effects of the endless game page.
 * RemoveDisBubble adds the score for a batch of removed or falling bubbles once. It then releases
 * those bubbles one at a time on a 0.04 s timer, shows floating score labels and a combo popup,
 * and destroys each bubble once it has gone inactive. RemoveNearBombBubble gathers the ExsitBubble
 * cells around a bomb on the offset grid. ReadyGoPlay tweens the intro banner and switches the
 * game to Playing when the tween ends. AddBubbleEffect moves the waiting bubble into the shooter
 * once its effect ends. The methods share RemoveList, FallList, their timers and their
 * once-per-batch flags.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Data;
using Assets.Scripts.Util;
using Assets.Scripts.Component.Element;
using DG.Tweening;

namespace Assets.Scripts.Component.Page
{
	public partial class EndlessGamePage : BaseGamePage
	{
		/// <summary>
		/// Does one step of work per call and uses Time.deltaTime as the step length, so it must be
		/// called again and again until RemoveList and FallList are empty. The empty-list branches
		/// reset the per-batch flags and counters for the next shot.
		/// </summary>
		private void RemoveDisBubble ()
		{
			// Tracks the lowest removed bubble, meaning the one with the smallest world y below 1,
			// as the place for the combo popup. If no removed bubble lies below y = 1, the popup
			// appears at (0, 1).
			float removepositionX = 0;
			float removepositionY = 1;
			if (RemoveList.Count > 0) {
				// getRemoveScore makes the batch score count once, even though the method runs on
				// many frames. It is cleared only when RemoveList empties.
				if (!getRemoveScore) {
					getRemoveScore = true;
					int score = PlayerData.Instance.Score;
                    // Money bubbles do not count toward the shot score. For example, 5 removed
                    // bubbles with 1 of them Money calls GetShootScore(4).
                    int addScore = getscore.GetShootScore(RemoveList.Where(b => b.GetComponent<BubbleEle>().kind != BubbleKind.Money).Count());
					PlayerData.Instance.Score = score + addScore;
					bgScore += addScore;
				}
				
				for (int i = 0; i < RemoveList.Count; i++) {
					GameObject CurBubble = RemoveList[i];	
					if (CurBubble.transform.position.y < removepositionY) {
						removepositionX = CurBubble.transform.position.x;
						removepositionY = CurBubble.transform.position.y;
					}
				}
				
				// set_t builds up across frames. Each time it reaches 0.04 s, at most one
				// non-Money bubble, plus any bubbles sharing its orderIndex, is marked as
				// disappearing.
				set_t = set_t + Time.deltaTime;
				if (set_t >= 0.04f) {	
					for (int i = 0; i < RemoveList.Count; i++) {
                        // Money bubbles are marked Disappar with no label and without resetting
                        // the timer, and the loop goes on to the next entry.
                        if (RemoveList[i] != null && RemoveList[i].GetComponent<BubbleEle>().kind == BubbleKind.Money)
                        {
                            RemoveList[i].GetComponent<BubbleEle>().state = BubbleState.Disappar;
                        }
                        else if (RemoveList[i].GetComponent<BubbleEle>().state != BubbleState.Disappar)
                        {
                            //如果两个相邻气泡，先获得一个就把另一个的状态改变，避免重复获得分数
                            for (int j = i + 1; j < RemoveList.Count; j++)
                            {
                                // Bubbles with the same orderIndex are marked in the same tick and
                                // each gets its own label. This keeps them from being handled
                                // again on a later tick.
                                if (RemoveList[i].GetComponent<BubbleEle>().orderIndex == RemoveList[j].GetComponent<BubbleEle>().orderIndex)
                                {
					              RemoveList[j].GetComponent<BubbleEle>().state = BubbleState.Disappar;
                                    removeCountOnFire += 1;
                                    ScoreUpEle scoreItem = gameContainer.gameObject.AddGo("score").AddComponent<ScoreUpEle>();
                                    scoreItem.Initialize_BubbleScore(getscore.GetRemoveScoreByCount(removeCountOnFire).ToString(), RemoveList[j].transform.position);

                                }
                            }
					
					        // removeCountOnFire rises by one per label, so label values follow
					        // GetRemoveScoreByCount(1), (2), (3) and so on across the batch. The
					        // labels are display only, because the real score was already added
					        // above.
					        removeCountOnFire += 1;
					        ScoreUpEle scoreItem1 = gameContainer.gameObject.AddGo("score").AddComponent<ScoreUpEle>();
					        scoreItem1.Initialize_BubbleScore(getscore.GetRemoveScoreByCount(removeCountOnFire).ToString(), RemoveList[i].transform.position);

					        set_t = 0;
					        RemoveList[i].GetComponent<BubbleEle>().state = BubbleState.Disappar;
					        // The break limits each tick to one bubble group, which spreads the
					        // batch out over time.
					        break;
                        }

					}
				}
				// A bubble is destroyed only once it is marked Disappar and has also become
				// inactive. The i-- makes up for the shift caused by RemoveAt, so the next entry
				// is not skipped.
				for (int i = 0; i < RemoveList.Count; i++) {
					GameObject CurBubble = RemoveList[i];
					if (CurBubble.GetComponent<BubbleEle>().state == BubbleState.Disappar && !CurBubble.activeSelf) { 
						RemoveList.RemoveAt(i);
						GameObject.Destroy(CurBubble);
						i--;
					}
				}
			} 
			else {
				removeCountOnFire = 0;
				getRemoveScore = false;
			}

			// isCombo is handled once, then cleared. The combo score is added even when Combo is
			// 0, but the popup and sound appear only when Combo is above 0.
			if (isCombo) {
				isCombo = false;
				int score = PlayerData.Instance.Score;
				// getscore.Combo must be set before GetComboScore, because the score is read from
				// it.
				getscore.Combo = EndlessGameConfig.Combo;
				int addscore = getscore.GetComboScore();
				PlayerData.Instance.Score = score + addscore;
				bgScore += addscore;
				if (EndlessGameConfig.Combo > 0) {
					var comboUpEle = frontContainer.gameObject.AddGo("ComboUp").AddComponent<ComboUpEle>();
					// Uses the lowest removed position found during this call. If RemoveList was
					// empty on this call, the popup falls back to (0, 1).
					comboUpEle.Initialize(new Vector3(removepositionX, removepositionY));
					comboUpEle.Set(EndlessGameConfig.Combo, addscore);
					if (CommonSetting.Instance.IsSound)
						AudioSource.PlayClipAtPoint(Res.AudioClips["bubble_combo"], gameContainer.gameObject.transform.position);
					
				}
			}


			// The falling batch is scored the same way as removals: GetFallScore(FallList.Count)
			// is added once, guarded by getFallScore until FallList empties.
			if (FallList.Count > 0) {
				if (!getFallScore) {
					getFallScore = true;
					int score = PlayerData.Instance.Score;
					int addScore = getscore.GetFallScore(FallList.Count);
					PlayerData.Instance.Score = score + addScore;
					bgScore += addScore;
				}
				
				set_fall_t = set_fall_t + Time.deltaTime;
				// On each 0.04 s tick, the scan runs from the end of the list. The first bubble
				// not yet in Fall is switched to Fall and the loop stops, so bubbles start falling
				// one per tick, last entry first.
				if (set_fall_t >= 0.04) {
					float tempGridX = -1;
					for (int j = FallList.Count - 1; j >= 0; j--) {
						if (FallList[j].GetComponent<BubbleEle>().state != BubbleState.Fall) {
							if (tempGridX != -1 && FallList[j].GetComponent<BubbleEle>().newGridX == tempGridX) {
								set_fall_t = 0;
								FallList[j].GetComponent<BubbleEle>().state = BubbleState.Fall;
							} else if (tempGridX == -1) {
								tempGridX = FallList[j].GetComponent<BubbleEle>().newGridX;
								set_fall_t = 0;
								FallList[j].GetComponent<BubbleEle>().state = BubbleState.Fall;
								break;
							}
						}
					}
				}
				// The loop walks backward so RemoveAt does not shift entries that have not been
				// checked yet. A bubble is removed once it is in Fall and has become inactive.
				for (int i = FallList.Count - 1; i >= 0; i--) {
					if (FallList[i].GetComponent<BubbleEle>().state == BubbleState.Fall && !FallList[i].gameObject.activeSelf) {
						if (CommonSetting.Instance.IsSound)
							AudioSource.PlayClipAtPoint(Res.AudioClips["bubble_fall"], FallList[i].transform.position);
					
						ScoreUpEle scoreItem = gameContainer.gameObject.AddGo("score").AddComponent<ScoreUpEle>();
						// The label value depends on the list index. For example, with
						// totalFallCount 5, index 4 shows 100 and index 0 shows 500.
						scoreItem.Initialize_BubbleScore((100 * (totalFallCount - i) ).ToString(), FallList[i].transform.position);
						
						// Destruction is delayed by 1 s, and the entry leaves FallList at once.
						GameObject.Destroy(FallList[i], 1);
						FallList.RemoveAt(i);
						
					}
				}

			} else {
				// Resets the fall counter and the score flag once every falling bubble has been
				// removed.
				totalFallCount = 0;
				getFallScore = false;
			}

		}

		
		/// <summary>
		/// Releases falling bubbles with no scoring, sound or labels, and with no timer gate. Each
		/// call switches the first non-Fall bubble in list order to Fall. set_fall_t is advanced
		/// and reset here but never compared.
		/// </summary>
		private void RemoveFallBubble ()
		{
			if (FallList.Count > 0) {
				set_fall_t = set_fall_t + Time.deltaTime;
				
				float tempGridX = -1;
				for (int j = 0; j < FallList.Count; j++) {
					if (FallList[j].GetComponent<BubbleEle>().state != BubbleState.Fall) {
						if (tempGridX != -1 && FallList[j].GetComponent<BubbleEle>().newGridX == tempGridX) {
							set_fall_t = 0;
							FallList[j].GetComponent<BubbleEle>().state = BubbleState.Fall;
						} else if (tempGridX == -1) {
							tempGridX = FallList[j].GetComponent<BubbleEle>().newGridX;
							set_fall_t = 0;
							FallList[j].GetComponent<BubbleEle>().state = BubbleState.Fall;
								
							break;
						}
					}
				}
			
							
				// Drops inactive bubbles with a 1 s delayed destroy. The i-- keeps the forward
				// loop from skipping the entry that moves into slot i.
				for (int i = 0; i < FallList.Count; i++) {
					if (!FallList[i].gameObject.activeSelf) {
						GameObject.Destroy(FallList[i], 1);
						FallList.RemoveAt(i);
						i--;
							
					}
				}
			}
		}

		/// <summary>
		/// Returns the ExsitBubble entries within about two cells of the bomb, with the bomb's own
		/// cell added last. newGridX is checked against GRID_Y_SIZE as the row, and gridY against
		/// GRID_X_SIZE as the column. Row parity picks which columns in the neighbouring rows count
		/// as adjacent.
		/// </summary>
		private List<GameObject> RemoveNearBombBubble (GameObject bombSprite)
		{
			List<GameObject> removeList = new List<GameObject>();
			int curGridX = bombSprite.GetComponent<BubbleEle>().newGridX;
			int curGridY = bombSprite.GetComponent<BubbleEle>().gridY;
			
			// This branch covers inner rows. Row 0 uses only rows below it, and any other row uses
			// only rows above it. In this branch, a column outside 0..GRID_X_SIZE-1 adds nothing
			// except the bomb itself.
			if (bombSprite.GetComponent<BubbleEle>().newGridX > 0 && bombSprite.GetComponent<BubbleEle>().newGridX < GRID_Y_SIZE) {//x小于矩阵的长宽
				if (bombSprite.GetComponent<BubbleEle>().gridY > 0 && bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE) {//第二列到倒数第二列
					// On even rows, the adjacent rows are reached at columns y-1 and y. For
					// example, a bomb at (2,3) first adds (1,2), (1,3), (2,2), (2,4), (3,2) and
					// (3,3).
					if (bombSprite.GetComponent<BubbleEle>().newGridX % 2 == 0) {//X为偶数
						removeList.Add(ExsitBubble [curGridX - 1] [curGridY - 1]);
						removeList.Add(ExsitBubble [curGridX - 1] [curGridY]);
						removeList.Add(ExsitBubble [curGridX] [curGridY - 1]);
						if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 1)
						removeList.Add(ExsitBubble [curGridX] [curGridY + 1]);
						removeList.Add(ExsitBubble [curGridX + 1] [curGridY - 1]);
						removeList.Add(ExsitBubble [curGridX + 1] [curGridY]);
						// Rows two away are added only when they exist: row-2 needs newGridX > 1,
						// and row+2 needs newGridX < GRID_Y_SIZE-2.
						if (bombSprite.GetComponent<BubbleEle>().newGridX > 1) {//第二行开始
							removeList.Add(ExsitBubble [curGridX - 2] [curGridY - 1]);
							removeList.Add(ExsitBubble [curGridX - 2] [curGridY]);
							if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 1)
							removeList.Add(ExsitBubble [curGridX - 2] [curGridY + 1]);
						}
						
						if (bombSprite.GetComponent<BubbleEle>().newGridX < GRID_Y_SIZE - 2) {//倒数第二行结束
							removeList.Add(ExsitBubble [curGridX + 2] [curGridY - 1]);
							removeList.Add(ExsitBubble [curGridX + 2] [curGridY]);
							if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 1)
							removeList.Add(ExsitBubble [curGridX + 2] [curGridY + 1]);
						}
						
						// Columns two away are added only when the bounds checks allow them: y-2
						// needs gridY > 1, and y+2 needs gridY < GRID_X_SIZE-2.
						if (bombSprite.GetComponent<BubbleEle>().gridY > 1) {//第一列结束
							removeList.Add(ExsitBubble [curGridX - 1] [curGridY - 2]);
							removeList.Add(ExsitBubble [curGridX] [curGridY - 2]);
						
						}
						
						if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 2) {//倒数第二列结束
							removeList.Add(ExsitBubble [curGridX - 1] [curGridY + 2]);
							removeList.Add(ExsitBubble [curGridX] [curGridY + 2]);
						
						}

						if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 1) {
							removeList.Add(ExsitBubble [curGridX - 1] [curGridY + 1]);
							removeList.Add(ExsitBubble [curGridX + 1] [curGridY + 1]);
						}
						
					} else {//X为奇数

						if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 1) {
							removeList.Add(ExsitBubble [curGridX - 1] [curGridY]);
							removeList.Add(ExsitBubble [curGridX - 1] [curGridY + 1]);
							removeList.Add(ExsitBubble [curGridX] [curGridY - 1]);
							removeList.Add(ExsitBubble [curGridX] [curGridY + 1]);
							removeList.Add(ExsitBubble [curGridX + 1] [curGridY]);
							removeList.Add(ExsitBubble [curGridX + 1] [curGridY + 1]);
							if (bombSprite.GetComponent<BubbleEle>().newGridX > 1) {//第二行开始
								removeList.Add(ExsitBubble [curGridX - 2] [curGridY - 1]);
								removeList.Add(ExsitBubble [curGridX - 2] [curGridY]);
								removeList.Add(ExsitBubble [curGridX - 2] [curGridY + 1]);
							}
							
							if (bombSprite.GetComponent<BubbleEle>().newGridX < GRID_Y_SIZE - 2) {//倒数第二行开始
								removeList.Add(ExsitBubble [curGridX + 2] [curGridY - 1]);
								removeList.Add(ExsitBubble [curGridX + 2] [curGridY]);
								removeList.Add(ExsitBubble [curGridX + 2] [curGridY + 1]);
							}
							removeList.Add(ExsitBubble [curGridX - 1] [curGridY - 1]);
							removeList.Add(ExsitBubble [curGridX + 1] [curGridY - 1]);
							
							if (bombSprite.GetComponent<BubbleEle>().gridY > 1) {//第一列结束
								removeList.Add(ExsitBubble [curGridX] [curGridY - 2]);
							}
							
							if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 2) {//倒数第二列结束
								removeList.Add(ExsitBubble [curGridX - 1] [curGridY + 2]);
								removeList.Add(ExsitBubble [curGridX] [curGridY + 2]);
								removeList.Add(ExsitBubble [curGridX + 1] [curGridY + 2]);
							}
						} else {//最后一列结束
							removeList.Add(ExsitBubble [curGridX - 1] [curGridY]);
							removeList.Add(ExsitBubble [curGridX - 1] [curGridY + 1]);
							removeList.Add(ExsitBubble [curGridX] [curGridY - 1]);
							removeList.Add(ExsitBubble [curGridX + 1] [curGridY]);
							removeList.Add(ExsitBubble [curGridX + 1] [curGridY + 1]);
							
							if (bombSprite.GetComponent<BubbleEle>().newGridX > 1) {//第二行开始
								removeList.Add(ExsitBubble [curGridX - 2] [curGridY - 1]);
								removeList.Add(ExsitBubble [curGridX - 2] [curGridY]);
							}
							
							if (bombSprite.GetComponent<BubbleEle>().newGridX < GRID_Y_SIZE - 2) {//倒数第二行开始
								removeList.Add(ExsitBubble [curGridX + 2] [curGridY - 1]);
								removeList.Add(ExsitBubble [curGridX + 2] [curGridY]);
							}
							removeList.Add(ExsitBubble [curGridX] [curGridY - 2]);
							removeList.Add(ExsitBubble [curGridX - 1] [curGridY - 1]);
							removeList.Add(ExsitBubble [curGridX + 1] [curGridY - 1]);
							
						}
						
					}
				} else if (bombSprite.GetComponent<BubbleEle>().gridY == 0) {//在第一列的时候
					if (bombSprite.GetComponent<BubbleEle>().newGridX % 2 == 0) {//X为偶数
						removeList.Add(ExsitBubble [curGridX - 1] [curGridY]);
						removeList.Add(ExsitBubble [curGridX] [curGridY + 1]);
						removeList.Add(ExsitBubble [curGridX + 1] [curGridY]);
						if (bombSprite.GetComponent<BubbleEle>().newGridX > 1) {//第二行开始
							removeList.Add(ExsitBubble [curGridX - 2] [curGridY]);
							removeList.Add(ExsitBubble [curGridX - 2] [curGridY + 1]);
						}
						
						if (bombSprite.GetComponent<BubbleEle>().newGridX < GRID_Y_SIZE - 2) {//倒数第二行结束
							removeList.Add(ExsitBubble [curGridX + 2] [curGridY]);
							removeList.Add(ExsitBubble [curGridX + 2] [curGridY + 1]);
						}
						removeList.Add(ExsitBubble [curGridX] [curGridY + 2]);
						removeList.Add(ExsitBubble [curGridX - 1] [curGridY + 1]);
						removeList.Add(ExsitBubble [curGridX + 1] [curGridY + 1]);
					} else {//X为奇数
						removeList.Add(ExsitBubble [curGridX - 1] [curGridY]);
						removeList.Add(ExsitBubble [curGridX - 1] [curGridY + 1]);
						removeList.Add(ExsitBubble [curGridX] [curGridY + 1]);
						removeList.Add(ExsitBubble [curGridX + 1] [curGridY]);
						removeList.Add(ExsitBubble [curGridX + 1] [curGridY + 1]);
						
						if (bombSprite.GetComponent<BubbleEle>().newGridX > 1) {//第二行开始
							removeList.Add(ExsitBubble [curGridX - 2] [curGridY]);
							removeList.Add(ExsitBubble [curGridX - 2] [curGridY + 1]);
						}
						
						if (bombSprite.GetComponent<BubbleEle>().newGridX < GRID_Y_SIZE - 2) {//倒数第二行开始
							removeList.Add(ExsitBubble [curGridX + 2] [curGridY]);
							removeList.Add(ExsitBubble [curGridX + 2] [curGridY + 1]);
						}
						removeList.Add(ExsitBubble [curGridX] [curGridY + 2]);
						removeList.Add(ExsitBubble [curGridX - 1] [curGridY + 2]);
						removeList.Add(ExsitBubble [curGridX + 1] [curGridY + 2]);
						
					}
					
				}
				
			} else if (bombSprite.GetComponent<BubbleEle>().newGridX == 0) {//在第一行
				
				// In the top row, only the row itself and the two rows below are reached.
				if (bombSprite.GetComponent<BubbleEle>().gridY > 0 && bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE) {
					
					removeList.Add(ExsitBubble [curGridX] [curGridY - 1]);
					if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 1)
					removeList.Add(ExsitBubble [curGridX] [curGridY + 1]);
					
					removeList.Add(ExsitBubble [curGridX + 1] [curGridY - 1]);
					removeList.Add(ExsitBubble [curGridX + 1] [curGridY]);
				
					removeList.Add(ExsitBubble [curGridX + 2] [curGridY - 1]);
					removeList.Add(ExsitBubble [curGridX + 2] [curGridY]);
					if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 1)
					removeList.Add(ExsitBubble [curGridX + 2] [curGridY + 1]);
					
					if (bombSprite.GetComponent<BubbleEle>().gridY > 1) {
						removeList.Add(ExsitBubble [curGridX] [curGridY - 2]);
						removeList.Add(ExsitBubble [curGridX + 1] [curGridY - 2]);
					
					}
					
					if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 2) {
						removeList.Add(ExsitBubble [curGridX] [curGridY + 2]);
					}
					if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 1) {
						removeList.Add(ExsitBubble [curGridX + 1] [curGridY + 1]);
					}
					
				} else {//第一行第一列或者第一行倒数第一列
					removeList.Add(ExsitBubble [curGridX] [curGridY + 1]);
					removeList.Add(ExsitBubble [curGridX + 1] [curGridY]);
					removeList.Add(ExsitBubble [curGridX] [curGridY + 2]);
					removeList.Add(ExsitBubble [curGridX + 1] [curGridY + 1]);
					removeList.Add(ExsitBubble [curGridX + 2] [curGridY]);
					removeList.Add(ExsitBubble [curGridX + 2] [curGridY + 1]);
				}
				
			} else {
				// For rows outside 0..GRID_Y_SIZE-1, this mirrors the top-row case but reaches the
				// two rows above.
				if (bombSprite.GetComponent<BubbleEle>().gridY > 0 && bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE) {
					removeList.Add(ExsitBubble [curGridX] [curGridY - 1]);
					if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 1)
					removeList.Add(ExsitBubble [curGridX] [curGridY + 1]);
					
					removeList.Add(ExsitBubble [curGridX - 1] [curGridY - 1]);
					removeList.Add(ExsitBubble [curGridX - 1] [curGridY]);
				
					removeList.Add(ExsitBubble [curGridX - 2] [curGridY - 1]);
					removeList.Add(ExsitBubble [curGridX - 2] [curGridY]);
					if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 1)
					removeList.Add(ExsitBubble [curGridX - 2] [curGridY + 1]);
					
					if (bombSprite.GetComponent<BubbleEle>().gridY > 1) {
						removeList.Add(ExsitBubble [curGridX] [curGridY - 2]);
						removeList.Add(ExsitBubble [curGridX - 1] [curGridY - 2]);
					
					
					}
					
					if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 2) {
						removeList.Add(ExsitBubble [curGridX] [curGridY + 2]);
					}
					if (bombSprite.GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 1) {
						removeList.Add(ExsitBubble [curGridX - 1] [curGridY + 1]);
					}
					
				} else {
					removeList.Add(ExsitBubble [curGridX] [curGridY + 1]);
					removeList.Add(ExsitBubble [curGridX - 1] [curGridY]);
					removeList.Add(ExsitBubble [curGridX] [curGridY + 2]);
					removeList.Add(ExsitBubble [curGridX - 1] [curGridY + 1]);
					removeList.Add(ExsitBubble [curGridX - 2] [curGridY]);
					removeList.Add(ExsitBubble [curGridX - 2] [curGridY + 1]);
				}
			}
			// Adding the bomb's own cell last means the returned list always has at least one
			// entry.
			removeList.Add(ExsitBubble [curGridX] [curGridY]);
			return removeList;
		}
		
		/// <summary>
		/// The guard stops the tween sequence from restarting while it is still running. The banner
		/// grows from 0 to 1.2 over 0.4 s, then shrinks to 0.9 over 0.1 s.
		/// </summary>
		public void ReadyGoPlay ()
		{
			if (isReadyGoPlay) {
				return;
			}
			ReadyGo.transform.localScale = new Vector3(0, 0, 1);
			ReadyGo.transform.DOScale(1.2f, 0.4f);
			ReadyGo.transform.DOScale(0.9f, 0.1f).SetDelay(0.4f);
			// This third tween holds the scale at 0.9. It only exists to fire ReadyGoPlayComplete
			// about 1 s after the start.
			ReadyGo.transform.DOScale(0.9f, 0.5f).SetDelay(0.5f).OnComplete(ReadyGoPlayComplete);
			isReadyGoPlay = true;

		}
		
		private void ReadyGoPlayComplete ()
		{
			// Clears the guard so the intro can play again, hides the banner, and starts play.
			isReadyGoPlay = false;
			ReadyGo.gameObject.SetActive(false); 
			EndlessGameConfig.gameState = GameState.Playing;
		}

		//播放气泡添加的动画
		private void AddBubbleEffect ()
		{
			
			// addBubble and playAddEffect are set at the start of each swap cycle and cleared
			// together once the new bubble is in place.
			if (!addBubble) {
				addBubble = true;
			}
			
			if (!playAddEffect) {
				playAddEffect = true;
				
				
			}
			
			// hasPlayOnce makes the character throw and the effect trigger happen only once per
			// cycle, even though this method runs on many frames.
			if (!hasPlayOnce) {
				hasPlayOnce = true;
				// Only the def state moves to Throw, and only Nervous moves to NervousThrow. Any
				// other state is left as it is.
				if (rolePlayEle.CurrentState == RoundyState.def && rolePlayEle.CurrentState != RoundyState.Throw && rolePlayEle.CurrentState != RoundyState.NervousThrow) {
					rolePlayEle.ChangeStyle(RoundyState.Throw);
				} else if (rolePlayEle.CurrentState == RoundyState.Nervous && rolePlayEle.CurrentState != RoundyState.Throw && rolePlayEle.CurrentState != RoundyState.NervousThrow) {
					rolePlayEle.ChangeStyle(RoundyState.NervousThrow);
				}

				// Starts the waiting bubble's effect once, unless its effect has already finished
				// or it is already in Effect.
				if (!nextSprite.GetComponent<BubbleEle>().effectPlayOver && nextSprite.GetComponent<BubbleEle>().state != BubbleState.Effect && !hasPlayedEffect) {
					hasPlayedEffect = true;
					nextSprite.GetComponent<BubbleEle>().ChangeState(BubbleState.Effect);
				}
				
			} 		
			if (playAddEffect) {
				// The swap happens once the waiting bubble's effect has finished or the bubble is
				// still in def state. Until then, later calls do nothing further.
				if (nextSprite.GetComponent<BubbleEle>().effectPlayOver || nextSprite.GetComponent<BubbleEle>().state == BubbleState.def) {
					
					playerSprite = GameObject.Instantiate(Res.GameObjects["Bubble"]);
					BubbleEle bubbleEle = playerSprite.GetComponent<BubbleEle>();
					// The new shooter bubble takes the waiting bubble's kind. The waiting bubble
					// itself is discarded below.
					bubbleEle.Initialize(-1, -1, nextSprite.GetComponent<BubbleEle>().kind); 
					
					playerSprite.GetComponent<BubbleEle>().MoveAngle = angle;
					
					gameContainer.gameObject.AddGo(playerSprite, "Bubble_Cur");
					
					playerSprite.transform.localPosition = BubbleEle.curBublePosition;
					
					// Recolours the aiming line to match the new bubble when the line is being
					// drawn.
					if (drawLineOfSight) {
						batteryPlayLineVEle.SetColor(playerSprite.GetComponent<BubbleEle>().kind);
					}
					nextSprite.gameObject.SetActive(false);
					UnityEngine.GameObject.Destroy(nextSprite);

					// Clearing these flags and nextSprite lets the next call begin a new swap
					// cycle.
					addFirstRow = false;
					nextSprite = null;
					hasPlayedEffect = false;
					playAddEffect = false;
					addBubble = false;
					hasPlayOnce = false;
					
					// Shows the battery and gives it the colour of the loaded bubble's kind.
					batteryVGo.SetActive(true);
					batteryVGo.GetComponent<BatteryPlayVEle>().SetColor(bubbleEle.kind);
					

				}
			}
		}
	}
}
