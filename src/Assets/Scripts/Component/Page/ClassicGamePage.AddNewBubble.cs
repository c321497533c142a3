/*
 * Attaches one new bubble to the jagged grid ExsitBubble, next to the bubble held in
 * collisionBubbleSprite, on the side chosen by index 0 to 5. Indexes 0 and 1 aim at row newGridX -
 * 1, 2 and 3 stay in row newGridX, and 4 and 5 aim at row newGridX + 1. The column of a diagonal
 * neighbour depends on whether the row number is odd or even, so most cases first branch on
 * newGridX % 2. Each case tries a first-choice cell and, when that slot is occupied or beyond a
 * grid bound, moves on to one or two nearby cells in a fixed order. A chosen slot gets a new
 * instance of the "Bubble" prefab, which is registered with gameObjContainer under a "row_column"
 * name, takes checkBubble's kind, is stored in newBubble and finally gets SetIntialPosition; every
 * branch is an if / else-if chain, so at most one cell is filled per call.
 */
using UnityEngine;
using Assets.Scripts.Component.Element;
using Assets.Scripts.Util;

namespace Assets.Scripts.Component.Page
{
    public partial class ClassicGamePage : BaseGamePage
    {
        /// <summary>
        /// The first index of ExsitBubble is the row, taken from newGridX, and the second is the
        /// column, taken from gridY, so GRID_Y_SIZE bounds rows and GRID_X_SIZE bounds columns in
        /// every check below. An index outside 0 to 5 matches no case, so no cell is filled and
        /// only the closing newBubble check runs.
        /// </summary>
        private void AddNewBubble(int index)
        {
            // Without a collision bubble there is no anchor cell, so the method returns before
            // touching the grid or the closing newBubble call.
            if (collisionBubbleSprite == null)
                return;
            // All offsets below start from this component. The array slot and the new bubble's
            // newGridX field use newGridX with the row offset, while Initialize is given gridX
            // with that same offset, so the two row values are passed separately and are not
            // assumed to match.
            BubbleEle collisionBubbleEle = collisionBubbleSprite.GetComponent<BubbleEle>();

            // For every index the same five steps fill a slot: instantiate the prefab into the
            // array slot, register it, Initialize it, overwrite its newGridX, and store it in
            // newBubble. Later steps read the instance back through the array slot, so each step
            // depends on the first one having written that slot.
            switch (index)
            {
                // Case 0 aims at the previous row toward the lower column index: on an odd row
                // that neighbour keeps the same column, on an even row it sits one column lower.
                case 0:
                    // An odd newGridX is at least 1, so newGridX - 1 is a valid row on this path
                    // without a separate bounds test.
                    if (collisionBubbleEle.newGridX % 2 != 0)
                    {
                        // Only when a lower column exists can the same-row cell gridY - 1 serve as
                        // fallback; in column 0 the else branch below tries just the previous-row
                        // cell.
                        if (collisionBubbleEle.gridY > 0)
                        {
                            // Example: a collision bubble at row 3, column 4 tests [2][4] first
                            // and, if that slot is occupied, falls back to [3][3].
                            if (ExsitBubble[collisionBubbleEle.newGridX - 1][collisionBubbleEle.gridY] == null)
                            {
                                // The new instance is written into the array before it is set up,
                                // and every following statement reaches it again through this same
                                // slot.
                                ExsitBubble[collisionBubbleEle.newGridX - 1][collisionBubbleEle.gridY] = Instantiate(Res.GameObjects["Bubble"]);
                                // The container name joins row and column with an underscore, so
                                // the example cell [2][4] is registered as "2_4".
                                gameObjContainer.AddGo(ExsitBubble[collisionBubbleEle.newGridX - 1][collisionBubbleEle.gridY], (collisionBubbleEle.newGridX - 1) + "_" + collisionBubbleEle.gridY);

                                // The new bubble takes its kind from checkBubble, not from the
                                // bubble it attaches to, and gets gridX - 1 as its row coordinate
                                // together with the unchanged column.
                                ExsitBubble[collisionBubbleEle.newGridX - 1][collisionBubbleEle.gridY].GetComponent<BubbleEle>().Initialize(collisionBubbleEle.gridX - 1, collisionBubbleEle.gridY, checkBubble.GetComponent<BubbleEle>().kind);
                                // This assignment comes after Initialize, so the row index stored
                                // in newGridX is the array row newGridX - 1 whatever Initialize
                                // left in the field.
                                ExsitBubble[collisionBubbleEle.newGridX - 1][collisionBubbleEle.gridY].GetComponent<BubbleEle>().newGridX = collisionBubbleEle.newGridX - 1;

                                // Storing the instance here is what lets the closing
                                // SetIntialPosition call act on it.
                                newBubble = ExsitBubble[collisionBubbleEle.newGridX - 1][collisionBubbleEle.gridY];
                            }
                            else if (ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY - 1] == null)
                            {
                                // Fallback in the same row, one column lower, used only after the
                                // previous-row cell turned out to be occupied.
                                ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY - 1] = Instantiate(Res.GameObjects["Bubble"]);
                                gameObjContainer.AddGo(ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY - 1], collisionBubbleEle.newGridX + "_" + (collisionBubbleEle.gridY - 1));

                                ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY - 1].GetComponent<BubbleEle>().Initialize(collisionBubbleEle.gridX, collisionBubbleEle.gridY - 1, checkBubble.GetComponent<BubbleEle>().kind);
                                ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY - 1].GetComponent<BubbleEle>().newGridX = collisionBubbleEle.newGridX;

                                // As in every branch, newBubble is assigned only when a slot was
                                // actually filled.
                                newBubble = ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY - 1];
                            }
                        }
                        else if (ExsitBubble[collisionBubbleEle.newGridX - 1][collisionBubbleEle.gridY] == null)
                        {
                            // Column 0 on an odd row: a column -1 does not exist, so only the
                            // previous-row cell in column 0 is tried and no fallback follows.
                            ExsitBubble[collisionBubbleEle.newGridX - 1][collisionBubbleEle.gridY] = Instantiate(Res.GameObjects["Bubble"]);
                            gameObjContainer.AddGo(ExsitBubble[collisionBubbleEle.newGridX - 1][collisionBubbleEle.gridY], (collisionBubbleEle.newGridX - 1) + "_" + collisionBubbleEle.gridY);

                            ExsitBubble[collisionBubbleEle.newGridX - 1][collisionBubbleEle.gridY].GetComponent<BubbleEle>().Initialize(collisionBubbleEle.gridX - 1, collisionBubbleEle.gridY, checkBubble.GetComponent<BubbleEle>().kind);
                            ExsitBubble[collisionBubbleEle.newGridX - 1][collisionBubbleEle.gridY].GetComponent<BubbleEle>().newGridX = collisionBubbleEle.newGridX - 1;

                            newBubble = ExsitBubble[collisionBubbleEle.newGridX - 1][collisionBubbleEle.gridY];
                        }
                    }
                    else if (collisionBubbleEle.newGridX >= 1 && collisionBubbleEle.gridY >= 1 && ExsitBubble[collisionBubbleEle.newGridX - 1][collisionBubbleEle.gridY - 1] == null)
                    {
                        // Even row: the previous-row neighbour sits one column lower, so both
                        // newGridX >= 1 and gridY >= 1 are required and row 0 or column 0 leaves
                        // case 0 with nothing placed. Example: row 2, column 4 fills [1][3],
                        // registered as "1_3".
                        ExsitBubble[collisionBubbleEle.newGridX - 1][collisionBubbleEle.gridY - 1] = Instantiate(Res.GameObjects["Bubble"]);
                        gameObjContainer.AddGo(ExsitBubble[collisionBubbleEle.newGridX - 1][collisionBubbleEle.gridY - 1], (collisionBubbleEle.newGridX - 1) + "_" + (collisionBubbleEle.gridY - 1));

                        // Both coordinates shift here: gridX - 1 for the row and gridY - 1 for the
                        // column, matching the array slot's offsets.
                        ExsitBubble[collisionBubbleEle.newGridX - 1][collisionBubbleEle.gridY - 1].GetComponent<BubbleEle>().Initialize(collisionBubbleEle.gridX - 1, collisionBubbleEle.gridY - 1, checkBubble.GetComponent<BubbleEle>().kind);
                        ExsitBubble[collisionBubbleEle.newGridX - 1][collisionBubbleEle.gridY - 1].GetComponent<BubbleEle>().newGridX = collisionBubbleEle.newGridX - 1;

                        newBubble = ExsitBubble[collisionBubbleEle.newGridX - 1][collisionBubbleEle.gridY - 1];
                    }
                    break;
                // Case 1 mirrors case 0 toward the higher column index: odd rows aim at [newGridX
                // - 1][gridY + 1], even rows at [newGridX - 1][gridY].
                case 1:
                    if (collisionBubbleEle.newGridX % 2 != 0)
                    {
                        // gridY <= GRID_X_SIZE - 2 keeps gridY + 1 at or below the last column
                        // index GRID_X_SIZE - 1 for the previous-row test.
                        if (collisionBubbleEle.gridY <= GRID_X_SIZE - 2)
                        {
                            // Example: row 3, column 2 tests [2][3] first and, when it is occupied
                            // and 2 < GRID_X_SIZE - 2, falls back to [3][3].
                            if (ExsitBubble[collisionBubbleEle.newGridX - 1][collisionBubbleEle.gridY + 1] == null)
                            {
                                ExsitBubble[collisionBubbleEle.newGridX - 1][collisionBubbleEle.gridY + 1] = Instantiate(Res.GameObjects["Bubble"]);
                                gameObjContainer.AddGo(ExsitBubble[collisionBubbleEle.newGridX - 1][collisionBubbleEle.gridY + 1], (collisionBubbleEle.newGridX - 1) + "_" + (collisionBubbleEle.gridY + 1));

                                ExsitBubble[collisionBubbleEle.newGridX - 1][collisionBubbleEle.gridY + 1].GetComponent<BubbleEle>().Initialize(collisionBubbleEle.gridX - 1, collisionBubbleEle.gridY + 1, checkBubble.GetComponent<BubbleEle>().kind);
                                ExsitBubble[collisionBubbleEle.newGridX - 1][collisionBubbleEle.gridY + 1].GetComponent<BubbleEle>().newGridX = collisionBubbleEle.newGridX - 1;

                                newBubble = ExsitBubble[collisionBubbleEle.newGridX - 1][collisionBubbleEle.gridY + 1];
                            }
                            else if (collisionBubbleEle.gridY < GRID_X_SIZE - 2 && ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY + 1] == null)
                            {
                                // Same-row fallback one column higher. Its guard gridY <
                                // GRID_X_SIZE - 2 is stricter than the outer one, so at gridY ==
                                // GRID_X_SIZE - 2 an odd row gets no fallback in case 1.
                                ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY + 1] = Instantiate(Res.GameObjects["Bubble"]);
                                gameObjContainer.AddGo(ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY + 1], collisionBubbleEle.newGridX + "_" + (collisionBubbleEle.gridY + 1));

                                ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY + 1].GetComponent<BubbleEle>().Initialize(collisionBubbleEle.gridX, collisionBubbleEle.gridY + 1, checkBubble.GetComponent<BubbleEle>().kind);
                                ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY + 1].GetComponent<BubbleEle>().newGridX = collisionBubbleEle.newGridX;

                                newBubble = ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY + 1];
                            }
                        }
                        else if (ExsitBubble[collisionBubbleEle.newGridX - 1][collisionBubbleEle.gridY + 1] == null)
                        {
                            // Only the previous-row cell one column higher is tried on this path
                            // and no same-row fallback follows it.
                            ExsitBubble[collisionBubbleEle.newGridX - 1][collisionBubbleEle.gridY + 1] = Instantiate(Res.GameObjects["Bubble"]);
                            gameObjContainer.AddGo(ExsitBubble[collisionBubbleEle.newGridX - 1][collisionBubbleEle.gridY + 1], (collisionBubbleEle.newGridX - 1) + "_" + (collisionBubbleEle.gridY + 1));

                            ExsitBubble[collisionBubbleEle.newGridX - 1][collisionBubbleEle.gridY + 1].GetComponent<BubbleEle>().Initialize(collisionBubbleEle.gridX - 1, collisionBubbleEle.gridY + 1, checkBubble.GetComponent<BubbleEle>().kind);
                            ExsitBubble[collisionBubbleEle.newGridX - 1][collisionBubbleEle.gridY + 1].GetComponent<BubbleEle>().newGridX = collisionBubbleEle.newGridX - 1;

                            newBubble = ExsitBubble[collisionBubbleEle.newGridX - 1][collisionBubbleEle.gridY + 1];
                        }
                    }
                    else if (collisionBubbleEle.newGridX >= 1 && collisionBubbleEle.gridY < GRID_X_SIZE - 1 && ExsitBubble[collisionBubbleEle.newGridX - 1][collisionBubbleEle.gridY] == null)
                    {
                        // Even row: the previous-row neighbour keeps the same column. The guard
                        // needs newGridX >= 1 and gridY < GRID_X_SIZE - 1; for example row 2,
                        // column 4 fills [1][4], registered as "1_4".
                        ExsitBubble[collisionBubbleEle.newGridX - 1][collisionBubbleEle.gridY] = Instantiate(Res.GameObjects["Bubble"]);
                        gameObjContainer.AddGo(ExsitBubble[collisionBubbleEle.newGridX - 1][collisionBubbleEle.gridY], (collisionBubbleEle.newGridX - 1) + "_" + collisionBubbleEle.gridY);

                        ExsitBubble[collisionBubbleEle.newGridX - 1][collisionBubbleEle.gridY].GetComponent<BubbleEle>().Initialize(collisionBubbleEle.gridX - 1, collisionBubbleEle.gridY, checkBubble.GetComponent<BubbleEle>().kind);
                        ExsitBubble[collisionBubbleEle.newGridX - 1][collisionBubbleEle.gridY].GetComponent<BubbleEle>().newGridX = collisionBubbleEle.newGridX - 1;

                        newBubble = ExsitBubble[collisionBubbleEle.newGridX - 1][collisionBubbleEle.gridY];
                    }
                    break;
                // Case 2 stays in the collision bubble's row and looks toward the lower column
                // index, falling back to the next row, newGridX + 1, when that cell is occupied.
                case 2:
                    // gridY > 0 guarantees that gridY - 1 is a valid column; in column 0 the else
                    // branch below goes straight to the next row.
                    if (collisionBubbleEle.gridY > 0)
                    {
                        // This bound keeps the current column inside the grid before any same-row
                        // or next-row test reads around it.
                        if (collisionBubbleEle.gridY < GRID_X_SIZE)
                        {
                            // Example: row 4, column 5 tests [4][4] first.
                            if (ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY - 1] == null)
                            {
                                ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY - 1] = Instantiate(Res.GameObjects["Bubble"]);
                                gameObjContainer.AddGo(ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY - 1], collisionBubbleEle.newGridX + "_" + (collisionBubbleEle.gridY - 1));

                                // The row coordinate stays gridX and only the column moves,
                                // matching the same-row slot.
                                ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY - 1].GetComponent<BubbleEle>().Initialize(collisionBubbleEle.gridX, collisionBubbleEle.gridY - 1, checkBubble.GetComponent<BubbleEle>().kind);
                                ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY - 1].GetComponent<BubbleEle>().newGridX = collisionBubbleEle.newGridX;

                                newBubble = ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY - 1];
                            }
                            else if (collisionBubbleEle.newGridX < GRID_Y_SIZE - 1)
                            {
                                // The next-row fallback is reached only when newGridX <
                                // GRID_Y_SIZE - 1, so newGridX + 1 is a valid row. Its column
                                // depends on parity: even rows fall back to gridY - 1, odd rows to
                                // gridY; for example row 4, column 5 falls back to [5][4] and row
                                // 3, column 5 to [5][5]'s neighbour [4][5].
                                if (collisionBubbleEle.newGridX % 2 == 0)
                                {
                                    if (ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY - 1] == null)
                                    {
                                        // The registered name and the Initialize row both use the
                                        // next row, so this slot is named like "5_4" and given
                                        // gridX + 1.
                                        ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY - 1] = Instantiate(Res.GameObjects["Bubble"]);
                                        gameObjContainer.AddGo(ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY - 1], (collisionBubbleEle.newGridX + 1) + "_" + (collisionBubbleEle.gridY - 1));

                                        ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY - 1].GetComponent<BubbleEle>().Initialize(collisionBubbleEle.gridX + 1, collisionBubbleEle.gridY - 1, checkBubble.GetComponent<BubbleEle>().kind);
                                        ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY - 1].GetComponent<BubbleEle>().newGridX = collisionBubbleEle.newGridX + 1;

                                        newBubble = ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY - 1];
                                    }
                                }
                                else if (ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY] == null)
                                {
                                    // Odd-row fallback: the next-row neighbour on this side keeps
                                    // the same column.
                                    ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY] = Instantiate(Res.GameObjects["Bubble"]);
                                    gameObjContainer.AddGo(ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY], (collisionBubbleEle.newGridX + 1) + "_" + collisionBubbleEle.gridY);

                                    ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY].GetComponent<BubbleEle>().Initialize(collisionBubbleEle.gridX + 1, collisionBubbleEle.gridY, checkBubble.GetComponent<BubbleEle>().kind);
                                    ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY].GetComponent<BubbleEle>().newGridX = collisionBubbleEle.newGridX + 1;

                                    newBubble = ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY];
                                }
                            }
                        }
                    }
                    else if (collisionBubbleEle.newGridX < GRID_Y_SIZE - 1 && ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY] == null)
                    {
                        // Column 0 has no lower column, so the next-row cell in the same column is
                        // the only option, and it still needs newGridX + 1 to be a valid row.
                        ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY] = Instantiate(Res.GameObjects["Bubble"]);
                        gameObjContainer.AddGo(ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY], (collisionBubbleEle.newGridX + 1) + "_" + collisionBubbleEle.gridY);

                        ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY].GetComponent<BubbleEle>().Initialize(collisionBubbleEle.gridX + 1, collisionBubbleEle.gridY, checkBubble.GetComponent<BubbleEle>().kind);
                        ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY].GetComponent<BubbleEle>().newGridX = collisionBubbleEle.newGridX + 1;

                        newBubble = ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY];
                    }
                    break;
                // Case 3 stays in the row and looks toward the higher column index, with a
                // next-row cell as fallback; the column bound differs by parity.
                case 3:
                    if (collisionBubbleEle.newGridX % 2 != 0)
                    {
                        // Odd rows use GRID_X_SIZE - 2 as the column bound here, while even rows,
                        // in the else branch, use GRID_X_SIZE - 1.
                        if (collisionBubbleEle.gridY < GRID_X_SIZE - 2)
                        {
                            // Example: row 3, column 2 tests [3][3] first and, if it is occupied
                            // and row 4 exists, falls back to [4][3].
                            if (ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY + 1] == null)
                            {
                                ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY + 1] = Instantiate(Res.GameObjects["Bubble"]);
                                gameObjContainer.AddGo(ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY + 1], collisionBubbleEle.newGridX + "_" + (collisionBubbleEle.gridY + 1));

                                ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY + 1].GetComponent<BubbleEle>().Initialize(collisionBubbleEle.gridX, collisionBubbleEle.gridY + 1, checkBubble.GetComponent<BubbleEle>().kind);
                                ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY + 1].GetComponent<BubbleEle>().newGridX = collisionBubbleEle.newGridX;

                                newBubble = ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY + 1];
                            }
                            else if (collisionBubbleEle.newGridX < GRID_Y_SIZE - 1 && ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY + 1] == null)
                            {
                                // Odd-row fallback moves to the next row and one column higher,
                                // which requires newGridX < GRID_Y_SIZE - 1.
                                ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY + 1] = Instantiate(Res.GameObjects["Bubble"]);
                                gameObjContainer.AddGo(ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY + 1], (collisionBubbleEle.newGridX + 1) + "_" + (collisionBubbleEle.gridY + 1));

                                ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY + 1].GetComponent<BubbleEle>().Initialize(collisionBubbleEle.gridX + 1, collisionBubbleEle.gridY + 1, checkBubble.GetComponent<BubbleEle>().kind);
                                ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY + 1].GetComponent<BubbleEle>().newGridX = collisionBubbleEle.newGridX + 1;

                                newBubble = ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY + 1];
                            }
                        }
                        else if (collisionBubbleEle.newGridX < GRID_Y_SIZE - 1 && ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY + 1] == null)
                        {
                            // At or past the odd-row column bound the same-row step is skipped and
                            // only [newGridX + 1][gridY + 1] is tried.
                            ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY + 1] = Instantiate(Res.GameObjects["Bubble"]);
                            gameObjContainer.AddGo(ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY + 1], (collisionBubbleEle.newGridX + 1) + "_" + (collisionBubbleEle.gridY + 1));

                            ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY + 1].GetComponent<BubbleEle>().Initialize(collisionBubbleEle.gridX + 1, collisionBubbleEle.gridY + 1, checkBubble.GetComponent<BubbleEle>().kind);
                            ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY + 1].GetComponent<BubbleEle>().newGridX = collisionBubbleEle.newGridX + 1;

                            newBubble = ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY + 1];
                        }
                    }
                    else
                    {
                        // Even rows try [newGridX][gridY + 1] and then [newGridX + 1][gridY]; in
                        // the last column, gridY == GRID_X_SIZE - 1, only [newGridX + 1][gridY -
                        // 1] is tried.
                        if (collisionBubbleEle.gridY < GRID_X_SIZE - 1)
                        {
                            if (ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY + 1] == null)
                            {
                                ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY + 1] = Instantiate(Res.GameObjects["Bubble"]);
                                gameObjContainer.AddGo(ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY + 1], collisionBubbleEle.newGridX + "_" + (collisionBubbleEle.gridY + 1));

                                ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY + 1].GetComponent<BubbleEle>().Initialize(collisionBubbleEle.gridX, collisionBubbleEle.gridY + 1, checkBubble.GetComponent<BubbleEle>().kind);
                                ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY + 1].GetComponent<BubbleEle>().newGridX = collisionBubbleEle.newGridX;

                                newBubble = ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY + 1];
                            }
                            else if (collisionBubbleEle.newGridX < GRID_Y_SIZE - 1 && ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY] == null)
                            {
                                // Example: row 2, column 4 with [2][5] occupied falls back to
                                // [3][4], registered as "3_4".
                                ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY] = Instantiate(Res.GameObjects["Bubble"]);
                                gameObjContainer.AddGo(ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY], (collisionBubbleEle.newGridX + 1) + "_" + collisionBubbleEle.gridY);

                                ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY].GetComponent<BubbleEle>().Initialize(collisionBubbleEle.gridX + 1, collisionBubbleEle.gridY, checkBubble.GetComponent<BubbleEle>().kind);
                                ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY].GetComponent<BubbleEle>().newGridX = collisionBubbleEle.newGridX + 1;

                                newBubble = ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY];
                            }
                        }
                        else if (collisionBubbleEle.newGridX < GRID_Y_SIZE - 1 && ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY - 1] == null)
                        {
                            // Last-column case on an even row: one row further and one column
                            // lower, provided a next row exists.
                            ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY - 1] = Instantiate(Res.GameObjects["Bubble"]);
                            gameObjContainer.AddGo(ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY - 1], (collisionBubbleEle.newGridX + 1) + "_" + (collisionBubbleEle.gridY - 1));

                            ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY - 1].GetComponent<BubbleEle>().Initialize(collisionBubbleEle.gridX + 1, collisionBubbleEle.gridY - 1, checkBubble.GetComponent<BubbleEle>().kind);
                            ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY - 1].GetComponent<BubbleEle>().newGridX = collisionBubbleEle.newGridX + 1;

                            newBubble = ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY - 1];
                        }
                    }
                    break;
                // Case 4 aims at the next row toward the lower column index: [newGridX + 1][gridY]
                // on odd rows and [newGridX + 1][gridY - 1] on even rows, with same-row and other
                // next-row cells as fallbacks.
                case 4:
                    // Any path here that touches newGridX + 1 first checks newGridX < GRID_Y_SIZE
                    // - 1; on the last row only same-row cells can be filled.
                    if (collisionBubbleEle.newGridX % 2 != 0)
                    {
                        // With a next row available, odd rows try [newGridX + 1][gridY] and then
                        // [newGridX][gridY - 1], or [newGridX + 1][gridY + 1] when gridY is 0.
                        if (collisionBubbleEle.newGridX < GRID_Y_SIZE - 1)
                        {
                            // Example: row 3, column 4 tests [4][4] first and, if it is occupied,
                            // [3][3].
                            if (ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY] == null)
                            {
                                ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY] = Instantiate(Res.GameObjects["Bubble"]);
                                gameObjContainer.AddGo(ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY], (collisionBubbleEle.newGridX + 1) + "_" + collisionBubbleEle.gridY);

                                ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY].GetComponent<BubbleEle>().Initialize(collisionBubbleEle.gridX + 1, collisionBubbleEle.gridY, checkBubble.GetComponent<BubbleEle>().kind);
                                ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY].GetComponent<BubbleEle>().newGridX = collisionBubbleEle.newGridX + 1;

                                newBubble = ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY];
                            }
                            else if (collisionBubbleEle.gridY > 0)
                            {
                                // Same-row fallback one column lower, only when gridY > 0; if that
                                // slot is also occupied, case 4 places nothing.
                                if (ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY - 1] == null)
                                {
                                    ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY - 1] = Instantiate(Res.GameObjects["Bubble"]);
                                    gameObjContainer.AddGo(ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY - 1], collisionBubbleEle.newGridX + "_" + (collisionBubbleEle.gridY - 1));

                                    ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY - 1].GetComponent<BubbleEle>().Initialize(collisionBubbleEle.gridX, collisionBubbleEle.gridY - 1, checkBubble.GetComponent<BubbleEle>().kind);
                                    ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY - 1].GetComponent<BubbleEle>().newGridX = collisionBubbleEle.newGridX;

                                    newBubble = ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY - 1];
                                }
                            }
                            else if (ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY + 1] == null)
                            {
                                // Reached only when [newGridX + 1][gridY] is occupied and gridY is
                                // 0, so the next-row cell one column higher is tried instead of a
                                // nonexistent column -1.
                                ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY + 1] = Instantiate(Res.GameObjects["Bubble"]);
                                gameObjContainer.AddGo(ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY + 1], (collisionBubbleEle.newGridX + 1) + "_" + (collisionBubbleEle.gridY + 1));

                                ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY + 1].GetComponent<BubbleEle>().Initialize(collisionBubbleEle.gridX + 1, collisionBubbleEle.gridY + 1, checkBubble.GetComponent<BubbleEle>().kind);
                                ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY + 1].GetComponent<BubbleEle>().newGridX = collisionBubbleEle.newGridX + 1;

                                newBubble = ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY + 1];
                            }
                        }
                        else if (collisionBubbleEle.gridY > 0 && ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY - 1] == null)
                        {
                            // Last row on an odd row number: no next row exists, so only the
                            // same-row cell one column lower is tried, and only when gridY > 0.
                            ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY - 1] = Instantiate(Res.GameObjects["Bubble"]);
                            gameObjContainer.AddGo(ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY - 1], collisionBubbleEle.newGridX + "_" + (collisionBubbleEle.gridY - 1));

                            ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY - 1].GetComponent<BubbleEle>().Initialize(collisionBubbleEle.gridX, collisionBubbleEle.gridY - 1, checkBubble.GetComponent<BubbleEle>().kind);
                            ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY - 1].GetComponent<BubbleEle>().newGridX = collisionBubbleEle.newGridX;

                            newBubble = ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY - 1];
                        }
                    }
                    else if (collisionBubbleEle.gridY > 0)
                    {
                        // Even row with a lower column available: the order is [newGridX +
                        // 1][gridY - 1], then [newGridX][gridY - 1], then [newGridX + 1][gridY];
                        // for example row 2, column 4 tests [3][3], [2][3] and [3][4] in turn.
                        if (collisionBubbleEle.newGridX < GRID_Y_SIZE - 1)
                        {
                            if (ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY - 1] == null)
                            {
                                ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY - 1] = Instantiate(Res.GameObjects["Bubble"]);
                                gameObjContainer.AddGo(ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY - 1], (collisionBubbleEle.newGridX + 1) + "_" + (collisionBubbleEle.gridY - 1));

                                ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY - 1].GetComponent<BubbleEle>().Initialize(collisionBubbleEle.gridX + 1, collisionBubbleEle.gridY - 1, checkBubble.GetComponent<BubbleEle>().kind);
                                ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY - 1].GetComponent<BubbleEle>().newGridX = collisionBubbleEle.newGridX + 1;

                                newBubble = ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY - 1];
                            }
                            else if (ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY - 1] == null)
                            {
                                // Second choice stays in the row, one column lower.
                                ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY - 1] = Instantiate(Res.GameObjects["Bubble"]);
                                gameObjContainer.AddGo(ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY - 1], collisionBubbleEle.newGridX + "_" + (collisionBubbleEle.gridY - 1));

                                ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY - 1].GetComponent<BubbleEle>().Initialize(collisionBubbleEle.gridX, collisionBubbleEle.gridY - 1, checkBubble.GetComponent<BubbleEle>().kind);
                                ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY - 1].GetComponent<BubbleEle>().newGridX = collisionBubbleEle.newGridX;

                                newBubble = ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY - 1];
                            }
                            else if (ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY] == null)
                            {
                                // Third choice: the next-row cell in the same column, reached only
                                // after both cells toward the lower column are occupied.
                                ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY] = Instantiate(Res.GameObjects["Bubble"]);
                                gameObjContainer.AddGo(ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY], (collisionBubbleEle.newGridX + 1) + "_" + collisionBubbleEle.gridY);

                                ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY].GetComponent<BubbleEle>().Initialize(collisionBubbleEle.gridX + 1, collisionBubbleEle.gridY, checkBubble.GetComponent<BubbleEle>().kind);
                                ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY].GetComponent<BubbleEle>().newGridX = collisionBubbleEle.newGridX + 1;

                                newBubble = ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY];
                            }
                        }
                        else if (ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY - 1] == null)
                        {
                            // Even last row: only the same-row cell one column lower.
                            ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY - 1] = Instantiate(Res.GameObjects["Bubble"]);
                            gameObjContainer.AddGo(ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY - 1], collisionBubbleEle.newGridX + "_" + (collisionBubbleEle.gridY - 1));

                            ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY - 1].GetComponent<BubbleEle>().Initialize(collisionBubbleEle.gridX, collisionBubbleEle.gridY - 1, checkBubble.GetComponent<BubbleEle>().kind);
                            ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY - 1].GetComponent<BubbleEle>().newGridX = collisionBubbleEle.newGridX;

                            newBubble = ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY - 1];
                        }
                    }
                    else if (collisionBubbleEle.newGridX < GRID_Y_SIZE - 1 && ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY] == null)
                    {
                        // Even row in column 0: only [newGridX + 1][0] is tried, provided a next
                        // row exists.
                        ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY] = Instantiate(Res.GameObjects["Bubble"]);
                        gameObjContainer.AddGo(ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY], (collisionBubbleEle.newGridX + 1) + "_" + collisionBubbleEle.gridY);

                        ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY].GetComponent<BubbleEle>().Initialize(collisionBubbleEle.gridX + 1, collisionBubbleEle.gridY, checkBubble.GetComponent<BubbleEle>().kind);
                        ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY].GetComponent<BubbleEle>().newGridX = collisionBubbleEle.newGridX + 1;

                        newBubble = ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY];
                    }
                    break;
                // Case 5 aims at the next row toward the higher column index: [newGridX + 1][gridY
                // + 1] on odd rows and [newGridX + 1][gridY] on even rows.
                case 5:
                    if (collisionBubbleEle.newGridX % 2 != 0)
                    {
                        // With a next row available, odd rows try the diagonal [newGridX +
                        // 1][gridY + 1] first; on the last row only the same-row cell one column
                        // higher remains.
                        if (collisionBubbleEle.newGridX < GRID_Y_SIZE - 1)
                        {
                            // Example: row 3, column 2 tests [4][3] first; if occupied it tries
                            // [3][3] when 2 < GRID_X_SIZE - 2, otherwise [4][2].
                            if (ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY + 1] == null)
                            {
                                ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY + 1] = Instantiate(Res.GameObjects["Bubble"]);
                                gameObjContainer.AddGo(ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY + 1], (collisionBubbleEle.newGridX + 1) + "_" + (collisionBubbleEle.gridY + 1));

                                ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY + 1].GetComponent<BubbleEle>().Initialize(collisionBubbleEle.gridX + 1, collisionBubbleEle.gridY + 1, checkBubble.GetComponent<BubbleEle>().kind);
                                ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY + 1].GetComponent<BubbleEle>().newGridX = collisionBubbleEle.newGridX + 1;

                                newBubble = ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY + 1];
                            }
                            else if (collisionBubbleEle.gridY < GRID_X_SIZE - 2)
                            {
                                // Same-row fallback one column higher, bounded by GRID_X_SIZE - 2
                                // as on the other odd-row paths.
                                if (ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY + 1] == null)
                                {
                                    ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY + 1] = Instantiate(Res.GameObjects["Bubble"]);
                                    gameObjContainer.AddGo(ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY + 1], collisionBubbleEle.newGridX + "_" + (collisionBubbleEle.gridY + 1));

                                    ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY + 1].GetComponent<BubbleEle>().Initialize(collisionBubbleEle.gridX, collisionBubbleEle.gridY + 1, checkBubble.GetComponent<BubbleEle>().kind);
                                    ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY + 1].GetComponent<BubbleEle>().newGridX = collisionBubbleEle.newGridX;

                                    newBubble = ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY + 1];
                                }
                            }
                            else if (ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY] == null)
                            {
                                // Reached when the diagonal is occupied and gridY >= GRID_X_SIZE -
                                // 2: the next-row cell in the same column is tried instead.
                                ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY] = Instantiate(Res.GameObjects["Bubble"]);
                                gameObjContainer.AddGo(ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY], (collisionBubbleEle.newGridX + 1) + "_" + collisionBubbleEle.gridY);

                                ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY].GetComponent<BubbleEle>().Initialize(collisionBubbleEle.gridX + 1, collisionBubbleEle.gridY, checkBubble.GetComponent<BubbleEle>().kind);
                                ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY].GetComponent<BubbleEle>().newGridX = collisionBubbleEle.newGridX + 1;

                                newBubble = ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY];
                            }
                        }
                        else if (collisionBubbleEle.gridY < GRID_X_SIZE - 2 && ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY + 1] == null)
                        {
                            // Odd last row: only [newGridX][gridY + 1], and only while gridY <
                            // GRID_X_SIZE - 2.
                            ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY + 1] = Instantiate(Res.GameObjects["Bubble"]);
                            gameObjContainer.AddGo(ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY + 1], collisionBubbleEle.newGridX + "_" + (collisionBubbleEle.gridY + 1));

                            ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY + 1].GetComponent<BubbleEle>().Initialize(collisionBubbleEle.gridX, collisionBubbleEle.gridY + 1, checkBubble.GetComponent<BubbleEle>().kind);
                            ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY + 1].GetComponent<BubbleEle>().newGridX = collisionBubbleEle.newGridX;

                            newBubble = ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY + 1];
                        }
                    }
                    else if (collisionBubbleEle.newGridX < GRID_Y_SIZE - 1)
                    {
                        // Even rows below the last try [newGridX + 1][gridY] and then
                        // [newGridX][gridY + 1]; in the last column, gridY == GRID_X_SIZE - 1,
                        // they try [newGridX + 1][gridY - 1].
                        if (collisionBubbleEle.gridY < GRID_X_SIZE - 1)
                        {
                            // Example: row 2, column 4 tests [3][4] first and, if it is occupied,
                            // [2][5].
                            if (ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY] == null)
                            {
                                ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY] = Instantiate(Res.GameObjects["Bubble"]);
                                gameObjContainer.AddGo(ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY], (collisionBubbleEle.newGridX + 1) + "_" + collisionBubbleEle.gridY);

                                ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY].GetComponent<BubbleEle>().Initialize(collisionBubbleEle.gridX + 1, collisionBubbleEle.gridY, checkBubble.GetComponent<BubbleEle>().kind);
                                ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY].GetComponent<BubbleEle>().newGridX = collisionBubbleEle.newGridX + 1;

                                newBubble = ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY];
                            }
                            else if (collisionBubbleEle.gridY < GRID_X_SIZE - 1)
                            {
                                // Same-row fallback one column higher, registered with the
                                // unchanged row, for example "2_5".
                                if (ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY + 1] == null)
                                {
                                    ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY + 1] = Instantiate(Res.GameObjects["Bubble"]);
                                    gameObjContainer.AddGo(ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY + 1], collisionBubbleEle.newGridX + "_" + (collisionBubbleEle.gridY + 1));

                                    ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY + 1].GetComponent<BubbleEle>().Initialize(collisionBubbleEle.gridX, collisionBubbleEle.gridY + 1, checkBubble.GetComponent<BubbleEle>().kind);
                                    ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY + 1].GetComponent<BubbleEle>().newGridX = collisionBubbleEle.newGridX;

                                    newBubble = ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY + 1];
                                }
                            }
                            else if (collisionBubbleEle.gridY > 0 && ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY - 1] == null)
                            {
                                ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY - 1] = Instantiate(Res.GameObjects["Bubble"]);
                                gameObjContainer.AddGo(ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY - 1], (collisionBubbleEle.newGridX + 1) + "_" + (collisionBubbleEle.gridY - 1));

                                ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY - 1].GetComponent<BubbleEle>().Initialize(collisionBubbleEle.gridX + 1, collisionBubbleEle.gridY - 1, checkBubble.GetComponent<BubbleEle>().kind);
                                ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY - 1].GetComponent<BubbleEle>().newGridX = collisionBubbleEle.newGridX + 1;

                                newBubble = ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY - 1];
                            }
                        }
                        else if (collisionBubbleEle.gridY > 0 && ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY - 1] == null)
                        {
                            // Last-column case on an even row: next row and one column lower,
                            // which also needs gridY > 0.
                            ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY - 1] = Instantiate(Res.GameObjects["Bubble"]);
                            gameObjContainer.AddGo(ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY - 1], (collisionBubbleEle.newGridX + 1) + "_" + (collisionBubbleEle.gridY - 1));

                            ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY - 1].GetComponent<BubbleEle>().Initialize(collisionBubbleEle.gridX + 1, collisionBubbleEle.gridY - 1, checkBubble.GetComponent<BubbleEle>().kind);
                            ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY - 1].GetComponent<BubbleEle>().newGridX = collisionBubbleEle.newGridX + 1;

                            newBubble = ExsitBubble[collisionBubbleEle.newGridX + 1][collisionBubbleEle.gridY - 1];
                        }
                    }
                    else if (collisionBubbleEle.gridY < GRID_X_SIZE - 1 && ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY + 1] == null)
                    {
                        // Even last row: only [newGridX][gridY + 1], while a higher column exists.
                        ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY + 1] = Instantiate(Res.GameObjects["Bubble"]);
                        gameObjContainer.AddGo(ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY + 1], collisionBubbleEle.newGridX + "_" + (collisionBubbleEle.gridY + 1));

                        ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY + 1].GetComponent<BubbleEle>().Initialize(collisionBubbleEle.gridX, collisionBubbleEle.gridY + 1, checkBubble.GetComponent<BubbleEle>().kind);
                        ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY + 1].GetComponent<BubbleEle>().newGridX = collisionBubbleEle.newGridX;

                        newBubble = ExsitBubble[collisionBubbleEle.newGridX][collisionBubbleEle.gridY + 1];
                    }
                    break;
            }

            // SetIntialPosition is called last, after the new bubble has its array slot, container
            // name, kind and newGridX, for whatever bubble newBubble holds at this point.
            if (newBubble != null)
                newBubble.GetComponent<BubbleEle>().SetIntialPosition();
        }
    }
}
