/*
 * Runs one frame of the classic bubble-shooter page, in blocks keyed on
 * ClassicGameConfig.gameState and the LevelUp flag. While playing, it lowers the bubble field held
 * in gameObjContainer and keeps a current and a next shooter bubble under batteryAndBubbleGo. It
 * also moves a fired bubble (checkBubble) and, when that bubble stops at the top or strikes the
 * grid, decides which grid bubbles are matched, blasted or left hanging. Those bubbles leave the
 * ExsitBubble grid for RemoveList or FallList, and RemoveDisBubble or RemoveFallBubble later in
 * the same call acts on them. After that it refreshes the coin, score and star displays, then runs
 * the level-up, save-me and game-over transitions, each latched by a one-shot flag.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Component.Element;
using Assets.Scripts.Component.Popup;
using Assets.Scripts.Data;
using Assets.Scripts.Util;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Assets.Scripts.Component.Page
{
    public partial class ClassicGamePage : BaseGamePage
    {
        /// <summary>
        /// The four top-level ifs run in sequence within one call, so a state written by an earlier
        /// block is acted on in the same frame. When the playing block raises LevelUp at its end,
        /// the level-up block runs at once. When the level-up delay sets GameOver, the game-over
        /// block below also runs in that same call.
        /// </summary>
        protected override void GameUpdate()
        {
            // The shared BaseGamePage frame work runs before any classic-mode logic below reads or
            // changes the field.
            base.GameUpdate();
            // Shooting, scrolling, scoring and the game-over check happen only while playing and
            // before LevelUp is raised. Once LevelUp is true this whole block is skipped and the
            // level-up block takes over, so no further shots are resolved.
            if (ClassicGameConfig.gameState == GameState.Playing && !ClassicGameConfig.LevelUp)
            {
                // The slow creep neither starts nor advances while a save-me lift is pending,
                // while the 120-unit step is running or while a layer-drop tween is pending. This
                // keeps the creep from writing the container position while another of these
                // movements owns it.
                if (!usingProtoSave && !moveDown && !bubbleLyrNeedDown)
                {
                    // A creep starts once shootNum has reached 8 (it is counted up elsewhere),
                    // provided CheckBubbleBreath returns false and no creep is already running.
                    // Resetting shootNum to 0 means another 8 shots are needed before the next
                    // creep can begin.
                    if (shootNum >= 8 && !CheckBubbleBreath() && !startLineEffect)
                    {
                        shootNum = 0;
                        startLineEffect = true;

                        // The creep target is fixed once, 40 units below the container's current
                        // y. For example, a container at y 500 gets a target of 460. If the
                        // layer-drop tween below interrupts the creep, it reuses this same value
                        // as its destination.
                        lastStartPositionY = gameObjContainer.transform.localPosition.y - 40;
                    }

                    if (startLineEffect)
                    {
                        float posY = gameObjContainer.transform.localPosition.y;
                        // The test looks at where the container would be after this frame's step,
                        // so the creep moves at 3 units per second without crossing the target. At
                        // a deltaTime of 0.02 each step is 0.06 units, and the whole 40-unit creep
                        // takes about 13.3 seconds. When the next step would reach or pass the
                        // target, the else branch snaps to it and ends the creep.
                        if (posY - 3f * Time.deltaTime > lastStartPositionY)
                        {
                            gameObjContainer.transform.localPosition -= new Vector3(0, 3f, 0) *
                                                                        Time.deltaTime;
                        }
                        else
                        {
                            startLineEffect = false;
                            posY = lastStartPositionY;
                            // The snap writes 0 into x and z as well, so the container's x and z
                            // are set to zero whenever a creep finishes.
                            gameObjContainer.transform.localPosition = new Vector3(0, lastStartPositionY, 0);
                        }
                    }
                }

                // The 120-unit step runs at 60 units per second, about 2 seconds in all. Its
                // target is recomputed from nowPositionY every frame, so nowPositionY has to keep
                // the starting y for the whole step.
                if (moveDown)
                {
                    float posY = gameObjContainer.transform.localPosition.y;
                    // For example, with nowPositionY at 600 the target is 480, and at a deltaTime
                    // of 0.016 each frame moves 0.96 units. The frame whose step would reach 480
                    // or below takes the else branch instead and snaps.
                    if (posY - 60f * Time.deltaTime > nowPositionY - 120)
                    {
                        gameObjContainer.transform.localPosition -= new Vector3(0, 60f, 0) *
                                                                    Time.deltaTime;
                    }
                    else
                    {
                        // Finishing the step also resets the shot counter and cancels any creep,
                        // so both start fresh from the new height. nowPositionY goes back to 0
                        // after the snap has used it.
                        moveDown = false;
                        shootNum = 0;
                        startLineEffect = false;
                        gameObjContainer.transform.localPosition = new Vector3(0, nowPositionY - 120, 0);
                        nowPositionY = 0;
                    }
                }

                // The layer-drop test runs only when no step is running, no drop is pending and
                // RemoveList is empty, so a drop does not start while removed bubbles are still
                // queued. The scan walks i from GRID_Y_SIZE - 1 down to 0 and j upward. Only the
                // first occupied cell it meets is tested, and then both loops stop.
                if (!bubbleLyrNeedDown && RemoveList.Count == 0 &&
                    !moveDown)
                {
                    bool isHit = false;
                    for (int i = GRID_Y_SIZE - 1; i >= 0; i--)
                    {
                        for (int j = 0; j < GRID_X_SIZE; j++)
                        {
                            if (ExsitBubble[i][j] != null)
                            {
                                // The bubble's y inside the field plus the container's y gives its
                                // y in the parent's space. A drop is needed when that sum exceeds
                                // 284 and the container itself is above 322. For example, a
                                // container at 330 and a bubble at local -40 give 290, so both
                                // tests pass. The assignment stores false when either test fails.
                                // Once it is true, this scan and the creep stay switched off until
                                // the flag is cleared elsewhere.
                                bubbleLyrNeedDown =
                                    (gameObjContainer.transform.localPosition.y +
                                     ExsitBubble[i][j].transform.localPosition.y >
                                     284 && gameObjContainer.transform.localPosition.y > 322);

                                if (bubbleLyrNeedDown)
                                {
                                    if (!startLineEffect)
                                    {
                                        // Before tweening, the container is pulled back so that
                                        // the tested bubble sits at 365 if it was above that. For
                                        // example, a bubble at local -20 in a container at 400
                                        // reads 380, so the container is set to 385. The tween
                                        // then lowers it to 265.
                                        if (ExsitBubble[i][j].transform.localPosition.y +
                                            gameObjContainer.transform.localPosition.y >
                                            365)
                                        {
                                            gameObjContainer.transform.localPosition =
                                                new Vector3(0, 365 - ExsitBubble[i][j].transform.localPosition.y, 0);
                                        }

                                        // DOTween moves the container down 120 units over 0.5
                                        // seconds without snapping to whole units, then calls
                                        // bubbleLyrDownComplete. Meanwhile the drop flag set above
                                        // keeps this scan from starting a second tween.
                                        gameObjContainer.transform
                                            .DOLocalMoveY(
                                                gameObjContainer.transform.localPosition.y -
                                                120, 0.5f, false).OnComplete(bubbleLyrDownComplete);
                                    }
                                    else
                                    {
                                        // If a creep was in progress, it is cancelled, and the
                                        // tween goes to the creep's own target,
                                        // lastStartPositionY, in 0.3 seconds instead of making a
                                        // 120-unit drop. This container move therefore replaces
                                        // the creep rather than adding to it.
                                        startLineEffect = false;

                                        gameObjContainer.transform
                                            .DOLocalMoveY(
                                                lastStartPositionY
                                                , 0.3f, false).OnComplete(bubbleLyrDownComplete);
                                    }
                                }

                                // isHit is set whether or not a drop was needed, and that is what
                                // limits the test to the first occupied cell in scan order.
                                isHit = true;
                                break;
                            }
                        }

                        if (isHit)
                        {
                            break;
                        }
                    }
                }


                // When neither shooter bubble exists, a current bubble of currentKind is built at
                // curBublePosition. The battery is tinted to its kind, and so is the aiming line
                // when it is drawn. currentKind holds the nextKind copied by an earlier call of
                // this method.
                if (playerSprite == null && nextSprite == null)
                {
                    playerSprite = Instantiate(Res.GameObjects["Bubble"]);
                    playerSprite.GetComponent<BubbleEle>().Initialize(-1, -1, currentKind);
                    batteryAndBubbleGo.gameObject.AddGo(playerSprite, "Bubble_Cur");
                    playerSprite.transform.localPosition = BubbleEle.curBublePosition;

                    batteryVGo.GetComponent<BatteryPlayVEle>()
                        .SetColor(playerSprite.GetComponent<BubbleEle>().kind);

                    if (isDrawLineOfSight)
                    {
                        batteryPlayLineVEle.SetColor(playerSprite.GetComponent<BubbleEle>().kind);
                    }
                }
                else if (playerSprite == null && nextSprite != null)
                {
                    batteryVGo.SetActive(false);
                    AddBubbleEffect();
                }
                else
                {
                    // When a current bubble exists, it is swapped for a new GetBubbleKind bubble
                    // if its kind is no longer among the kinds CountBoardBubbles reports. Special,
                    // Bomb and ElectricEffect are exempt and are kept whatever the board holds.
                    // For example, if the board holds only kinds A and B and the current bubble is
                    // of kind C, it is destroyed and rebuilt, and the battery and aiming line are
                    // tinted again.
                    if (
                        !CountBoardBubbles().Contains(playerSprite.GetComponent<BubbleEle>().kind)
                        && playerSprite.GetComponent<BubbleEle>().kind != BubbleKind.Special
                        && playerSprite.GetComponent<BubbleEle>().kind != BubbleKind.Bomb
                        && playerSprite.GetComponent<BubbleEle>().kind != BubbleKind.ElectricEffect
                    )
                    {
                        // The bubble is deactivated before Destroy because Unity destroys objects
                        // only at the end of the frame. Hiding it first keeps the old bubble from
                        // being drawn alongside its replacement during this frame.
                        playerSprite.gameObject.SetActive(false);
                        Destroy(playerSprite.gameObject);
                        playerSprite = Instantiate(Res.GameObjects["Bubble"]);
                        playerSprite.GetComponent<BubbleEle>().Initialize(-1, -1, GetBubbleKind());
                        batteryAndBubbleGo.gameObject.AddGo(playerSprite, "Bubble_Cur");
                        playerSprite.transform.localPosition = BubbleEle.curBublePosition;
                        batteryVGo.GetComponent<BatteryPlayVEle>()
                            .SetColor(playerSprite.GetComponent<BubbleEle>().kind);
                        if (isDrawLineOfSight)
                        {
                            batteryPlayLineVEle.SetColor(playerSprite.GetComponent<BubbleEle>().kind);
                        }
                    }

                    // The next bubble gets the same kind check and the same replacement, placed at
                    // secBublePosition. The battery and aiming line are not tinted here because
                    // they follow the current bubble only.
                    if (
                        !CountBoardBubbles().Contains(nextSprite.GetComponent<BubbleEle>().kind)
                        && nextSprite.GetComponent<BubbleEle>().kind != BubbleKind.Special
                        && nextSprite.GetComponent<BubbleEle>().kind != BubbleKind.Bomb
                        && nextSprite.GetComponent<BubbleEle>().kind != BubbleKind.ElectricEffect
                    )
                    {
                        nextSprite.gameObject.SetActive(false);
                        Destroy(nextSprite.gameObject);
                        nextSprite = Instantiate(Res.GameObjects["Bubble"]);
                        nextSprite.GetComponent<BubbleEle>().Initialize(-1, -1, GetBubbleKind());
                        batteryAndBubbleGo.AddGo(nextSprite, "Bubble_Sec");
                        nextSprite.transform.localPosition = BubbleEle.secBublePosition;
                    }
                }

                // currentKind takes nextKind on every frame of this block. A next bubble is
                // created only when none exists and GetBubbleKind does not return Null. It is
                // initialised with coordinates -2, -2, unlike the -1, -1 given to the current and
                // flying bubbles. GetBubbleKind is called separately for the test, for nextKind
                // and for the sprite's kind.
                currentKind = nextKind;
                if (GetBubbleKind() != BubbleKind.Null && nextSprite == null)
                {
                    nextKind = GetBubbleKind();
                    nextSprite = Instantiate(Res.GameObjects["Bubble"]);
                    nextSprite.GetComponent<BubbleEle>().Initialize(-2, -2, GetBubbleKind());
                    batteryAndBubbleGo.AddGo(nextSprite, "Bubble_Sec");
                    nextSprite.transform.localPosition = BubbleEle.secBublePosition;
                }

                // fire marks a shot in flight. setAngle makes the set-up below run only in the
                // first frame of each shot, and each path that ends the shot clears both flags,
                // which lets the next shot run the set-up again.
                if (fire)
                {
                    if (!setAngle)
                    {
                        setAngle = true;
                        // Any flying bubble still referenced from an earlier shot is hidden and
                        // destroyed before the new one is made, so checkBubble refers only to the
                        // new flyer.
                        if (checkBubble != null)
                        {
                            checkBubble.gameObject.SetActive(false);
                            Destroy(checkBubble);
                            checkBubble = null;
                        }

                        // The flyer is a new object of the current bubble's kind, put in Move
                        // state with the aim angle and with IsFire set. It is parented to the
                        // field container and then given the current bubble's world position, so
                        // it starts where the shooter bubble was however far the container has
                        // scrolled. The current bubble is then destroyed and cleared, which sends
                        // the spawn section into its next-only branch on the following frame.
                        checkBubble = Instantiate(Res.GameObjects["Bubble"]);
                        BubbleEle _bubbleEle = checkBubble.GetComponent<BubbleEle>();
                        _bubbleEle.Initialize(-1, -1, playerSprite.GetComponent<BubbleEle>().kind);
                        _bubbleEle.ChangeState(BubbleState.Move);
                        _bubbleEle.MoveAngle = angle;
                        _bubbleEle.IsFire = true;
                        gameObjContainer.gameObject.AddGo(checkBubble, "B_-1_-1");
                        checkBubble.transform.position = playerSprite.transform.position;
                        playerSprite.SetActive(false);
                        Destroy(playerSprite);
                        playerSprite = null;
                    }


                    // Each frame the flyer's next local position is fetched before
                    // CheckShootBubble runs. checkBubble is tested for null again afterwards, so a
                    // flyer cleared during that call skips both the landing and the collision
                    // branches.
                    if (checkBubble != null)
                    {
                        localPositionNext = Vector3.zero;
                        localPositionNext = checkBubble.GetComponent<BubbleEle>().GetNextMoveLocalPosition();
                        CheckShootBubble();
                        // A next local y of zero or more counts as reaching the top. The outcome
                        // then depends on the flyer's kind: Special, Bomb, or any other kind.
                        if (
                            checkBubble != null
                            &&
                            localPositionNext.y >= 0
                        )
                        {
                            // Both speeds are zeroed so the flyer stops where it is while the
                            // kind-specific handling below decides what happens to it.
                            checkBubble.GetComponent<BubbleEle>().minSpeed = 0;
                            checkBubble.GetComponent<BubbleEle>().moveSpeed = 0;


                            if (checkBubble.GetComponent<BubbleEle>().kind == BubbleKind.Special)
                            {
                                // AddLeaveBubble runs first in each top-landing branch, and the
                                // matching that follows works from newBubble, reading its newGridX
                                // and gridY.
                                AddLeaveBubble();



                                // A Special bubble matches through its neighbours. For each
                                // neighbour of newBubble, a candidate group is built in one of
                                // three ways. A Special neighbour beside a non-Special newBubble
                                // gives its group of newBubble's kind. A Special neighbour beside
                                // a Special newBubble gives its group of a kind picked below. Any
                                // other neighbour gives its own group. The first candidate with
                                // more than two members is merged without duplicates, and the
                                // break ends the neighbour loop, so one group at most is taken.
                                sameKindNeighbors = new List<GameObject>();
                                if (newBubble != null)
                                {
                                    List<GameObject> _neighbors =
                                        GetNeighbors(newBubble.GetComponent<BubbleEle>().newGridX,
                                            newBubble.GetComponent<BubbleEle>().gridY);
                                    for (int i = 0; i < _neighbors.Count; i++)
                                    {
                                        GameObject neighbor = _neighbors[i];
                                        if (neighbor.GetComponent<BubbleEle>().kind == BubbleKind.Special)
                                        {
                                            if (newBubble.GetComponent<BubbleEle>().kind != BubbleKind.Special)
                                            {
                                                List<GameObject> _sameKindNeighbors =
                                                    GetSameKindNeighbors(neighbor,
                                                        newBubble.GetComponent<BubbleEle>().kind);
                                                if (_sameKindNeighbors.Count > 2)
                                                {
                                                    for (int j = 0; j < _sameKindNeighbors.Count; j++)
                                                    {
                                                        GameObject bubble = _sameKindNeighbors[j];
                                                        if (!sameKindNeighbors.Contains(bubble))
                                                        {
                                                            sameKindNeighbors.Add(bubble);
                                                        }
                                                    }

                                                    break;
                                                }
                                            }
                                            else
                                            {
                                                // With both bubbles Special, matchKind starts at
                                                // Null and is reassigned by three scans. The first
                                                // scan takes the first non-Special neighbour of the
                                                // neighbour. The second repeats that search when the
                                                // neighbour has more than one neighbour. The third
                                                // takes the first non-Special neighbour of newBubble
                                                // when newBubble has more than one neighbour. The
                                                // last scan that finds one wins: if the neighbour
                                                // touches kind A and newBubble touches kind B,
                                                // matchKind ends as B. If no scan finds one, Null is
                                                // passed to the group search.
                                                BubbleKind matchKind = BubbleKind.Null;
                                                List<GameObject> kindNeighbors =
                                                    GetNeighbors(
                                                        neighbor.GetComponent<BubbleEle>().newGridX,
                                                        neighbor.GetComponent<BubbleEle>().gridY);
                                                for (int j = 0; j < kindNeighbors.Count; j++)
                                                {
                                                    GameObject bubble = kindNeighbors[j];
                                                    if (bubble.GetComponent<BubbleEle>().kind !=
                                                        BubbleKind.Special)
                                                    {
                                                        matchKind = bubble.GetComponent<BubbleEle>().kind;
                                                        break;
                                                    }
                                                }

                                                kindNeighbors =
                                                    GetNeighbors(
                                                        neighbor.GetComponent<BubbleEle>().newGridX,
                                                        neighbor.GetComponent<BubbleEle>().gridY);
                                                // This repeats the first scan over a freshly fetched
                                                // list of the same neighbour's neighbours, but only
                                                // when there is more than one of them. With a single
                                                // neighbour, the first scan's result stands.
                                                if (kindNeighbors.Count > 1)
                                                {
                                                    for (int j = 0; j < kindNeighbors.Count; j++)
                                                    {
                                                        GameObject bubble = kindNeighbors[j];
                                                        if (bubble.GetComponent<BubbleEle>().kind !=
                                                            BubbleKind.Special)
                                                        {
                                                            matchKind = bubble.GetComponent<BubbleEle>().kind;
                                                            break;
                                                        }
                                                    }
                                                }

                                                kindNeighbors =
                                                    GetNeighbors(
                                                        newBubble.GetComponent<BubbleEle>().newGridX,
                                                        newBubble.GetComponent<BubbleEle>().gridY);
                                                if (kindNeighbors.Count > 1)
                                                {
                                                    for (int j = 0; j < kindNeighbors.Count; j++)
                                                    {
                                                        GameObject bubble = kindNeighbors[j];
                                                        if (bubble.GetComponent<BubbleEle>().kind !=
                                                            BubbleKind.Special)
                                                        {
                                                            matchKind = bubble.GetComponent<BubbleEle>().kind;
                                                            break;
                                                        }
                                                    }
                                                }

                                                List<GameObject> _sameKindNeighbors =
                                                    GetSameKindNeighbors(neighbor,
                                                        matchKind);
                                                if (_sameKindNeighbors.Count > 2)
                                                {
                                                    for (int j = 0; j < _sameKindNeighbors.Count; j++)
                                                    {
                                                        GameObject bubble = _sameKindNeighbors[j];
                                                        if (!sameKindNeighbors.Contains(bubble))
                                                        {
                                                            sameKindNeighbors.Add(bubble);
                                                        }
                                                    }

                                                    break;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // A non-Special neighbour's group comes from the
                                            // overload that takes no kind argument. The same
                                            // more-than-two rule and loop-ending break apply as in
                                            // the Special cases.
                                            List<GameObject> _sameKindNeighbors = GetSameKindNeighbors(neighbor);
                                            if (_sameKindNeighbors.Count > 2)
                                            {
                                                for (int j = 0; j < _sameKindNeighbors.Count; j++)
                                                {
                                                    GameObject bubble = _sameKindNeighbors[j];
                                                    if (!sameKindNeighbors.Contains(bubble))
                                                    {
                                                        sameKindNeighbors.Add(bubble);
                                                    }
                                                }

                                                break;
                                            }
                                        }
                                    }
                                }


                                // Three or more collected bubbles count as a match. isCombo is set
                                // and the shared Combo count rises, and each collected bubble
                                // still in the grid is marked WillFall with effect set, queued in
                                // RemoveList and cleared from its cell. The null test skips a cell
                                // that has already been emptied, so that cell is not queued again.
                                if (sameKindNeighbors.Count >= 3)
                                {
                                    isCombo = true;
                                    ClassicGameConfig.Combo++;
                                    if (CommonSetting.Instance.IsSound)
                                    {
                                        AudioSource.PlayClipAtPoint(Res.AudioClips["bubble_dis"],
                                            gameContainer.gameObject.transform.position);
                                    }


                                    for (int i = 0; i < sameKindNeighbors.Count; i++)
                                    {
                                        int _newGridX = sameKindNeighbors[i].GetComponent<BubbleEle>().newGridX;
                                        int gridY = sameKindNeighbors[i].GetComponent<BubbleEle>().gridY;
                                        if (ExsitBubble[_newGridX][gridY] != null)
                                        {
                                            ExsitBubble[_newGridX][gridY].GetComponent<BubbleEle>().state =
                                                BubbleState.WillFall;
                                            ExsitBubble[_newGridX][gridY].GetComponent<BubbleEle>().effect = true;
                                            RemoveList.Add(ExsitBubble[_newGridX][gridY]);
                                            ExsitBubble[_newGridX][gridY] = null;
                                        }
                                    }
                                }
                                else
                                {
                                    // A miss plays the no-match sound and sets Combo to -1. The
                                    // next match then raises it to 0, and a second match in a row
                                    // raises it to 1.
                                    if (CommonSetting.Instance.IsSound)
                                    {
                                        AudioSource.PlayClipAtPoint(Res.AudioClips["bubble_no_dis"],
                                            gameContainer.gameObject.transform.position);
                                    }

                                    isCombo = false;
                                    ClassicGameConfig.Combo = -1;
                                }


                                // When CheckFallBobble returns a list, each listed bubble still in
                                // the grid moves to FallList and its cell is cleared.
                                // totalFallCount is set to the returned count.
                                fallKindNeighbors = CheckFallBobble();
                                if (fallKindNeighbors != null)
                                {
                                    for (int i = 0; i < fallKindNeighbors.Count; i++)
                                    {
                                        int _newGridX = fallKindNeighbors[i].GetComponent<BubbleEle>().gridX;
                                        int gridY = fallKindNeighbors[i].GetComponent<BubbleEle>().gridY;
                                        if (ExsitBubble[_newGridX][gridY] != null)
                                        {
                                            FallList.Add(ExsitBubble[_newGridX][gridY]);
                                            ExsitBubble[_newGridX][gridY] = null;
                                        }
                                    }

                                    totalFallCount = fallKindNeighbors.Count;
                                }

                                // The shot ends after the BrethEffects call: fire and setAngle are
                                // cleared, the flyer is hidden and destroyed, and a new nextKind
                                // is drawn. Clearing fire here is what allows ReadyLevelUp to be
                                // consulted at the end of this frame.
                                BrethEffects(6, 0.05f);

                                fire = false;
                                setAngle = false;
                                checkBubble.gameObject.SetActive(false);
                                Destroy(checkBubble);
                                checkBubble = null;
                                nextKind = GetBubbleKind();
                            }
                            else if (
                                checkBubble.GetComponent<BubbleEle>().kind == BubbleKind.Bomb
                            )
                            {
                                //飞行的是炸弹 直接爆炸掉周围的
                                //直接销毁
                                AddLeaveBubble();

                                // The blast plays its sound and an explosion built from the nine
                                // sprites bz_0 to bz_8, shown at twice scale at the flyer's
                                // position. RemoveNearBombBubble(newBubble) then supplies the
                                // bubbles to blast.
                                if (CommonSetting.Instance.IsSound)
                                {
                                    AudioSource.PlayClipAtPoint(Res.AudioClips["bombo"],
                                        gameContainer.transform.position);
                                }

                                // The explosion's sprite list is built again for each blast from
                                // the PlayScreen sprites, and FrameEle.Initialize receives 120
                                // together with that list.
                                List<Sprite> _baozaSpriteList = new List<Sprite>();
                                for (int i = 0; i < 9; i++)
                                {
                                    _baozaSpriteList.Add(Res.SpriteGet("PlayScreen", "bz_" + i));
                                }

                                FrameEle _baoza = gameContainer.gameObject.AddGo("baoza")
                                    .AddComponent<FrameEle>();
                                _baoza.transform.position = checkBubble.transform.position;
                                _baoza.transform.localScale = new Vector3(2, 2, 0);
                                _baoza.GetComponent<FrameEle>().Initialize(120, _baozaSpriteList);

                                nearBombNeighbors.Clear();
                                nearBombNeighbors = RemoveNearBombBubble(newBubble);
                                if (nearBombNeighbors.Count > 0)
                                {
                                    // Null entries are removed in place. List.Remove drops the
                                    // first null, which is the one at i because earlier nulls are
                                    // already gone, and i-- makes the loop examine the element
                                    // that slid into slot i. For example, [A, null, B] becomes [A,
                                    // B], and B is still visited.
                                    for (int i = 0; i < nearBombNeighbors.Count; i++)
                                    {
                                        if (nearBombNeighbors[i] == null)
                                        {
                                            nearBombNeighbors.Remove(nearBombNeighbors[i]);
                                            i--;
                                        }
                                    }

                                    // On this path the combo rises only when at least two blasted
                                    // bubbles remain, and Combo is not reset to -1. Each remaining
                                    // bubble is then marked WillFall with effect set, queued in
                                    // RemoveList and cleared from the grid.
                                    if (nearBombNeighbors.Count > 1)
                                    {
                                        isCombo = true;
                                        ClassicGameConfig.Combo++;
                                    }

                                    for (int i = 0; i < nearBombNeighbors.Count; i++)
                                    {
                                        if (nearBombNeighbors[i] != null)
                                        {
                                            int _newGridX = nearBombNeighbors[i].GetComponent<BubbleEle>().newGridX;
                                            int gridY = nearBombNeighbors[i].GetComponent<BubbleEle>().gridY;
                                            ExsitBubble[_newGridX][gridY].GetComponent<BubbleEle>().state =
                                                BubbleState.WillFall;
                                            ExsitBubble[_newGridX][gridY].GetComponent<BubbleEle>().effect = true;
                                            RemoveList.Add(ExsitBubble[_newGridX][gridY]);
                                            ExsitBubble[_newGridX][gridY] = null;
                                        }
                                    }

                                    // For hanging bubbles, both the list entries and the grid
                                    // cells are null-checked, and each bubble is marked WillFall
                                    // before it moves to FallList. A new nextKind is drawn only
                                    // when the blast found at least one bubble.
                                    fallKindNeighbors = CheckFallBobble();
                                    if (fallKindNeighbors != null)
                                    {
                                        for (int i = 0; i < fallKindNeighbors.Count; i++)
                                        {
                                            if (fallKindNeighbors[i] != null)
                                            {
                                                int _newGridX = fallKindNeighbors[i].GetComponent<BubbleEle>()
                                                    .newGridX;
                                                int gridY = fallKindNeighbors[i].GetComponent<BubbleEle>().gridY;
                                                if (ExsitBubble[_newGridX][gridY] != null)
                                                {
                                                    ExsitBubble[_newGridX][gridY].GetComponent<BubbleEle>().state =
                                                        BubbleState.WillFall;
                                                    FallList.Add(ExsitBubble[_newGridX][gridY]);
                                                    ExsitBubble[_newGridX][gridY] = null;
                                                }
                                            }
                                        }

                                        totalFallCount = fallKindNeighbors.Count;
                                    }


                                    nextKind = GetBubbleKind();
                                }

                                // This cleanup runs whether or not anything was blasted. The
                                // collision candidates and the last struck bubble are dropped, the
                                // shot flags are cleared and the flyer is destroyed.
                                CheckList.Clear();
                                collisionBubbleSprite = null;
                                fire = false;
                                setAngle = false;
                                checkBubble.gameObject.SetActive(false);
                                Destroy(checkBubble);
                                checkBubble = null;
                            }
                            else
                            {
                                // An ordinary bubble matches on its own group from
                                // GetSameKindNeighbors(newBubble). All of the scoring, falling and
                                // shot cleanup below sits inside the non-null test, so with a null
                                // result fire stays set and the shot is not ended in this frame.
                                AddLeaveBubble();
                                sameKindNeighbors = GetSameKindNeighbors(newBubble);
                                if (sameKindNeighbors != null)
                                {
                                    // Match and miss follow the same rules as the Special branch.
                                    // Here, however, hanging bubbles are also marked WillFall
                                    // before they enter FallList.
                                    if (sameKindNeighbors.Count >= 3)
                                    {
                                        isCombo = true;
                                        ClassicGameConfig.Combo++;
                                        if (CommonSetting.Instance.IsSound)
                                        {
                                            AudioSource.PlayClipAtPoint(Res.AudioClips["bubble_dis"],
                                                gameContainer.gameObject.transform.position);
                                        }

                                        for (int i = 0; i < sameKindNeighbors.Count; i++)
                                        {
                                            int _newGridX = sameKindNeighbors[i].GetComponent<BubbleEle>().newGridX;
                                            int gridY = sameKindNeighbors[i].GetComponent<BubbleEle>().gridY;
                                            if (ExsitBubble[_newGridX][gridY] != null)
                                            {
                                                ExsitBubble[_newGridX][gridY].GetComponent<BubbleEle>().state =
                                                    BubbleState.WillFall;
                                                ExsitBubble[_newGridX][gridY].GetComponent<BubbleEle>().effect = true;
                                                RemoveList.Add(ExsitBubble[_newGridX][gridY]);
                                                ExsitBubble[_newGridX][gridY] = null;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (CommonSetting.Instance.IsSound)
                                        {
                                            AudioSource.PlayClipAtPoint(Res.AudioClips["bubble_no_dis"],
                                                gameContainer.gameObject.transform.position);
                                        }

                                        isCombo = false;
                                        ClassicGameConfig.Combo = -1;
                                    }

                                    fallKindNeighbors = CheckFallBobble();
                                    if (fallKindNeighbors != null)
                                    {
                                        for (int i = 0; i < fallKindNeighbors.Count; i++)
                                        {
                                            int gridX = fallKindNeighbors[i].GetComponent<BubbleEle>().newGridX;
                                            int gridY = fallKindNeighbors[i].GetComponent<BubbleEle>().gridY;
                                            if (ExsitBubble[gridX][gridY] != null)
                                            {
                                                ExsitBubble[gridX][gridY].GetComponent<BubbleEle>().state =
                                                    BubbleState.WillFall;
                                                FallList.Add(ExsitBubble[gridX][gridY]);
                                                ExsitBubble[gridX][gridY] = null;
                                            }
                                        }

                                        totalFallCount = fallKindNeighbors.Count;
                                    }

                                    BrethEffects(6, 0.05f);

                                    fire = false;
                                    setAngle = false;
                                    checkBubble.gameObject.SetActive(false);
                                    Destroy(checkBubble);
                                    checkBubble = null;
                                    nextKind = GetBubbleKind();
                                }
                            }
                        }
                        else if (checkBubble != null)
                        {
                            // While the flyer is below the top, collision candidates are gathered
                            // once per shot. CheckList is filled from every occupied grid cell on
                            // the first frame it is empty. Each path that ends the shot or pops a
                            // Money or Air bubble clears it, so the next frame rebuilds it from
                            // the current grid.
                            if (CheckList.Count == 0)
                            {
                                for (int i = GRID_Y_SIZE - 1; i >= 0; i--)
                                {
                                    for (int j = 0; j < GRID_X_SIZE; j++)
                                    {
                                        if (
                                            ExsitBubble[i][j] != null)
                                        {
                                            CheckList.Add(ExsitBubble[i][j]);
                                        }
                                    }
                                }
                            }

                            // On a hit, collisionBubbleSprite is read as the grid bubble that was
                            // struck. The checks then go in order: an ElectricEffect target, a
                            // Money target, a Bomb flyer, an Air target, a Special flyer or
                            // target, an ElectricEffect flyer, and finally an ordinary attach.
                            if (CheckSpriteCollision(checkBubble, CheckList))
                            {
                                // Striking an ElectricEffect bubble clears every occupied cell
                                // ExsitBubble[newGridX][i] for i from 0 to GRID_X_SIZE - 1, where
                                // newGridX is the struck bubble's. Each of those bubbles gets
                                // effect set and goes to RemoveList, without the WillFall state
                                // that the match paths set. The flyer does not join the grid,
                                // Combo is left unchanged and no new nextKind is drawn on this
                                // path.
                                if (collisionBubbleSprite.GetComponent<BubbleEle>().kind ==
                                    BubbleKind.ElectricEffect)
                                {
                                    if (CommonSetting.Instance.IsSound)
                                    {
                                        AudioSource.PlayClipAtPoint(Res.AudioClips["ele"],
                                            gameContainer.transform.position);
                                    }

                                    int _newGridX = collisionBubbleSprite.GetComponent<BubbleEle>().newGridX;
                                    for (int i = 0; i < GRID_X_SIZE; i++)
                                    {
                                        if (ExsitBubble[_newGridX][i] != null)
                                        {
                                            ExsitBubble[_newGridX][i].GetComponent<BubbleEle>().effect = true;
                                            RemoveList.Add(ExsitBubble[_newGridX][i]);
                                            ExsitBubble[_newGridX][i] = null;
                                        }
                                    }


                                    // Hanging bubbles then move to FallList, and their count is
                                    // added to totalFallCount.
                                    fallKindNeighbors = CheckFallBobble();
                                    if (fallKindNeighbors != null)
                                    {
                                        for (int i = 0; i < fallKindNeighbors.Count; i++)
                                        {
                                            int gridX = fallKindNeighbors[i].GetComponent<BubbleEle>().newGridX;
                                            int gridY = fallKindNeighbors[i].GetComponent<BubbleEle>().gridY;
                                            if (ExsitBubble[gridX][gridY] != null)
                                            {
                                                FallList.Add(ExsitBubble[gridX][gridY]);
                                                ExsitBubble[gridX][gridY] = null;
                                            }
                                        }

                                        totalFallCount += fallKindNeighbors.Count;
                                    }

                                    CheckList.Clear();
                                    fire = false;
                                    setAngle = false;
                                    checkBubble.gameObject.SetActive(false);
                                    Destroy(checkBubble);
                                    checkBubble = null;
                                }
                                else
                                {
                                    // A Money target pays out without ending the shot. A GoldCoin
                                    // element flies from the struck bubble to (-110, 373, 0) and
                                    // calls GetCoin when it arrives. Meanwhile the money bubble is
                                    // hidden, destroyed and removed from the grid.
                                    if (collisionBubbleSprite.GetComponent<BubbleEle>().kind ==
                                        BubbleKind.Money)
                                    {
                                        if (CommonSetting.Instance.IsSound)
                                        {
                                            AudioSource.PlayClipAtPoint(Res.AudioClips["get_money"],
                                                collisionBubbleSprite.transform.position);
                                        }

                                        GameObject go = frontContainer.gameObject.AddGo("GoldCoin");
                                        GoldCoinEle coinEle = go.AddComponent<GoldCoinEle>();
                                        coinEle.Initialize(collisionBubbleSprite.transform.position,
                                            new Vector3(-110, 373, 0));
                                        coinEle.CompleteAction = GetCoin;
                                        ExsitBubble[collisionBubbleSprite.GetComponent<BubbleEle>().newGridX][
                                                collisionBubbleSprite.GetComponent<BubbleEle>().gridY]
                                            .GetComponent<BubbleEle>().effect = true;
                                        ExsitBubble[collisionBubbleSprite.GetComponent<BubbleEle>().newGridX][
                                                collisionBubbleSprite.GetComponent<BubbleEle>().gridY]
                                            .SetActive(false);
                                        Destroy(
                                            ExsitBubble[collisionBubbleSprite.GetComponent<BubbleEle>().newGridX][
                                                collisionBubbleSprite.GetComponent<BubbleEle>().gridY]);
                                        ExsitBubble[collisionBubbleSprite.GetComponent<BubbleEle>().newGridX][
                                            collisionBubbleSprite.GetComponent<BubbleEle>().gridY] = null;
                                        // The return leaves GameUpdate at once, so fire and
                                        // setAngle stay set and the flyer keeps travelling on the
                                        // next frame. For the rest of this frame, the removal
                                        // pass, the score display, the game-over check and the
                                        // later blocks are skipped. Clearing CheckList makes the
                                        // next frame rebuild the candidates without the money
                                        // bubble.
                                        CheckList.Clear();
                                        collisionBubbleSprite = null;
                                        return;
                                    }
                                    else
                                    {
                                        // A flying Bomb that strikes any other bubble blasts
                                        // around the struck bubble, and no AddNewBubble call comes
                                        // before the blast. The explosion, the null pruning and
                                        // the fall handling match the top-landing bomb, except
                                        // that here the combo rises as soon as one blasted bubble
                                        // remains.
                                        if (
                                            checkBubble.GetComponent<BubbleEle>().kind ==
                                            BubbleKind.Bomb)
                                        {
                                            if (CommonSetting.Instance.IsSound)
                                            {
                                                AudioSource.PlayClipAtPoint(Res.AudioClips["bombo"],
                                                    gameContainer.transform.position);
                                            }

                                            List<Sprite> _baozaSpriteList = new List<Sprite>();
                                            for (int i = 0; i < 9; i++)
                                            {
                                                _baozaSpriteList.Add(Res.SpriteGet("PlayScreen",
                                                    "bz_" + i));
                                            }

                                            FrameEle _baoza = gameContainer.gameObject.AddGo("baoza")
                                                .AddComponent<FrameEle>();
                                            _baoza.transform.position = checkBubble.transform.position;
                                            _baoza.transform.localScale = new Vector3(2, 2, 0);
                                            _baoza.GetComponent<FrameEle>().Initialize(120, _baozaSpriteList);

                                            // RemoveNearBombBubble is given the struck bubble
                                            // here, not newBubble.
                                            nearBombNeighbors.Clear();
                                            nearBombNeighbors =
                                                RemoveNearBombBubble(collisionBubbleSprite);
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

                                                if (nearBombNeighbors.Count > 0)
                                                {
                                                    isCombo = true;
                                                    ClassicGameConfig.Combo++;
                                                }

                                                for (int i = 0; i < nearBombNeighbors.Count; i++)
                                                {
                                                    if (nearBombNeighbors[i] != null)
                                                    {
                                                        int _newGridX = nearBombNeighbors[i].GetComponent<BubbleEle>()
                                                            .newGridX;
                                                        int gridY = nearBombNeighbors[i].GetComponent<BubbleEle>()
                                                            .gridY;
                                                        ExsitBubble[_newGridX][gridY].GetComponent<BubbleEle>()
                                                            .state = BubbleState.WillFall;
                                                        ExsitBubble[_newGridX][gridY].GetComponent<BubbleEle>()
                                                            .effect = true;

                                                        RemoveList.Add(ExsitBubble[_newGridX][gridY]);
                                                        ExsitBubble[_newGridX][gridY] = null;
                                                    }
                                                }

                                                fallKindNeighbors = CheckFallBobble();
                                                if (fallKindNeighbors != null)
                                                {
                                                    for (int i = 0; i < fallKindNeighbors.Count; i++)
                                                    {
                                                        if (fallKindNeighbors[i] != null)
                                                        {
                                                            int _newGridX = fallKindNeighbors[i]
                                                                .GetComponent<BubbleEle>().newGridX;
                                                            int gridY = fallKindNeighbors[i].GetComponent<BubbleEle>()
                                                                .gridY;
                                                            if (ExsitBubble[_newGridX][gridY] != null)
                                                            {
                                                                ExsitBubble[_newGridX][gridY].GetComponent<BubbleEle>()
                                                                        .state =
                                                                    BubbleState.WillFall;

                                                                FallList.Add(ExsitBubble[_newGridX][gridY]);
                                                                ExsitBubble[_newGridX][gridY] = null;
                                                            }
                                                        }
                                                    }

                                                    totalFallCount = fallKindNeighbors.Count;
                                                }


                                                nextKind = GetBubbleKind();
                                            }

                                            CheckList.Clear();
                                            collisionBubbleSprite = null;
                                            fire = false;
                                            setAngle = false;
                                            checkBubble.gameObject.SetActive(false);
                                            Destroy(checkBubble);
                                            checkBubble = null;
                                        }
                                        else
                                        {
                                            // An Air target is popped the same way as a Money
                                            // bubble but without a coin or a sound. The early
                                            // return again leaves the shot flying and skips the
                                            // rest of the frame.
                                            if (collisionBubbleSprite.GetComponent<BubbleEle>().kind ==
                                                BubbleKind.Air)
                                            {
                                                ExsitBubble[collisionBubbleSprite.GetComponent<BubbleEle>().newGridX][
                                                        collisionBubbleSprite.GetComponent<BubbleEle>().gridY]
                                                    .GetComponent<BubbleEle>().effect = true;
                                                ExsitBubble[collisionBubbleSprite.GetComponent<BubbleEle>().newGridX][
                                                        collisionBubbleSprite.GetComponent<BubbleEle>().gridY]
                                                    .SetActive(false);
                                                Destroy(
                                                    ExsitBubble[
                                                        collisionBubbleSprite.GetComponent<BubbleEle>().newGridX][
                                                        collisionBubbleSprite.GetComponent<BubbleEle>().gridY]);
                                                ExsitBubble[
                                                        collisionBubbleSprite.GetComponent<BubbleEle>().newGridX][
                                                        collisionBubbleSprite.GetComponent<BubbleEle>().gridY] =
                                                    null;
                                                CheckList.Clear();
                                                collisionBubbleSprite = null;
                                                return;
                                            }
                                            else
                                            {
                                                // Money and Air targets have already returned by
                                                // this point, so this branch covers a Special flyer
                                                // or a Special target. Correctionbits derives a
                                                // value from the flyer and the struck bubble, and
                                                // AddNewBubble receives it. Matching then follows
                                                // the same neighbour rules as a Special bubble
                                                // reaching the top, working from newBubble.
                                                if ((checkBubble.GetComponent<BubbleEle>().kind ==
                                                     BubbleKind.Special &&
                                                     collisionBubbleSprite.GetComponent<BubbleEle>().kind !=
                                                     BubbleKind.Air)
                                                    || collisionBubbleSprite.GetComponent<BubbleEle>()
                                                        .kind ==
                                                    BubbleKind.Special
                                                )
                                                {
                                                    CheckList.Clear();
                                                    //只能在一个区域直接碰到的一个气泡附近添加
                                                    int _correctionbits =
                                                        Correctionbits(checkBubble.GetComponent<BubbleEle>(),
                                                            collisionBubbleSprite.GetComponent<BubbleEle>());
                                                    AddNewBubble(
                                                        _correctionbits);

                                                    // sameKindNeighbors starts empty here, so if
                                                    // newBubble is null it stays empty, and the shot
                                                    // ends as a miss with Combo set to -1.
                                                    sameKindNeighbors = new List<GameObject>();
                                                    if (newBubble != null)
                                                    {
                                                        List<GameObject> _neighbors =
                                                            GetNeighbors(newBubble.GetComponent<BubbleEle>().newGridX,
                                                                newBubble.GetComponent<BubbleEle>().gridY);
                                                        for (int i = 0; i < _neighbors.Count; i++)
                                                        {
                                                            GameObject neighbor = _neighbors[i];
                                                            if (neighbor.GetComponent<BubbleEle>().kind ==
                                                                BubbleKind.Special)
                                                            {
                                                                if (newBubble.GetComponent<BubbleEle>()
                                                                        .kind !=
                                                                    BubbleKind.Special)
                                                                {
                                                                    List<GameObject> _sameKindNeighbors =
                                                                        GetSameKindNeighbors(neighbor,
                                                                            newBubble.GetComponent<BubbleEle>()
                                                                                .kind);
                                                                    if (_sameKindNeighbors.Count > 2)
                                                                    {
                                                                        for (int j = 0;
                                                                            j < _sameKindNeighbors.Count;
                                                                            j++)
                                                                        {
                                                                            GameObject bubble = _sameKindNeighbors[j];
                                                                            if (!sameKindNeighbors.Contains(bubble))
                                                                            {
                                                                                sameKindNeighbors.Add(bubble);
                                                                            }
                                                                        }

                                                                        break;
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    BubbleKind matchKind = BubbleKind.Null;
                                                                    List<GameObject> kindNeighbors =
                                                                        GetNeighbors(
                                                                            neighbor.GetComponent<BubbleEle>()
                                                                                .newGridX,
                                                                            neighbor.GetComponent<BubbleEle>()
                                                                                .gridY);
                                                                    for (int j = 0; j < kindNeighbors.Count; j++)
                                                                    {
                                                                        GameObject bubble = kindNeighbors[j];
                                                                        if (bubble.GetComponent<BubbleEle>()
                                                                                .kind !=
                                                                            BubbleKind.Special)
                                                                        {
                                                                            matchKind = bubble.GetComponent<BubbleEle>()
                                                                                .kind;
                                                                            break;
                                                                        }
                                                                    }

                                                                    kindNeighbors =
                                                                        GetNeighbors(
                                                                            neighbor.GetComponent<BubbleEle>()
                                                                                .newGridX,
                                                                            neighbor.GetComponent<BubbleEle>()
                                                                                .gridY);
                                                                    if (kindNeighbors.Count > 1)
                                                                    {
                                                                        for (int j = 0; j < kindNeighbors.Count; j++)
                                                                        {
                                                                            GameObject bubble = kindNeighbors[j];
                                                                            if (bubble.GetComponent<BubbleEle>()
                                                                                    .kind !=
                                                                                BubbleKind.Special)
                                                                            {
                                                                                matchKind =
                                                                                    bubble.GetComponent<BubbleEle>()
                                                                                        .kind;
                                                                                break;
                                                                            }
                                                                        }
                                                                    }

                                                                    kindNeighbors =
                                                                        GetNeighbors(
                                                                            newBubble.GetComponent<BubbleEle>()
                                                                                .newGridX,
                                                                            newBubble.GetComponent<BubbleEle>()
                                                                                .gridY);
                                                                    if (kindNeighbors.Count > 1)
                                                                    {
                                                                        for (int j = 0; j < kindNeighbors.Count; j++)
                                                                        {
                                                                            GameObject bubble = kindNeighbors[j];
                                                                            if (bubble.GetComponent<BubbleEle>()
                                                                                    .kind !=
                                                                                BubbleKind.Special)
                                                                            {
                                                                                matchKind = bubble.GetComponent<BubbleEle>()
                                                                                        .kind
                                                                                    ;
                                                                                break;
                                                                            }
                                                                        }
                                                                    }

                                                                    List<GameObject> _sameKindNeighbors =
                                                                        GetSameKindNeighbors(neighbor,
                                                                            matchKind);
                                                                    if (_sameKindNeighbors.Count > 2)
                                                                    {
                                                                        for (int j = 0;
                                                                            j < _sameKindNeighbors.Count;
                                                                            j++)
                                                                        {
                                                                            GameObject bubble = _sameKindNeighbors[j];
                                                                            if (!sameKindNeighbors.Contains(bubble))
                                                                            {
                                                                                sameKindNeighbors.Add(bubble);
                                                                            }
                                                                        }

                                                                        break;
                                                                    }
                                                                }
                                                            }
                                                            else
                                                            {
                                                                List<GameObject> _sameKindNeighbors =
                                                                    GetSameKindNeighbors(neighbor);
                                                                if (_sameKindNeighbors.Count > 2)
                                                                {
                                                                    for (int j = 0; j < _sameKindNeighbors.Count; j++)
                                                                    {
                                                                        GameObject bubble = _sameKindNeighbors[j];
                                                                        if (!sameKindNeighbors.Contains(bubble))
                                                                        {
                                                                            sameKindNeighbors.Add(bubble);
                                                                        }
                                                                    }

                                                                    break;
                                                                }
                                                            }
                                                        }
                                                    }


                                                    // The match, miss, fall and shot-ending steps mirror
                                                    // the top-landing Special case, except that here
                                                    // hanging bubbles are also marked WillFall.
                                                    if (sameKindNeighbors.Count >= 3)
                                                    {
                                                        isCombo = true;
                                                        ClassicGameConfig.Combo++;
                                                        if (CommonSetting.Instance.IsSound)
                                                        {
                                                            AudioSource.PlayClipAtPoint(Res.AudioClips["bubble_dis"],
                                                                gameContainer.gameObject.transform.position);
                                                        }


                                                        for (int i = 0; i < sameKindNeighbors.Count; i++)
                                                        {
                                                            int _newGridX = sameKindNeighbors[i].GetComponent<BubbleEle>()
                                                                .newGridX;
                                                            int gridY = sameKindNeighbors[i].GetComponent<BubbleEle>()
                                                                .gridY;
                                                            if (ExsitBubble[_newGridX][gridY] != null)
                                                            {
                                                                ExsitBubble[_newGridX][gridY].GetComponent<BubbleEle>()
                                                                        .state =
                                                                    BubbleState.WillFall;
                                                                ExsitBubble[_newGridX][gridY].GetComponent<BubbleEle>()
                                                                        .effect =
                                                                    true;
                                                                RemoveList.Add(ExsitBubble[_newGridX][gridY]);
                                                                ExsitBubble[_newGridX][gridY] = null;
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        if (CommonSetting.Instance.IsSound)
                                                        {
                                                            AudioSource.PlayClipAtPoint(
                                                                Res.AudioClips["bubble_no_dis"],
                                                                gameContainer.gameObject.transform.position);
                                                        }

                                                        isCombo = false;
                                                        ClassicGameConfig.Combo = -1;
                                                    }

                                                    fallKindNeighbors = CheckFallBobble();
                                                    if (fallKindNeighbors != null)
                                                    {
                                                        for (int i = 0; i < fallKindNeighbors.Count; i++)
                                                        {
                                                            int _newGridX = fallKindNeighbors[i].GetComponent<BubbleEle>()
                                                                .newGridX;
                                                            int gridY = fallKindNeighbors[i].GetComponent<BubbleEle>()
                                                                .gridY;
                                                            if (ExsitBubble[_newGridX][gridY] != null)
                                                            {
                                                                ExsitBubble[_newGridX][gridY]
                                                                    .GetComponent<BubbleEle>().state
                                                                    = BubbleState.WillFall;
                                                                FallList.Add(ExsitBubble[_newGridX][gridY]);
                                                                ExsitBubble[_newGridX][gridY] = null;
                                                            }
                                                        }

                                                        totalFallCount = fallKindNeighbors.Count;
                                                    }


                                                    BrethEffects(6, 0.05f);

                                                    fire = false;
                                                    setAngle = false;
                                                    checkBubble.gameObject.SetActive(false);
                                                    Destroy(checkBubble);
                                                    checkBubble = null;
                                                    nextKind = GetBubbleKind();
                                                }
                                                else if (checkBubble.GetComponent<BubbleEle>()
                                                             .kind ==
                                                         BubbleKind.ElectricEffect)
                                                {
                                                    // An ElectricEffect flyer that strikes an ordinary
                                                    // bubble clears the struck bubble's first-index
                                                    // line, the same way as striking an ElectricEffect
                                                    // target. The flyer is destroyed without joining the
                                                    // grid, and the fall count is added to
                                                    // totalFallCount.
                                                    if (CommonSetting.Instance.IsSound)
                                                    {
                                                        AudioSource.PlayClipAtPoint(Res.AudioClips["ele"],
                                                            gameContainer.transform.position);
                                                    }

                                                    int _newGridX = collisionBubbleSprite.GetComponent<BubbleEle>()
                                                        .newGridX;
                                                    for (int i = 0; i < GRID_X_SIZE; i++)
                                                    {
                                                        if (ExsitBubble[_newGridX][i] != null)
                                                        {
                                                            ExsitBubble[_newGridX][i].GetComponent<BubbleEle>()
                                                                .effect = true;
                                                            RemoveList.Add(ExsitBubble[_newGridX][i]);
                                                            ExsitBubble[_newGridX][i] = null;
                                                        }
                                                    }

                                                    fallKindNeighbors = CheckFallBobble();
                                                    if (fallKindNeighbors != null)
                                                    {
                                                        for (int i = 0; i < fallKindNeighbors.Count; i++)
                                                        {
                                                            int gridX = fallKindNeighbors[i].GetComponent<BubbleEle>()
                                                                .newGridX;
                                                            int gridY = fallKindNeighbors[i].GetComponent<BubbleEle>()
                                                                .gridY;
                                                            if (ExsitBubble[gridX][gridY] != null)
                                                            {
                                                                FallList.Add(ExsitBubble[gridX][gridY]);
                                                                ExsitBubble[gridX][gridY] = null;
                                                            }
                                                        }

                                                        totalFallCount += fallKindNeighbors.Count;
                                                    }

                                                    CheckList.Clear();
                                                    fire = false;
                                                    setAngle = false;
                                                    checkBubble.gameObject.SetActive(false);
                                                    Destroy(checkBubble);
                                                    checkBubble = null;
                                                }
                                                else
                                                {
                                                    // Any other flyer is attached beside the struck
                                                    // bubble through Correctionbits and AddNewBubble. If
                                                    // a neighbour of the new bubble is an
                                                    // ElectricEffect, that neighbour becomes
                                                    // collisionBubbleSprite and its line is cleared
                                                    // instead of running a match. Only the first such
                                                    // neighbour, in GetNeighbors order, counts.
                                                    int _correctionbits =
                                                        Correctionbits(checkBubble.GetComponent<BubbleEle>(),
                                                            collisionBubbleSprite.GetComponent<BubbleEle>());
                                                    AddNewBubble(
                                                        _correctionbits);
                                                    bool isElectricEffect = false;
                                                    if (newBubble != null)
                                                    {
                                                        List<GameObject> _neighbors =
                                                            GetNeighbors(
                                                                newBubble.GetComponent<BubbleEle>()
                                                                    .newGridX,
                                                                newBubble.GetComponent<BubbleEle>()
                                                                    .gridY);
                                                        for (int i = 0; i < _neighbors.Count; i++)
                                                        {
                                                            GameObject neighbor = _neighbors[i];
                                                            if (neighbor != null &&
                                                                neighbor.GetComponent<BubbleEle>()
                                                                    .kind == BubbleKind.ElectricEffect)
                                                            {
                                                                isElectricEffect = true;
                                                                collisionBubbleSprite = neighbor;
                                                                break;
                                                            }
                                                        }
                                                    }

                                                    // With no ElectricEffect neighbour, the usual group
                                                    // match runs. BrethEffects and the new nextKind
                                                    // happen only on this route, and only when
                                                    // sameKindNeighbors is not null.
                                                    if (!isElectricEffect)
                                                    {
                                                        if (newBubble != null)
                                                        {
                                                            sameKindNeighbors =
                                                                GetSameKindNeighbors(newBubble);
                                                        }


                                                        if (sameKindNeighbors != null)
                                                        {
                                                            if (sameKindNeighbors.Count >= 3)
                                                            {
                                                                isCombo = true;
                                                                ClassicGameConfig.Combo++;
                                                                if (CommonSetting.Instance.IsSound)
                                                                {
                                                                    AudioSource.PlayClipAtPoint(
                                                                        Res.AudioClips["bubble_dis"],
                                                                        gameContainer.gameObject.transform.position);
                                                                }


                                                                for (int i = 0; i < sameKindNeighbors.Count; i++)
                                                                {
                                                                    int _newGridX = sameKindNeighbors[i]
                                                                        .GetComponent<BubbleEle>().newGridX;
                                                                    int gridY = sameKindNeighbors[i]
                                                                        .GetComponent<BubbleEle>().gridY;
                                                                    if (ExsitBubble[_newGridX][gridY] != null)
                                                                    {
                                                                        ExsitBubble[_newGridX][gridY]
                                                                                .GetComponent<BubbleEle>()
                                                                                .state =
                                                                            BubbleState.WillFall;
                                                                        ExsitBubble[_newGridX][gridY]
                                                                                .GetComponent<BubbleEle>()
                                                                                .effect =
                                                                            true;
                                                                        RemoveList.Add(ExsitBubble[_newGridX][
                                                                            gridY]);
                                                                        ExsitBubble[_newGridX][gridY] = null;
                                                                    }
                                                                }
                                                            }
                                                            else
                                                            {
                                                                if (CommonSetting.Instance.IsSound)
                                                                {
                                                                    AudioSource.PlayClipAtPoint(
                                                                        Res.AudioClips[
                                                                            "bubble_no_dis"],
                                                                        gameContainer.gameObject.transform.position);
                                                                }

                                                                isCombo = false;
                                                                ClassicGameConfig.Combo = -1;
                                                            }

                                                            fallKindNeighbors = CheckFallBobble();
                                                            if (fallKindNeighbors != null)
                                                            {
                                                                for (int i = 0; i < fallKindNeighbors.Count; i++)
                                                                {
                                                                    int _newGridX = fallKindNeighbors[i]
                                                                        .GetComponent<BubbleEle>().newGridX;
                                                                    int gridY = fallKindNeighbors[i]
                                                                        .GetComponent<BubbleEle>().gridY;
                                                                    if (ExsitBubble[_newGridX][gridY] != null)
                                                                    {
                                                                        ExsitBubble[_newGridX][gridY]
                                                                                .GetComponent<BubbleEle>()
                                                                                .state =
                                                                            BubbleState.WillFall;
                                                                        FallList.Add(ExsitBubble[_newGridX][
                                                                            gridY]);
                                                                        ExsitBubble[_newGridX][gridY] = null;
                                                                    }
                                                                }


                                                                totalFallCount = fallKindNeighbors.Count;
                                                            }


                                                            BrethEffects(6, 0.05f);
                                                            nextKind = GetBubbleKind();
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // collisionBubbleSprite was reassigned to the
                                                        // ElectricEffect neighbour above, so the cleared
                                                        // line is that neighbour's line, not the struck
                                                        // bubble's.
                                                        if (CommonSetting.Instance.IsSound)
                                                        {
                                                            AudioSource.PlayClipAtPoint(Res.AudioClips["ele"],
                                                                gameContainer.transform.position);
                                                        }

                                                        int _newGridX = collisionBubbleSprite.GetComponent<BubbleEle>()
                                                            .newGridX;
                                                        for (int i = 0; i < GRID_X_SIZE; i++)
                                                        {
                                                            if (ExsitBubble[_newGridX][i] != null)
                                                            {
                                                                ExsitBubble[_newGridX][i].GetComponent<BubbleEle>()
                                                                    .effect = true;

                                                                RemoveList.Add(ExsitBubble[_newGridX][i]);
                                                                ExsitBubble[_newGridX][i] = null;
                                                            }
                                                        }

                                                        fallKindNeighbors = CheckFallBobble();
                                                        if (fallKindNeighbors != null)
                                                        {
                                                            for (int i = 0; i < fallKindNeighbors.Count; i++)
                                                            {
                                                                int gridX = fallKindNeighbors[i]
                                                                    .GetComponent<BubbleEle>().newGridX;
                                                                int gridY = fallKindNeighbors[i]
                                                                    .GetComponent<BubbleEle>().gridY;
                                                                if (ExsitBubble[gridX][gridY] != null)
                                                                {
                                                                    FallList.Add(ExsitBubble[gridX][gridY]);
                                                                    ExsitBubble[gridX][gridY] = null;
                                                                }
                                                            }


                                                            totalFallCount += fallKindNeighbors.Count;
                                                        }
                                                    }

                                                    // This shot cleanup is shared by the match route and
                                                    // the electric route of the ordinary attach.
                                                    CheckList.Clear();
                                                    fire = false;
                                                    setAngle = false;
                                                    checkBubble.gameObject.SetActive(false);
                                                    Destroy(checkBubble);
                                                    checkBubble = null;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // After the shot handling, RemoveDisBubble runs on each frame of this block. The
                // coin and score displays then receive their target numbers from PlayerData and
                // from the level data.
                RemoveDisBubble();
                moneyEle.tarNumber = PlayerData.Instance.Coins;
                scoreEle.tarNumber = CurSceneLevelData.Score;
                // The star bar is split into three equal thirds, and each third fills linearly
                // between consecutive thresholds totalBubbleScore * starRate[k]. With a total of
                // 1000 and rates 0.3, 0.6 and 0.9, a score of 150 fills 150 / 300 * 1/3 ≈ 0.167. A
                // score of 450 fills (450 - 300) / 300 * 1/3 + 1/3 = 0.5, and 750 fills about
                // 0.833. The third test uses <, so a score exactly on the top threshold falls to
                // the full branch.
                if (CurSceneLevelData.Score <= totalBubbleScore * starRate[0])
                {
                    scoreStarProcessEle.SetFillAmount(CurSceneLevelData.Score /
                                                      (totalBubbleScore * starRate[0]) * 0.33333333f);
                }
                else if (CurSceneLevelData.Score <= totalBubbleScore * starRate[1])
                {
                    scoreStarProcessEle.SetFillAmount(
                        (CurSceneLevelData.Score - totalBubbleScore * starRate[0]) /
                        (totalBubbleScore * (starRate[1] - starRate[0])) * 0.33333333f
                        + 0.33333333f
                    );
                }
                else if (CurSceneLevelData.Score < totalBubbleScore * starRate[2])
                {
                    scoreStarProcessEle.SetFillAmount(
                        (CurSceneLevelData.Score - totalBubbleScore * starRate[1]) /
                        (totalBubbleScore * (starRate[2] - starRate[1])) * 0.33333333f
                        + 0.66666666f
                    );
                }
                else
                {
                    scoreStarProcessEle.SetFillAmount(1);
                }


                // Each star plays a particle burst once, latched by its starEffect flag. The tests
                // are chained with else-if, so only one burst starts per frame and a later star
                // waits until the earlier star's flag is set. The third star is keyed on
                // ScoreStarProcessMiddle reaching a fill of exactly 1 rather than on the score.
                // The bursts sit 42 units apart on y, at -252, -210 and -168.
                if (CurSceneLevelData.Score >= totalBubbleScore * starRate[0] && !starEffect[0])
                {
                    starEffect[0] = true;
                    List<Sprite> _sprite = new List<Sprite>();
                    _sprite.Add(Res.SpriteGet("TRoot", "time_star"));
                    ParticleEleContainer _particleEleContainer =
                        frontContainer.gameObject.AddGo("ParticleEleContainer")
                            .AddComponent<ParticleEleContainer>();
                    _particleEleContainer.Depth = 140;
                    _particleEleContainer.gameObject.transform.localPosition =
                        new Vector3(-207, -252, 0);
                    _particleEleContainer.Initialize(ParticleEleContainerData
                        .ParticleEleContainerDatas["ScoreStar"], _sprite);
                    _particleEleContainer.AddParticles(new Vector3(0, 0), true);
                }
                else if (CurSceneLevelData.Score >= totalBubbleScore * starRate[1] && !starEffect[1])
                {
                    starEffect[1] = true;
                    List<Sprite> _sprite = new List<Sprite>();
                    _sprite.Add(Res.SpriteGet("TRoot", "time_star"));
                    ParticleEleContainer _particleEleContainer =
                        frontContainer.gameObject.AddGo("ParticleEleContainer")
                            .AddComponent<ParticleEleContainer>();
                    _particleEleContainer.Depth = 140;
                    _particleEleContainer.gameObject.transform.localPosition =
                        new Vector3(-207, -210, 0);
                    _particleEleContainer.Initialize(ParticleEleContainerData
                        .ParticleEleContainerDatas["ScoreStar"], _sprite);
                    _particleEleContainer.AddParticles(new Vector3(0, 0), true);
                }
                else if (scoreStarProcessEle.ScoreStarProcessMiddle.fillAmount == 1 && !starEffect[2])
                {
                    starEffect[2] = true;
                    List<Sprite> _sprite = new List<Sprite>();
                    _sprite.Add(Res.SpriteGet("TRoot", "time_star"));
                    ParticleEleContainer _particleEleContainer =
                        frontContainer.gameObject.AddGo("ParticleEleContainer")
                            .AddComponent<ParticleEleContainer>();
                    _particleEleContainer.Depth = 140;
                    _particleEleContainer.gameObject.transform.localPosition =
                        new Vector3(-207, -168, 0);
                    _particleEleContainer.Initialize(ParticleEleContainerData
                        .ParticleEleContainerDatas["ScoreStar"], _sprite);
                    _particleEleContainer.AddParticles(new Vector3(0, 0), true);
                }

                // A pending save-me is consumed here once. Any creep is cancelled, the shot
                // counter is reset and lastStartPositionY is set to the lift's destination. The
                // container is raised 120 units by a speed-based DOTween move, so 60 means units
                // per second and the lift takes about 2 seconds before SaveMeComplete runs.
                if (usingProtoSave)
                {
                    usingProtoSave = false;
                    startLineEffect = false;
                    shootNum = 0;
                    lastStartPositionY = gameObjContainer.transform.localPosition.y + 120;
                    gameObjContainer.transform
                        .DOLocalMoveY(
                            gameObjContainer.transform.localPosition.y + 120
                            , 60, false).SetSpeedBased().OnComplete(SaveMeComplete);
                }
                // CheckGameOver runs after this frame's removals, movement and display updates
                // have been applied or queued.
                CheckGameOver();


                // LevelUp can be raised only while fire is clear, so a bubble in flight is
                // resolved before the level ends.
                if (!fire && ReadyLevelUp())
                {
                    ClassicGameConfig.LevelUp = true;
                }
            }

            // In the level-up sequence, the aiming line is hidden if it is showing. The role
            // switches to its Win style once, guarded by its current state, and at that moment the
            // next bubble is hidden and the level-up sound plays.
            if (ClassicGameConfig.gameState == GameState.Playing && ClassicGameConfig.LevelUp)
            {
                if (batteryPlayLineVGo.activeSelf)
                {
                    batteryPlayLineVGo.SetActive(false);
                }

                if (rolePlayEle.CurrentState != RoundyState.Win)
                {
                    nextSprite.gameObject.SetActive(false);
                    rolePlayEle.ChangeStyle(RoundyState.Win);
                    if (CommonSetting.Instance.IsSound)
                    {
                        AudioSource.PlayClipAtPoint(Res.AudioClips["level_up"],
                            gameContainer.transform.position);
                    }
                }

                // The pass effect and the win sound play once, latched by isPassEffectPlayed. The
                // effect shows four bubble sprites as particles placed 40 units above the battery.
                if (!isPassEffectPlayed)
                {
                    isPassEffectPlayed = true;
                    List<Sprite> _levelUpStarSpriteList = new List<Sprite>();
                    _levelUpStarSpriteList.Add(Res.SpriteGet("TRoot", "effect_bubble_blue1"));
                    _levelUpStarSpriteList.Add(Res.SpriteGet("TRoot", "effect_bubble_blue2"));
                    _levelUpStarSpriteList.Add(Res.SpriteGet("TRoot", "effect_bubble_red"));
                    _levelUpStarSpriteList.Add(Res.SpriteGet("TRoot", "effect_bubble_yellow"));
                    ParticleEleContainer _levelUpStarParticleEleContainer =
                        frontContainer.gameObject.AddGo("ParticleEleContainer")
                            .AddComponent<ParticleEleContainer>();
                    _levelUpStarParticleEleContainer.ParticleEleContainerType = "PassLevel";
                    _levelUpStarParticleEleContainer.Depth = 140;
                    _levelUpStarParticleEleContainer.gameObject.transform.localPosition =
                        batteryPlayEle.transform.localPosition + new Vector3(0, 40, 0);
                    _levelUpStarParticleEleContainer.Initialize(ParticleEleContainerData
                        .ParticleEleContainerDatas["PassLevel"], _levelUpStarSpriteList);
                    _levelUpStarParticleEleContainer.AddParticles(new Vector3(0, 0), false);
                    if (CommonSetting.Instance.IsSound)
                    {
                        AudioSource.PlayClipAtPoint(Res.AudioClips["youwin"],
                            gameContainer.transform.position);
                    }
                }

                // delayToGameOverPage accumulates frame time. After 3.6 seconds, about 216 frames
                // at 60 frames per second, the level is marked passed and the state becomes
                // GameOver, which the game-over block below handles in the same call.
                if (!ClassicGameConfig.LevelComplete)
                {
                    delayToGameOverPage += Time.deltaTime;
                    if (delayToGameOverPage > 3.6f)
                    {
                        ClassicGameConfig.LevelComplete = false;
                        ClassicGameConfig.LevelPass = true;
                        ClassicGameConfig.gameState = GameState.GameOver;
                    }
                }
            }

            // On WillOver the save-me popup opens once, latched by popupSaveTip. Its coin-refresh,
            // save and decline callbacks are assigned before Show so they are in place when the
            // player answers, and isFirstSavemeFree is passed to its set-up.
            if (ClassicGameConfig.gameState == GameState.WillOver && !ClassicGameConfig.popupSaveTip)
            {
                ClassicGameConfig.popupSaveTip = true;
                TipsClassicSaveMePop.Instance.Intial(isFirstSavemeFree);
                TipsClassicSaveMePop.Instance.CoinRefreshAction = CoinRefresh;
                TipsClassicSaveMePop.Instance.SaveAction = SaveMe;
                TipsClassicSaveMePop.Instance.UnSaveAction = UnSaveMe;
                TipsClassicSaveMePop.Instance.Show();
            }

            if (ClassicGameConfig.gameState == GameState.GameOver)
            {
                // On the first game-over frame the grid is scanned once, latched by
                // setGameOverEffect, from i = GRID_Y_SIZE - 1 downward with j upward. Each bubble
                // whose local y plus the container's y is 400 or less is added to FallList, and
                // the first bubble above 400 stops the whole scan. For example, with the container
                // at 300, a bubble at local 50 reads 350 and falls, while one at local 150 reads
                // 450 and ends the scan. These bubbles stay in ExsitBubble.
                if (setGameOverEffect)
                {
                    setGameOverEffect = false;
                    bool ishit = false;
                    for (int i = GRID_Y_SIZE - 1; i >= 0; i--)
                    {
                        for (int j = 0; j < GRID_X_SIZE; j++)
                        {
                            if (
                                ExsitBubble[i][j] != null
                                && ExsitBubble[i][j].transform.localPosition.y +
                                gameObjContainer.transform.localPosition.y <= 400
                            )
                            {
                                // continue moves on to the next cell, so several low bubbles in
                                // one row can be queued before the scan meets a high one.
                                FallList.Add(ExsitBubble[i][j]);
                                continue;
                            }

                            if (ExsitBubble[i][j] != null &&
                                ExsitBubble[i][j].transform.localPosition.y +
                                gameObjContainer.transform.localPosition.y > 400)
                            {
                                ishit = true;
                                break;
                            }
                        }

                        if (ishit)
                        {
                            break;
                        }
                    }
                }

                // RemoveFallBubble runs on each game-over frame. The end page opens once FallList
                // is empty, latched by IsToEndPage, and the level data is saved once with the pass
                // result, latched by LevelDataSave. The two branches open the same page and differ
                // only in the pass flag given to Intial.
                RemoveFallBubble();
                if (FallList.Count == 0 && !IsToEndPage)
                {
                    IsToEndPage = true;
                    if (!ClassicGameConfig.LevelDataSave)
                    {
                        ClassicGameConfig.LevelDataSave = true;
                        // SetData receives LevelPass, so a failed run is also saved, with false.
                        SetData(ClassicGameConfig.LevelPass);
                    }


                    if (!ClassicGameConfig.LevelPass)
                    {
                        GameOverPuzzlePage.Instance.Intial(CurSceneData.SceneName,
                            CurSceneData.SceneSerial,
                            CurSceneLevelData.LevelSerial, false);
                        GameOverPuzzlePage.Instance.Show(true);
                    }
                    else
                    {
                        GameOverPuzzlePage.Instance.Intial(CurSceneData.SceneName,
                            CurSceneData.SceneSerial,
                            CurSceneLevelData.LevelSerial, true);
                        GameOverPuzzlePage.Instance.Show(true);
                    }
                }
            }
        }
    }
}
