/*
 * Builds and refills the staggered bubble grid for the endless mode. HandEndlessBubble fills the
 * jagged ExsitBubble array at the start. Each cell goes through a roll that leaves it empty or
 * makes it a color, electric, wood, air or money bubble, and a colored cell may repeat the
 * previous cell's color. It then patches the bubbles that CheckFallBobble reports, turns wood that
 * fails CheckWoodHand into color, and lays everything out under gameObjContainer. Later,
 * ResetExsitBubble calls HandNewBubble once a band of rows near GRID_Y_SIZE - 10 is empty;
 * HandNewBubble shifts every bubble down and lets SetFirstRow roll fresh top rows until
 * CheckFallBobble reports nothing. The methods share ExsitBubble, allKind, chooseKind,
 * lastBubbleKind, handRow, moreHandRow and rowMarkIndex.
 */
using Assets.Scripts.Component.Element;
using Assets.Scripts.Data;
using Assets.Scripts.Util;
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Assets.Scripts.Component.Page
{
    public partial class EndlessGamePage : BaseGamePage
    {
        /// <summary>
        /// Allocates ExsitBubble and fills chooseKind, which ResetExsitBubble, HandNewBubble and
        /// SetFirstRow all read, so this has to run before them.
        /// </summary>
        private void HandEndlessBubble()
        {
            // Colored bubbles take whatever share of 100 the four special kinds leave, e.g. ele 5,
            // air 5, coin 5 and wood 5 give 80. probabilityCoin only enters here: money later
            // takes the top of the roll, above the other bands.
            EndlessGameConfig.probabilityBubble = 100
                - EndlessGameConfig.probabilityEle
                - EndlessGameConfig.probabilityAir
                - EndlessGameConfig.probabilityCoin
                - EndlessGameConfig.probabilityWood;

            // All nine colors go into allKind as the pool that chooseKind draws from.
            allKind.Add(BubbleKind.Dark);
            allKind.Add(BubbleKind.Orange);
            allKind.Add(BubbleKind.Blue);
            allKind.Add(BubbleKind.Red);
            allKind.Add(BubbleKind.LightBlue);
            allKind.Add(BubbleKind.LightRed);
            allKind.Add(BubbleKind.Purple);
            allKind.Add(BubbleKind.Yellow);
            allKind.Add(BubbleKind.Green);

            // Every row is GRID_X_SIZE long, but odd rows use only the first GRID_X_SIZE - 1
            // slots, so their last slot stays null.
            ExsitBubble = new GameObject[EndlessGameConfig.maxRow][];

            for (int i = 0; i < EndlessGameConfig.maxRow; i++)
            {
                ExsitBubble[i] = new GameObject[GRID_X_SIZE];
            }

            // Each drawn color is removed from allKind, so no color is chosen twice.
            // bubbleTypeColor must not exceed nine, or the draw indexes an empty list and throws.
            for (int i = 0; i < EndlessGameConfig.bubbleTypeColor; i++)
            {
                var col = allKind[UnityEngine.Random.Range(0, allKind.Count)];
                chooseKind.Add(col);
                allKind.Remove(col);
            }
            // noHandTime counts the cells that the fill below leaves empty.
            noHandTime = 0;

            // Only the first maxRow - 10 rows are filled and the last ten stay empty, e.g. maxRow
            // 30 fills rows 0 to 19.
            for (int x = 0; x < EndlessGameConfig.maxRow - 10; x++)
            {
                int xCount = 0;
                // Even rows hold GRID_X_SIZE cells and odd rows one fewer; this is the stagger
                // that the -197 and -176 x offsets below draw.
                if (x % 2 == 0)
                    xCount = GRID_X_SIZE;
                else xCount = GRID_X_SIZE - 1;
                for (int y = 0; y < xCount; y++)
                {
                    // First roll: a result below probabilityNoHand leaves the cell empty, e.g.
                    // probabilityNoHand 10 empties about one cell in ten.
                    int ran = UnityEngine.Random.Range(0, 100);
                    bool isHand = true;
                    if (ran < EndlessGameConfig.probabilityNoHand)
                    {
                        isHand = false;
                        noHandTime++;
                    }

                    if (isHand)
                    {
                        // Second roll, 0 to 99, split into consecutive bands in the order color,
                        // electric, wood, air, money. With 80/5/5/5 that is 0-79 color, 80-84
                        // electric, 85-89 wood, 90-94 air and 95-99 money.
                        ran = UnityEngine.Random.Range(0, 100);

                        if (ran >= 0 && ran < EndlessGameConfig.probabilityBubble)
                        {
                            // lastBubbleKind holds a color carried from the previous cell in fill
                            // order, across row ends too. A carried color is used once and then
                            // cleared.
                            if (lastBubbleKind != BubbleKind.Null && lastBubbleKind != BubbleKind.ElectricEffect && lastBubbleKind != BubbleKind.Bomb && lastBubbleKind != BubbleKind.Money && lastBubbleKind != BubbleKind.Wood)
                            {
                                ExsitBubble[x][y] = Instantiate(Res.GameObjects["Bubble"]);
                                var bubbleEle = ExsitBubble[x][y].GetComponent<BubbleEle>();

                                bubbleEle.Initialize(x, y, lastBubbleKind);
                                lastBubbleKind = BubbleKind.Null;
                            }
                            else
                            {
                                // With no color to carry, the kind is picked at random from
                                // chooseKind and remembered for the repeat roll.
                                ExsitBubble[x][y] = Instantiate(Res.GameObjects["Bubble"]);
                                var bubbleEle = ExsitBubble[x][y].GetComponent<BubbleEle>();
                                bubbleEle.Initialize(x, y, chooseKind[UnityEngine.Random.Range(0, chooseKind.Count)]);
                                lastBubbleKind = bubbleEle.kind;
                            }

                            // Repeat roll: below probabilitySame the next cell, if it lands in the
                            // color band, copies this kind; otherwise the chain breaks. After a
                            // carried color lastBubbleKind is Null, so the kind is read back from
                            // the new bubble. E.g. probabilitySame 40 gives each colored cell a
                            // 40% chance of passing its color on.
                            ran = UnityEngine.Random.Range(0, 100);
                            if (ran < EndlessGameConfig.probabilitySame)
                            {
                                if (lastBubbleKind == BubbleKind.Null)
                                {
                                    lastBubbleKind = ExsitBubble[x][y].GetComponent<BubbleEle>().kind;
                                }
                            }
                            else
                            {
                                lastBubbleKind = BubbleKind.Null;
                            }
                        }
                        else if (ran >= EndlessGameConfig.probabilityBubble && ran < EndlessGameConfig.probabilityBubble + EndlessGameConfig.probabilityEle)
                        {
                            ExsitBubble[x][y] = Instantiate(Res.GameObjects["Bubble"]);
                            var bubbleEle = ExsitBubble[x][y].GetComponent<BubbleEle>();
                            bubbleEle.Initialize(x, y, BubbleKind.ElectricEffect);
                            // Special kinds break any color chain.
                            lastBubbleKind = BubbleKind.Null;
                        }
                        else if (ran >= EndlessGameConfig.probabilityBubble + EndlessGameConfig.probabilityEle && ran < EndlessGameConfig.probabilityBubble + EndlessGameConfig.probabilityEle + EndlessGameConfig.probabilityWood)
                        {
                            // Wood is placed only where CheckWoodHand finds no other wood nearby;
                            // otherwise the cell becomes an ordinary random color.
                            if (CheckWoodHand(x, y))
                            {
                                ExsitBubble[x][y] = Instantiate(Res.GameObjects["Bubble"]);
                                var bubbleEle = ExsitBubble[x][y].GetComponent<BubbleEle>();
                                bubbleEle.Initialize(x, y, BubbleKind.Wood);
                            }
                            else
                            {
                                ExsitBubble[x][y] = Instantiate(Res.GameObjects["Bubble"]);
                                var bubbleEle = ExsitBubble[x][y].GetComponent<BubbleEle>();
                                bubbleEle.Initialize(x, y, chooseKind[UnityEngine.Random.Range(0, chooseKind.Count)]);
                            }
                            lastBubbleKind = BubbleKind.Null;
                        }
                        else if (ran >= EndlessGameConfig.probabilityBubble + EndlessGameConfig.probabilityEle + EndlessGameConfig.probabilityWood && ran < EndlessGameConfig.probabilityBubble + EndlessGameConfig.probabilityEle + EndlessGameConfig.probabilityWood + EndlessGameConfig.probabilityAir)
                        {
                            ExsitBubble[x][y] = Instantiate(Res.GameObjects["Bubble"]);
                            var bubbleEle = ExsitBubble[x][y].GetComponent<BubbleEle>();
                            bubbleEle.Initialize(x, y, BubbleKind.Air);
                            lastBubbleKind = BubbleKind.Null;
                        }
                        else if (ran >= EndlessGameConfig.probabilityBubble + EndlessGameConfig.probabilityEle + EndlessGameConfig.probabilityWood + EndlessGameConfig.probabilityAir && ran <= 100)
                        {
                            ExsitBubble[x][y] = Instantiate(Res.GameObjects["Bubble"]);
                            var bubbleEle = ExsitBubble[x][y].GetComponent<BubbleEle>();
                            bubbleEle.Initialize(x, y, BubbleKind.Money);
                            lastBubbleKind = BubbleKind.Null;
                        }
                    }
                    else
                    {
                        // An empty cell also breaks the color chain. Its slot keeps the null of
                        // the freshly allocated array.
                        lastBubbleKind = BubbleKind.Null;
                    }
                }

            }



            // Repair pass over the bubbles that CheckFallBobble reports. The loop keeps going
            // until the list it returns is empty.
            var fallList = CheckFallBobble();
            bool isCon = false;
            while (fallList.Count != 0)
            {
                for (int i = 0; i < fallList.Count; i++)
                {
                    // Row 0 has no row above to check, so reported bubbles there are skipped.
                    if (fallList[i].GetComponent<BubbleEle>().newGridX < 1) continue;
                    // In even rows the two cells above are gridY and gridY - 1; in odd rows they
                    // are gridY and gridY + 1, following the half-cell offset. A neighbor counts
                    // only if it is occupied and not in the fall list, compared by coordinates
                    // through IsNotInFallList.
                    if (fallList[i].GetComponent<BubbleEle>().newGridX % 2 == 0)
                    {
                        if ((ExsitBubble[fallList[i].GetComponent<BubbleEle>().newGridX - 1][fallList[i].GetComponent<BubbleEle>().gridY] != null && IsNotInFallList(ExsitBubble[fallList[i].GetComponent<BubbleEle>().newGridX - 1][fallList[i].GetComponent<BubbleEle>().gridY], fallList))
                            || (fallList[i].GetComponent<BubbleEle>().gridY >= 1 && ExsitBubble[fallList[i].GetComponent<BubbleEle>().newGridX - 1][fallList[i].GetComponent<BubbleEle>().gridY - 1] != null && IsNotInFallList(ExsitBubble[fallList[i].GetComponent<BubbleEle>().newGridX - 1][fallList[i].GetComponent<BubbleEle>().gridY - 1], fallList)))
                        {
                            isCon = true;
                            break;
                        }
                    }
                    else
                    {
                        if ((ExsitBubble[fallList[i].GetComponent<BubbleEle>().newGridX - 1][fallList[i].GetComponent<BubbleEle>().gridY] != null && IsNotInFallList(ExsitBubble[fallList[i].GetComponent<BubbleEle>().newGridX - 1][fallList[i].GetComponent<BubbleEle>().gridY], fallList))
                            || (fallList[i].GetComponent<BubbleEle>().gridY < GRID_X_SIZE - 1 && ExsitBubble[fallList[i].GetComponent<BubbleEle>().newGridX - 1][fallList[i].GetComponent<BubbleEle>().gridY + 1] != null && IsNotInFallList(ExsitBubble[fallList[i].GetComponent<BubbleEle>().newGridX - 1][fallList[i].GetComponent<BubbleEle>().gridY + 1], fallList)))
                        {
                            isCon = true;
                            break;
                        }
                    }
                }
                // If a reported bubble has such a neighbor, no bubbles are added this round and
                // the list is simply recomputed.
                if (isCon)
                {
                    fallList = CheckFallBobble();
                    continue;
                }
                // Otherwise each reported bubble below row 0 is patched. One in column 9 is
                // removed; any other gets a new bubble of its own kind in the empty cell straight
                // above it.
                for (int i = 0; i < fallList.Count; i++)
                {
                    if (fallList[i].GetComponent<BubbleEle>().newGridX < 1) continue;
                    if (fallList[i].GetComponent<BubbleEle>().gridY == 9)
                    {
                        // SetActive(false) hides it at once, because Unity's Destroy only takes
                        // effect after the current frame's update.
                        ExsitBubble[fallList[i].GetComponent<BubbleEle>().newGridX][fallList[i].GetComponent<BubbleEle>().gridY].SetActive(false);
                        Destroy(ExsitBubble[fallList[i].GetComponent<BubbleEle>().newGridX][fallList[i].GetComponent<BubbleEle>().gridY]);
                        ExsitBubble[fallList[i].GetComponent<BubbleEle>().newGridX][fallList[i].GetComponent<BubbleEle>().gridY] = null;
                    }
                    else if (ExsitBubble[fallList[i].GetComponent<BubbleEle>().newGridX - 1][fallList[i].GetComponent<BubbleEle>().gridY] == null)
                    {
                        ExsitBubble[fallList[i].GetComponent<BubbleEle>().newGridX - 1][fallList[i].GetComponent<BubbleEle>().gridY] = Instantiate(Res.GameObjects["Bubble"]);
                        var bubbleEle = ExsitBubble[fallList[i].GetComponent<BubbleEle>().newGridX - 1][fallList[i].GetComponent<BubbleEle>().gridY].GetComponent<BubbleEle>();
                        bubbleEle.Initialize(fallList[i].GetComponent<BubbleEle>().gridX - 1, fallList[i].GetComponent<BubbleEle>().gridY, fallList[i].GetComponent<BubbleEle>().kind);
                    }
                }

                // Recomputed after patching, so the outer loop ends only when CheckFallBobble
                // returns an empty list.
                fallList = CheckFallBobble();
            }

            // Wood is checked again because the patching above can copy wood kinds into new cells.
            // Wood that now fails CheckWoodHand becomes a random chosen color, and SetBubble is
            // called so the bubble shows its new kind.
            for (int i = 0; i < GRID_Y_SIZE; i++)
            {
                for (int j = 0; j < GRID_X_SIZE; j++)
                {
                    if (ExsitBubble[i][j] != null && ExsitBubble[i][j].GetComponent<BubbleEle>().kind == BubbleKind.Wood)
                    {
                        if (!CheckWoodHand(i, j))
                        {
                            ExsitBubble[i][j].GetComponent<BubbleEle>().kind = chooseKind[UnityEngine.Random.Range(0, chooseKind.Count)];
                            ExsitBubble[i][j].GetComponent<BubbleEle>().SetBubble();
                        }
                    }
                }
            }


            // Parents every bubble under gameObjContainer as "B_row_col" and lays it out at 44
            // units per column and 40 units down per row, with odd rows shifted right by 21. E.g.
            // row 1, column 2 gives (-88, -40) and row 2, column 2 gives (-109, -80).
            for (int i = 0; i < GRID_Y_SIZE; i++)
            {
                for (int j = 0; j < GRID_X_SIZE; j++)
                {
                    if (ExsitBubble[i][j] != null)
                    {
                        gameObjContainer.gameObject.AddGo(ExsitBubble[i][j], "B_" + i + "_" + j);

                        ExsitBubble[i][j].transform.localPosition = i % 2 == 0
                         ? new Vector2(-197 + j * 44, i * -40)
                         : new Vector2(-176 + j * 44, i * -40);
                    }
                }
            }


            // Called again for its side effects; the returned list is not used.
            CheckFallBobble();

            // Finds the first occupied cell from row 1 on, in row-then-column order, and holds it
            // in newBubble only while BrethEffects(6, 0.05f) runs.
            bool isCheck = false;
            for (int i = 1; i < GRID_Y_SIZE; i++)
            {
                for (int j = 0; j < GRID_X_SIZE; j++)
                {
                    if (ExsitBubble[i][j] != null)
                    {
                        newBubble = ExsitBubble[i][j];
                        isCheck = true;
                        break;
                    }
                }
                if (isCheck)
                    break;
            }


            BrethEffects(6, 0.05f);

            newBubble = null;
        }

        /// <summary>
        /// Matches by newGridX and gridY rather than by object, so any bubble at the same
        /// coordinates counts as being in the list. An empty list gives true.
        /// </summary>
        private bool IsNotInFallList(GameObject bubble, List<GameObject> FallList)
        {
            for (int i = 0; i < FallList.Count; i++)
            {
                if (FallList[i].GetComponent<BubbleEle>().newGridX == bubble.GetComponent<BubbleEle>().newGridX
                    && FallList[i].GetComponent<BubbleEle>().gridY == bubble.GetComponent<BubbleEle>().gridY)
                {
                    return false;
                }
            }
            return true;
        }


        /// <summary>
        /// Returns false when another wood bubble is near (x, y) above or to the left.
        /// </summary>
        private bool CheckWoodHand(int x, int y)
        {
            int index_x = x;
            int index_y = y;
            // Scans full rows from max(0, x - 3) up to x, skipping row x itself. E.g. x = 5 scans
            // rows 2, 3 and 4, x = 3 scans rows 0 to 2, and x = 0 scans nothing.
            for (int i = (x > 3 ? (index_x - 3) : 0); i <= index_x; i++)
            {
                for (int j = 0; j < (i % 2 == 0 ? GRID_X_SIZE : GRID_X_SIZE - 1); j++)
                {
                    if (i == index_x)
                        continue;
                    else if (ExsitBubble[i][j] != null
                        && ExsitBubble[i][j].GetComponent<BubbleEle>().kind == BubbleKind.Wood)
                        return false;
                }
            }

            // For y >= 1 this reads only column y - 1 of row x; for y = 0 it reads nothing.
            for (int i = (index_y > 1 ? index_y - 1 : 0); i <= index_y; i++)
            {
                if (i == index_y)
                    continue;
                else if (ExsitBubble[index_x][i] != null
                    && ExsitBubble[index_x][i].GetComponent<BubbleEle>().kind == BubbleKind.Wood)
                    return false;
            }

            int indexYMax = index_x % 2 == 0 ? GRID_X_SIZE : GRID_X_SIZE - 1;
            for (int i = index_y; i < (i + 1 < indexYMax ? index_y + 1 : indexYMax); i++)
            {
                if (i == index_y)
                    continue;
                else if (ExsitBubble[index_x][i] != null
                    && ExsitBubble[index_x][i].GetComponent<BubbleEle>().kind == BubbleKind.Wood)
                    return false;
            }
            return true;
        }

        private void ResetExsitBubble()
        {
            if (fire)//如果开火了不判断是否发牌
            {
                return;
            }

            // Checks the handRow + 1 rows from GRID_Y_SIZE - 10 up to GRID_Y_SIZE - 10 - handRow,
            // e.g. rows 10, 9 and 8 with GRID_Y_SIZE 20 and handRow 2. Any bubble there ends the
            // call without dealing.
            for (int i = GRID_Y_SIZE - 10; i >= GRID_Y_SIZE - 10 - handRow; i--)
            {

                for (int j = 0; j < GRID_X_SIZE; j++)
                {
                    if (ExsitBubble[i][j] != null)
                    {
                        return;
                    }
                }
            }

            // restCheck stays true while HandNewBubble runs, and HandNewBubble clears it at the
            // end.
            restCheck = true;
            HandNewBubble();
        }

        /// <summary>
        /// Shifts the board down by handRow + moreHandRow rows and refills the freed top rows
        /// through SetFirstRow.
        /// </summary>
        private void HandNewBubble()
        {
            moreHandRow = 0;
            bool isCheck = false;

            // Counts the empty rows upward from just above the band that ResetExsitBubble checked,
            // stopping at the first row with a bubble. E.g. with GRID_Y_SIZE 20 and handRow 2 it
            // starts at row 7; if rows 7 and 6 are empty and row 5 is not, moreHandRow is 2.
            for (int i = GRID_Y_SIZE - 10 - handRow - 1; i >= 0; i--)
            {
                isCheck = false;
                for (int j = 0; j < (i % 2 == 0 ? GRID_X_SIZE : GRID_X_SIZE - 1); j++)
                {
                    if (ExsitBubble[i][j] == null) continue;
                    else
                    {
                        isCheck = true;
                        break;
                    }
                }
                if (isCheck) break;
                else moreHandRow++;
            }

            // Rounding up to even keeps the total shift at the same parity as handRow, e.g. 3
            // becomes 4.
            if (moreHandRow % 2 != 0)
            {
                moreHandRow++;
            }

            // Walks from the bottom up, so each lower target slot has already been handled before
            // anything moves into it, and no bubble moves twice. A bubble whose target is occupied
            // stays put. newGridX follows the array row, while gridX is left unchanged.
            for (int i = GRID_Y_SIZE - 10; i >= 0; i--)
            {
                for (int j = 0; j < GRID_X_SIZE; j++)
                {
                    if (ExsitBubble[i][j] != null && ExsitBubble[i + handRow + moreHandRow][j] == null)
                    {
                        ExsitBubble[i + handRow + moreHandRow][j] = ExsitBubble[i][j];
                        ExsitBubble[i + handRow + moreHandRow][j].GetComponent<BubbleEle>().newGridX = i + handRow + moreHandRow;
                        ExsitBubble[i][j] = null;
                    }
                }
            }


            // rowMarkIndex adds up the total shift, and SetFirstRow subtracts it to give new top
            // rows their display row.
            pushTime++;

            rowMarkIndex += handRow + moreHandRow;

            SetFirstRow();

            int count = 0;

            // While the fresh top rows leave bubbles that CheckFallBobble reports, the top rows
            // are rolled again until the report is empty.
            var fallList = CheckFallBobble();

            while (fallList.Count != 0)
            {

                SetFirstRow();
                fallList = CheckFallBobble();
                count++;
            }
            // Dealing is done, so checkAllIn and restCheck are cleared.
            checkAllIn = false;
            restCheck = false;
        }

        /// <summary>
        /// Destroys whatever is in the top handRow + moreHandRow rows, then rolls them anew with
        /// the same bands and color chain as the opening fill.
        /// </summary>
        private void SetFirstRow()
        {
            for (int i = 0; i < handRow + moreHandRow; i++)
            {
                for (int j = 0; j < (i % 2 == 0 ? GRID_X_SIZE : GRID_X_SIZE - 1); j++)
                {
                    if (ExsitBubble[i][j] != null)
                    {
                        // Slots are not nulled here, because the fill below overwrites every slot
                        // in these rows.
                        ExsitBubble[i][j].SetActive(false);
                        Destroy(ExsitBubble[i][j]);
                    }
                }
            }

            // Recomputed on every call, so the current special probabilities in EndlessGameConfig
            // apply to each deal.
            EndlessGameConfig.probabilityBubble = 100
                - EndlessGameConfig.probabilityEle
                - EndlessGameConfig.probabilityAir
                - EndlessGameConfig.probabilityCoin
                - EndlessGameConfig.probabilityWood;

            // Refills chooseKind up to bubbleTypeColor from the colors still in allKind; nothing
            // is added when it is already full.
            while (chooseKind.Count < EndlessGameConfig.bubbleTypeColor)
            {
                var col = allKind[UnityEngine.Random.Range(0, allKind.Count)];
                chooseKind.Add(col);
                allKind.Remove(col);
            }

            // lastBubbleKind is not reset here, so a color chain can continue from the previous
            // fill.
            noHandTime = 0;
            bool isHand = true;
            for (int x = 0; x < handRow + moreHandRow; x++)
            {
                int xCount = 0;
                if (x % 2 == 0)
                    xCount = GRID_X_SIZE;
                else xCount = GRID_X_SIZE - 1;
                for (int y = 0; y < xCount; y++)
                {
                    // Same empty roll as the opening fill; noHandTime counts this deal's empty
                    // cells.
                    int ran = UnityEngine.Random.Range(0, 100);
                    isHand = true;
                    if (ran < EndlessGameConfig.probabilityNoHand)
                    {
                        isHand = false;
                        noHandTime++;
                    }

                    if (isHand)
                    {
                        ran = UnityEngine.Random.Range(0, 100);

                        if (ran >= 0 && ran < EndlessGameConfig.probabilityBubble)
                        {
                            if (lastBubbleKind != BubbleKind.Null && lastBubbleKind != BubbleKind.ElectricEffect && lastBubbleKind != BubbleKind.Bomb && lastBubbleKind != BubbleKind.Money && lastBubbleKind != BubbleKind.Wood)
                            {
                                ExsitBubble[x][y] = Instantiate(Res.GameObjects["Bubble"]);
                                var bubbleEle = ExsitBubble[x][y].GetComponent<BubbleEle>();

                                bubbleEle.Initialize(x, y, lastBubbleKind);
                                lastBubbleKind = BubbleKind.Null;
                            }
                            else
                            {
                                ExsitBubble[x][y] = Instantiate(Res.GameObjects["Bubble"]);
                                var bubbleEle = ExsitBubble[x][y].GetComponent<BubbleEle>();
                                bubbleEle.Initialize(x, y, chooseKind[UnityEngine.Random.Range(0, chooseKind.Count)]);
                                lastBubbleKind = bubbleEle.kind;
                            }
                            ran = UnityEngine.Random.Range(0, 100);
                            if (ran < EndlessGameConfig.probabilitySame)
                            {
                                if (lastBubbleKind == BubbleKind.Null)
                                {
                                    lastBubbleKind = ExsitBubble[x][y].GetComponent<BubbleEle>().kind;
                                }
                            }
                            else
                            {
                                lastBubbleKind = BubbleKind.Null;
                            }
                        }
                        else if (ran >= EndlessGameConfig.probabilityBubble && ran < EndlessGameConfig.probabilityBubble + EndlessGameConfig.probabilityEle)
                        {
                            ExsitBubble[x][y] = Instantiate(Res.GameObjects["Bubble"]);
                            var bubbleEle = ExsitBubble[x][y].GetComponent<BubbleEle>();
                            bubbleEle.Initialize(x, y, BubbleKind.ElectricEffect);
                            lastBubbleKind = BubbleKind.Null;
                        }
                        else if (ran >= EndlessGameConfig.probabilityBubble + EndlessGameConfig.probabilityEle && ran < EndlessGameConfig.probabilityBubble + EndlessGameConfig.probabilityEle + EndlessGameConfig.probabilityWood)
                        {
                            if (CheckWoodHand(x, y))
                            {
                                ExsitBubble[x][y] = Instantiate(Res.GameObjects["Bubble"]);
                                var bubbleEle = ExsitBubble[x][y].GetComponent<BubbleEle>();
                                bubbleEle.Initialize(x, y, BubbleKind.Wood);
                            }
                            else
                            {
                                ExsitBubble[x][y] = Instantiate(Res.GameObjects["Bubble"]);
                                var bubbleEle = ExsitBubble[x][y].GetComponent<BubbleEle>();
                                bubbleEle.Initialize(x, y, chooseKind[UnityEngine.Random.Range(0, chooseKind.Count)]);
                            }
                            lastBubbleKind = BubbleKind.Null;
                        }
                        else if (ran >= EndlessGameConfig.probabilityBubble + EndlessGameConfig.probabilityEle + EndlessGameConfig.probabilityWood && ran < EndlessGameConfig.probabilityBubble + EndlessGameConfig.probabilityEle + EndlessGameConfig.probabilityWood + EndlessGameConfig.probabilityAir)
                        {
                            ExsitBubble[x][y] = Instantiate(Res.GameObjects["Bubble"]);
                            var bubbleEle = ExsitBubble[x][y].GetComponent<BubbleEle>();
                            bubbleEle.Initialize(x, y, BubbleKind.Air);
                            lastBubbleKind = BubbleKind.Null;
                        }
                        else if (ran >= EndlessGameConfig.probabilityBubble + EndlessGameConfig.probabilityEle + EndlessGameConfig.probabilityWood + EndlessGameConfig.probabilityAir && ran <= 100)
                        {
                            ExsitBubble[x][y] = Instantiate(Res.GameObjects["Bubble"]);
                            var bubbleEle = ExsitBubble[x][y].GetComponent<BubbleEle>();
                            bubbleEle.Initialize(x, y, BubbleKind.Money);
                            lastBubbleKind = BubbleKind.Null;
                        }
                    }
                    else
                    {
                        // Needed here, unlike in the opening fill, because the slot may still
                        // point at an object destroyed above.
                        ExsitBubble[x][y] = null;
                        lastBubbleKind = BubbleKind.Null;
                    }
                }
            }

            // Lays out the new rows by display row gridX = x - rowMarkIndex, so they sit above the
            // shifted board. E.g. with rowMarkIndex 4, x = 0 gives gridX -4, which is even, and y
            // = 160. x = 1 gives gridX -3, whose C# remainder is -1, so it takes the odd offset at
            // y = 120.
            for (int x = 0; x < handRow + moreHandRow; x++)
            {
                for (int y = 0; y < (x % 2 == 0 ? GRID_X_SIZE : GRID_X_SIZE - 1); y++)
                {
                    if (ExsitBubble[x][y] != null)
                    {

                        gameObjContainer.gameObject.AddGo(ExsitBubble[x][y], "B_" + (x - rowMarkIndex) + "_" + y);
                        ExsitBubble[x][y].GetComponent<BubbleEle>().gridX = x - rowMarkIndex;

                        ExsitBubble[x][y].transform.localPosition = ExsitBubble[x][y].GetComponent<BubbleEle>().gridX % 2 == 0
                             ? new Vector2(-197 + ExsitBubble[x][y].GetComponent<BubbleEle>().gridY * 44, ExsitBubble[x][y].GetComponent<BubbleEle>().gridX * -40)
                             : new Vector2(-176 + ExsitBubble[x][y].GetComponent<BubbleEle>().gridY * 44, ExsitBubble[x][y].GetComponent<BubbleEle>().gridX * -40);
                    }
                }

            }
        }
    }
}
