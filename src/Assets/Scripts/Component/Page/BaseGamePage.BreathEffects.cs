/*
 * Starts a breathing ripple around the bubble that has just settled in the hexagonal bubble grid.
 * BrethEffects reads newBubble's cell from its BubbleEle and puts the bubble in that cell into the
 * Breth state. It then walks a fixed set of offsets up to two steps away. Each occupied bubble
 * there that is not yet breathing is put into Breth, with an angle tied to its offset and the
 * delay the caller gives. Direct neighbours also get a starting speed of 0.6, and farther cells
 * are usually reached only through a bubble in between. All state lives in fields shared with the
 * rest of BaseGamePage: the ExsitBubble grid, newBubble and the global game state.
 */
using Assets.Scripts.Component.Element;
using Assets.Scripts.Component.Popup;
using Assets.Scripts.Data;
using DG.Tweening;
using System;
using System.Timers;
using UnityEngine;

namespace Assets.Scripts.Component.Page
{
    public partial class BaseGamePage
    {
        /// <summary>
        /// Copied from ClassicGameConfig when the page is created. The method pairs them crosswise:
        /// GRID_Y_SIZE bounds the first ExsitBubble index (gridX, treated as the row, since the hex
        /// offset alternates with its parity), while GRID_X_SIZE bounds the second (gridY, the
        /// column).
        /// </summary>
        protected int GRID_X_SIZE = ClassicGameConfig.GRID_X_SIZE;
        /// <summary>
        /// Bounds only the second index, gridY; it is never compared with gridX in the ripple code.
        /// </summary>
        protected int GRID_Y_SIZE = ClassicGameConfig.GRID_Y_SIZE;
        /// <summary>
        /// Occupancy grid indexed as ExsitBubble[gridX][gridY], where a null entry is an empty
        /// cell. Every non-null entry has its BubbleEle read without a null check, so each placed
        /// object is expected to carry that component.
        /// </summary>
        protected GameObject[][] ExsitBubble;
        /// <summary>
        /// The bubble whose landing sets off the ripple. Only its BubbleEle's newGridX and gridY
        /// are read here, and when it is null the method returns without touching any bubble.
        /// </summary>
        protected GameObject newBubble;

        #region 气球呼吸效果

        /// <summary>
        /// Sets BrethAngle, delayBreathTime and, for the nearest ring, firstSpeed on bubbles around
        /// newBubble's cell, switching each to BubbleState.Breth. Angles are written in degrees and
        /// turned into radians with deg / 180 * π; for example 240° gives 240/180·π = 4π/3 ≈ 4.19.
        /// The branch is picked by row (first row, or an inner row; the last row gets only the
        /// centre), then by row parity, then by column (first, inner or last).
        /// </summary>
        protected void BrethEffects(int index, float delayBreathTime)
        {
            // Once the game is over no bubble is touched, not even the landed one.
            if (PlayingData.Instance.gameState == GameState.GameOver) return;

            // Without a landed bubble there is no centre cell, so nothing else runs.
            if (newBubble != null)
            {
                // The row comes from newGridX and the column from gridY. Both are read from the
                // component at call time, so they are taken as the cell the bubble now occupies.
                var gridX = newBubble.GetComponent<BubbleEle>().newGridX;
                var gridY = newBubble.GetComponent<BubbleEle>().gridY;

                // The centre bubble is handled whenever the cell is occupied, with no Breth-state
                // check, so ChangeState is called on it even if it is already breathing. It gets
                // 270° (1.5π ≈ 4.71 rad) and firstSpeed 0.6 before ChangeState, but no
                // delayBreathTime, so it keeps the delay it already had.
                if (ExsitBubble[gridX][gridY] != null)
                {
                    ExsitBubble[gridX][gridY].GetComponent<BubbleEle>().BrethAngle = 270d / 180 * Math.PI;
                    // 0.6 is the same starting speed every direct neighbour receives. Second-ring
                    // cells are never given one and keep whatever firstSpeed their BubbleEle
                    // already holds.
                    ExsitBubble[gridX][gridY].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                    ExsitBubble[gridX][gridY].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                }

                // Only inner rows come here, so both gridX-1 and gridX+1 exist. Row 0 goes to the
                // gridX == 0 branch, and the last row (GRID_Y_SIZE-1) matches neither branch, so
                // there only the centre bubble reacts. With a GRID_Y_SIZE of 12, for example, rows
                // 1 to 10 enter this block.
                if (gridX > 0 && gridX < GRID_Y_SIZE - 1)
                {
                    // In even rows the grid is offset so that the cells touching (gridX, gridY) in
                    // the adjacent rows sit at columns gridY-1 and gridY. Odd rows, handled
                    // further on, use gridY and gridY+1 instead. For example, from (4, 5) the
                    // adjacent-row neighbours are (3, 4), (3, 5), (5, 4) and (5, 5).
                    if (gridX % 2 == 0)
                    {
                        // Inner columns of an even row, where gridY-1 and gridY+1 are both valid
                        // without further checks. The first six blocks cover the direct
                        // neighbours, and everything after them reaches two steps out.
                        if (gridY > 0 && gridY < GRID_X_SIZE - 1)
                        {
                            // Every neighbour test follows one pattern: the cell must be occupied
                            // and not already in Breth. A bubble that is already breathing
                            // therefore keeps the angle, delay and speed it had. The angle is
                            // written before ChangeState, and the delay and speed after it.
                            if (ExsitBubble[gridX - 1][gridY - 1] != null && ExsitBubble[gridX - 1][gridY - 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[gridX - 1][gridY - 1].GetComponent<BubbleEle>().BrethAngle = 240d / 180 * Math.PI;
                                ExsitBubble[gridX - 1][gridY - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                // delayBreathTime is passed on unchanged, so every cell in the
                                // ripple shares one delay whatever its distance from the centre.
                                ExsitBubble[gridX - 1][gridY - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                ExsitBubble[gridX - 1][gridY - 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                            }

                            // The other adjacent-row neighbour in an even row is given 330°, which
                            // is 11π/6 ≈ 5.76 rad.
                            if (ExsitBubble[gridX - 1][gridY] != null && ExsitBubble[gridX - 1][gridY].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[gridX - 1][gridY].GetComponent<BubbleEle>().BrethAngle = 330d / 180 * Math.PI;
                                ExsitBubble[gridX - 1][gridY].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[gridX - 1][gridY].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                ExsitBubble[gridX - 1][gridY].GetComponent<BubbleEle>().firstSpeed = 0.6f;

                            }

                            // Same-row neighbours use 180° (π ≈ 3.14 rad) toward lower columns and
                            // 360° toward higher ones. The latter is stored as 2π ≈ 6.28 rather
                            // than 0.
                            if (ExsitBubble[gridX][gridY - 1] != null && ExsitBubble[gridX][gridY - 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[gridX][gridY - 1].GetComponent<BubbleEle>().BrethAngle = 180d / 180 * Math.PI;
                                ExsitBubble[gridX][gridY - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[gridX][gridY - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                ExsitBubble[gridX][gridY - 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;

                            }

                            if (ExsitBubble[gridX][gridY + 1] != null && ExsitBubble[gridX][gridY + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[gridX][gridY + 1].GetComponent<BubbleEle>().BrethAngle = 360d / 180 * Math.PI;
                                ExsitBubble[gridX][gridY + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[gridX][gridY + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                ExsitBubble[gridX][gridY + 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;

                            }

                            // The next-row pair gets 120° (2π/3 ≈ 2.09) at gridY-1 and 60° (π/3 ≈
                            // 1.05) at gridY, both with firstSpeed as direct neighbours.
                            if (gridX < GRID_Y_SIZE - 1)
                            {
                                if (ExsitBubble[gridX + 1][gridY - 1] != null && ExsitBubble[gridX + 1][gridY - 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[gridX + 1][gridY - 1].GetComponent<BubbleEle>().BrethAngle = 120d / 180 * Math.PI;
                                    ExsitBubble[gridX + 1][gridY - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[gridX + 1][gridY - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    ExsitBubble[gridX + 1][gridY - 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;

                                }

                                if (ExsitBubble[gridX + 1][gridY] != null && ExsitBubble[gridX + 1][gridY].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[gridX + 1][gridY].GetComponent<BubbleEle>().BrethAngle = 60d / 180 * Math.PI;
                                    ExsitBubble[gridX + 1][gridY].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[gridX + 1][gridY].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    ExsitBubble[gridX + 1][gridY].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                                }
                            }

                            // Second ring, two rows back, with gridX >= 2 keeping gridX-2 in
                            // range. These outer cells get a delay but no firstSpeed. For example,
                            // with centre (4, 5), (3, 4) occupied and (3, 5) empty, (2, 5) and (2,
                            // 4) are reached but (2, 6) is not.
                            if (gridX >= 2)
                            {
                                // The gate tests occupancy only. An in-between bubble therefore
                                // opens the way even when it was skipped earlier because it was
                                // already breathing.
                                if ((ExsitBubble[gridX - 1][gridY] != null) || (ExsitBubble[gridX - 1][gridY - 1] != null))
                                {
                                    if (ExsitBubble[gridX - 2][gridY] != null && ExsitBubble[gridX - 2][gridY].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                    {
                                        ExsitBubble[gridX - 2][gridY].GetComponent<BubbleEle>().BrethAngle = 270d / 180 * Math.PI;
                                        ExsitBubble[gridX - 2][gridY].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                        ExsitBubble[gridX - 2][gridY].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    }
                                }
                                // (gridX-2, gridY-1) is linked only through the diagonal (gridX-1,
                                // gridY-1) and gets 240°.
                                if (ExsitBubble[gridX - 1][gridY - 1] != null && ExsitBubble[gridX - 2][gridY - 1] != null && ExsitBubble[gridX - 2][gridY - 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[gridX - 2][gridY - 1].GetComponent<BubbleEle>().BrethAngle = 240d / 180 * Math.PI;
                                    ExsitBubble[gridX - 2][gridY - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[gridX - 2][gridY - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }

                                // (gridX-2, gridY+1) is linked only through (gridX-1, gridY) and
                                // gets 330°.
                                if (ExsitBubble[gridX - 1][gridY] != null && ExsitBubble[gridX - 2][gridY + 1] != null && ExsitBubble[gridX - 2][gridY + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {

                                    ExsitBubble[gridX - 2][gridY + 1].GetComponent<BubbleEle>().BrethAngle = 330d / 180 * Math.PI;
                                    ExsitBubble[gridX - 2][gridY + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[gridX - 2][gridY + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                            }

                            // This mirrors the previous block two rows forward. The bound keeps
                            // gridX+2 in range: with a GRID_Y_SIZE of 12 the centre row must be 9
                            // or less, so the furthest row read is 11.
                            if (gridX < GRID_Y_SIZE - 2)
                            {
                                if ((ExsitBubble[gridX + 1][gridY] != null) || (ExsitBubble[gridX + 1][gridY - 1] != null))
                                {
                                    // (gridX+2, gridY) is reached through either adjacent-row
                                    // neighbour and is given 90° (π/2 ≈ 1.57 rad).
                                    if (ExsitBubble[gridX + 2][gridY] != null && ExsitBubble[gridX + 2][gridY].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                    {
                                        ExsitBubble[gridX + 2][gridY].GetComponent<BubbleEle>().BrethAngle = 90d / 180 * Math.PI;
                                        ExsitBubble[gridX + 2][gridY].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                        ExsitBubble[gridX + 2][gridY].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    }
                                }

                                // (gridX+2, gridY-1) at 120° needs (gridX+1, gridY-1), and
                                // (gridX+2, gridY+1) at 60° needs (gridX+1, gridY).
                                if (ExsitBubble[gridX + 1][gridY - 1] != null && ExsitBubble[gridX + 2][gridY - 1] != null && ExsitBubble[gridX + 2][gridY - 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {

                                    ExsitBubble[gridX + 2][gridY - 1].GetComponent<BubbleEle>().BrethAngle = 120d / 180 * Math.PI;
                                    ExsitBubble[gridX + 2][gridY - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[gridX + 2][gridY - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }

                                if (ExsitBubble[gridX + 1][gridY] != null && ExsitBubble[gridX + 2][gridY + 1] != null && ExsitBubble[gridX + 2][gridY + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[gridX + 2][gridY + 1].GetComponent<BubbleEle>().BrethAngle = 60d / 180 * Math.PI;
                                    ExsitBubble[gridX + 2][gridY + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[gridX + 2][gridY + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }

                            }

                            // Two columns back in the same row, reached only through an occupied
                            // (gridX, gridY-1); gridY >= 2 keeps gridY-2 from going negative.
                            if (gridY >= 2 && ExsitBubble[gridX][gridY - 1] != null && ExsitBubble[gridX][gridY - 2] != null && ExsitBubble[gridX][gridY - 2].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[gridX][gridY - 2].GetComponent<BubbleEle>().BrethAngle = 180d / 180 * Math.PI;
                                ExsitBubble[gridX][gridY - 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[gridX][gridY - 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                            }

                            // Two columns forward in the same row, reached only through (gridX,
                            // gridY+1). With a GRID_X_SIZE of 10, gridY must be at most 6 here, so
                            // the furthest column this reads is 8.
                            if (gridY < GRID_X_SIZE - 3 && ExsitBubble[gridX][gridY + 1] != null && ExsitBubble[gridX][gridY + 2] != null && ExsitBubble[gridX][gridY + 2].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {

                                ExsitBubble[gridX][gridY + 2].GetComponent<BubbleEle>().BrethAngle = 360d / 180 * Math.PI;
                                ExsitBubble[gridX][gridY + 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[gridX][gridY + 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                            }

                            // Cells one row away and two columns back. Each is gated by the
                            // same-row bubble at gridY-1 or by the diagonal at gridY-1 in its own
                            // row. (gridX-1, gridY-2) is given 150° and (gridX+1, gridY-2) 330°.
                            if (gridY >= 2)
                            {
                                if ((ExsitBubble[gridX][gridY - 1] != null) || (ExsitBubble[gridX - 1][gridY - 1] != null))
                                {
                                    if (ExsitBubble[gridX - 1][gridY - 2] != null && ExsitBubble[gridX - 1][gridY - 2].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                    {
                                        ExsitBubble[gridX - 1][gridY - 2].GetComponent<BubbleEle>().BrethAngle = 150d / 180 * Math.PI;
                                        ExsitBubble[gridX - 1][gridY - 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                        ExsitBubble[gridX - 1][gridY - 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    }
                                }

                                if ((ExsitBubble[gridX][gridY - 1] != null) || (ExsitBubble[gridX + 1][gridY - 1] != null))
                                {
                                    if (ExsitBubble[gridX + 1][gridY - 2] != null && ExsitBubble[gridX + 1][gridY - 2].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                    {
                                        ExsitBubble[gridX + 1][gridY - 2].GetComponent<BubbleEle>().BrethAngle = 330d / 180 * Math.PI;
                                        ExsitBubble[gridX + 1][gridY - 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                        ExsitBubble[gridX + 1][gridY - 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    }
                                }

                            }

                            // In an even row the adjacent-row cells at gridY+1 are not direct
                            // neighbours, so they are treated as second ring: they get no
                            // firstSpeed. They are reached through (gridX, gridY+1) or through the
                            // adjacent-row neighbour at gridY.
                            if ((ExsitBubble[gridX][gridY + 1] != null) || (ExsitBubble[gridX - 1][gridY] != null))
                            {
                                if (ExsitBubble[gridX - 1][gridY + 1] != null && ExsitBubble[gridX - 1][gridY + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    // 345° is 23π/12 ≈ 6.02 rad for (gridX-1, gridY+1).
                                    ExsitBubble[gridX - 1][gridY + 1].GetComponent<BubbleEle>().BrethAngle = 345d / 180 * Math.PI;
                                    ExsitBubble[gridX - 1][gridY + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[gridX - 1][gridY + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                            }
                            // The same rule applies for the next row; (gridX+1, gridY+1) gets 30°,
                            // which is π/6 ≈ 0.52 rad.
                            if ((ExsitBubble[gridX][gridY + 1] != null) || (ExsitBubble[gridX + 1][gridY] != null))
                            {
                                if (ExsitBubble[gridX + 1][gridY + 1] != null && ExsitBubble[gridX + 1][gridY + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[gridX + 1][gridY + 1].GetComponent<BubbleEle>().BrethAngle = 30d / 180 * Math.PI;
                                    ExsitBubble[gridX + 1][gridY + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[gridX + 1][gridY + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                            }
                        }
                        else if (gridY == 0)
                        {
                            // First column of an even row. Since gridY-1 would be -1, only three
                            // direct neighbours remain: (gridX-1, 0), (gridX, 1) and (gridX+1, 0).
                            // Each of them gets firstSpeed.
                            if (ExsitBubble[gridX - 1][gridY] != null && ExsitBubble[gridX - 1][gridY].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[gridX - 1][gridY].GetComponent<BubbleEle>().BrethAngle = 330d / 180 * Math.PI;
                                ExsitBubble[gridX - 1][gridY].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[gridX - 1][gridY].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                ExsitBubble[gridX - 1][gridY].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                            }
                            if (ExsitBubble[gridX][gridY + 1] != null && ExsitBubble[gridX][gridY + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[gridX][gridY + 1].GetComponent<BubbleEle>().BrethAngle = 360d / 180 * Math.PI;
                                ExsitBubble[gridX][gridY + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[gridX][gridY + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                ExsitBubble[gridX][gridY + 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                            }
                            if (ExsitBubble[gridX + 1][gridY] != null && ExsitBubble[gridX + 1][gridY].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[gridX + 1][gridY].GetComponent<BubbleEle>().BrethAngle = 60d / 180 * Math.PI;
                                ExsitBubble[gridX + 1][gridY].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[gridX + 1][gridY].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                ExsitBubble[gridX + 1][gridY].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                            }

                            // gridX >= 2 keeps gridX-2 in range. Both cells two rows back need
                            // (gridX-1, 0) occupied, because it is the only direct neighbour in
                            // that row.
                            if (gridX >= 2)
                            {
                                if (ExsitBubble[gridX - 1][gridY] != null && ExsitBubble[gridX - 2][gridY] != null && ExsitBubble[gridX - 2][gridY].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[gridX - 2][gridY].GetComponent<BubbleEle>().BrethAngle = 270d / 180 * Math.PI;
                                    ExsitBubble[gridX - 2][gridY].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[gridX - 2][gridY].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                                // (gridX-2, 1) is given 330°, the same angle as the cell at that
                                // offset in inner columns.
                                if (ExsitBubble[gridX - 1][gridY] != null && ExsitBubble[gridX - 2][gridY + 1] != null && ExsitBubble[gridX - 2][gridY + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[gridX - 2][gridY + 1].GetComponent<BubbleEle>().BrethAngle = 330d / 180 * Math.PI;
                                    ExsitBubble[gridX - 2][gridY + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[gridX - 2][gridY + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                            }

                            // (gridX+2, 0) needs (gridX+1, 0). (gridX+2, 1) accepts either
                            // (gridX+1, 0) or (gridX+1, 1) as the bubble in between.
                            if (gridX < GRID_Y_SIZE - 2)
                            {
                                if (ExsitBubble[gridX + 1][gridY] != null && ExsitBubble[gridX + 2][gridY] != null && ExsitBubble[gridX + 2][gridY].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[gridX + 2][gridY].GetComponent<BubbleEle>().BrethAngle = 90d / 180 * Math.PI;
                                    ExsitBubble[gridX + 2][gridY].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[gridX + 2][gridY].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }

                                if ((ExsitBubble[gridX + 1][gridY] != null) || (ExsitBubble[gridX + 1][gridY + 1] != null))
                                {
                                    if (ExsitBubble[gridX + 2][gridY + 1] != null && ExsitBubble[gridX + 2][gridY + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                    {

                                        ExsitBubble[gridX + 2][gridY + 1].GetComponent<BubbleEle>().BrethAngle = 60d / 180 * Math.PI;
                                        ExsitBubble[gridX + 2][gridY + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                        ExsitBubble[gridX + 2][gridY + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    }
                                }
                            }

                            // The adjacent-row cells at column 1 are second ring here, just as in
                            // inner columns. They are reached through (gridX, 1) or through the
                            // adjacent-row cell at column 0.
                            if ((ExsitBubble[gridX][gridY + 1] != null) || (ExsitBubble[gridX - 1][gridY] != null))
                            {
                                if (ExsitBubble[gridX - 1][gridY + 1] != null && ExsitBubble[gridX - 1][gridY + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[gridX - 1][gridY + 1].GetComponent<BubbleEle>().BrethAngle = 345d / 180 * Math.PI;
                                    ExsitBubble[gridX - 1][gridY + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[gridX - 1][gridY + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                            }
                            if ((ExsitBubble[gridX][gridY + 1] != null) || (ExsitBubble[gridX + 1][gridY] != null))
                            {
                                if (ExsitBubble[gridX + 1][gridY + 1] != null && ExsitBubble[gridX + 1][gridY + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[gridX + 1][gridY + 1].GetComponent<BubbleEle>().BrethAngle = 30d / 180 * Math.PI;
                                    ExsitBubble[gridX + 1][gridY + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[gridX + 1][gridY + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                            }
                            // With gridY fixed at 0 this reads column 2 without a width check, so
                            // the grid must have at least three columns.
                            if (ExsitBubble[gridX][gridY + 1] != null && ExsitBubble[gridX][gridY + 2] != null && ExsitBubble[gridX][gridY + 2].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[gridX][gridY + 2].GetComponent<BubbleEle>().BrethAngle = 360d / 180 * Math.PI;
                                ExsitBubble[gridX][gridY + 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[gridX][gridY + 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                            }
                        }
                        else
                        {
                            // Any other column of an even row; for an in-range gridY this is the
                            // last column, GRID_X_SIZE-1. gridY+1 is never read here. The direct
                            // neighbours handled are the three on the lower-column side: (gridX-1,
                            // gridY-1), (gridX, gridY-1) and (gridX+1, gridY-1).
                            if (ExsitBubble[gridX - 1][gridY - 1] != null && ExsitBubble[gridX - 1][gridY - 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[gridX - 1][gridY - 1].GetComponent<BubbleEle>().BrethAngle = 240d / 180 * Math.PI;
                                ExsitBubble[gridX - 1][gridY - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[gridX - 1][gridY - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                ExsitBubble[gridX - 1][gridY - 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                            }

                            if (ExsitBubble[gridX][gridY - 1] != null && ExsitBubble[gridX][gridY - 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[gridX][gridY - 1].GetComponent<BubbleEle>().BrethAngle = 180d / 180 * Math.PI;
                                ExsitBubble[gridX][gridY - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[gridX][gridY - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                ExsitBubble[gridX][gridY - 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                            }

                            // The next-row diagonal gets 120° and firstSpeed, matching the same
                            // offset in inner columns.
                            if (gridX < GRID_Y_SIZE - 1 && ExsitBubble[gridX + 1][gridY - 1] != null && ExsitBubble[gridX + 1][gridY - 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[gridX + 1][gridY - 1].GetComponent<BubbleEle>().BrethAngle = 120d / 180 * Math.PI;
                                ExsitBubble[gridX + 1][gridY - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[gridX + 1][gridY - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                ExsitBubble[gridX + 1][gridY - 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                            }

                            // Both cells two rows back are gated on the diagonal (gridX-1,
                            // gridY-1) alone. (gridX-2, gridY) gets 270° and (gridX-2, gridY-1)
                            // gets 240°.
                            if (gridX >= 2)
                            {
                                if (ExsitBubble[gridX - 1][gridY - 1] != null && ExsitBubble[gridX - 2][gridY] != null && ExsitBubble[gridX - 2][gridY].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[gridX - 2][gridY].GetComponent<BubbleEle>().BrethAngle = 270d / 180 * Math.PI;
                                    ExsitBubble[gridX - 2][gridY].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[gridX - 2][gridY].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                                if (ExsitBubble[gridX - 1][gridY - 1] != null && ExsitBubble[gridX - 2][gridY - 1] != null && ExsitBubble[gridX - 2][gridY - 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[gridX - 2][gridY - 1].GetComponent<BubbleEle>().BrethAngle = 240d / 180 * Math.PI;
                                    ExsitBubble[gridX - 2][gridY - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[gridX - 2][gridY - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                            }

                            // Two rows forward, where the bubble in between, (gridX+1, gridY-1),
                            // and the target must both be present before the Breth check applies.
                            if (gridX < GRID_Y_SIZE - 2)
                            {
                                if ((ExsitBubble[gridX + 1][gridY - 1] != null) && (ExsitBubble[gridX + 2][gridY] != null))
                                {
                                    if (ExsitBubble[gridX + 2][gridY] != null && ExsitBubble[gridX + 2][gridY].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                    {
                                        ExsitBubble[gridX + 2][gridY].GetComponent<BubbleEle>().BrethAngle = 90d / 180 * Math.PI;
                                        ExsitBubble[gridX + 2][gridY].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                        ExsitBubble[gridX + 2][gridY].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    }
                                }
                                // (gridX+2, gridY-1) gets 120° under the same requirement that
                                // (gridX+1, gridY-1) is occupied.
                                if ((ExsitBubble[gridX + 1][gridY - 1] != null) && (ExsitBubble[gridX + 2][gridY - 1] != null))
                                {
                                    if (ExsitBubble[gridX + 2][gridY - 1] != null && ExsitBubble[gridX + 2][gridY - 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                    {

                                        ExsitBubble[gridX + 2][gridY - 1].GetComponent<BubbleEle>().BrethAngle = 120d / 180 * Math.PI;
                                        ExsitBubble[gridX + 2][gridY - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                        ExsitBubble[gridX + 2][gridY - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    }
                                }
                            }

                            // Adjacent-row cells two columns back, each reached through the
                            // diagonal on its side or through (gridX, gridY-1). (gridX-1, gridY-2)
                            // gets 210° (7π/6 ≈ 3.67 rad) and (gridX+1, gridY-2) gets 150° (5π/6 ≈
                            // 2.62 rad).
                            if ((ExsitBubble[gridX - 1][gridY - 1] != null) || (ExsitBubble[gridX][gridY - 1] != null))
                            {
                                if (ExsitBubble[gridX - 1][gridY - 2] != null && ExsitBubble[gridX - 1][gridY - 2].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[gridX - 1][gridY - 2].GetComponent<BubbleEle>().BrethAngle = 210d / 180 * Math.PI;
                                    ExsitBubble[gridX - 1][gridY - 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[gridX - 1][gridY - 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                            }
                            if ((ExsitBubble[gridX + 1][gridY - 1] != null) || (ExsitBubble[gridX][gridY - 1] != null))
                            {
                                if (ExsitBubble[gridX + 1][gridY - 2] != null && ExsitBubble[gridX + 1][gridY - 2].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[gridX + 1][gridY - 2].GetComponent<BubbleEle>().BrethAngle = 150d / 180 * Math.PI;
                                    ExsitBubble[gridX + 1][gridY - 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[gridX + 1][gridY - 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                            }

                            // Reading gridY-2 for the last column needs a grid at least three
                            // columns wide; this cell is reached only through (gridX, gridY-1).
                            if (ExsitBubble[gridX][gridY - 1] != null && ExsitBubble[gridX][gridY - 2] != null && ExsitBubble[gridX][gridY - 2].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[gridX][gridY - 2].GetComponent<BubbleEle>().BrethAngle = 180d / 180 * Math.PI;
                                ExsitBubble[gridX][gridY - 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[gridX][gridY - 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                            }
                        }
                    }
                    else
                    {
                        // Odd rows, where adjacent-row neighbours sit at gridY and gridY+1. The
                        // inner-column test stops below GRID_X_SIZE-2 instead of GRID_X_SIZE-1, so
                        // columns from GRID_X_SIZE-2 upward fall to the last branch, which checks
                        // gridY+1 itself. With a GRID_X_SIZE of 10, columns 1–7 come here, column
                        // 0 goes to the next branch, and columns 8 and 9 go to the last.
                        if (gridY > 0 && gridY < GRID_X_SIZE - 2)
                        {
                            // The six direct neighbours of an odd row each get firstSpeed.
                            // (gridX-1, gridY+1) gets 330° and (gridX-1, gridY) gets 240°. The
                            // same-row cells get 180° and 360°. (gridX+1, gridY+1) gets 60° and
                            // (gridX+1, gridY) gets 120°.
                            if (ExsitBubble[gridX - 1][gridY + 1] != null && ExsitBubble[gridX - 1][gridY + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[gridX - 1][gridY + 1].GetComponent<BubbleEle>().BrethAngle = 330d / 180 * Math.PI;
                                ExsitBubble[gridX - 1][gridY + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[gridX - 1][gridY + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                ExsitBubble[gridX - 1][gridY + 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                            }

                            if (ExsitBubble[gridX - 1][gridY] != null && ExsitBubble[gridX - 1][gridY].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[gridX - 1][gridY].GetComponent<BubbleEle>().BrethAngle = 240d / 180 * Math.PI;
                                ExsitBubble[gridX - 1][gridY].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[gridX - 1][gridY].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                ExsitBubble[gridX - 1][gridY].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                            }

                            // Same-row neighbours use the same angles as in even rows; gridY > 0
                            // makes gridY-1 valid.
                            if (ExsitBubble[gridX][gridY - 1] != null && ExsitBubble[gridX][gridY - 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[gridX][gridY - 1].GetComponent<BubbleEle>().BrethAngle = 180d / 180 * Math.PI;
                                ExsitBubble[gridX][gridY - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[gridX][gridY - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                ExsitBubble[gridX][gridY - 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                            }

                            if (ExsitBubble[gridX][gridY + 1] != null && ExsitBubble[gridX][gridY + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[gridX][gridY + 1].GetComponent<BubbleEle>().BrethAngle = 360d / 180 * Math.PI;
                                ExsitBubble[gridX][gridY + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[gridX][gridY + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                ExsitBubble[gridX][gridY + 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                            }

                            // The next-row pair, one row forward, which always exists inside the
                            // inner-row block.
                            if (gridX < GRID_Y_SIZE - 1)
                            {
                                if (ExsitBubble[gridX + 1][gridY + 1] != null && ExsitBubble[gridX + 1][gridY + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[gridX + 1][gridY + 1].GetComponent<BubbleEle>().BrethAngle = 60d / 180 * Math.PI;
                                    ExsitBubble[gridX + 1][gridY + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[gridX + 1][gridY + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    ExsitBubble[gridX + 1][gridY + 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;

                                }

                                if (ExsitBubble[gridX + 1][gridY] != null && ExsitBubble[gridX + 1][gridY].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[gridX + 1][gridY].GetComponent<BubbleEle>().BrethAngle = 120d / 180 * Math.PI;
                                    ExsitBubble[gridX + 1][gridY].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[gridX + 1][gridY].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    ExsitBubble[gridX + 1][gridY].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                                }
                            }

                            // Two rows back. (gridX-2, gridY) is reached through either
                            // adjacent-row neighbour. (gridX-2, gridY-1) is reached only through
                            // (gridX-1, gridY), and (gridX-2, gridY+1) only through (gridX-1,
                            // gridY+1).
                            if (gridX >= 2)
                            {
                                if ((ExsitBubble[gridX - 1][gridY] != null) || (ExsitBubble[gridX - 1][gridY + 1] != null))
                                {
                                    if (ExsitBubble[gridX - 2][gridY] != null && ExsitBubble[gridX - 2][gridY].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                    {
                                        ExsitBubble[gridX - 2][gridY].GetComponent<BubbleEle>().BrethAngle = 270d / 180 * Math.PI;
                                        ExsitBubble[gridX - 2][gridY].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                        ExsitBubble[gridX - 2][gridY].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    }
                                }
                                if (ExsitBubble[gridX - 1][gridY] != null && ExsitBubble[gridX - 2][gridY - 1] != null && ExsitBubble[gridX - 2][gridY - 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[gridX - 2][gridY - 1].GetComponent<BubbleEle>().BrethAngle = 240d / 180 * Math.PI;
                                    ExsitBubble[gridX - 2][gridY - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[gridX - 2][gridY - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                                if (ExsitBubble[gridX - 1][gridY + 1] != null && ExsitBubble[gridX - 2][gridY + 1] != null && ExsitBubble[gridX - 2][gridY + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[gridX - 2][gridY + 1].GetComponent<BubbleEle>().BrethAngle = 330d / 180 * Math.PI;
                                    ExsitBubble[gridX - 2][gridY + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[gridX - 2][gridY + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                            }

                            // Two rows forward. (gridX+2, gridY) accepts either bubble in between.
                            // (gridX+2, gridY-1) requires (gridX+1, gridY) and (gridX+2, gridY+1)
                            // requires (gridX+1, gridY+1), each combined with the target by AND.
                            if (gridX < GRID_Y_SIZE - 2)
                            {
                                if ((ExsitBubble[gridX + 1][gridY] != null) || (ExsitBubble[gridX + 1][gridY + 1] != null))
                                {
                                    if (ExsitBubble[gridX + 2][gridY] != null && ExsitBubble[gridX + 2][gridY].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                    {
                                        ExsitBubble[gridX + 2][gridY].GetComponent<BubbleEle>().BrethAngle = 90d / 180 * Math.PI;
                                        ExsitBubble[gridX + 2][gridY].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                        ExsitBubble[gridX + 2][gridY].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    }
                                }
                                if ((ExsitBubble[gridX + 1][gridY] != null) && (ExsitBubble[gridX + 2][gridY - 1] != null))
                                {
                                    if (ExsitBubble[gridX + 2][gridY - 1] != null && ExsitBubble[gridX + 2][gridY - 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                    {

                                        ExsitBubble[gridX + 2][gridY - 1].GetComponent<BubbleEle>().BrethAngle = 120d / 180 * Math.PI;
                                        ExsitBubble[gridX + 2][gridY - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                        ExsitBubble[gridX + 2][gridY - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    }
                                }
                                if ((ExsitBubble[gridX + 1][gridY + 1] != null) && (ExsitBubble[gridX + 2][gridY + 1] != null))
                                {
                                    if (ExsitBubble[gridX + 2][gridY + 1] != null && ExsitBubble[gridX + 2][gridY + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                    {
                                        ExsitBubble[gridX + 2][gridY + 1].GetComponent<BubbleEle>().BrethAngle = 60d / 180 * Math.PI;
                                        ExsitBubble[gridX + 2][gridY + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                        ExsitBubble[gridX + 2][gridY + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    }
                                }
                            }

                            // Same-row cells two columns away, each gated by the cell in between.
                            // gridY-2 needs gridY >= 2, and gridY+2 is read only while gridY <
                            // GRID_X_SIZE-3.
                            if (gridY >= 2 && ExsitBubble[gridX][gridY - 1] != null && ExsitBubble[gridX][gridY - 2] != null && ExsitBubble[gridX][gridY - 2].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[gridX][gridY - 2].GetComponent<BubbleEle>().BrethAngle = 180d / 180 * Math.PI;
                                ExsitBubble[gridX][gridY - 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[gridX][gridY - 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                            }

                            if (gridY < GRID_X_SIZE - 3 && ExsitBubble[gridX][gridY + 1] != null && ExsitBubble[gridX][gridY + 2] != null && ExsitBubble[gridX][gridY + 2].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {

                                ExsitBubble[gridX][gridY + 2].GetComponent<BubbleEle>().BrethAngle = 360d / 180 * Math.PI;
                                ExsitBubble[gridX][gridY + 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[gridX][gridY + 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                            }

                            // In an odd row (gridX±1, gridY-1) are not direct neighbours, so they
                            // are second ring at 210° and 150°. They are reached through (gridX,
                            // gridY-1) or through the adjacent-row neighbour at gridY.
                            if ((ExsitBubble[gridX][gridY - 1] != null) || (ExsitBubble[gridX - 1][gridY] != null))
                            {
                                if (ExsitBubble[gridX - 1][gridY - 1] != null && ExsitBubble[gridX - 1][gridY - 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[gridX - 1][gridY - 1].GetComponent<BubbleEle>().BrethAngle = 210d / 180 * Math.PI;
                                    ExsitBubble[gridX - 1][gridY - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[gridX - 1][gridY - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                            }
                            if ((ExsitBubble[gridX][gridY - 1] != null) || (ExsitBubble[gridX + 1][gridY] != null))
                            {
                                if (ExsitBubble[gridX + 1][gridY - 1] != null && ExsitBubble[gridX + 1][gridY - 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[gridX + 1][gridY - 1].GetComponent<BubbleEle>().BrethAngle = 150d / 180 * Math.PI;
                                    ExsitBubble[gridX + 1][gridY - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[gridX + 1][gridY - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                            }

                            // Adjacent-row cells at gridY+2 get 345° and 30°. Each is reached
                            // through (gridX, gridY+1) or through the diagonal at gridY+1 in its
                            // own row, with the same column bound keeping gridY+2 in range.
                            if (gridY < GRID_X_SIZE - 3)
                            {
                                if ((ExsitBubble[gridX][gridY + 1] != null) || (ExsitBubble[gridX - 1][gridY + 1] != null))
                                {
                                    if (ExsitBubble[gridX - 1][gridY + 2] != null && ExsitBubble[gridX - 1][gridY + 2].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                    {
                                        ExsitBubble[gridX - 1][gridY + 2].GetComponent<BubbleEle>().BrethAngle = 345d / 180 * Math.PI;
                                        ExsitBubble[gridX - 1][gridY + 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                        ExsitBubble[gridX - 1][gridY + 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    }
                                }
                                if ((ExsitBubble[gridX][gridY + 1] != null) || (ExsitBubble[gridX + 1][gridY + 1] != null))
                                {
                                    if (ExsitBubble[gridX + 1][gridY + 2] != null && ExsitBubble[gridX + 1][gridY + 2].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                    {
                                        ExsitBubble[gridX + 1][gridY + 2].GetComponent<BubbleEle>().BrethAngle = 30d / 180 * Math.PI;
                                        ExsitBubble[gridX + 1][gridY + 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                        ExsitBubble[gridX + 1][gridY + 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    }
                                }
                            }
                        }
                        else if (gridY == 0)
                        {
                            // First column of an odd row, where gridY-1 is never read. All five
                            // neighbours at columns 0 and 1 get firstSpeed: (gridX-1, 0),
                            // (gridX-1, 1), (gridX, 1), (gridX+1, 0) and (gridX+1, 1).
                            if (ExsitBubble[gridX - 1][gridY] != null && ExsitBubble[gridX - 1][gridY].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[gridX - 1][gridY].GetComponent<BubbleEle>().BrethAngle = 240d / 180 * Math.PI;
                                ExsitBubble[gridX - 1][gridY].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[gridX - 1][gridY].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                ExsitBubble[gridX - 1][gridY].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                            }
                            if (ExsitBubble[gridX - 1][gridY + 1] != null && ExsitBubble[gridX - 1][gridY + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[gridX - 1][gridY + 1].GetComponent<BubbleEle>().BrethAngle = 330d / 180 * Math.PI;
                                ExsitBubble[gridX - 1][gridY + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[gridX - 1][gridY + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                ExsitBubble[gridX - 1][gridY + 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                            }
                            if (ExsitBubble[gridX][gridY + 1] != null && ExsitBubble[gridX][gridY + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[gridX][gridY + 1].GetComponent<BubbleEle>().BrethAngle = 360d / 180 * Math.PI;
                                ExsitBubble[gridX][gridY + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[gridX][gridY + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                ExsitBubble[gridX][gridY + 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                            }
                            // The next-row pair uses the odd-row angles: 120° at column 0 and 60°
                            // at column 1.
                            if (gridX < GRID_Y_SIZE - 1)
                            {
                                if (ExsitBubble[gridX + 1][gridY] != null && ExsitBubble[gridX + 1][gridY].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[gridX + 1][gridY].GetComponent<BubbleEle>().BrethAngle = 120d / 180 * Math.PI;
                                    ExsitBubble[gridX + 1][gridY].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[gridX + 1][gridY].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    ExsitBubble[gridX + 1][gridY].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                                }
                                if (ExsitBubble[gridX + 1][gridY + 1] != null && ExsitBubble[gridX + 1][gridY + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[gridX + 1][gridY + 1].GetComponent<BubbleEle>().BrethAngle = 60d / 180 * Math.PI;
                                    ExsitBubble[gridX + 1][gridY + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[gridX + 1][gridY + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    ExsitBubble[gridX + 1][gridY + 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                                }
                            }

                            // Two rows back. (gridX-2, 0) is reached through either diagonal at
                            // columns 0 and 1, and (gridX-2, 1) only through (gridX-1, 1).
                            if (gridX >= 2)
                            {
                                if ((ExsitBubble[gridX - 1][gridY + 1] != null) || (ExsitBubble[gridX - 1][gridY] != null))
                                {
                                    if (ExsitBubble[gridX - 2][gridY] != null && ExsitBubble[gridX - 2][gridY].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                    {
                                        ExsitBubble[gridX - 2][gridY].GetComponent<BubbleEle>().BrethAngle = 270d / 180 * Math.PI;
                                        ExsitBubble[gridX - 2][gridY].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                        ExsitBubble[gridX - 2][gridY].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    }
                                }
                                if (ExsitBubble[gridX - 1][gridY + 1] != null && ExsitBubble[gridX - 2][gridY + 1] != null && ExsitBubble[gridX - 2][gridY + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[gridX - 2][gridY + 1].GetComponent<BubbleEle>().BrethAngle = 330d / 180 * Math.PI;
                                    ExsitBubble[gridX - 2][gridY + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[gridX - 2][gridY + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                            }

                            // The same rule two rows forward: (gridX+2, 0) through either next-row
                            // cell, and (gridX+2, 1) only through (gridX+1, 1).
                            if (gridX < GRID_Y_SIZE - 2)
                            {
                                if ((ExsitBubble[gridX + 1][gridY + 1] != null) || (ExsitBubble[gridX + 1][gridY] != null))
                                {
                                    if (ExsitBubble[gridX + 2][gridY] != null && ExsitBubble[gridX + 2][gridY].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                    {
                                        ExsitBubble[gridX + 2][gridY].GetComponent<BubbleEle>().BrethAngle = 90d / 180 * Math.PI;
                                        ExsitBubble[gridX + 2][gridY].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                        ExsitBubble[gridX + 2][gridY].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    }
                                }
                                if (ExsitBubble[gridX + 1][gridY + 1] != null && ExsitBubble[gridX + 2][gridY + 1] != null && ExsitBubble[gridX + 2][gridY + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[gridX + 2][gridY + 1].GetComponent<BubbleEle>().BrethAngle = 60d / 180 * Math.PI;
                                    ExsitBubble[gridX + 2][gridY + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[gridX + 2][gridY + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                            }

                            // Column 2 in the adjacent rows and in the same row is reached through
                            // a bubble at column 1. As in even rows, column 2 is read without a
                            // width check, so at least three columns are needed.
                            if ((ExsitBubble[gridX][gridY + 1] != null) || (ExsitBubble[gridX - 1][gridY + 1] != null))
                            {
                                if (ExsitBubble[gridX - 1][gridY + 2] != null && ExsitBubble[gridX - 1][gridY + 2].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[gridX - 1][gridY + 2].GetComponent<BubbleEle>().BrethAngle = 345d / 180 * Math.PI;
                                    ExsitBubble[gridX - 1][gridY + 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[gridX - 1][gridY + 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                            }
                            if ((ExsitBubble[gridX][gridY + 1] != null) || (ExsitBubble[gridX + 1][gridY + 1] != null))
                            {
                                if (ExsitBubble[gridX + 1][gridY + 2] != null && ExsitBubble[gridX + 1][gridY + 2].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[gridX + 1][gridY + 2].GetComponent<BubbleEle>().BrethAngle = 30d / 180 * Math.PI;
                                    ExsitBubble[gridX + 1][gridY + 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[gridX + 1][gridY + 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                            }
                            if (ExsitBubble[gridX][gridY + 1] != null && ExsitBubble[gridX][gridY + 2] != null && ExsitBubble[gridX][gridY + 2].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[gridX][gridY + 2].GetComponent<BubbleEle>().BrethAngle = 360d / 180 * Math.PI;
                                ExsitBubble[gridX][gridY + 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[gridX][gridY + 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                            }

                        }
                        else
                        {
                            // Last columns of an odd row (gridY of GRID_X_SIZE-2 or more).
                            // (gridX-1, gridY) gets 210° here. Every read of gridY+1 is guarded by
                            // gridY <= GRID_X_SIZE-2, so only the lower-column side is visited at
                            // the final column. With a GRID_X_SIZE of 10, cells at column 9 are
                            // included when gridY = 8 and skipped when gridY = 9.
                            if (ExsitBubble[gridX - 1][gridY] != null && ExsitBubble[gridX - 1][gridY].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[gridX - 1][gridY].GetComponent<BubbleEle>().BrethAngle = 210d / 180 * Math.PI;
                                ExsitBubble[gridX - 1][gridY].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[gridX - 1][gridY].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                ExsitBubble[gridX - 1][gridY].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                            }

                            if (gridY <= GRID_X_SIZE - 2 && ExsitBubble[gridX - 1][gridY + 1] != null && ExsitBubble[gridX - 1][gridY + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[gridX - 1][gridY + 1].GetComponent<BubbleEle>().BrethAngle = 330d / 180 * Math.PI;
                                ExsitBubble[gridX - 1][gridY + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[gridX - 1][gridY + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                ExsitBubble[gridX - 1][gridY + 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                            }

                            // (gridX, gridY-1) needs no guard because this branch starts at column
                            // GRID_X_SIZE-2, which is above 0 for any grid wider than two columns.
                            if (ExsitBubble[gridX][gridY - 1] != null && ExsitBubble[gridX][gridY - 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[gridX][gridY - 1].GetComponent<BubbleEle>().BrethAngle = 180d / 180 * Math.PI;
                                ExsitBubble[gridX][gridY - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[gridX][gridY - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                ExsitBubble[gridX][gridY - 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                            }


                            // Next-row neighbours: (gridX+1, gridY) at 120°, and (gridX+1,
                            // gridY+1) at 60° only when column gridY+1 exists.
                            if (gridX < GRID_Y_SIZE - 1)
                            {
                                if (ExsitBubble[gridX + 1][gridY] != null && ExsitBubble[gridX + 1][gridY].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[gridX + 1][gridY].GetComponent<BubbleEle>().BrethAngle = 120d / 180 * Math.PI;
                                    ExsitBubble[gridX + 1][gridY].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[gridX + 1][gridY].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    ExsitBubble[gridX + 1][gridY].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                                }
                                if (gridY <= GRID_X_SIZE - 2 && ExsitBubble[gridX + 1][gridY + 1] != null && ExsitBubble[gridX + 1][gridY + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[gridX + 1][gridY + 1].GetComponent<BubbleEle>().BrethAngle = 60d / 180 * Math.PI;
                                    ExsitBubble[gridX + 1][gridY + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[gridX + 1][gridY + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    ExsitBubble[gridX + 1][gridY + 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                                }
                            }

                            if (gridX >= 2)
                            {
                                // The && short-circuits, so ExsitBubble[gridX-1][gridY+1] is not
                                // read when gridY is the final column.
                                if ((ExsitBubble[gridX - 1][gridY] != null) || (gridY <= GRID_X_SIZE - 2 && ExsitBubble[gridX - 1][gridY + 1] != null))
                                {
                                    if (ExsitBubble[gridX - 2][gridY] != null && ExsitBubble[gridX - 2][gridY].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                    {
                                        ExsitBubble[gridX - 2][gridY].GetComponent<BubbleEle>().BrethAngle = 270d / 180 * Math.PI;
                                        ExsitBubble[gridX - 2][gridY].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                        ExsitBubble[gridX - 2][gridY].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    }
                                }
                                // (gridX-2, gridY-1) depends only on (gridX-1, gridY).
                                if (ExsitBubble[gridX - 1][gridY] != null && ExsitBubble[gridX - 2][gridY - 1] != null && ExsitBubble[gridX - 2][gridY - 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[gridX - 2][gridY - 1].GetComponent<BubbleEle>().BrethAngle = 240d / 180 * Math.PI;
                                    ExsitBubble[gridX - 2][gridY - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[gridX - 2][gridY - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                            }

                            // Two rows forward. (gridX+2, gridY) is reached through (gridX+1,
                            // gridY) or (gridX+1, gridY-1). (gridX+2, gridY-1) requires (gridX+1,
                            // gridY) together with the target.
                            if (gridX < GRID_Y_SIZE - 2)
                            {
                                if ((ExsitBubble[gridX + 1][gridY] != null) || (ExsitBubble[gridX + 1][gridY - 1] != null))
                                {
                                    if (ExsitBubble[gridX + 2][gridY] != null && ExsitBubble[gridX + 2][gridY].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                    {
                                        ExsitBubble[gridX + 2][gridY].GetComponent<BubbleEle>().BrethAngle = 90d / 180 * Math.PI;
                                        ExsitBubble[gridX + 2][gridY].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                        ExsitBubble[gridX + 2][gridY].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    }
                                }
                                if ((ExsitBubble[gridX + 1][gridY] != null) && (ExsitBubble[gridX + 2][gridY - 1] != null))
                                {
                                    if (ExsitBubble[gridX + 2][gridY - 1] != null && ExsitBubble[gridX + 2][gridY - 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                    {

                                        ExsitBubble[gridX + 2][gridY - 1].GetComponent<BubbleEle>().BrethAngle = 120d / 180 * Math.PI;
                                        ExsitBubble[gridX + 2][gridY - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                        ExsitBubble[gridX + 2][gridY - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                    }
                                }
                            }

                            // (gridX±1, gridY-1) count as second ring in an odd row again, at 210°
                            // and 150°. Each is reached through its own row's neighbour at gridY
                            // or through (gridX, gridY-1).
                            if ((ExsitBubble[gridX - 1][gridY] != null) || (ExsitBubble[gridX][gridY - 1] != null))
                            {
                                if (ExsitBubble[gridX - 1][gridY - 1] != null && ExsitBubble[gridX - 1][gridY - 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[gridX - 1][gridY - 1].GetComponent<BubbleEle>().BrethAngle = 210d / 180 * Math.PI;
                                    ExsitBubble[gridX - 1][gridY - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[gridX - 1][gridY - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                            }
                            if ((ExsitBubble[gridX + 1][gridY] != null) || (ExsitBubble[gridX][gridY - 1] != null))
                            {
                                if (ExsitBubble[gridX + 1][gridY - 1] != null && ExsitBubble[gridX + 1][gridY - 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[gridX + 1][gridY - 1].GetComponent<BubbleEle>().BrethAngle = 150d / 180 * Math.PI;
                                    ExsitBubble[gridX + 1][gridY - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[gridX + 1][gridY - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                            }

                            // gridY-2 stays non-negative here only if GRID_X_SIZE is at least 4,
                            // since this branch starts at column GRID_X_SIZE-2.
                            if (ExsitBubble[gridX][gridY - 1] != null && ExsitBubble[gridX][gridY - 2] != null && ExsitBubble[gridX][gridY - 2].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[gridX][gridY - 2].GetComponent<BubbleEle>().BrethAngle = 180d / 180 * Math.PI;
                                ExsitBubble[gridX][gridY - 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[gridX][gridY - 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                            }
                        }
                    }
                }
                else if (gridX == 0)
                {
                    // Top row (gridX == 0), laid out like an even row. Nothing at gridX-1 is read,
                    // and gridX+1 and gridX+2 are read without a row bound, so the grid needs at
                    // least three rows. Cells on the lower-column side are visited only when gridY
                    // > 0.
                    if (gridY > 0)
                    {
                        if (ExsitBubble[gridX][gridY - 1] != null && ExsitBubble[gridX][gridY - 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                        {
                            ExsitBubble[gridX][gridY - 1].GetComponent<BubbleEle>().BrethAngle = 180d / 180 * Math.PI;
                            ExsitBubble[gridX][gridY - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                            ExsitBubble[gridX][gridY - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                            ExsitBubble[gridX][gridY - 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                        }

                        // (1, gridY-1) is a direct neighbour and gets firstSpeed.
                        if (ExsitBubble[gridX + 1][gridY - 1] != null && ExsitBubble[gridX + 1][gridY - 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                        {
                            ExsitBubble[gridX + 1][gridY - 1].GetComponent<BubbleEle>().BrethAngle = 120d / 180 * Math.PI;
                            ExsitBubble[gridX + 1][gridY - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                            ExsitBubble[gridX + 1][gridY - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                            ExsitBubble[gridX + 1][gridY - 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                        }

                        // (2, gridY-1) gets 120° as well, but without firstSpeed and without
                        // requiring any bubble in between.
                        if (ExsitBubble[gridX + 2][gridY - 1] != null && ExsitBubble[gridX + 2][gridY - 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                        {
                            ExsitBubble[gridX + 2][gridY - 1].GetComponent<BubbleEle>().BrethAngle = 120d / 180 * Math.PI;
                            ExsitBubble[gridX + 2][gridY - 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                            ExsitBubble[gridX + 2][gridY - 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                        }

                        // gridY > 1 keeps gridY-2 at 0 or more. (0, gridY-2) needs (0, gridY-1),
                        // and (1, gridY-2) at 150° accepts either (0, gridY-1) or (1, gridY-1).
                        if (gridY > 1)
                        {
                            if (ExsitBubble[gridX][gridY - 1] != null && ExsitBubble[gridX][gridY - 2] != null && ExsitBubble[gridX][gridY - 2].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[gridX][gridY - 2].GetComponent<BubbleEle>().BrethAngle = 180d / 180 * Math.PI;
                                ExsitBubble[gridX][gridY - 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[gridX][gridY - 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                            }

                            if ((ExsitBubble[gridX][gridY - 1] != null) || (ExsitBubble[gridX + 1][gridY - 1] != null))
                            {
                                if (ExsitBubble[gridX + 1][gridY - 2] != null && ExsitBubble[gridX + 1][gridY - 2].GetComponent<BubbleEle>().state != BubbleState.Breth)
                                {
                                    ExsitBubble[gridX + 1][gridY - 2].GetComponent<BubbleEle>().BrethAngle = 150d / 180 * Math.PI;
                                    ExsitBubble[gridX + 1][gridY - 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                    ExsitBubble[gridX + 1][gridY - 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                                }
                            }

                        }
                    }

                    // Higher-column side, visited only when column gridY+1 exists. (0, gridY+1) is
                    // a direct neighbour. (1, gridY+1) is second ring at 30°, reached through (0,
                    // gridY+1) or (1, gridY).
                    if (gridY < GRID_X_SIZE - 1)
                    {
                        if (ExsitBubble[gridX][gridY + 1] != null && ExsitBubble[gridX][gridY + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                        {
                            ExsitBubble[gridX][gridY + 1].GetComponent<BubbleEle>().BrethAngle = 360d / 180 * Math.PI;
                            ExsitBubble[gridX][gridY + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                            ExsitBubble[gridX][gridY + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                            ExsitBubble[gridX][gridY + 1].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                        }

                        if ((ExsitBubble[gridX][gridY + 1] != null) || (ExsitBubble[gridX + 1][gridY] != null))
                        {
                            if (ExsitBubble[gridX + 1][gridY + 1] != null && ExsitBubble[gridX + 1][gridY + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[gridX + 1][gridY + 1].GetComponent<BubbleEle>().BrethAngle = 30d / 180 * Math.PI;
                                ExsitBubble[gridX + 1][gridY + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[gridX + 1][gridY + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                            }
                        }

                        // (2, gridY+1) at 60° needs only (1, gridY). Its gridY+1 index is in range
                        // because of the enclosing gridY < GRID_X_SIZE-1.
                        if (ExsitBubble[gridX + 1][gridY] != null && ExsitBubble[gridX + 2][gridY + 1] != null && ExsitBubble[gridX + 2][gridY + 1].GetComponent<BubbleEle>().state != BubbleState.Breth)
                        {
                            ExsitBubble[gridX + 2][gridY + 1].GetComponent<BubbleEle>().BrethAngle = 60d / 180 * Math.PI;
                            ExsitBubble[gridX + 2][gridY + 1].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                            ExsitBubble[gridX + 2][gridY + 1].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                        }

                        // gridY+2 is read only when gridY < GRID_X_SIZE-2, so the column reached
                        // is at most GRID_X_SIZE-1.
                        if (gridY < GRID_X_SIZE - 2)
                        {
                            if (ExsitBubble[gridX][gridY + 1] != null && ExsitBubble[gridX][gridY + 2] != null && ExsitBubble[gridX][gridY + 2].GetComponent<BubbleEle>().state != BubbleState.Breth)
                            {
                                ExsitBubble[gridX][gridY + 2].GetComponent<BubbleEle>().BrethAngle = 360d / 180 * Math.PI;
                                ExsitBubble[gridX][gridY + 2].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                                ExsitBubble[gridX][gridY + 2].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                            }
                        }
                    }

                    // (1, gridY) is a direct neighbour for every column of the top row and gets
                    // 60° with firstSpeed.
                    if (ExsitBubble[gridX + 1][gridY] != null && ExsitBubble[gridX + 1][gridY].GetComponent<BubbleEle>().state != BubbleState.Breth)
                    {
                        ExsitBubble[gridX + 1][gridY].GetComponent<BubbleEle>().BrethAngle = 60d / 180 * Math.PI;
                        ExsitBubble[gridX + 1][gridY].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                        ExsitBubble[gridX + 1][gridY].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                        ExsitBubble[gridX + 1][gridY].GetComponent<BubbleEle>().firstSpeed = 0.6f;
                    }

                    // The conditional operator chooses the gate by column. At gridY = 0 only (1,
                    // 0) can link to (2, 0), because (1, -1) would be out of range; in other
                    // columns either (1, gridY) or (1, gridY-1) will do. For example, at (0, 0)
                    // with (1, 0) empty, an occupied (2, 0) stays still.
                    if ((gridY > 0 ? ((ExsitBubble[gridX + 1][gridY] != null) || (ExsitBubble[gridX + 1][gridY - 1] != null)) : (ExsitBubble[gridX + 1][gridY] != null)) && ExsitBubble[gridX + 2][gridY] != null && ExsitBubble[gridX + 2][gridY].GetComponent<BubbleEle>().state != BubbleState.Breth)
                    {
                        ExsitBubble[gridX + 2][gridY].GetComponent<BubbleEle>().BrethAngle = 90d / 180 * Math.PI;
                        ExsitBubble[gridX + 2][gridY].GetComponent<BubbleEle>().ChangeState(BubbleState.Breth);
                        ExsitBubble[gridX + 2][gridY].GetComponent<BubbleEle>().delayBreathTime = delayBreathTime;
                    }
                }
            }
        }
        #endregion
    }
}
