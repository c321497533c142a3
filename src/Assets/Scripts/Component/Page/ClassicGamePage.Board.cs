/*
 * Board logic for the classic bubble-shooter page: it builds the offset bubble grid from a level's
 * row string, puts the board and launcher back at their start positions, and answers the grid
 * queries used during play. ExsitBubble is indexed [row][column], and the bubble components
 * address it as [newGridX][gridY]; it is the shared state every search here reads, so
 * HandExsitBubble must run before any of them. GetNeighbors feeds two recursive floods: one
 * gathers a connected group of one kind through destroyChecked, with Special bubbles joining and
 * extending any group, and the other uses fallChecked to mark everything still joined to row 0 so
 * unmarked bubbles can fall. The prop handlers swap the loaded shot for a Special or
 * ElectricEffect bubble. GetBubbleKind picks the next shot's colour from the kinds found near the
 * bottom of the board.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Util;
using Assets.Scripts.Data;
using Assets.Scripts.Component.Element;

namespace Assets.Scripts.Component.Page
{
    /// <summary>
    /// 经典游戏页面
    /// </summary>
    public partial class ClassicGamePage : BaseGamePage
    {
        /// <summary>
        /// 使用百搭
        /// </summary>
        protected void BaidaUsed()
        {
            // While a shot is in flight the loaded bubble is left alone, so the prop is neither
            // applied nor counted.
            if (fire)
                return;

            // The swap only happens when the loaded bubble is not already Special; pressing again
            // on a Special shot changes nothing and spends no charge.
            if (playerSprite != null && playerSprite.GetComponent<BubbleEle>().kind != BubbleKind.Special)
            {
                // The old shot is hidden at once because Unity's Destroy only removes the object
                // after the current frame's update.
                playerSprite.gameObject.SetActive(false);
                Destroy(playerSprite);
                playerSprite = Instantiate(Res.GameObjects["Bubble"]);
                BubbleEle playerBubbleEle = playerSprite.GetComponent<BubbleEle>();
                // The shot is created with grid coordinates -1, -1, as it is not placed in
                // ExsitBubble.
                playerBubbleEle.Initialize(-1, -1, BubbleKind.Special);
                // The new bubble takes over the current aim angle, so the direction already set is
                // kept.
                playerSprite.GetComponent<BubbleEle>().MoveAngle = angle;
                batteryAndBubbleGo.gameObject.AddGo(playerSprite, "Bubble_Cur");
                // After AddGo attaches it under the launcher as "Bubble_Cur", it is snapped to the
                // shared loaded-shot position.
                playerSprite.transform.localPosition = BubbleEle.curBublePosition;

                batteryPlayVEle.SetColor(playerBubbleEle.kind);
                // A charge is spent only here, after a successful swap, and the button label is
                // refreshed from the new count.
                baidaNum--;
                propBaidaGo.GetComponent<PropBtnEle>().SetCount(baidaNum);

                // The aim line is shown only when line of sight is on, so its colour is updated
                // only then.
                if (isDrawLineOfSight)
                {
                    batteryPlayLineVEle.SetColor(playerSprite.GetComponent<BubbleEle>().kind);
                }
            }
        }
        /// <summary>
        /// 使用闪电
        /// </summary>
        protected void LightningUsed()
        {
            // Same in-flight guard as BaidaUsed.
            if (fire)
                return;

            // Same swap as BaidaUsed, but it loads an ElectricEffect bubble and spends a lightning
            // charge; nothing happens if the loaded shot is already ElectricEffect.
            if (playerSprite != null && playerSprite.GetComponent<BubbleEle>().kind != BubbleKind.ElectricEffect)
            {
                playerSprite.gameObject.SetActive(false);
                Destroy(playerSprite);
                playerSprite = Instantiate(Res.GameObjects["Bubble"]);
                BubbleEle playerBubbleEle = playerSprite.GetComponent<BubbleEle>();
                playerBubbleEle.Initialize(-1, -1, BubbleKind.ElectricEffect);
                playerSprite.GetComponent<BubbleEle>().MoveAngle = angle;
                batteryAndBubbleGo.gameObject.AddGo(playerSprite, "Bubble_Cur");
                playerSprite.transform.localPosition = BubbleEle.curBublePosition;
                batteryPlayVEle.SetColor(playerBubbleEle.kind);
                lightningNum--;
                propLightningGo.GetComponent<PropBtnEle>().SetCount(lightningNum);
                if (isDrawLineOfSight)
                {
                    batteryPlayLineVEle.SetColor(playerSprite.GetComponent<BubbleEle>().kind);
                }
            }
        }

        private void CoinRefresh()
        {
            // Points the coin display at the player's current coin total through its tarNumber
            // field.
            moneyEle.tarNumber = PlayerData.Instance.Coins;
        }

        //UI暂停界面重写实现
        protected override void OnPauseRelease(GameObject go)
        {
            // Only forwards to the base pause handling.
            base.OnPauseRelease(go);
        }

        /// <summary>
        /// 地图排版方式
        /// </summary>
        private void HandExsitBubble()
        {
            // Rows come first: GRID_Y_SIZE rows of GRID_X_SIZE slots, all null until filled below.
            ExsitBubble = new GameObject[GRID_Y_SIZE][];
            for (int i = 0; i < GRID_Y_SIZE; i++)
            {
                ExsitBubble[i] = new GameObject[GRID_X_SIZE];
            }
            // The layout is looked up by the current scene serial and level serial.
            levelData = ClassicSceneLevelData.Instance.LevelDataGet(CurSceneData.SceneSerial, CurSceneLevelData.LevelSerial);
            BubbleEle bubbleEle;
            // Rows are separated by ';' with one character per column; the string must not hold
            // more than GRID_Y_SIZE rows, as each piece indexes a row of ExsitBubble.
            string[] arrRow = levelData.Row.Split(new char[] { ';' });
            for (int i = 0; i < arrRow.Length; i++)
            {
                string rowText = arrRow[i];
                if (rowText == null)
                    rowText = string.Empty;
                for (int j = 0; j < GRID_X_SIZE; j++)
                {
                    // An empty piece leaves the whole row empty; a non-empty piece must hold at
                    // least GRID_X_SIZE characters, since Substring(j, 1) throws past the end of
                    // the string.
                    if (rowText != string.Empty)
                    {
                        // Each listed letter maps to one bubble kind; any other character leaves
                        // the slot null.
                        switch (rowText.Substring(j, 1))
                        {
                            case "Y":
                                ExsitBubble[i][j] = Instantiate(Res.GameObjects["Bubble"]);
                                bubbleEle = ExsitBubble[i][j].GetComponent<BubbleEle>();
                                bubbleEle.Initialize(i, j, BubbleKind.Yellow);
                                break;
                            case "R":
                                ExsitBubble[i][j] = Instantiate(Res.GameObjects["Bubble"]);
                                bubbleEle = ExsitBubble[i][j].GetComponent<BubbleEle>();
                                bubbleEle.Initialize(i, j, BubbleKind.Red);
                                break;
                            case "B":
                                ExsitBubble[i][j] = Instantiate(Res.GameObjects["Bubble"]);
                                bubbleEle = ExsitBubble[i][j].GetComponent<BubbleEle>();
                                bubbleEle.Initialize(i, j, BubbleKind.Blue);
                                break;
                            case "G":
                                ExsitBubble[i][j] = Instantiate(Res.GameObjects["Bubble"]);
                                bubbleEle = ExsitBubble[i][j].GetComponent<BubbleEle>();
                                bubbleEle.Initialize(i, j, BubbleKind.Green);
                                break;
                            case "D":
                                ExsitBubble[i][j] = Instantiate(Res.GameObjects["Bubble"]);
                                bubbleEle = ExsitBubble[i][j].GetComponent<BubbleEle>();
                                bubbleEle.Initialize(i, j, BubbleKind.Dark);
                                break;
                            case "P":
                                ExsitBubble[i][j] = Instantiate(Res.GameObjects["Bubble"]);
                                bubbleEle = ExsitBubble[i][j].GetComponent<BubbleEle>();
                                bubbleEle.Initialize(i, j, BubbleKind.Purple);
                                break;
                            case "O":
                                ExsitBubble[i][j] = Instantiate(Res.GameObjects["Bubble"]);
                                bubbleEle = ExsitBubble[i][j].GetComponent<BubbleEle>();
                                bubbleEle.Initialize(i, j, BubbleKind.Orange);
                                break;
                            case "X":
                                ExsitBubble[i][j] = Instantiate(Res.GameObjects["Bubble"]);
                                bubbleEle = ExsitBubble[i][j].GetComponent<BubbleEle>();
                                bubbleEle.Initialize(i, j, BubbleKind.LightBlue);
                                break;
                            case "Z":
                                ExsitBubble[i][j] = Instantiate(Res.GameObjects["Bubble"]);
                                bubbleEle = ExsitBubble[i][j].GetComponent<BubbleEle>();
                                bubbleEle.Initialize(i, j, BubbleKind.LightRed);
                                break;
                            case "I":
                                ExsitBubble[i][j] = Instantiate(Res.GameObjects["Bubble"]);
                                bubbleEle = ExsitBubble[i][j].GetComponent<BubbleEle>();
                                bubbleEle.Initialize(i, j, BubbleKind.Money);
                                break;
                            case "A":
                                ExsitBubble[i][j] = Instantiate(Res.GameObjects["Bubble"]);
                                bubbleEle = ExsitBubble[i][j].GetComponent<BubbleEle>();
                                bubbleEle.Initialize(i, j, BubbleKind.Special);
                                break;
                            case "E":
                                ExsitBubble[i][j] = Instantiate(Res.GameObjects["Bubble"]);
                                bubbleEle = ExsitBubble[i][j].GetComponent<BubbleEle>();
                                bubbleEle.Initialize(i, j, BubbleKind.ElectricEffect);
                                break;
                            case "C":
                                ExsitBubble[i][j] = Instantiate(Res.GameObjects["Bubble"]);
                                bubbleEle = ExsitBubble[i][j].GetComponent<BubbleEle>();
                                bubbleEle.Initialize(i, j, BubbleKind.Air);
                                break;
                            case "W":
                                ExsitBubble[i][j] = Instantiate(Res.GameObjects["Bubble"]);
                                bubbleEle = ExsitBubble[i][j].GetComponent<BubbleEle>();
                                bubbleEle.Initialize(i, j, BubbleKind.Wood);
                                break;
                        }
                        // Only filled slots are added to the container, named "B_row_column".
                        if (ExsitBubble[i][j] != null)
                        {
                            gameObjContainer.gameObject.AddGo(ExsitBubble[i][j], "B_" + i + "_" + j);
                            // Odd rows sit 21 units right of even rows, which gives the offset
                            // layout GetNeighbors relies on. For example, row 1, column 2 lands at
                            // (-176 + 88, -40) = (-88, -40), while row 0, column 2 is at (-109,
                            // 0).
                            ExsitBubble[i][j].transform.localPosition = i % 2 == 0 ? new Vector2(-197 + j * 44, i * -40) : new Vector2(-176 + j * 44, i * -40);
                        }
                    }
                }
            }
            // The level-result flags are cleared, so a fresh board starts with no pending
            // level-up, completion, pass or save.
            ClassicGameConfig.LevelUp = false;
            ClassicGameConfig.LevelComplete = false;
            ClassicGameConfig.LevelPass = false;
            ClassicGameConfig.LevelDataSave = false;
        }

        /// <summary>
        /// 手部移动
        /// </summary>
        private void HandMove()
        {
            // The container is first put back at its starting point and then set straight to its
            // target height, with no tween between the two.
            gameObjContainer.transform.localPosition = gameObjContainerIntialPosition;
            // Scenes 1 to 3 place the board 10 units higher (322) than all other scenes (312).
            if (CurSceneData.SceneSerial == 1 || CurSceneData.SceneSerial == 2 || CurSceneData.SceneSerial == 3)
            {
                gameObjContainerTarPosition = new Vector3(0, 322f);
            }
            else
            {
                gameObjContainerTarPosition = new Vector3(0, 312);
            }
            gameObjContainer.transform.localPosition = gameObjContainerTarPosition;

            // The role, the launcher and the prop bar go back to their stored start positions.
            roleGo.transform.localPosition = roleGoIntialPosition;

            batteryAndBubbleGo.transform.localPosition = batteryAndBubbleGoIntialPosition;

            propContainerGo.transform.localPosition = propContainerGoIntialPosition;

            // Everything is placed synchronously, so completion runs right away.
            HandMoveComplete();
        }

        /// <summary>
        /// 手部移动完成
        /// </summary>
        private void HandMoveComplete()
        {
            // The game is set to Playing before the line-of-sight and fall checks run.
            ClassicGameConfig.gameState = GameState.Playing;

            if (isDrawLineOfSight)
            {
                batteryPlayLineVGo.SetActive(true);
            }
            else
            {
                batteryPlayLineVGo.SetActive(false);
            }

            #region 掉落处理

            // The returned fall list is discarded; the call only leaves fallChecked set on each
            // bubble still joined to row 0.
            CheckFallBobble();
            #endregion

            #region 边界检测
            // This finds the first top-row bubble whose on-screen height (container y plus bubble
            // y) is above 460. With the container at 322, a row-0 bubble at local y 0 sits at 322
            // and is not picked.
            bool newBubbleCheck = false;
            for (int i = 0; i < GRID_X_SIZE; i++)
            {
                if (ExsitBubble[0][i] != null)
                {
                    if (gameObjContainer.transform.localPosition.y + ExsitBubble[0][i].transform.localPosition.y > 460)
                    {
                        newBubble = ExsitBubble[0][i];
                        newBubbleCheck = true;
                    }
                    if (newBubbleCheck)
                    {
                        break;
                    }
                }
            }
            // newBubble holds that bubble only around the BrethEffects call and is cleared right
            // after it.
            BrethEffects(6, 0.05f);
            #endregion
            newBubble = null;
        }
        /// <summary>
        /// Collects the distinct shot-matchable kinds, scanning from the lowest row upward and
        /// stopping after six rows that hold any bubble. It returns an empty list when no bubble
        /// counts, and [Green] when only excluded kinds count.
        /// </summary>
        private List<BubbleKind> CountBoardBubbles()
        {

            List<BubbleKind> kinds = new List<BubbleKind>();
            GameObject bubble;
            bool hasBubble = false;

            int hasBubbleCount = 0;

            for (int i = GRID_Y_SIZE - 1; i >= 0; i--)
            {
                bool rowHasBubble = false;
                for (int j = 0; j < GRID_X_SIZE; j++)
                {
                    bubble = ExsitBubble[i][j];
                    if (bubble != null)
                    {
                        rowHasBubble = true;
                        // Heights are container y plus bubble y. A bubble at 400 or above never
                        // counts, and one above 362 but below 400 counts only while
                        // startLineEffect or bubbleLyrNeedDown is set. With the container at 402,
                        // row 0 is at 402 and is skipped, while row 1 is at 362 and counts.
                        if (bubble.transform.localPosition.y + gameObjContainer.transform.localPosition.y > 362)
                        {
                            if (bubble.transform.localPosition.y + gameObjContainer.transform.localPosition.y >= 400 || (!startLineEffect && !bubbleLyrNeedDown))
                            {
                                continue;
                            }
                        }

                        hasBubble = true;

                        // Kinds that are not matched by colour (ElectricEffect, Bomb, Money, Air
                        // and Wood) are left out; Special is kept and handled by GetBubbleKind.
                        if (bubble.GetComponent<BubbleEle>().kind != BubbleKind.ElectricEffect && bubble.GetComponent<BubbleEle>().kind != BubbleKind.Bomb && bubble.GetComponent<BubbleEle>().kind != BubbleKind.Money && bubble.GetComponent<BubbleEle>().kind != BubbleKind.Air && bubble.GetComponent<BubbleEle>().kind != BubbleKind.Wood && !kinds.Contains(bubble.GetComponent<BubbleEle>().kind))
                        {
                            kinds.Add(bubble.GetComponent<BubbleEle>().kind);
                        }
                    }

                }
                // A row counts toward the six-row limit even when every bubble in it was skipped
                // by height.
                if (rowHasBubble)
                {
                    hasBubbleCount++;
                }
                if (hasBubbleCount >= 6)
                {
                    break;
                }
            }

            // If bubbles were counted but all were of excluded kinds, Green is used so the caller
            // still gets a colour.
            if (kinds.Count == 0 && hasBubble)
            {
                kinds.Add(BubbleKind.Green);
            }

            return kinds;
        }

        /// <summary>
        /// The next shot's kind is a random listed non-Special kind, or a stored random colour when
        /// Special is the only kind listed, or Green when the list is empty.
        /// </summary>
        private BubbleKind GetBubbleKind()
        {
            List<BubbleKind> kinds = CountBoardBubbles();

            if (kinds.Count != 0)
            {
                bool hasKind = false;
                foreach (BubbleKind kind in kinds)
                {
                    if (kind != BubbleKind.Special)
                    {
                        hasKind = true;
                        break;
                    }
                }

                if (!hasKind)
                {
                    // toHandKind is chosen once and kept: while it is not Null, every later call
                    // that finds only Special returns that same colour.
                    if (toHandKind == BubbleKind.Null)
                    {
                        // Range with int bounds excludes the upper bound, so it yields 0 to 8,
                        // nine colours; 8 falls to the default case and gives Blue.
                        int kindIndex = UnityEngine.Random.Range(0, 9);
                        switch (kindIndex)
                        {
                            case 0:
                                toHandKind = BubbleKind.Green;
                                break;
                            case 1:
                                toHandKind = BubbleKind.Yellow;
                                break;
                            case 2:
                                toHandKind = BubbleKind.Red;
                                break;
                            case 3:
                                toHandKind = BubbleKind.LightBlue;
                                break;
                            case 4:
                                toHandKind = BubbleKind.LightRed;
                                break;
                            case 5:
                                toHandKind = BubbleKind.Orange;
                                break;
                            case 6:
                                toHandKind = BubbleKind.Purple;
                                break;
                            case 7:
                                toHandKind = BubbleKind.Dark;
                                break;
                            default:
                                toHandKind = BubbleKind.Blue;
                                break;
                        }
                    }
                    return toHandKind;
                }

                BubbleKind pickedKind = BubbleKind.Null;

                // The draw repeats until a non-Special kind comes up; hasKind shows one exists.
                // For example, [Special, Red] draws Red with a chance of 1/2 on each try.
                while (pickedKind == BubbleKind.Null || pickedKind == BubbleKind.Special)
                {
                    pickedKind = kinds[UnityEngine.Random.Range(0, kinds.Count)];
                }
                return pickedKind;
            }
            return BubbleKind.Green;
        }

        /// <summary>
        /// 点击消除效法,寻找附近相同颜色
        /// </summary>
        public List<GameObject> GetSameKindNeighbors(GameObject ABobbleSprite)
        {
            // Clears destroyChecked across the board, seeds the list with the board bubble at the
            // sprite's [newGridX][gridY] slot, then floods from there with the sprite's own kind.
            // The sprite's coordinates must lie inside the grid because they index ExsitBubble
            // directly; if that slot is empty, the start is not in the list.
            GameObject bubble = ExsitBubble[ABobbleSprite.GetComponent<BubbleEle>().newGridX][ABobbleSprite.GetComponent<BubbleEle>().gridY];
            List<GameObject> sameKindNeighbors = new List<GameObject>();
            for (int i = 0; i < GRID_Y_SIZE; i++)
            {
                for (int j = 0; j < GRID_X_SIZE; j++)
                {
                    bubble = ExsitBubble[i][j];
                    if (bubble != null)
                    {
                        bubble.GetComponent<BubbleEle>().destroyChecked = false;
                        // The start is marked checked first, so the flood never adds it a second
                        // time.
                        if (i == ABobbleSprite.GetComponent<BubbleEle>().newGridX && j == ABobbleSprite.GetComponent<BubbleEle>().gridY)
                        {
                            bubble.GetComponent<BubbleEle>().destroyChecked = true;
                            sameKindNeighbors.Add(bubble);
                        }
                    }
                }
            }
            // Order indexes begin at 0 for the first matched neighbour; the start bubble's own
            // orderIndex is not set here.
            GetSameKindNeighbors(sameKindNeighbors, ABobbleSprite.GetComponent<BubbleEle>().newGridX, ABobbleSprite.GetComponent<BubbleEle>().gridY, ABobbleSprite.GetComponent<BubbleEle>().kind, 0);
            return sameKindNeighbors;
        }
        /// <summary>
        /// 寻找指定颜色的相连气泡
        /// </summary>
        private List<GameObject> GetSameKindNeighbors(GameObject ABobbleSprite, BubbleKind kind)
        {
            // Works like the public overload, except the flood matches the given kind rather than
            // the start bubble's kind.
            GameObject bubble = ExsitBubble[ABobbleSprite.GetComponent<BubbleEle>().newGridX][ABobbleSprite.GetComponent<BubbleEle>().gridY];
            List<GameObject> sameKindNeighbors = new List<GameObject>();
            for (int i = 0; i < GRID_Y_SIZE; i++)
            {
                for (int j = 0; j < GRID_X_SIZE; j++)
                {
                    bubble = ExsitBubble[i][j];
                    if (bubble != null)
                    {
                        bubble.GetComponent<BubbleEle>().destroyChecked = false;
                        if (i == ABobbleSprite.GetComponent<BubbleEle>().newGridX && j == ABobbleSprite.GetComponent<BubbleEle>().gridY)
                        {
                            bubble.GetComponent<BubbleEle>().destroyChecked = true;
                            sameKindNeighbors.Add(bubble);
                        }
                    }
                }
            }
            GetSameKindNeighbors(sameKindNeighbors, ABobbleSprite.GetComponent<BubbleEle>().newGridX, ABobbleSprite.GetComponent<BubbleEle>().gridY, kind, 0);
            return sameKindNeighbors;
        }
        /// <summary>
        /// Depth-first flood from one slot. Each unchecked neighbour is marked checked whether or
        /// not it matches, so a bubble is examined at most once per search. Matching bubbles and
        /// Special bubbles are appended and searched from in turn. Special ones pass on the
        /// original Kind, so a wild bubble links bubbles of that kind across it.
        /// </summary>
        public void GetSameKindNeighbors(List<GameObject> SameKindNeighbors, int newGridX, int gridY, BubbleKind Kind, int OrderIndex)
        {
            int tempOrderIndex = OrderIndex;
            List<GameObject> neighbors = GetNeighbors(newGridX, gridY);
            for (int i = 0; i < neighbors.Count; i++)
            {
                GameObject neighbor = neighbors[i];
                if (neighbor != null && !neighbor.GetComponent<BubbleEle>().destroyChecked)
                {
                    neighbor.GetComponent<BubbleEle>().destroyChecked = true;
                    // A match takes the current OrderIndex, which is then raised and passed down,
                    // and later siblings continue from the raised value. For example, with start A
                    // whose matching neighbours are B and D, and C next to B: B gets 0, C gets 1
                    // inside B's call, and D also gets 1 because A's counter rose once.
                    if (neighbor.GetComponent<BubbleEle>().kind == Kind)
                    {
                        neighbor.GetComponent<BubbleEle>().orderIndex = OrderIndex;
                        SameKindNeighbors.Add(neighbor);
                        int X = (Int16)neighbor.GetComponent<BubbleEle>().newGridX;
                        int Y = (Int16)neighbor.GetComponent<BubbleEle>().gridY;
                        OrderIndex++;
                        GetSameKindNeighbors(SameKindNeighbors, X, Y, neighbor.GetComponent<BubbleEle>().kind, OrderIndex);
                    }
                    else if (neighbor.GetComponent<BubbleEle>().kind == BubbleKind.Special)
                    {
                        // A Special neighbour takes the current OrderIndex but raises only
                        // tempOrderIndex, so it does not shift the indexes of later matching
                        // siblings.
                        neighbor.GetComponent<BubbleEle>().orderIndex = OrderIndex;
                        SameKindNeighbors.Add(neighbor);
                        int X = (Int16)neighbor.GetComponent<BubbleEle>().newGridX;
                        int Y = (Int16)neighbor.GetComponent<BubbleEle>().gridY;
                        tempOrderIndex++;
                        GetSameKindNeighbors(SameKindNeighbors, X, Y, Kind, tempOrderIndex);
                    }
                }
            }

        }

        /// <summary>
        /// 获取附近的
        /// </summary>
        /// <param name="newGridX"></param>
        /// <param name="gridY"></param>
        /// <returns></returns>
        private List<GameObject> GetNeighbors(int newGridX, int gridY)
        {
            // Returns the occupied slots around [newGridX][gridY], at most six and never a null
            // entry. Because even rows sit 21 units left of odd rows, an even-row bubble touches
            // columns gridY-1 and gridY in the rows above and below, and an odd-row bubble touches
            // gridY and gridY+1. For example, row 1, column 2 (x -88) touches row 0, columns 2 (x
            // -109) and 3 (x -65).
            List<GameObject> neighbors = new List<GameObject>();
            if (newGridX % 2 == 0)
            {
                // In an even row, the same-row left neighbour and both diagonals at gridY-1 need a
                // column to the left.
                if (gridY > 0)
                {
                    if (ExsitBubble[newGridX][gridY - 1] != null)
                        neighbors.Add(ExsitBubble[newGridX][gridY - 1]);
                    if (newGridX > 0 && ExsitBubble[newGridX - 1][gridY - 1] != null)
                        neighbors.Add(ExsitBubble[newGridX - 1][gridY - 1]);
                    if (newGridX < GRID_Y_SIZE - 1 && ExsitBubble[newGridX + 1][gridY - 1] != null)
                        neighbors.Add(ExsitBubble[newGridX + 1][gridY - 1]);
                }
                // This gate also covers the diagonals at column gridY, so in the last column of an
                // even row only the left-side neighbours are returned.
                if (gridY < GRID_X_SIZE - 1)
                {
                    if (ExsitBubble[newGridX][gridY + 1] != null)
                        neighbors.Add(ExsitBubble[newGridX][gridY + 1]);
                    if (newGridX > 0 && ExsitBubble[newGridX - 1][gridY] != null)
                        neighbors.Add(ExsitBubble[newGridX - 1][gridY]);
                    if (newGridX < GRID_Y_SIZE - 1 && ExsitBubble[newGridX + 1][gridY] != null)
                        neighbors.Add(ExsitBubble[newGridX + 1][gridY]);
                }
            }
            else
            {
                // In an odd row, the left neighbour and the diagonals at gridY are checked on row
                // and column bounds alone.
                if (gridY > 0 && ExsitBubble[newGridX][gridY - 1] != null)
                    neighbors.Add(ExsitBubble[newGridX][gridY - 1]);
                if (newGridX < GRID_Y_SIZE - 1 && ExsitBubble[newGridX + 1][gridY] != null)
                    neighbors.Add(ExsitBubble[newGridX + 1][gridY]);
                if (newGridX > 0 && ExsitBubble[newGridX - 1][gridY] != null)
                    neighbors.Add(ExsitBubble[newGridX - 1][gridY]);
                // The diagonals at gridY+1 need that column to exist.
                if (gridY < GRID_X_SIZE - 1)
                {
                    if (newGridX > 0 && ExsitBubble[newGridX - 1][gridY + 1] != null)
                        neighbors.Add(ExsitBubble[newGridX - 1][gridY + 1]);
                    if (newGridX < GRID_Y_SIZE - 1 && ExsitBubble[newGridX + 1][gridY + 1] != null)
                        neighbors.Add(ExsitBubble[newGridX + 1][gridY + 1]);
                }
                // The same-row right neighbour is returned only while gridY < GRID_X_SIZE - 2.
                if (gridY < GRID_X_SIZE - 2 && ExsitBubble[newGridX][gridY + 1] != null)
                    neighbors.Add(ExsitBubble[newGridX][gridY + 1]);
            }
            return neighbors;
        }

        /// <summary>
        /// 获取碰撞附近6个点的坐标
        /// </summary>
        /// <param name="bubblePos"></param>
        /// <returns></returns>
        private Vector2[] getNearPos(Vector2 bubblePos)
        {
            // The six slot centres lie 2*Radius from bubblePos, in this order: 0 upper-left, 1
            // upper-right, 2 left, 3 right, 4 lower-left, 5 lower-right. Diagonals use 60 degrees,
            // so with a Radius of 22 they are offset by (±22, ±38.1) and the sideways slots by
            // (±44, 0).
            Vector2[] pos = new Vector2[6];
            pos[0] = new Vector2((float)(bubblePos.x - Radius * 2 * Math.Cos(Math.PI / 3)), (float)(bubblePos.y + Radius * 2 * Math.Sin(Math.PI / 3)));
            pos[1] = new Vector2((float)(bubblePos.x + Radius * 2 * Math.Cos(Math.PI / 3)), (float)(bubblePos.y + Radius * 2 * Math.Sin(Math.PI / 3)));
            pos[2] = new Vector2(bubblePos.x - Radius * 2, bubblePos.y);
            pos[3] = new Vector2(bubblePos.x + Radius * 2, bubblePos.y);
            pos[4] = new Vector2((float)(bubblePos.x - Radius * 2 * Math.Cos(Math.PI / 3)), (float)(bubblePos.y - Radius * 2 * Math.Sin(Math.PI / 3)));
            pos[5] = new Vector2((float)(bubblePos.x + Radius * 2 * Math.Cos(Math.PI / 3)), (float)(bubblePos.y - Radius * 2 * Math.Sin(Math.PI / 3)));
            return pos;
        }

        /// <summary>
        /// 碰撞矫正
        /// </summary>
        /// <param name="shootBubble"></param>
        /// <param name="collBubble"></param>
        /// <returns></returns>
        private int Correctionbits(BubbleEle shootBubble, BubbleEle collBubble)
        {
            // Picks the slot around collBubble that the shot is nearest to by comparing local
            // positions directly, so the two bubbles must share one parent space. On a tie the
            // lower index is kept.
            float[] distances = new float[6];
            Vector2[] nearPos = getNearPos(collBubble.transform.localPosition);
            for (int i = 0; i < distances.Length; i++)
            {
                distances[i] = Vector2.Distance(shootBubble.transform.localPosition, nearPos[i]);
            }
            int nearest = -1;
            float min = 0;
            for (int i = 0; i < distances.Length; i++)
            {
                if (i == 0)
                {
                    nearest = 0;
                    min = distances[0];
                }
                else if (distances[i] < min)
                {
                    min = distances[i];
                    nearest = i;
                }
            }
            // Upper-left of a column-0 bubble is redirected downward: to lower-right (5) in even
            // rows, whose upper-left would be column -1, and to lower-left (4) in odd rows.
            if (nearest == 0 && collBubble.gridY == 0)
            {
                if (collBubble.newGridX % 2 == 0)
                {
                    nearest = 5;
                }
                else
                {
                    nearest = 4;
                }
            }
            else if (nearest == 1)
            {
                // Upper-right next to column 9 becomes lower-left (4), and next to column 8
                // becomes lower-right (5).
                if (collBubble.gridY == 9)
                {
                    nearest = 4;
                }
                else if (collBubble.gridY == 8)
                    nearest = 5;
            }
            // The result is a slot index from 0 to 5, in getNearPos order.
            return nearest;
        }

        /// <summary>
        /// 掉落消除
        /// </summary>
        private List<GameObject> CheckFallBobble()
        {
            // Finds bubbles no longer joined to row 0: it clears fallChecked everywhere, floods
            // from every top-row bubble, then collects whatever stays unmarked. A pair in row 5
            // whose only neighbours were just removed is returned, while a board hanging entirely
            // from row 0 gives an empty list. The marks stay on the bubbles afterwards.
            GameObject bubble;
            List<GameObject> fall = new List<GameObject>();
            for (int i = 0; i < GRID_Y_SIZE; i++)
            {
                for (int j = 0; j < GRID_X_SIZE; j++)
                {
                    bubble = ExsitBubble[i][j];
                    if (bubble != null)
                    {
                        bubble.GetComponent<BubbleEle>().fallChecked = false;
                    }
                }
            }

            for (int j = 0; j < GRID_X_SIZE; j++)
            {
                if (ExsitBubble[0][j] != null)
                {
                    // A top-row bubble already reached by an earlier flood is flooded again, but
                    // that adds nothing new.
                    ExsitBubble[0][j].GetComponent<BubbleEle>().fallChecked = true;
                    FallCheck(0, j);
                }
            }
            for (int i = 0; i < GRID_Y_SIZE; i++)
            {
                for (int j = 0; j < GRID_X_SIZE; j++)
                {
                    bubble = ExsitBubble[i][j];
                    if (bubble != null && !bubble.GetComponent<BubbleEle>().fallChecked)
                    {
                        fall.Add(bubble);
                    }
                }
            }
            return fall;
        }
        private void FallCheck(int newGridX, int gridY)
        {
            // Recursive flood over occupied neighbours; a bubble is entered only while unmarked,
            // so each is visited once and the depth is bounded by the number of bubbles reached.
            // GetNeighbors never returns null, so GetComponent always runs on a real object.
            List<GameObject> neighbors = GetNeighbors(newGridX, gridY);
            for (int i = 0; i < neighbors.Count; i++)
            {
                GameObject neighbor = neighbors[i];
                BubbleEle bubble = neighbor.GetComponent<BubbleEle>();
                if (!bubble.fallChecked)
                {
                    bubble.fallChecked = true;
                    FallCheck(bubble.newGridX, bubble.gridY);
                }
            }
        }
    }
}
