/*
 * Runs one frame of the endless bubble-shooter page, branching on EndlessGameConfig.gameState. In
 * Ready it hands off to ReadyGoPlay. In Playing it scrolls the bubble field, keeps the current and
 * next bubbles stocked, flies a fired shot and resolves it against the ExsitBubble grid, then
 * refreshes the score and coin displays and checks for game over. In GameOver it drops the lower
 * bubbles and opens the end page once they are gone. A shot is carried across frames by the fields
 * fire, setAngle, checkBubble, CheckList and collisionBubbleSprite. Its results go to RemoveList
 * for removed bubbles and to FallList for bubbles left without support.
 */
using Assets.Scripts.Util;

namespace Assets.Scripts.Component.Page
{
    public partial class EndlessGamePage : BaseGamePage
    {
        #region Unity

        /// <summary>
        /// Runs once per frame after the base page's update. The three state checks are separate
        /// ifs, and each rereads gameState. So if ReadyGoPlay or CheckGameOver changes the state,
        /// the block for the new state also runs in the same frame.
        /// </summary>
        protected override void GameUpdate()
        {
            // The base update runs before any of this page's state handling.
            base.GameUpdate();

            // ReadyGoPlay is called on every frame that starts in Ready, not just once.
            if (Assets.Scripts.Data.EndlessGameConfig.gameState == GameState.Ready)
            {
                ReadyGoPlay();
            }

            if (Assets.Scripts.Data.EndlessGameConfig.gameState == GameState.Playing)
            {
                // While no stepped drop is pending, the bubble container scrolls down continuously
                // at downSpeed units per second, scaled by the frame time.
                if (moveDown == false)
                {
                    gameObjContainer.transform.localPosition -= new UnityEngine.Vector3(0, downSpeed * UnityEngine.Time.deltaTime, 0);
                }

                // A pending drop (moveDown true) instead moves the container by a fixed 2 units
                // per frame toward nowPositionY minus 120, not scaled by frame time. moveDown is
                // not changed between these two checks, so only one of the two movements happens
                // in a frame.
                if (moveDown == true)
                {
                    // Steps only while one more step still lands above the target. With
                    // nowPositionY at 500 the target is 380: 385 becomes 383, then 381. At 381 the
                    // next step to 379 would pass the target, so the else branch snaps to 380.
                    if (gameObjContainer.transform.localPosition.y - 2 > (nowPositionY - 120f))
                    {
                        gameObjContainer.transform.localPosition = new UnityEngine.Vector3(0, gameObjContainer.transform.localPosition.y - 2, 0);
                    }
                    else
                    {
                        // Ends the drop. The container sits exactly on the target, nowPositionY
                        // goes back to 0, and 1000 points are added once per completed drop. Both
                        // the stepping and the snap write 0 for x and z.
                        moveDown = false;
                        gameObjContainer.transform.localPosition = new UnityEngine.Vector3(0, nowPositionY - 120f, 0);
                        nowPositionY = 0;
                        Assets.Scripts.Data.PlayerData.Instance.Score += 1000;
                    }
                }

                // ResetExsitBubble is called on every Playing frame for as long as restCheck stays
                // false. Nothing in this method sets restCheck.
                if (restCheck == false)
                {
                    ResetExsitBubble();
                }


                //player and next show
                if (playerSprite == null && nextSprite == null)
                {
                    // Both slots are empty. A current bubble is built from the Bubble prefab with
                    // grid coordinates -1,-1 and currentKind. It is added to gameContainer as
                    // Bubble_Cur at the fixed current-bubble position, and the launcher takes its
                    // colour.
                    playerSprite = UnityEngine.Object.Instantiate(Assets.Scripts.Util.Res.GameObjects["Bubble"]);
                    playerSprite.GetComponent<Assets.Scripts.Component.Element.BubbleEle>();
                    playerSprite.GetComponent<Assets.Scripts.Component.Element.BubbleEle>().Initialize(-1, -1, currentKind);
                    gameContainer.gameObject.AddGo(playerSprite, "Bubble_Cur");
                    playerSprite.transform.localPosition = Assets.Scripts.Component.Element.BubbleEle.curBublePosition;
                    batteryVGo.GetComponent<Assets.Scripts.Component.Element.BatteryPlayVEle>().SetColor(playerSprite.GetComponent<Assets.Scripts.Component.Element.BubbleEle>().kind);

                    // The aiming line is recoloured only when it is being drawn.
                    if (drawLineOfSight == true)
                    {
                        batteryPlayLineVEle.SetColor(playerSprite.GetComponent<Assets.Scripts.Component.Element.BubbleEle>().kind);
                    }
                }
                else if (playerSprite == null && nextSprite != null)
                {
                    //ele add
                    batteryVGo.SetActive(false);

                    // The current slot is empty but a next bubble exists, which is the situation
                    // right after a shot is fired. The launcher object is hidden, and
                    // AddBubbleEffect is called on each such frame, since this branch does not
                    // refill playerSprite itself.
                    AddBubbleEffect();
                }

                // currentKind copies nextKind on every Playing frame, before nextKind may be
                // refreshed below. It therefore trails one frame behind, and it supplies the kind
                // when the current slot is rebuilt in the branch above.
                currentKind = nextKind;
                // A next bubble is created only when the next slot is empty and GetBubbleKind does
                // not return Null. A Null result leaves the slot empty, and the check repeats on
                // the following frame. The new bubble uses grid coordinates -2,-2 and is added to
                // gameContainer as Bubble_Sec at the fixed second-bubble position.
                if (GetBubbleKind() != Assets.Scripts.Component.Element.BubbleKind.Null && nextSprite == null)
                {
                    nextKind = GetBubbleKind();
                    nextSprite = UnityEngine.Object.Instantiate(Assets.Scripts.Util.Res.GameObjects["Bubble"]);
                    nextSprite.GetComponent<Assets.Scripts.Component.Element.BubbleEle>().Initialize(-2, -2, GetBubbleKind());
                    gameContainer.gameObject.AddGo(nextSprite, "Bubble_Sec");
                    nextSprite.transform.localPosition = Assets.Scripts.Component.Element.BubbleEle.secBublePosition;
                }


                // fire stays true across frames while a shot is in flight. It is cleared only by
                // the collision branches that also destroy the shot.
                if (fire)
                {
                    // setAngle makes this setup run once per shot, on its first frame.
                    // playerSprite must be non-null here because its kind and position are read.
                    // fire being set while the current slot is empty would throw.
                    if (setAngle == false)
                    {
                        setAngle = true;
                        // A leftover check bubble is deactivated and destroyed before a new one
                        // replaces it.
                        if (checkBubble != null)
                        {
                            checkBubble.gameObject.SetActive(false);
                            UnityEngine.Object.Destroy(checkBubble);
                            checkBubble = null;
                        }
                        // The moving shot is a separate instance. It copies the current bubble's
                        // kind, switches to the Move state with the aim angle, and has IsFire set.
                        // It is added to the scrolling gameObjContainer as B_-1_-1, not to
                        // gameContainer where the launcher bubbles live, and takes the current
                        // bubble's world position.
                        checkBubble = UnityEngine.Object.Instantiate(Assets.Scripts.Util.Res.GameObjects["Bubble"]);
                        Assets.Scripts.Component.Element.BubbleEle checkBubbleEle = checkBubble.GetComponent<Assets.Scripts.Component.Element.BubbleEle>();
                        checkBubbleEle.Initialize(-1, -1, playerSprite.GetComponent<Assets.Scripts.Component.Element.BubbleEle>().kind);
                        checkBubbleEle.ChangeState(Assets.Scripts.Component.Element.BubbleState.Move);
                        checkBubbleEle.MoveAngle = angle;
                        checkBubbleEle.IsFire = true;
                        gameObjContainer.gameObject.AddGo(checkBubble, "B_-1_-1");
                        checkBubble.transform.position = playerSprite.transform.position;
                        // The launcher bubble is destroyed and its field nulled. From the next
                        // frame on, this routes play into the branch that hides the launcher and
                        // runs AddBubbleEffect.
                        playerSprite.SetActive(false);
                        UnityEngine.Object.Destroy(playerSprite);
                        playerSprite = null;
                    }
                    // Runs on every frame while a shot exists, including the frame on which it was
                    // created.
                    if (checkBubble != null)
                    {
                        CheckShootBubble();
                        // CheckList is a snapshot of the grid, built only when empty. That is the
                        // first test of each shot, because every resolution clears it. The scan
                        // runs from the highest first index down to 0, columns from 0 upward,
                        // skipping empty cells. The first index of ExsitBubble is the one bounded
                        // by GRID_Y_SIZE.
                        if (CheckList.Count == 0)
                        {
                            for (int j = GRID_Y_SIZE - 1; j >= 0; j--)
                            {
                                for (int i = 0; i < GRID_X_SIZE; i++)
                                {
                                    if (ExsitBubble[j][i] != null)
                                    {
                                        CheckList.Add(ExsitBubble[j][i]);
                                    }
                                }
                            }
                        }
                        // On a hit, the branches below read collisionBubbleSprite, so the test
                        // must leave the struck bubble there. The branches are tried in a fixed
                        // order: struck bubble Electric, struck bubble Money, shot Bomb, struck
                        // bubble Air, then the remaining cases. A Bomb shot that strikes an
                        // Electric or Money bubble is therefore handled by those earlier branches.
                        if (CheckSpriteCollision(checkBubble, CheckList))
                        {

                            //collision ele
                            if (collisionBubbleSprite.GetComponent<Assets.Scripts.Component.Element.BubbleEle>().kind == Assets.Scripts.Component.Element.BubbleKind.ElectricEffect)
                            {

                                // The sound plays only when CommonSetting has sound switched on;
                                // the same guard is used for every clip in this method.
                                if (Assets.Scripts.Data.CommonSetting.Instance.IsSound)
                                {
                                    UnityEngine.AudioSource.PlayClipAtPoint(Assets.Scripts.Util.Res.AudioClips["ele"], gameContainer.transform.position);
                                }

                                // Striking an Electric bubble clears the whole row
                                // ExsitBubble[newGridX], using the struck bubble's newGridX as the
                                // first index. Each bubble in that row is flagged effect, queued
                                // on RemoveList and its cell nulled. The shot itself is never
                                // placed in the grid.
                                int newGridX = collisionBubbleSprite.GetComponent<Assets.Scripts.Component.Element.BubbleEle>().newGridX;
                                for (int j = 0; j < GRID_X_SIZE; j++)
                                {
                                    if (ExsitBubble[newGridX][j] != null)
                                    {
                                        //play red line
                                        ExsitBubble[newGridX][j].GetComponent<Assets.Scripts.Component.Element.BubbleEle>().effect = true;
                                        RemoveList.Add(ExsitBubble[newGridX][j]);
                                        ExsitBubble[newGridX][j] = null;
                                    }
                                }
                                // CheckFallBobble runs after the cells are emptied. Only entries
                                // still present in their own cell are moved to FallList and
                                // nulled, so nothing removed this shot is queued twice. The
                                // Electric paths add to totalFallCount, while the match and bomb
                                // paths overwrite it. For example, a count of 4 followed by an
                                // Electric drop of 3 gives 7, but a later match drop of 2 gives 2.
                                fallKindNeighbors = CheckFallBobble();
                                if (fallKindNeighbors != null)
                                {
                                    for (int j = 0; j < fallKindNeighbors.Count; j++)
                                    {
                                        int fallGridX = fallKindNeighbors[j].GetComponent<Assets.Scripts.Component.Element.BubbleEle>().newGridX;
                                        int fallGridY = fallKindNeighbors[j].GetComponent<Assets.Scripts.Component.Element.BubbleEle>().gridY;
                                        if (ExsitBubble[fallGridX][fallGridY] != null)
                                        {
                                            FallList.Add(ExsitBubble[fallGridX][fallGridY]);
                                            ExsitBubble[fallGridX][fallGridY] = null;
                                        }
                                    }
                                    totalFallCount = totalFallCount + fallKindNeighbors.Count;
                                }

                                // The Electric hit ends the shot. CheckList is emptied for the
                                // next snapshot, fire is cleared and the shot destroyed. Combo,
                                // isCombo and nextKind are left as they were.
                                CheckList.Clear();

                                fire = false;
                                checkBubble.gameObject.SetActive(false);
                                UnityEngine.Object.Destroy(checkBubble);
                                checkBubble = null;
                            }
                            else if (collisionBubbleSprite.GetComponent<Assets.Scripts.Component.Element.BubbleEle>().kind == Assets.Scripts.Component.Element.BubbleKind.Money)
                            {
                                // A Money bubble that is struck pays out but does not stop the
                                // shot.
                                if (Assets.Scripts.Data.CommonSetting.Instance.IsSound)
                                {
                                    UnityEngine.AudioSource.PlayClipAtPoint(Assets.Scripts.Util.Res.AudioClips["get_money"], collisionBubbleSprite.transform.position);
                                }
                                // The coin element is created in frontContainer. It travels from
                                // the struck bubble's world position to the fixed point (-211,
                                // 373, 0), and calls GetCoin when it completes.
                                Assets.Scripts.Component.Element.GoldCoinEle goldCoin = frontContainer.gameObject.AddGo("GoldCoin").AddComponent<Assets.Scripts.Component.Element.GoldCoinEle>();
                                goldCoin.Initialize(collisionBubbleSprite.transform.position, new UnityEngine.Vector3(-211, 373, 0f));
                                goldCoin.CompleteAction = GetCoin;
                                // The Money bubble is removed immediately (flagged, hidden,
                                // destroyed, cell nulled) instead of going through RemoveList.
                                // Each line resolves the cell again through collisionBubbleSprite.
                                // That still works after Destroy, because Unity defers the actual
                                // destruction to the end of the frame.
                                ExsitBubble[collisionBubbleSprite.GetComponent<Assets.Scripts.Component.Element.BubbleEle>().newGridX][collisionBubbleSprite.GetComponent<Assets.Scripts.Component.Element.BubbleEle>().gridY].GetComponent<Assets.Scripts.Component.Element.BubbleEle>().effect = true;
                                ExsitBubble[collisionBubbleSprite.GetComponent<Assets.Scripts.Component.Element.BubbleEle>().newGridX][collisionBubbleSprite.GetComponent<Assets.Scripts.Component.Element.BubbleEle>().gridY].SetActive(false);
                                UnityEngine.Object.Destroy(ExsitBubble[collisionBubbleSprite.GetComponent<Assets.Scripts.Component.Element.BubbleEle>().newGridX][collisionBubbleSprite.GetComponent<Assets.Scripts.Component.Element.BubbleEle>().gridY]);
                                ExsitBubble[collisionBubbleSprite.GetComponent<Assets.Scripts.Component.Element.BubbleEle>().newGridX][collisionBubbleSprite.GetComponent<Assets.Scripts.Component.Element.BubbleEle>().gridY] = null;

                                // The return keeps fire true and checkBubble alive, so the shot
                                // flies on. The next frame takes a fresh CheckList snapshot
                                // without the paid-out bubble. The return also skips
                                // RemoveDisBubble, the display refresh, CheckGameOver and the
                                // setAngle reset for this frame.
                                CheckList.Clear();
                                collisionBubbleSprite = null;
                                return;
                            }
                            else if (checkBubble.GetComponent<Assets.Scripts.Component.Element.BubbleEle>().kind == Assets.Scripts.Component.Element.BubbleKind.Bomb)
                            {
                                // The Bomb case is chosen by the shot's own kind, not by the kind
                                // of the bubble it struck.
                                if (Assets.Scripts.Data.CommonSetting.Instance.IsSound)
                                {
                                    UnityEngine.AudioSource.PlayClipAtPoint(Assets.Scripts.Util.Res.AudioClips["bombo"], gameContainer.transform.position);
                                }
                                // Nine animation frames, bz_0 to bz_8, are loaded from the
                                // PlayScreen sprites for the explosion.
                                System.Collections.Generic.List<UnityEngine.Sprite> spriteList = new System.Collections.Generic.List<UnityEngine.Sprite>();
                                for (int i = 0; i < 9; i++)
                                {
                                    spriteList.Add(Assets.Scripts.Util.Res.SpriteGet("PlayScreen", "bz_" + i));
                                }

                                // The explosion element is placed at the shot's world position and
                                // doubled in scale before FrameEle.Initialize is given the frame
                                // list.
                                Assets.Scripts.Component.Element.FrameEle bombEffect = gameContainer.gameObject.AddGo("baoza").AddComponent<Assets.Scripts.Component.Element.FrameEle>();
                                bombEffect.transform.position = checkBubble.transform.position;
                                bombEffect.transform.localScale = new UnityEngine.Vector3(2f, 2f);
                                bombEffect.Initialize(120, spriteList, false);

                                //nearbubblelist = list+boom
                                nearBombNeighbors.Clear();
                                // RemoveNearBombBubble picks the victims around the struck bubble,
                                // and its returned list replaces the nearBombNeighbors field.
                                nearBombNeighbors = RemoveNearBombBubble(collisionBubbleSprite);

                                // Null entries are stripped in place. Remove deletes the first
                                // null, which is at index i because the earlier entries were
                                // already checked, and i-- tests that index again. For example,
                                // [A, null, null, B] at i=1 becomes [A, null, B], then i is back
                                // to 1, finds null again, and leaves [A, B].
                                if (nearBombNeighbors.Count > 0)
                                {
                                    for (int i = 0; i < nearBombNeighbors.Count; i++)
                                    {
                                        if (nearBombNeighbors[i] == null)
                                        {
                                            nearBombNeighbors.Remove(nearBombNeighbors[i]);
                                            i--;
                                        }
                                    }
                                    // Combo rises only if a non-null victim remains. An empty
                                    // blast leaves Combo, isCombo, the falls and nextKind
                                    // untouched, though the shot still ends below.
                                    if (nearBombNeighbors.Count > 0)
                                    {
                                        isCombo = true;
                                        Assets.Scripts.Data.EndlessGameConfig.Combo++;
                                    }
                                    // Each victim is set to WillFall, flagged effect, moved to
                                    // RemoveList and its cell nulled. The cell is found from the
                                    // victim's own coordinates and used without a null check, so
                                    // every victim must still occupy its cell.
                                    for (int i = 0; i < nearBombNeighbors.Count; i++)
                                    {
                                        if (nearBombNeighbors[i] != null)
                                        {
                                            int newGridX = nearBombNeighbors[i].GetComponent<Assets.Scripts.Component.Element.BubbleEle>().newGridX;
                                            int gridY = nearBombNeighbors[i].GetComponent<Assets.Scripts.Component.Element.BubbleEle>().gridY;
                                            ExsitBubble[newGridX][gridY].GetComponent<Assets.Scripts.Component.Element.BubbleEle>().state = Assets.Scripts.Component.Element.BubbleState.WillFall;
                                            ExsitBubble[newGridX][gridY].GetComponent<Assets.Scripts.Component.Element.BubbleEle>().effect = true;
                                            RemoveList.Add(ExsitBubble[newGridX][gridY]);
                                            ExsitBubble[newGridX][gridY] = null;
                                        }
                                    }
                                    // Bomb falls skip null entries and cells that are already
                                    // empty. The remaining ones are set to WillFall before
                                    // queuing, and totalFallCount is overwritten with the list
                                    // size.
                                    fallKindNeighbors = CheckFallBobble();
                                    if (fallKindNeighbors != null)
                                    {
                                        for (int j = 0; j < fallKindNeighbors.Count; j++)
                                        {
                                            if (fallKindNeighbors[j] != null)
                                            {
                                                int fallGridX = fallKindNeighbors[j].GetComponent<Assets.Scripts.Component.Element.BubbleEle>().newGridX;
                                                int fallGridY = fallKindNeighbors[j].GetComponent<Assets.Scripts.Component.Element.BubbleEle>().gridY;
                                                if (ExsitBubble[fallGridX][fallGridY] != null)
                                                {
                                                    ExsitBubble[fallGridX][fallGridY].GetComponent<Assets.Scripts.Component.Element.BubbleEle>().state = Assets.Scripts.Component.Element.BubbleState.WillFall;
                                                    FallList.Add(ExsitBubble[fallGridX][fallGridY]);
                                                    ExsitBubble[fallGridX][fallGridY] = null;
                                                }
                                            }
                                        }
                                        totalFallCount = fallKindNeighbors.Count;
                                    }
                                    // nextKind is redrawn only when the blast removed something;
                                    // currentKind copies it on the next frame.
                                    nextKind = GetBubbleKind();
                                }

                                // Whether or not anything was destroyed, the bomb shot ends here.
                                // CheckList and collisionBubbleSprite are cleared, fire drops, and
                                // the shot is destroyed.
                                CheckList.Clear();
                                collisionBubbleSprite = null;

                                fire = false;
                                checkBubble.gameObject.SetActive(false);
                                UnityEngine.Object.Destroy(checkBubble);
                                checkBubble = null;
                            }
                            else if (collisionBubbleSprite.GetComponent<Assets.Scripts.Component.Element.BubbleEle>().kind == Assets.Scripts.Component.Element.BubbleKind.Air)
                            {
                                // Striking an Air bubble removes it at once, like Money but with
                                // no sound or coin. The return keeps the shot flying and skips the
                                // rest of this frame's Playing work.
                                ExsitBubble[collisionBubbleSprite.GetComponent<Assets.Scripts.Component.Element.BubbleEle>().newGridX][collisionBubbleSprite.GetComponent<Assets.Scripts.Component.Element.BubbleEle>().gridY].GetComponent<Assets.Scripts.Component.Element.BubbleEle>().effect = true;
                                ExsitBubble[collisionBubbleSprite.GetComponent<Assets.Scripts.Component.Element.BubbleEle>().newGridX][collisionBubbleSprite.GetComponent<Assets.Scripts.Component.Element.BubbleEle>().gridY].SetActive(false);
                                UnityEngine.Object.Destroy(ExsitBubble[collisionBubbleSprite.GetComponent<Assets.Scripts.Component.Element.BubbleEle>().newGridX][collisionBubbleSprite.GetComponent<Assets.Scripts.Component.Element.BubbleEle>().gridY]);
                                ExsitBubble[collisionBubbleSprite.GetComponent<Assets.Scripts.Component.Element.BubbleEle>().newGridX][collisionBubbleSprite.GetComponent<Assets.Scripts.Component.Element.BubbleEle>().gridY] = null;

                                CheckList.Clear();
                                collisionBubbleSprite = null;
                                return;
                            }
                            else
                            {

                                // This point is reached only when the struck bubble is not
                                // Electric, Money or Air and the shot is not a Bomb. This branch
                                // takes the case where either the shot or the struck bubble is
                                // Special.
                                if (
                                    (checkBubble.GetComponent<Assets.Scripts.Component.Element.BubbleEle>().kind == Assets.Scripts.Component.Element.BubbleKind.Special &&
                                    collisionBubbleSprite.GetComponent<Assets.Scripts.Component.Element.BubbleEle>().kind != Assets.Scripts.Component.Element.BubbleKind.Air)
                                     ||
                                    collisionBubbleSprite.GetComponent<Assets.Scripts.Component.Element.BubbleEle>().kind == Assets.Scripts.Component.Element.BubbleKind.Special
                                    )
                                {
                                    CheckList.Clear();
                                    // Correctionbits derives an adjustment from the shot and the
                                    // struck bubble, and AddNewBubble uses it to place the shot.
                                    // The placement is skipped while addFirstRow is true.
                                    // addFirstRow is reset to false after every shot that reaches
                                    // the end of these branches.
                                    int adjustbits = Correctionbits(checkBubble.GetComponent<Assets.Scripts.Component.Element.BubbleEle>(), collisionBubbleSprite.GetComponent<Assets.Scripts.Component.Element.BubbleEle>());
                                    if (addFirstRow == false)
                                    {
                                        AddNewBubble(adjustbits);
                                    }

                                    // sameKindNeighbors starts empty for each Special shot. If
                                    // newBubble is null, nothing is matched and the shot is
                                    // treated as a miss below.
                                    sameKindNeighbors = new System.Collections.Generic.List<UnityEngine.GameObject>();
                                    if (newBubble != null)
                                    {
                                        // The neighbours of the placed bubble are scanned in
                                        // GetNeighbors order. The scan stops at the first
                                        // neighbour whose group has more than 2 members, and that
                                        // group, without duplicates, becomes the match.
                                        System.Collections.Generic.List<UnityEngine.GameObject> neighbors = GetNeighbors(newBubble.GetComponent<Assets.Scripts.Component.Element.BubbleEle>().newGridX, newBubble.GetComponent<Assets.Scripts.Component.Element.BubbleEle>().gridY);
                                        for (int i = 0; i < neighbors.Count; i++)
                                        {
                                            UnityEngine.GameObject neighbor = neighbors[i];
                                            if (neighbor.GetComponent<Assets.Scripts.Component.Element.BubbleEle>().kind == Assets.Scripts.Component.Element.BubbleKind.Special)
                                            {
                                                if (newBubble.GetComponent<Assets.Scripts.Component.Element.BubbleEle>().kind != Assets.Scripts.Component.Element.BubbleKind.Special)
                                                {
                                                    // A Special neighbour next to an ordinary placed
                                                    // bubble has its group grown using the placed
                                                    // bubble's kind.
                                                    System.Collections.Generic.List<UnityEngine.GameObject> tempList = GetSameKindNeighbors(neighbor, newBubble.GetComponent<Assets.Scripts.Component.Element.BubbleEle>().kind);
                                                    if (tempList.Count > 2)
                                                    {
                                                        for (int j = 0; j < tempList.Count; j++)
                                                        {
                                                            UnityEngine.GameObject item = tempList[j];
                                                            if (!(sameKindNeighbors.Contains(item)))
                                                            {
                                                                sameKindNeighbors.Add(item);
                                                            }
                                                        }
                                                        break;
                                                    }
                                                }
                                                else
                                                {
                                                    // When both the neighbour and the placed bubble are
                                                    // Special, a kind has to be chosen. Three passes
                                                    // each take the first non-Special kind they find,
                                                    // and later passes overwrite earlier ones. If the
                                                    // neighbour's first non-Special neighbour is Red,
                                                    // but the placed bubble has at least two neighbours
                                                    // and its first non-Special one is Blue, the group
                                                    // is grown as Blue. If no pass finds one, sameKind
                                                    // stays Null.
                                                    Assets.Scripts.Component.Element.BubbleKind sameKind = Assets.Scripts.Component.Element.BubbleKind.Null;
                                                    System.Collections.Generic.List<UnityEngine.GameObject> second = GetNeighbors(neighbor.GetComponent<Assets.Scripts.Component.Element.BubbleEle>().newGridX, neighbor.GetComponent<Assets.Scripts.Component.Element.BubbleEle>().gridY);
                                                    for (int j = 0; j < second.Count; j++)
                                                    {
                                                        UnityEngine.GameObject item2 = second[j];
                                                        if (item2.GetComponent<Assets.Scripts.Component.Element.BubbleEle>().kind != Assets.Scripts.Component.Element.BubbleKind.Special)
                                                        {
                                                            sameKind = item2.GetComponent<Assets.Scripts.Component.Element.BubbleEle>().kind;
                                                            break;
                                                        }
                                                    }
                                                    second = GetNeighbors(neighbor.GetComponent<Assets.Scripts.Component.Element.BubbleEle>().newGridX, neighbor.GetComponent<Assets.Scripts.Component.Element.BubbleEle>().gridY);
                                                    // The second pass over the Special neighbour's
                                                    // surroundings runs only when that neighbour has
                                                    // more than one neighbour.
                                                    if (second.Count > 1)
                                                    {
                                                        for (int j = 0; j < second.Count; j++)
                                                        {
                                                            UnityEngine.GameObject item2 = second[j];
                                                            if (item2.GetComponent<Assets.Scripts.Component.Element.BubbleEle>().kind != Assets.Scripts.Component.Element.BubbleKind.Special)
                                                            {
                                                                sameKind = item2.GetComponent<Assets.Scripts.Component.Element.BubbleEle>().kind;
                                                                break;
                                                            }
                                                        }
                                                    }
                                                    // The last pass looks around the placed bubble,
                                                    // again only when it has more than one neighbour, so
                                                    // its result has the final say.
                                                    second = GetNeighbors(newBubble.GetComponent<Assets.Scripts.Component.Element.BubbleEle>().newGridX, newBubble.GetComponent<Assets.Scripts.Component.Element.BubbleEle>().gridY);
                                                    if (second.Count > 1)
                                                    {
                                                        for (int j = 0; j < second.Count; j++)
                                                        {
                                                            UnityEngine.GameObject item2 = second[j];
                                                            if (item2.GetComponent<Assets.Scripts.Component.Element.BubbleEle>().kind != Assets.Scripts.Component.Element.BubbleKind.Special)
                                                            {
                                                                sameKind = item2.GetComponent<Assets.Scripts.Component.Element.BubbleEle>().kind;
                                                                break;
                                                            }
                                                        }
                                                    }

                                                    // The Special neighbour's group is grown with the
                                                    // chosen kind and accepted under the same
                                                    // more-than-2 rule.
                                                    second = GetSameKindNeighbors(neighbor, sameKind);
                                                    if (second.Count > 2)
                                                    {
                                                        for (int j = 0; j < second.Count; j++)
                                                        {
                                                            UnityEngine.GameObject item2 = second[j];
                                                            if (sameKindNeighbors.Contains(item2) == false)
                                                            {
                                                                sameKindNeighbors.Add(item2);
                                                            }
                                                        }
                                                        break;
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // An ordinary neighbour's group is grown through the
                                                // one-argument overload, with no kind given.
                                                System.Collections.Generic.List<UnityEngine.GameObject> tempList = GetSameKindNeighbors(neighbor);
                                                if (tempList.Count > 2)
                                                {
                                                    for (int j = 0; j < tempList.Count; j++)
                                                    {
                                                        UnityEngine.GameObject item = tempList[j];
                                                        if (!(sameKindNeighbors.Contains(item)))
                                                        {
                                                            sameKindNeighbors.Add(item);
                                                        }
                                                    }
                                                    break;
                                                }
                                            }
                                        }
                                    }

                                    // A match needs at least 3 bubbles; a group of 2 counts as a
                                    // miss. Each member is set to WillFall, flagged effect, queued
                                    // on RemoveList and its cell nulled. Members already missing
                                    // from their cell are skipped.
                                    if (sameKindNeighbors.Count >= 3)
                                    {

                                        isCombo = true;
                                        Assets.Scripts.Data.EndlessGameConfig.Combo++;
                                        if (Assets.Scripts.Data.CommonSetting.Instance.IsSound)
                                        {
                                            UnityEngine.AudioSource.PlayClipAtPoint(Assets.Scripts.Util.Res.AudioClips["bubble_dis"], gameContainer.gameObject.transform.position);
                                        }
                                        for (int j = 0; j < sameKindNeighbors.Count; j++)
                                        {
                                            int removeGridX = sameKindNeighbors[j].GetComponent<Assets.Scripts.Component.Element.BubbleEle>().newGridX;
                                            int removeGridY = sameKindNeighbors[j].GetComponent<Assets.Scripts.Component.Element.BubbleEle>().gridY;
                                            if (ExsitBubble[removeGridX][removeGridY] != null)
                                            {
                                                ExsitBubble[removeGridX][removeGridY].GetComponent<Assets.Scripts.Component.Element.BubbleEle>().state = Assets.Scripts.Component.Element.BubbleState.WillFall;
                                                ExsitBubble[removeGridX][removeGridY].GetComponent<Assets.Scripts.Component.Element.BubbleEle>().effect = true;
                                                RemoveList.Add(ExsitBubble[removeGridX][removeGridY]);
                                                ExsitBubble[removeGridX][removeGridY] = null;
                                            }

                                        }
                                    }
                                    else
                                    {
                                        //bubble_no_dis
                                        if (Assets.Scripts.Data.CommonSetting.Instance.IsSound)
                                        {
                                            UnityEngine.AudioSource.PlayClipAtPoint(Assets.Scripts.Util.Res.AudioClips["bubble_no_dis"], gameContainer.gameObject.transform.position);
                                        }
                                        // A miss sets Combo to -1. The next clearing shot then
                                        // brings it to 0, and a second consecutive one to 1.
                                        isCombo = false;
                                        Assets.Scripts.Data.EndlessGameConfig.Combo = -1;
                                    }

                                    // Falls are collected after the match removal, so bubbles cut
                                    // loose by it are included. Each is set to WillFall, and
                                    // totalFallCount is overwritten with the list size.
                                    fallKindNeighbors = CheckFallBobble();
                                    if (fallKindNeighbors != null)
                                    {

                                        for (int j = 0; j < fallKindNeighbors.Count; j++)
                                        {
                                            int fallGridX = fallKindNeighbors[j].GetComponent<Assets.Scripts.Component.Element.BubbleEle>().newGridX;
                                            int fallGridY = fallKindNeighbors[j].GetComponent<Assets.Scripts.Component.Element.BubbleEle>().gridY;
                                            if (ExsitBubble[fallGridX][fallGridY] != null)
                                            {
                                                ExsitBubble[fallGridX][fallGridY].GetComponent<Assets.Scripts.Component.Element.BubbleEle>().state = Assets.Scripts.Component.Element.BubbleState.WillFall;
                                                FallList.Add(ExsitBubble[fallGridX][fallGridY]);
                                                ExsitBubble[fallGridX][fallGridY] = null;
                                            }

                                        }
                                        totalFallCount = fallKindNeighbors.Count;
                                    }

                                    // BrethEffects(6, 0.05f) runs after every Special resolution,
                                    // whether it was a match or a miss.
                                    BrethEffects(6, 0.05f);
                                    fire = false;
                                    checkBubble.gameObject.SetActive(false);
                                    UnityEngine.Object.Destroy(checkBubble);
                                    checkBubble = null;

                                    // nextKind is redrawn after the Special shot; currentKind
                                    // picks it up on the next frame.
                                    nextKind = GetBubbleKind();
                                }
                                else if (checkBubble.GetComponent<Assets.Scripts.Component.Element.BubbleEle>().kind == Assets.Scripts.Component.Element.BubbleKind.ElectricEffect)
                                {
                                    // An Electric shot clears the row of the bubble it struck, the
                                    // same way as striking an Electric bubble, including adding to
                                    // totalFallCount.
                                    if (Assets.Scripts.Data.CommonSetting.Instance.IsSound)
                                    {
                                        UnityEngine.AudioSource.PlayClipAtPoint(Assets.Scripts.Util.Res.AudioClips["ele"], gameContainer.transform.position);
                                    }
                                    int newGridX = collisionBubbleSprite.GetComponent<Assets.Scripts.Component.Element.BubbleEle>().newGridX;
                                    for (int j = 0; j < GRID_X_SIZE; j++)
                                    {
                                        if (ExsitBubble[newGridX][j] != null)
                                        {
                                            ExsitBubble[newGridX][j].GetComponent<Assets.Scripts.Component.Element.BubbleEle>().effect = true;
                                            RemoveList.Add(ExsitBubble[newGridX][j]);
                                            ExsitBubble[newGridX][j] = null;
                                        }
                                    }

                                    //checkkind
                                    fallKindNeighbors = CheckFallBobble();
                                    if (fallKindNeighbors != null)
                                    {
                                        for (int j = 0; j < fallKindNeighbors.Count; j++)
                                        {
                                            int fallGridX = fallKindNeighbors[j].GetComponent<Assets.Scripts.Component.Element.BubbleEle>().newGridX;
                                            int fallGridY = fallKindNeighbors[j].GetComponent<Assets.Scripts.Component.Element.BubbleEle>().gridY;
                                            if (ExsitBubble[fallGridX][fallGridY] != null)
                                            {
                                                FallList.Add(ExsitBubble[fallGridX][fallGridY]);
                                                ExsitBubble[fallGridX][fallGridY] = null;
                                            }
                                        }
                                        totalFallCount = totalFallCount + fallKindNeighbors.Count;
                                    }

                                    CheckList.Clear();

                                    fire = false;
                                    checkBubble.gameObject.SetActive(false);
                                    UnityEngine.Object.Destroy(checkBubble);
                                    checkBubble = null;
                                }
                                else
                                {

                                    // In the ordinary case the shot is placed into the grid first,
                                    // with the same addFirstRow guard, and then checked for a
                                    // chain or for a touching Electric bubble.
                                    int adjustbits = Correctionbits(checkBubble.GetComponent<Assets.Scripts.Component.Element.BubbleEle>(), collisionBubbleSprite.GetComponent<Assets.Scripts.Component.Element.BubbleEle>());
                                    if (addFirstRow == false)
                                    {
                                        AddNewBubble(adjustbits);
                                    }

                                    // If any neighbour of the placed bubble is Electric, the first
                                    // one in GetNeighbors order becomes collisionBubbleSprite. Its
                                    // row is then cleared instead of running colour matching.
                                    bool elecollision = false;
                                    if (newBubble != null)
                                    {
                                        System.Collections.Generic.List<UnityEngine.GameObject> neighbors = GetNeighbors(newBubble.GetComponent<Assets.Scripts.Component.Element.BubbleEle>().newGridX, newBubble.GetComponent<Assets.Scripts.Component.Element.BubbleEle>().gridY);
                                        for (int i = 0; i < neighbors.Count; i++)
                                        {
                                            UnityEngine.GameObject neighbor = neighbors[i];
                                            if (neighbor != null)
                                            {
                                                if (neighbor.GetComponent<Assets.Scripts.Component.Element.BubbleEle>().kind == Assets.Scripts.Component.Element.BubbleKind.ElectricEffect)
                                                {
                                                    elecollision = true;
                                                    //collision ele
                                                    collisionBubbleSprite = neighbor;
                                                    break;
                                                }
                                            }
                                        }
                                    }

                                    if (elecollision == false)
                                    {
                                        if (newBubble != null)
                                        {
                                            // When newBubble is null, sameKindNeighbors is not
                                            // reassigned here.
                                            sameKindNeighbors = GetSameKindNeighbors(newBubble);
                                        }
                                        // If sameKindNeighbors is null, the match, falls,
                                        // BrethEffects and nextKind refresh are all skipped, but
                                        // the shot still ends below.
                                        if (sameKindNeighbors != null)
                                        {
                                            // At least 3 connected bubbles of one kind clear.
                                            // Combo is incremented and each member is removed
                                            // through RemoveList, the same way as in the Special
                                            // path.
                                            if (sameKindNeighbors.Count >= 3)
                                            {
                                                isCombo = true;
                                                if (Assets.Scripts.Data.CommonSetting.Instance.IsSound)
                                                {
                                                    UnityEngine.AudioSource.PlayClipAtPoint(Assets.Scripts.Util.Res.AudioClips["bubble_dis"], gameContainer.gameObject.transform.position);
                                                }
                                                Assets.Scripts.Data.EndlessGameConfig.Combo++;
                                                for (int j = 0; j < sameKindNeighbors.Count; j++)
                                                {
                                                    int removeGridX = sameKindNeighbors[j].GetComponent<Assets.Scripts.Component.Element.BubbleEle>().newGridX;
                                                    int removeGridY = sameKindNeighbors[j].GetComponent<Assets.Scripts.Component.Element.BubbleEle>().gridY;
                                                    if (ExsitBubble[removeGridX][removeGridY] != null)
                                                    {
                                                        ExsitBubble[removeGridX][removeGridY].GetComponent<Assets.Scripts.Component.Element.BubbleEle>().state = Assets.Scripts.Component.Element.BubbleState.WillFall;
                                                        ExsitBubble[removeGridX][removeGridY].GetComponent<Assets.Scripts.Component.Element.BubbleEle>().effect = true;
                                                        RemoveList.Add(ExsitBubble[removeGridX][removeGridY]);
                                                        ExsitBubble[removeGridX][removeGridY] = null;
                                                    }
                                                }

                                            }
                                            else
                                            {
                                                //bubble_no_dis
                                                if (Assets.Scripts.Data.CommonSetting.Instance.IsSound)
                                                {
                                                    UnityEngine.AudioSource.PlayClipAtPoint(Assets.Scripts.Util.Res.AudioClips["bubble_no_dis"], gameContainer.gameObject.transform.position);
                                                }
                                                // A miss resets isCombo and sets Combo to -1, so a
                                                // run of matches starts counting from 0 again.
                                                isCombo = false;
                                                Assets.Scripts.Data.EndlessGameConfig.Combo = -1;
                                            }

                                            // Falls after an ordinary shot are set to WillFall,
                                            // and they overwrite totalFallCount.
                                            fallKindNeighbors = CheckFallBobble();
                                            if (fallKindNeighbors != null)
                                            {
                                                for (int j = 0; j < fallKindNeighbors.Count; j++)
                                                {
                                                    int fallGridX = fallKindNeighbors[j].GetComponent<Assets.Scripts.Component.Element.BubbleEle>().newGridX;
                                                    int fallGridY = fallKindNeighbors[j].GetComponent<Assets.Scripts.Component.Element.BubbleEle>().gridY;
                                                    if (ExsitBubble[fallGridX][fallGridY] != null)
                                                    {
                                                        ExsitBubble[fallGridX][fallGridY].GetComponent<Assets.Scripts.Component.Element.BubbleEle>().state = Assets.Scripts.Component.Element.BubbleState.WillFall;
                                                        FallList.Add(ExsitBubble[fallGridX][fallGridY]);
                                                        ExsitBubble[fallGridX][fallGridY] = null;
                                                    }
                                                }
                                                totalFallCount = fallKindNeighbors.Count;
                                            }

                                            // The same BrethEffects call follows every ordinary
                                            // shot that had a neighbour list, matched or not.
                                            BrethEffects(6, 0.05f);

                                            // nextKind is redrawn here for the ordinary shot, as
                                            // in the Special path.
                                            nextKind = GetBubbleKind();
                                        }
                                    }
                                    else
                                    {
                                        //ele
                                        if (Assets.Scripts.Data.CommonSetting.Instance.IsSound)
                                        {
                                            UnityEngine.AudioSource.PlayClipAtPoint(Assets.Scripts.Util.Res.AudioClips["ele"], gameContainer.transform.position);
                                        }
                                        // The row cleared is the Electric neighbour's row, taken
                                        // from its newGridX, which is not necessarily the row of
                                        // the placed bubble.
                                        int newGridX = collisionBubbleSprite.GetComponent<Assets.Scripts.Component.Element.BubbleEle>().newGridX;
                                        for (int j = 0; j < GRID_X_SIZE; j++)
                                        {
                                            if (ExsitBubble[newGridX][j] != null)
                                            {
                                                ExsitBubble[newGridX][j].GetComponent<Assets.Scripts.Component.Element.BubbleEle>().effect = true;
                                                RemoveList.Add(ExsitBubble[newGridX][j]);
                                                ExsitBubble[newGridX][j] = null;
                                            }
                                        }

                                        //checkkind
                                        fallKindNeighbors = CheckFallBobble();
                                        if (fallKindNeighbors != null)
                                        {
                                            for (int j = 0; j < fallKindNeighbors.Count; j++)
                                            {
                                                int fallGridX = fallKindNeighbors[j].GetComponent<Assets.Scripts.Component.Element.BubbleEle>().newGridX;
                                                int fallGridY = fallKindNeighbors[j].GetComponent<Assets.Scripts.Component.Element.BubbleEle>().gridY;
                                                if (ExsitBubble[fallGridX][fallGridY] != null)
                                                {
                                                    FallList.Add(ExsitBubble[fallGridX][fallGridY]);
                                                    ExsitBubble[fallGridX][fallGridY] = null;
                                                }
                                            }
                                            // This Electric path adds to totalFallCount instead of
                                            // replacing it.
                                            totalFallCount = totalFallCount + fallKindNeighbors.Count;
                                        }

                                    }

                                    // This is the common end of the ordinary and
                                    // Electric-neighbour cases: a fresh snapshot for the next
                                    // shot, fire cleared, and the shot destroyed.
                                    CheckList.Clear();

                                    fire = false;
                                    checkBubble.gameObject.SetActive(false);
                                    UnityEngine.Object.Destroy(checkBubble);
                                    checkBubble = null;
                                }
                            }
                            // Every branch that reaches this point has destroyed the shot, so
                            // setAngle and addFirstRow are reset after each resolved shot. That
                            // lets the next fire run its one-time setup. The Money and Air returns
                            // never get here.
                            if (checkBubble == null)
                            {

                                setAngle = false;
                                addFirstRow = false;
                            }
                        }
                    }
                }

                // RemoveDisBubble runs on every Playing frame, with or without a shot, after this
                // frame's removals have been queued.
                RemoveDisBubble();

                // The coin and score displays are given the current totals as targets every frame,
                // including the 1000-point drop bonus added above.
                moneyEle.tarNumber = Assets.Scripts.Data.PlayerData.Instance.Coins;
                scoreEle.tarNumber = Assets.Scripts.Data.PlayerData.Instance.Score;
                // The game-over check comes last, after this frame's grid changes and display
                // updates.
                CheckGameOver();
            }

            if (Assets.Scripts.Data.EndlessGameConfig.gameState == GameState.GameOver)
            {
                // setGameOverEffect gates a one-time setup. It is cleared first, so later GameOver
                // frames only run the fall and end-page steps.
                if (setGameOverEffect)
                {
                    setGameOverEffect = false;
                    bool breakloop = false;
                    // The scan runs from the highest first index down, columns from 0 upward. A
                    // bubble whose height (its own local y plus the container's local y) is at
                    // most 400 is queued to fall. The first bubble above 400 ends the whole scan
                    // through breakloop. With the container at -300, a bubble at local 650 gives
                    // 350 and falls, while one at 750 gives 450 and stops the scan.
                    for (int j = GRID_Y_SIZE - 1; j >= 0; j--)
                    {
                        for (int i = 0; i < GRID_X_SIZE; i++)
                        {
                            if (ExsitBubble[j][i] != null && ExsitBubble[j][i].transform.localPosition.y + gameObjContainer.transform.localPosition.y <= 400f)
                            {
                                FallList.Add(ExsitBubble[j][i]);
                            }
                            else if (ExsitBubble[j][i] != null && ExsitBubble[j][i].transform.localPosition.y + gameObjContainer.transform.localPosition.y > 400f)
                            {
                                breakloop = true;
                                break;
                            }

                        }
                        if (breakloop)
                        {
                            break;
                        }
                    }
                    // SetData runs once, after the fall list has been built.
                    SetData();
                }
                // RemoveFallBubble runs on every GameOver frame.
                RemoveFallBubble();
                // The end page opens once FallList is empty. IsToEndPage ensures Show(true) is
                // called only once over all later frames.
                if (FallList.Count == 0)
                {
                    if (IsToEndPage == false)
                    {
                        IsToEndPage = true;
                        GameOverPage.Instance.Show(true);
                    }
                }
            }


        }

        #endregion Unity
    }
}
