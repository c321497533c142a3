/*
 * Adds a new bubble to the grid next to the bubble that was hit, choosing among six neighbour
 * directions by an index. The shared grid ExsitBubble is indexed as [row][column]. The row comes
 * from newGridX and the column from gridY. Row parity changes which columns count as the cells
 * above and below, and GRID_Y_SIZE and GRID_X_SIZE bound rows and columns. For the chosen
 * direction the method checks candidate cells in a fixed order and fills at most one empty cell:
 * it instantiates the "Bubble" prefab, registers it with gameObjContainer, initializes it with
 * checkBubble's kind and stores it in the newBubble field. The fields collisionBubbleSprite and
 * checkBubble are read here, and the method ends by calling SetIntialPosition on newBubble.
 */
using Assets.Scripts.Util;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image;

namespace Assets.Scripts.Component.Page
{
	public partial class EndlessGamePage: BaseGamePage
	{
		#region Algorithm
		/// <summary>
		/// Fills at most one empty cell next to the bubble in collisionBubbleSprite, in the
		/// direction given by index (0 to 5), and stores the new object in newBubble. Each case
		/// tests the row parity and the grid edges, then checks candidate cells through an
		/// if/else-if chain, so the first empty candidate reached wins and later ones are never
		/// examined. An index outside 0 to 5 matches no case and leaves the grid unchanged.
		/// </summary>
		private void AddNewBubble(int index)
		{
			// Without a hit bubble there is no anchor cell to measure from, so the method returns
			// before touching the grid or newBubble.
			if (collisionBubbleSprite == null)
				return;
			// Every offset below is taken from this component. The array row is its newGridX and
			// the array column is its gridY, while the row passed to Initialize is derived from
			// its gridX instead.
			Element.BubbleEle _collisionBubbleSprite = collisionBubbleSprite.GetComponent<Element.BubbleEle>();
			// Cases 0 and 1 look at the row above (newGridX - 1). Cases 2 and 3 look left and
			// right in the same row, with a fallback into the row below. Cases 4 and 5 look at the
			// row below (newGridX + 1), with fallbacks into the same row.
			switch (index)
			{
				// Upper-left side. On an odd row the cell above-left keeps the column index, [r -
				// 1][c]; on an even row it is one column lower, [r - 1][c - 1]. For r = 3, c = 4
				// the odd branch tries [2][4]; for r = 2, c = 4 the even branch tries [1][3].
				case 0:
					{
						// An odd newGridX is at least 1, so newGridX - 1 in this branch cannot go
						// below zero without a separate row check, unlike the even branch, which
						// tests newGridX >= 1.
						if (_collisionBubbleSprite.newGridX % 2 != 0)
						{
							// When a column to the left exists, the same-row cell [r][c - 1] is
							// the fallback if [r - 1][c] is taken; at column 0 only [r - 1][c] is
							// tried.
							if (_collisionBubbleSprite.gridY > 0)
							{
								// Tried first; if it is occupied, control falls to the else-if,
								// which tries the left neighbour in the same row instead.
								if (ExsitBubble[_collisionBubbleSprite.newGridX - 1][_collisionBubbleSprite.gridY] == null)
								{

									// A new instance of the "Bubble" prefab from
									// Util.Res.GameObjects is stored directly in the grid slot, so
									// the following lines reach it through the same index.
									ExsitBubble[_collisionBubbleSprite.newGridX - 1][_collisionBubbleSprite.gridY] = Instantiate(Util.Res.GameObjects["Bubble"]);
									// The AddGo name has the form "row_col". The row arithmetic
									// comes before the first string operand, so newGridX - 1 is
									// computed as an int first: with newGridX = 3 and gridY = 4
									// the name is "2_4".
									gameObjContainer.AddGo(ExsitBubble[_collisionBubbleSprite.newGridX - 1][_collisionBubbleSprite.gridY],
															_collisionBubbleSprite.newGridX - 1 + "_" + _collisionBubbleSprite.gridY);
									// Initialize gets its row from gridX - 1 and its column from
									// gridY, and the kind comes from checkBubble's BubbleEle, so
									// the placed bubble carries checkBubble's kind rather than the
									// kind of the bubble that was hit.
									ExsitBubble[_collisionBubbleSprite.newGridX - 1][_collisionBubbleSprite.gridY].GetComponent<Element.BubbleEle>().Initialize(
																		_collisionBubbleSprite.gridX - 1,
																		_collisionBubbleSprite.gridY,
																		checkBubble.GetComponent<Element.BubbleEle>().kind);
									// This runs after Initialize, so the stored newGridX always
									// equals the array row the object sits in, whatever Initialize
									// did with its row argument.
									ExsitBubble[_collisionBubbleSprite.newGridX - 1][_collisionBubbleSprite.gridY].GetComponent<Element.BubbleEle>().newGridX = _collisionBubbleSprite.newGridX - 1;

									// newBubble is the field read at the end of the method to call
									// SetIntialPosition.
									newBubble = ExsitBubble[_collisionBubbleSprite.newGridX - 1][_collisionBubbleSprite.gridY];
								}
								else if (ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY - 1] == null)
								{

									// Same-row fallback, one column to the left, reachable only
									// when gridY > 0, so gridY - 1 is at least 0. The AddGo name
									// here is built as newGridX + "_" + (gridY - 1); the
									// parentheses keep the subtraction numeric, because a string
									// minus an int would not compile.
									ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY - 1] = Instantiate(Util.Res.GameObjects["Bubble"]);
									gameObjContainer.AddGo(ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY - 1],
														   _collisionBubbleSprite.newGridX + "_" + (_collisionBubbleSprite.gridY - 1));
									ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY - 1].GetComponent<Element.BubbleEle>().Initialize(
																		_collisionBubbleSprite.gridX,
																		_collisionBubbleSprite.gridY - 1,
																		checkBubble.GetComponent<Element.BubbleEle>().kind);
									ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY - 1].GetComponent<Element.BubbleEle>().newGridX = _collisionBubbleSprite.newGridX;
									newBubble = ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY - 1];
								}
							}
							else
							{
								// Column 0 has no left neighbour, so only the cell straight above,
								// [r - 1][0], is tried.
								if (ExsitBubble[_collisionBubbleSprite.newGridX - 1][_collisionBubbleSprite.gridY] == null)
								{

									ExsitBubble[_collisionBubbleSprite.newGridX - 1][_collisionBubbleSprite.gridY] = Instantiate(Util.Res.GameObjects["Bubble"]);
									gameObjContainer.AddGo(ExsitBubble[_collisionBubbleSprite.newGridX - 1][_collisionBubbleSprite.gridY],
															_collisionBubbleSprite.newGridX - 1 + "_" + _collisionBubbleSprite.gridY);
									ExsitBubble[_collisionBubbleSprite.newGridX - 1][_collisionBubbleSprite.gridY].GetComponent<Element.BubbleEle>().Initialize(
																		_collisionBubbleSprite.gridX - 1,
																		_collisionBubbleSprite.gridY,
																		checkBubble.GetComponent<Element.BubbleEle>().kind);
									ExsitBubble[_collisionBubbleSprite.newGridX - 1][_collisionBubbleSprite.gridY].GetComponent<Element.BubbleEle>().newGridX = _collisionBubbleSprite.newGridX - 1;

									newBubble = ExsitBubble[_collisionBubbleSprite.newGridX - 1][_collisionBubbleSprite.gridY];
								}
							}
						}
						else
						{
							// Both indices drop by one here, so both must be at least 1. On an
							// even row, row 0 or column 0 places nothing for this direction.
							if (_collisionBubbleSprite.newGridX >= 1 && _collisionBubbleSprite.gridY >= 1)
							{
								// For r = 4, c = 2 this tries [3][1]. Unlike the odd branch there
								// is no same-row fallback: if this cell is occupied, nothing is
								// placed.
								if (ExsitBubble[_collisionBubbleSprite.newGridX - 1][_collisionBubbleSprite.gridY - 1] == null)
								{

									ExsitBubble[_collisionBubbleSprite.newGridX - 1][_collisionBubbleSprite.gridY - 1] = Instantiate(Util.Res.GameObjects["Bubble"]);
									gameObjContainer.AddGo(ExsitBubble[_collisionBubbleSprite.newGridX - 1][_collisionBubbleSprite.gridY - 1],
															_collisionBubbleSprite.newGridX - 1 + "_" + (_collisionBubbleSprite.gridY - 1));
									ExsitBubble[_collisionBubbleSprite.newGridX - 1][_collisionBubbleSprite.gridY - 1].GetComponent<Element.BubbleEle>().Initialize(
																		_collisionBubbleSprite.gridX - 1,
																		_collisionBubbleSprite.gridY - 1,
																		checkBubble.GetComponent<Element.BubbleEle>().kind);
									ExsitBubble[_collisionBubbleSprite.newGridX - 1][_collisionBubbleSprite.gridY - 1].GetComponent<Element.BubbleEle>().newGridX = _collisionBubbleSprite.newGridX - 1;
									newBubble = ExsitBubble[_collisionBubbleSprite.newGridX - 1][_collisionBubbleSprite.gridY - 1];
								}
							}
						}

					}
					break;
				// Upper-right side, mirroring case 0: an odd row uses [r - 1][c + 1], an even row
				// uses [r - 1][c]. For r = 3, c = 2 the odd branch tries [2][3]; for r = 2, c = 2
				// the even branch tries [1][2].
				case 1:
					{
						// As in case 0, an odd row is at least 1, so r - 1 needs no separate check
						// here.
						if (_collisionBubbleSprite.newGridX % 2 != 0)
						{
							// The same-row fallback [r][c + 1] sits in a nested else-if that
							// requires gridY < GRID_X_SIZE - 2. At gridY == GRID_X_SIZE - 2 this
							// outer test still passes, but the upper cell is the only one tried.
							if (_collisionBubbleSprite.gridY <= GRID_X_SIZE - 2)
							{
								// Tried first; when empty it receives the new bubble and the
								// fallback is skipped.
								if (ExsitBubble[_collisionBubbleSprite.newGridX - 1][_collisionBubbleSprite.gridY + 1] == null)
								{
									ExsitBubble[_collisionBubbleSprite.newGridX - 1][_collisionBubbleSprite.gridY + 1] = Instantiate(Util.Res.GameObjects["Bubble"]);
									gameObjContainer.AddGo(ExsitBubble[_collisionBubbleSprite.newGridX - 1][_collisionBubbleSprite.gridY + 1],
															_collisionBubbleSprite.newGridX - 1 + "_" + (_collisionBubbleSprite.gridY + 1));
									ExsitBubble[_collisionBubbleSprite.newGridX - 1][_collisionBubbleSprite.gridY + 1].GetComponent<Element.BubbleEle>().Initialize(
																		_collisionBubbleSprite.gridX - 1,
																		_collisionBubbleSprite.gridY + 1,
																		checkBubble.GetComponent<Element.BubbleEle>().kind);
									ExsitBubble[_collisionBubbleSprite.newGridX - 1][_collisionBubbleSprite.gridY + 1].GetComponent<Element.BubbleEle>().newGridX = _collisionBubbleSprite.newGridX - 1;

									newBubble = ExsitBubble[_collisionBubbleSprite.newGridX - 1][_collisionBubbleSprite.gridY + 1];
								}
								else if (_collisionBubbleSprite.gridY < GRID_X_SIZE - 2)
								{
									// Same-row right neighbour. Its column gridY + 1 is then at
									// most GRID_X_SIZE - 2, which is the limit odd rows use for
									// their right-hand cells throughout this method.
									if (ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY + 1] == null)
									{
										ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY + 1] = Instantiate(Util.Res.GameObjects["Bubble"]);
										gameObjContainer.AddGo(ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY + 1],
																_collisionBubbleSprite.newGridX + "_" + (_collisionBubbleSprite.gridY + 1));
										ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY + 1].GetComponent<Element.BubbleEle>().Initialize(
																			_collisionBubbleSprite.gridX,
																			_collisionBubbleSprite.gridY + 1,
																			checkBubble.GetComponent<Element.BubbleEle>().kind);
										ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY + 1].GetComponent<Element.BubbleEle>().newGridX = _collisionBubbleSprite.newGridX;
										newBubble = ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY + 1];
									}
								}
							}
							else
							{
								// Reached when gridY is GRID_X_SIZE - 1 or more. Here the
								// upper-right cell [r - 1][c + 1] is tried with no further column
								// test and no fallback.
								if (ExsitBubble[_collisionBubbleSprite.newGridX - 1][_collisionBubbleSprite.gridY + 1] == null)
								{
									ExsitBubble[_collisionBubbleSprite.newGridX - 1][_collisionBubbleSprite.gridY + 1] = Instantiate(Util.Res.GameObjects["Bubble"]);
									gameObjContainer.AddGo(ExsitBubble[_collisionBubbleSprite.newGridX - 1][_collisionBubbleSprite.gridY + 1],
															_collisionBubbleSprite.newGridX - 1 + "_" + (_collisionBubbleSprite.gridY + 1));
									ExsitBubble[_collisionBubbleSprite.newGridX - 1][_collisionBubbleSprite.gridY + 1].GetComponent<Element.BubbleEle>().Initialize(
																		_collisionBubbleSprite.gridX - 1,
																		_collisionBubbleSprite.gridY + 1,
																		checkBubble.GetComponent<Element.BubbleEle>().kind);
									ExsitBubble[_collisionBubbleSprite.newGridX - 1][_collisionBubbleSprite.gridY + 1].GetComponent<Element.BubbleEle>().newGridX = _collisionBubbleSprite.newGridX - 1;

									newBubble = ExsitBubble[_collisionBubbleSprite.newGridX - 1][_collisionBubbleSprite.gridY + 1];
								}
							}
						}
						else
						{
							// Needs a row above and gridY below GRID_X_SIZE - 1. At r = 0, or at
							// the last column gridY = GRID_X_SIZE - 1, nothing is placed for this
							// direction on an even row.
							if (_collisionBubbleSprite.newGridX >= 1 && _collisionBubbleSprite.gridY < GRID_X_SIZE - 1)
							{
								// The cell straight above keeps the column: for r = 2, c = 3 it is
								// [1][3]. There is no same-row fallback on even rows, so an
								// occupied cell means nothing is placed.
								if (ExsitBubble[_collisionBubbleSprite.newGridX - 1][_collisionBubbleSprite.gridY] == null)
								{
									ExsitBubble[_collisionBubbleSprite.newGridX - 1][_collisionBubbleSprite.gridY] = Instantiate(Util.Res.GameObjects["Bubble"]);
									gameObjContainer.AddGo(ExsitBubble[_collisionBubbleSprite.newGridX - 1][_collisionBubbleSprite.gridY],
															_collisionBubbleSprite.newGridX - 1 + "_" + (_collisionBubbleSprite.gridY));
									ExsitBubble[_collisionBubbleSprite.newGridX - 1][_collisionBubbleSprite.gridY].GetComponent<Element.BubbleEle>().Initialize(
																		_collisionBubbleSprite.gridX - 1,
																		_collisionBubbleSprite.gridY,
																		checkBubble.GetComponent<Element.BubbleEle>().kind);
									ExsitBubble[_collisionBubbleSprite.newGridX - 1][_collisionBubbleSprite.gridY].GetComponent<Element.BubbleEle>().newGridX = _collisionBubbleSprite.newGridX - 1;

									newBubble = ExsitBubble[_collisionBubbleSprite.newGridX - 1][_collisionBubbleSprite.gridY];
								}
							}
						}
					}
					break;

				// Left side. The first candidate, [r][c - 1], needs no parity test because it is
				// in the same row. If that cell is taken, the lower-left cell in the next row is
				// tried, and its column does depend on parity.
				case 2:
					{
						// Column 0 has no left neighbour, so the else branch goes straight to the
						// row below.
						if (_collisionBubbleSprite.gridY > 0)
						{
							// This test only rules out a gridY of GRID_X_SIZE or more; such a
							// value places nothing for this direction.
							if (_collisionBubbleSprite.gridY < GRID_X_SIZE)
							{
								// For r = 2, c = 3 this tries [2][2] first.
								if (ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY - 1] == null)
								{
									ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY - 1] = Instantiate(Util.Res.GameObjects["Bubble"]);
									gameObjContainer.AddGo(ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY - 1],
															_collisionBubbleSprite.newGridX + "_" + (_collisionBubbleSprite.gridY - 1));
									ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY - 1].GetComponent<Element.BubbleEle>().Initialize(
																		_collisionBubbleSprite.gridX,
																		_collisionBubbleSprite.gridY - 1,
																		checkBubble.GetComponent<Element.BubbleEle>().kind);
									ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY - 1].GetComponent<Element.BubbleEle>().newGridX = _collisionBubbleSprite.newGridX;
									newBubble = ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY - 1];
								}
								else if (_collisionBubbleSprite.newGridX < GRID_Y_SIZE - 1)
								{
									// Reached when [r][c - 1] is taken and a row below exists
									// (newGridX < GRID_Y_SIZE - 1). On an even row the lower-left
									// cell is [r + 1][c - 1]; on an odd row it is [r + 1][c]. So r
									// = 2, c = 3 tries [3][2], and r = 3, c = 3 tries [4][3].
									if (_collisionBubbleSprite.newGridX % 2 == 0)
									{
										// The outer gridY > 0 test keeps c - 1 at 0 or above.
										if (ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY - 1] == null)
										{
											ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY - 1] = Instantiate(Util.Res.GameObjects["Bubble"]);
											// As with the minus case, newGridX + 1 is added as
											// ints before any string joins in: with newGridX = 2
											// and gridY = 3 the name is "3_2", not "21_2".
											gameObjContainer.AddGo(ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY - 1],
																	_collisionBubbleSprite.newGridX + 1 + "_" + (_collisionBubbleSprite.gridY - 1));
											ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY - 1].GetComponent<Element.BubbleEle>().Initialize(
																				_collisionBubbleSprite.gridX + 1,
																				_collisionBubbleSprite.gridY - 1,
																				checkBubble.GetComponent<Element.BubbleEle>().kind);
											ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY - 1].GetComponent<Element.BubbleEle>().newGridX = _collisionBubbleSprite.newGridX + 1;

											newBubble = ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY - 1];
										}
									}
									else
									{
										// Odd row: the lower-left cell keeps the column, one row
										// down.
										if (ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY] == null)
										{
											ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY] = Instantiate(Util.Res.GameObjects["Bubble"]);
											gameObjContainer.AddGo(ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY],
																	_collisionBubbleSprite.newGridX + 1 + "_" + (_collisionBubbleSprite.gridY));
											ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY].GetComponent<Element.BubbleEle>().Initialize(
																				_collisionBubbleSprite.gridX + 1,
																				_collisionBubbleSprite.gridY,
																				checkBubble.GetComponent<Element.BubbleEle>().kind);
											ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY].GetComponent<Element.BubbleEle>().newGridX = _collisionBubbleSprite.newGridX + 1;
											newBubble = ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY];
										}
									}
								}
							}
						}
						else
						{
							// At column 0 the cell [r + 1][0] is tried for either parity, and only
							// if a row below exists; on the last row nothing is placed.
							if (_collisionBubbleSprite.newGridX < GRID_Y_SIZE - 1)
							{
								if (ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY] == null)
								{
									ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY] = Instantiate(Util.Res.GameObjects["Bubble"]);
									gameObjContainer.AddGo(ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY],
															_collisionBubbleSprite.newGridX + 1 + "_" + (_collisionBubbleSprite.gridY));
									ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY].GetComponent<Element.BubbleEle>().Initialize(
																		_collisionBubbleSprite.gridX + 1,
																		_collisionBubbleSprite.gridY,
																		checkBubble.GetComponent<Element.BubbleEle>().kind);
									ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY].GetComponent<Element.BubbleEle>().newGridX = _collisionBubbleSprite.newGridX + 1;

									newBubble = ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY];
								}
							}
						}
					}
					break;

				// Right side, same row, with the lower-right cell as fallback. Odd rows bound the
				// column by gridY < GRID_X_SIZE - 2 and use [r + 1][c + 1] below. Even rows bound
				// it by gridY < GRID_X_SIZE - 1 and use [r + 1][c] below.
				case 3:
					{
						if (_collisionBubbleSprite.newGridX % 2 != 0)
						{
							// With gridY < GRID_X_SIZE - 2, the right neighbour's column gridY + 1
							// stays at most GRID_X_SIZE - 2 on an odd row.
							if (_collisionBubbleSprite.gridY < GRID_X_SIZE - 2)
							{
								// First candidate: same row, one column to the right; for r = 3, c
								// = 2 it is [3][3].
								if (ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY + 1] == null)
								{
									ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY + 1] = Instantiate(Util.Res.GameObjects["Bubble"]);
									gameObjContainer.AddGo(ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY + 1],
															_collisionBubbleSprite.newGridX + "_" + (_collisionBubbleSprite.gridY + 1));
									ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY + 1].GetComponent<Element.BubbleEle>().Initialize(
																		_collisionBubbleSprite.gridX,
																		_collisionBubbleSprite.gridY + 1,
																		checkBubble.GetComponent<Element.BubbleEle>().kind);
									ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY + 1].GetComponent<Element.BubbleEle>().newGridX = _collisionBubbleSprite.newGridX;

									newBubble = ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY + 1];
								}
								else if (_collisionBubbleSprite.newGridX < GRID_Y_SIZE - 1)
								{
									// The lower-right cell on an odd row is [r + 1][c + 1]; for r
									// = 3, c = 2 that is [4][3]. It is tried only if a row below
									// exists.
									if (ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY + 1] == null)
									{
										ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY + 1] = Instantiate(Util.Res.GameObjects["Bubble"]);
										gameObjContainer.AddGo(ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY + 1],
																_collisionBubbleSprite.newGridX + 1 + "_" + (_collisionBubbleSprite.gridY + 1));
										ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY + 1].GetComponent<Element.BubbleEle>().Initialize(
																			_collisionBubbleSprite.gridX + 1,
																			_collisionBubbleSprite.gridY + 1,
																			checkBubble.GetComponent<Element.BubbleEle>().kind);
										ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY + 1].GetComponent<Element.BubbleEle>().newGridX = _collisionBubbleSprite.newGridX + 1;

										newBubble = ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY + 1];
									}
								}
							}
							else
							{
								// At or past the odd-row column limit there is no same-row
								// candidate, so only the lower-right cell is tried.
								if (_collisionBubbleSprite.newGridX < GRID_Y_SIZE - 1)
								{
									if (ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY + 1] == null)
									{
										ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY + 1] = Instantiate(Util.Res.GameObjects["Bubble"]);
										gameObjContainer.AddGo(ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY + 1],
																_collisionBubbleSprite.newGridX + 1 + "_" + (_collisionBubbleSprite.gridY + 1));
										ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY + 1].GetComponent<Element.BubbleEle>().Initialize(
																			_collisionBubbleSprite.gridX + 1,
																			_collisionBubbleSprite.gridY + 1,
																			checkBubble.GetComponent<Element.BubbleEle>().kind);
										ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY + 1].GetComponent<Element.BubbleEle>().newGridX = _collisionBubbleSprite.newGridX + 1;

										newBubble = ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY + 1];
									}
								}
							}
						}
						else
						{
							// Even rows allow the right neighbour up to column GRID_X_SIZE - 1,
							// one column further than odd rows.
							if (_collisionBubbleSprite.gridY < GRID_X_SIZE - 1)
							{
								// For r = 2, c = 3 this tries [2][4].
								if (ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY + 1] == null)
								{
									ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY + 1] = Instantiate(Util.Res.GameObjects["Bubble"]);
									gameObjContainer.AddGo(ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY + 1],
															_collisionBubbleSprite.newGridX + "_" + (_collisionBubbleSprite.gridY + 1));
									ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY + 1].GetComponent<Element.BubbleEle>().Initialize(
																		_collisionBubbleSprite.gridX,
																		_collisionBubbleSprite.gridY + 1,
																		checkBubble.GetComponent<Element.BubbleEle>().kind);
									ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY + 1].GetComponent<Element.BubbleEle>().newGridX = _collisionBubbleSprite.newGridX;

									newBubble = ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY + 1];
								}
								else if (_collisionBubbleSprite.newGridX < GRID_Y_SIZE - 1)
								{
									// The lower-right cell on an even row keeps the column: [r +
									// 1][c].
									if (ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY] == null)
									{
										ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY] = Instantiate(Util.Res.GameObjects["Bubble"]);
										gameObjContainer.AddGo(ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY],
																_collisionBubbleSprite.newGridX + 1 + "_" + (_collisionBubbleSprite.gridY));
										ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY].GetComponent<Element.BubbleEle>().Initialize(
																			_collisionBubbleSprite.gridX + 1,
																			_collisionBubbleSprite.gridY,
																			checkBubble.GetComponent<Element.BubbleEle>().kind);
										ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY].GetComponent<Element.BubbleEle>().newGridX = _collisionBubbleSprite.newGridX + 1;

										newBubble = ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY];
									}
								}
							}
							else
							{
								// At the last column of an even row neither right-hand candidate
								// is used, so the cell below-left, [r + 1][c - 1], is tried
								// instead, again only if a row below exists.
								if (_collisionBubbleSprite.newGridX < GRID_Y_SIZE - 1)
								{
									// For r = 2 and c = GRID_X_SIZE - 1 this is [3][GRID_X_SIZE -
									// 2].
									if (ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY - 1] == null)
									{
										ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY - 1] = Instantiate(Util.Res.GameObjects["Bubble"]);
										gameObjContainer.AddGo(ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY - 1],
																_collisionBubbleSprite.newGridX + 1 + "_" + (_collisionBubbleSprite.gridY - 1));
										ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY - 1].GetComponent<Element.BubbleEle>().Initialize(
																			_collisionBubbleSprite.gridX + 1,
																			_collisionBubbleSprite.gridY - 1,
																			checkBubble.GetComponent<Element.BubbleEle>().kind);
										ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY - 1].GetComponent<Element.BubbleEle>().newGridX = _collisionBubbleSprite.newGridX + 1;

										newBubble = ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY - 1];
									}
								}
							}
						}
					}
					break;
				// Lower-left side, with the row below first. On an odd row that cell is [r +
				// 1][c], with [r][c - 1] as fallback, or [r + 1][c + 1] at column 0. On an even
				// row it is [r + 1][c - 1], with [r][c - 1] and then [r + 1][c] as fallbacks.
				case 4:
					{
						if (_collisionBubbleSprite.newGridX % 2 != 0)
						{
							// A row below exists only while newGridX < GRID_Y_SIZE - 1. The else
							// branch handles the last row with the same-row cell alone.
							if (_collisionBubbleSprite.newGridX < GRID_Y_SIZE - 1)
							{
								// For r = 3, c = 2 this tries [4][2].
								if (ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY] == null)
								{
									ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY] = Instantiate(Util.Res.GameObjects["Bubble"]);
									gameObjContainer.AddGo(ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY],
															_collisionBubbleSprite.newGridX + 1 + "_" + (_collisionBubbleSprite.gridY));
									ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY].GetComponent<Element.BubbleEle>().Initialize(
																		_collisionBubbleSprite.gridX + 1,
																		_collisionBubbleSprite.gridY,
																		checkBubble.GetComponent<Element.BubbleEle>().kind);
									ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY].GetComponent<Element.BubbleEle>().newGridX = _collisionBubbleSprite.newGridX + 1;

									newBubble = ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY];
								}
								else if (_collisionBubbleSprite.gridY > 0)
								{
									// Same-row left neighbour, reached only when [r + 1][c] is
									// taken and a column to the left exists. If this cell is also
									// taken, nothing is placed.
									if (ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY - 1] == null)
									{
										ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY - 1] = Instantiate(Util.Res.GameObjects["Bubble"]);
										gameObjContainer.AddGo(ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY - 1],
																_collisionBubbleSprite.newGridX + "_" + (_collisionBubbleSprite.gridY - 1));
										ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY - 1].GetComponent<Element.BubbleEle>().Initialize(
																			_collisionBubbleSprite.gridX,
																			_collisionBubbleSprite.gridY - 1,
																			checkBubble.GetComponent<Element.BubbleEle>().kind);
										ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY - 1].GetComponent<Element.BubbleEle>().newGridX = _collisionBubbleSprite.newGridX;
										newBubble = ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY - 1];
									}
								}
								else if (ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY + 1] == null)
								{
									// At column 0 there is no left neighbour, so when [r + 1][0]
									// is taken the cell [r + 1][1] in the row below is tried
									// instead.
									ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY + 1] = Instantiate(Util.Res.GameObjects["Bubble"]);
									gameObjContainer.AddGo(ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY + 1],
															_collisionBubbleSprite.newGridX + 1 + "_" + (_collisionBubbleSprite.gridY + 1));
									ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY + 1].GetComponent<Element.BubbleEle>().Initialize(
																		_collisionBubbleSprite.gridX + 1,
																		_collisionBubbleSprite.gridY + 1,
																		checkBubble.GetComponent<Element.BubbleEle>().kind);
									ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY + 1].GetComponent<Element.BubbleEle>().newGridX = _collisionBubbleSprite.newGridX + 1;

									newBubble = ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY + 1];
								}
							}
							else
							{
								// Last row: nothing lies below, so only [r][c - 1] is considered,
								// and only when gridY > 0.
								if (_collisionBubbleSprite.gridY > 0)
								{
									if (ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY - 1] == null)
									{
										ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY - 1] = Instantiate(Util.Res.GameObjects["Bubble"]);
										gameObjContainer.AddGo(ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY - 1],
																_collisionBubbleSprite.newGridX + "_" + (_collisionBubbleSprite.gridY - 1));
										ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY - 1].GetComponent<Element.BubbleEle>().Initialize(
																			_collisionBubbleSprite.gridX,
																			_collisionBubbleSprite.gridY - 1,
																			checkBubble.GetComponent<Element.BubbleEle>().kind);
										ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY - 1].GetComponent<Element.BubbleEle>().newGridX = _collisionBubbleSprite.newGridX;
										newBubble = ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY - 1];
									}
								}
							}
						}
						else
						{
							// Even row with a column to the left. When a row below exists, three
							// candidates are tried in order: [r + 1][c - 1], [r][c - 1], [r +
							// 1][c]. Otherwise only [r][c - 1] is tried. For r = 2, c = 3 the
							// order is [3][2], [2][2], [3][3].
							if (_collisionBubbleSprite.gridY > 0)
							{
								if (_collisionBubbleSprite.newGridX < GRID_Y_SIZE - 1)
								{
									// The lower-left cell on an even row is one column to the left
									// in the row below.
									if (ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY - 1] == null)
									{
										ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY - 1] = Instantiate(Util.Res.GameObjects["Bubble"]);
										gameObjContainer.AddGo(ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY - 1],
																_collisionBubbleSprite.newGridX + 1 + "_" + (_collisionBubbleSprite.gridY - 1));
										ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY - 1].GetComponent<Element.BubbleEle>().Initialize(
																			_collisionBubbleSprite.gridX + 1,
																			_collisionBubbleSprite.gridY - 1,
																			checkBubble.GetComponent<Element.BubbleEle>().kind);
										ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY - 1].GetComponent<Element.BubbleEle>().newGridX = _collisionBubbleSprite.newGridX + 1;

										newBubble = ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY - 1];
									}
									else if (ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY - 1] == null)
									{
										// Second choice when the lower-left cell is occupied: the
										// left neighbour in the same row.
										ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY - 1] = Instantiate(Util.Res.GameObjects["Bubble"]);
										gameObjContainer.AddGo(ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY - 1],
																_collisionBubbleSprite.newGridX + "_" + (_collisionBubbleSprite.gridY - 1));
										ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY - 1].GetComponent<Element.BubbleEle>().Initialize(
																			_collisionBubbleSprite.gridX,
																			_collisionBubbleSprite.gridY - 1,
																			checkBubble.GetComponent<Element.BubbleEle>().kind);
										ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY - 1].GetComponent<Element.BubbleEle>().newGridX = _collisionBubbleSprite.newGridX;
										newBubble = ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY - 1];
									}
									else if (ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY] == null)
									{
										// Third choice: the cell straight below in column c, tried
										// only after both left-hand cells turned out occupied.
										ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY] = Instantiate(Util.Res.GameObjects["Bubble"]);
										gameObjContainer.AddGo(ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY],
																_collisionBubbleSprite.newGridX + 1 + "_" + (_collisionBubbleSprite.gridY));
										ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY].GetComponent<Element.BubbleEle>().Initialize(
																			_collisionBubbleSprite.gridX + 1,
																			_collisionBubbleSprite.gridY,
																			checkBubble.GetComponent<Element.BubbleEle>().kind);
										ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY].GetComponent<Element.BubbleEle>().newGridX = _collisionBubbleSprite.newGridX + 1;

										newBubble = ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY];
									}
								}
								else if (ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY - 1] == null)
								{
									// Last row of an even row with gridY > 0: the left neighbour
									// is the only candidate.
									ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY - 1] = Instantiate(Util.Res.GameObjects["Bubble"]);
									gameObjContainer.AddGo(ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY - 1],
															_collisionBubbleSprite.newGridX + "_" + (_collisionBubbleSprite.gridY - 1));
									ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY - 1].GetComponent<Element.BubbleEle>().Initialize(
																		_collisionBubbleSprite.gridX,
																		_collisionBubbleSprite.gridY - 1,
																		checkBubble.GetComponent<Element.BubbleEle>().kind);
									ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY - 1].GetComponent<Element.BubbleEle>().newGridX = _collisionBubbleSprite.newGridX;
									newBubble = ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY - 1];
								}
							}
							else
							{
								// Column 0 of an even row has no left-hand candidates, so only [r
								// + 1][0] is tried, and only when a row below exists.
								if (_collisionBubbleSprite.newGridX < GRID_Y_SIZE - 1)
								{
									if (ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY] == null)
									{
										ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY] = Instantiate(Util.Res.GameObjects["Bubble"]);
										gameObjContainer.AddGo(ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY],
																_collisionBubbleSprite.newGridX + 1 + "_" + (_collisionBubbleSprite.gridY));
										ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY].GetComponent<Element.BubbleEle>().Initialize(
																			_collisionBubbleSprite.gridX + 1,
																			_collisionBubbleSprite.gridY,
																			checkBubble.GetComponent<Element.BubbleEle>().kind);
										ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY].GetComponent<Element.BubbleEle>().newGridX = _collisionBubbleSprite.newGridX + 1;

										newBubble = ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY];
									}
								}
							}
						}
					}
					break;
				// Lower-right side, with the row below first. On an odd row that cell is [r + 1][c
				// + 1], with [r][c + 1] as fallback, or [r + 1][c] near the right edge. On an even
				// row it is [r + 1][c], with [r][c + 1] as fallback, or [r + 1][c - 1] at the last
				// column.
				case 5:
					{
						if (_collisionBubbleSprite.newGridX % 2 != 0)
						{
							// With a row below, the lower-right cell is tried first; on the last
							// row the else branch tries only the same-row right neighbour.
							if (_collisionBubbleSprite.newGridX < GRID_Y_SIZE - 1)
							{
								// For r = 3, c = 2 this tries [4][3].
								if (ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY + 1] == null)
								{
									ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY + 1] = Instantiate(Util.Res.GameObjects["Bubble"]);
									gameObjContainer.AddGo(ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY + 1],
															_collisionBubbleSprite.newGridX + 1 + "_" + (_collisionBubbleSprite.gridY + 1));
									ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY + 1].GetComponent<Element.BubbleEle>().Initialize(
																		_collisionBubbleSprite.gridX + 1,
																		_collisionBubbleSprite.gridY + 1,
																		checkBubble.GetComponent<Element.BubbleEle>().kind);
									ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY + 1].GetComponent<Element.BubbleEle>().newGridX = _collisionBubbleSprite.newGridX + 1;

									newBubble = ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY + 1];
								}
								else if (_collisionBubbleSprite.gridY < GRID_X_SIZE - 2)
								{
									// Same-row right neighbour, under the odd-row limit gridY <
									// GRID_X_SIZE - 2.
									if (ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY + 1] == null)
									{
										ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY + 1] = Instantiate(Util.Res.GameObjects["Bubble"]);
										gameObjContainer.AddGo(ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY + 1],
																_collisionBubbleSprite.newGridX + "_" + (_collisionBubbleSprite.gridY + 1));
										ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY + 1].GetComponent<Element.BubbleEle>().Initialize(
																			_collisionBubbleSprite.gridX,
																			_collisionBubbleSprite.gridY + 1,
																			checkBubble.GetComponent<Element.BubbleEle>().kind);
										ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY + 1].GetComponent<Element.BubbleEle>().newGridX = _collisionBubbleSprite.newGridX;
										newBubble = ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY + 1];
									}
								}
								else if (ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY] == null)
								{
									// Reached when the lower-right cell is taken and gridY is at
									// least GRID_X_SIZE - 2, where no same-row right cell is
									// tried. The cell straight below, [r + 1][c], is used instead.
									ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY] = Instantiate(Util.Res.GameObjects["Bubble"]);
									gameObjContainer.AddGo(ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY],
															_collisionBubbleSprite.newGridX + 1 + "_" + (_collisionBubbleSprite.gridY));
									ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY].GetComponent<Element.BubbleEle>().Initialize(
																		_collisionBubbleSprite.gridX + 1,
																		_collisionBubbleSprite.gridY,
																		checkBubble.GetComponent<Element.BubbleEle>().kind);
									ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY].GetComponent<Element.BubbleEle>().newGridX = _collisionBubbleSprite.newGridX + 1;

									newBubble = ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY];
								}
							}
							else
							{
								// Last odd row: only [r][c + 1] is tried, within the odd-row
								// column limit.
								if (_collisionBubbleSprite.gridY < GRID_X_SIZE - 2)
								{
									if (ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY + 1] == null)
									{
										ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY + 1] = Instantiate(Util.Res.GameObjects["Bubble"]);
										gameObjContainer.AddGo(ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY + 1],
																_collisionBubbleSprite.newGridX + "_" + (_collisionBubbleSprite.gridY + 1));
										ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY + 1].GetComponent<Element.BubbleEle>().Initialize(
																			_collisionBubbleSprite.gridX,
																			_collisionBubbleSprite.gridY + 1,
																			checkBubble.GetComponent<Element.BubbleEle>().kind);
										ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY + 1].GetComponent<Element.BubbleEle>().newGridX = _collisionBubbleSprite.newGridX;
										newBubble = ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY + 1];
									}
								}
							}
						}
						else
						{
							// Even row. With a row below, the cell straight below comes first
							// unless gridY is the last column; in that case the lower-left cell [r
							// + 1][c - 1] is the only candidate. On the last row only the same-row
							// right cell is tried.
							if (_collisionBubbleSprite.newGridX < GRID_Y_SIZE - 1)
							{
								if (_collisionBubbleSprite.gridY < GRID_X_SIZE - 1)
								{
									// For r = 2, c = 3 this tries [3][3], then [2][4].
									if (ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY] == null)
									{
										ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY] = Instantiate(Util.Res.GameObjects["Bubble"]);
										gameObjContainer.AddGo(ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY],
																_collisionBubbleSprite.newGridX + 1 + "_" + (_collisionBubbleSprite.gridY));
										ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY].GetComponent<Element.BubbleEle>().Initialize(
																			_collisionBubbleSprite.gridX + 1,
																			_collisionBubbleSprite.gridY,
																			checkBubble.GetComponent<Element.BubbleEle>().kind);
										ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY].GetComponent<Element.BubbleEle>().newGridX = _collisionBubbleSprite.newGridX + 1;

										newBubble = ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY];
									}
									else if (ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY + 1] == null)
									{
										// Fallback when the cell below is taken: same row, one
										// column right, with gridY + 1 at most GRID_X_SIZE - 1.
										ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY + 1] = Instantiate(Util.Res.GameObjects["Bubble"]);
										gameObjContainer.AddGo(ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY + 1],
																_collisionBubbleSprite.newGridX + "_" + (_collisionBubbleSprite.gridY + 1));
										ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY + 1].GetComponent<Element.BubbleEle>().Initialize(
																			_collisionBubbleSprite.gridX,
																			_collisionBubbleSprite.gridY + 1,
																			checkBubble.GetComponent<Element.BubbleEle>().kind);
										ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY + 1].GetComponent<Element.BubbleEle>().newGridX = _collisionBubbleSprite.newGridX;
										newBubble = ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY + 1];
									}
								}
								else if (_collisionBubbleSprite.gridY > 0)
								{
									// At the last column of an even row nothing lies to the right,
									// so the cell below-left is tried; gridY > 0 keeps its column
									// at 0 or above.
									if (ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY - 1] == null)
									{
										ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY - 1] = Instantiate(Util.Res.GameObjects["Bubble"]);
										gameObjContainer.AddGo(ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY - 1],
																_collisionBubbleSprite.newGridX + 1 + "_" + (_collisionBubbleSprite.gridY - 1));
										ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY - 1].GetComponent<Element.BubbleEle>().Initialize(
																			_collisionBubbleSprite.gridX + 1,
																			_collisionBubbleSprite.gridY - 1,
																			checkBubble.GetComponent<Element.BubbleEle>().kind);
										ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY - 1].GetComponent<Element.BubbleEle>().newGridX = _collisionBubbleSprite.newGridX + 1;

										newBubble = ExsitBubble[_collisionBubbleSprite.newGridX + 1][_collisionBubbleSprite.gridY - 1];
									}
								}
							}
							else
							{
								// Last even row: only [r][c + 1] is tried, and only when gridY <
								// GRID_X_SIZE - 1.
								if (_collisionBubbleSprite.gridY < GRID_X_SIZE - 1)
								{
									if (ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY + 1] == null)
									{
										ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY + 1] = Instantiate(Util.Res.GameObjects["Bubble"]);
										gameObjContainer.AddGo(ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY + 1],
																_collisionBubbleSprite.newGridX + "_" + (_collisionBubbleSprite.gridY + 1));
										ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY + 1].GetComponent<Element.BubbleEle>().Initialize(
																			_collisionBubbleSprite.gridX,
																			_collisionBubbleSprite.gridY + 1,
																			checkBubble.GetComponent<Element.BubbleEle>().kind);
										ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY + 1].GetComponent<Element.BubbleEle>().newGridX = _collisionBubbleSprite.newGridX;
										newBubble = ExsitBubble[_collisionBubbleSprite.newGridX][_collisionBubbleSprite.gridY + 1];
									}
								}
							}
						}
					}
					break;
			}

			// newBubble is not cleared at the start of this method. When no branch above assigned
			// it, this test sees whatever the field held before the call. Whenever it holds an
			// object, SetIntialPosition is called on that object's BubbleEle.
			if (newBubble != null)
				newBubble.GetComponent<Element.BubbleEle>().SetIntialPosition();
		}
		#endregion
	}
}
