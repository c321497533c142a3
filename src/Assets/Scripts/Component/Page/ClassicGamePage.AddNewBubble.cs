using UnityEngine;
using Assets.Scripts.Component.Element;
using Assets.Scripts.Util;

namespace Assets.Scripts.Component.Page
{
    public partial class ClassicGamePage : BaseGamePage
    {
        private void AddNewBubble(int index)
        {
            if (collisionBubbleSprite == null)
                return;
            BubbleEle newBubbleEle = collisionBubbleSprite.GetComponent<BubbleEle>();

            switch (index)
            {
                case 0:
                    if (newBubbleEle.newGridX % 2 != 0)
                    {
                        if (newBubbleEle.gridY > 0)
                        {
                            if (ExsitBubble[newBubbleEle.newGridX - 1][newBubbleEle.gridY] == null)
                            {
                                ExsitBubble[newBubbleEle.newGridX - 1][newBubbleEle.gridY] = Instantiate(Res.GameObjects["Bubble"]);
                                gameObjContainer.AddGo(ExsitBubble[newBubbleEle.newGridX - 1][newBubbleEle.gridY], (newBubbleEle.newGridX - 1) + "_" + newBubbleEle.gridY);

                                ExsitBubble[newBubbleEle.newGridX - 1][newBubbleEle.gridY].GetComponent<BubbleEle>().Initialize(newBubbleEle.gridX - 1, newBubbleEle.gridY, checkBubble.GetComponent<BubbleEle>().kind);
                                ExsitBubble[newBubbleEle.newGridX - 1][newBubbleEle.gridY].GetComponent<BubbleEle>().newGridX = newBubbleEle.newGridX - 1;

                                newBubble = ExsitBubble[newBubbleEle.newGridX - 1][newBubbleEle.gridY];
                            }
                            else if (ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY - 1] == null)
                            {
                                ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY - 1] = Instantiate(Res.GameObjects["Bubble"]);
                                gameObjContainer.AddGo(ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY - 1], newBubbleEle.newGridX + "_" + (newBubbleEle.gridY - 1));

                                ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY - 1].GetComponent<BubbleEle>().Initialize(newBubbleEle.gridX, newBubbleEle.gridY - 1, checkBubble.GetComponent<BubbleEle>().kind);
                                ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY - 1].GetComponent<BubbleEle>().newGridX = newBubbleEle.newGridX;

                                newBubble = ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY - 1];
                            }
                        }
                        else if (ExsitBubble[newBubbleEle.newGridX - 1][newBubbleEle.gridY] == null)
                        {
                            ExsitBubble[newBubbleEle.newGridX - 1][newBubbleEle.gridY] = Instantiate(Res.GameObjects["Bubble"]);
                            gameObjContainer.AddGo(ExsitBubble[newBubbleEle.newGridX - 1][newBubbleEle.gridY], (newBubbleEle.newGridX - 1) + "_" + newBubbleEle.gridY);

                            ExsitBubble[newBubbleEle.newGridX - 1][newBubbleEle.gridY].GetComponent<BubbleEle>().Initialize(newBubbleEle.gridX - 1, newBubbleEle.gridY, checkBubble.GetComponent<BubbleEle>().kind);
                            ExsitBubble[newBubbleEle.newGridX - 1][newBubbleEle.gridY].GetComponent<BubbleEle>().newGridX = newBubbleEle.newGridX - 1;

                            newBubble = ExsitBubble[newBubbleEle.newGridX - 1][newBubbleEle.gridY];
                        }
                    }
                    else if (newBubbleEle.newGridX >= 1 && newBubbleEle.gridY >= 1 && ExsitBubble[newBubbleEle.newGridX - 1][newBubbleEle.gridY - 1] == null)
                    {
                        ExsitBubble[newBubbleEle.newGridX - 1][newBubbleEle.gridY - 1] = Instantiate(Res.GameObjects["Bubble"]);
                        gameObjContainer.AddGo(ExsitBubble[newBubbleEle.newGridX - 1][newBubbleEle.gridY - 1], (newBubbleEle.newGridX - 1) + "_" + (newBubbleEle.gridY - 1));

                        ExsitBubble[newBubbleEle.newGridX - 1][newBubbleEle.gridY - 1].GetComponent<BubbleEle>().Initialize(newBubbleEle.gridX - 1, newBubbleEle.gridY - 1, checkBubble.GetComponent<BubbleEle>().kind);
                        ExsitBubble[newBubbleEle.newGridX - 1][newBubbleEle.gridY - 1].GetComponent<BubbleEle>().newGridX = newBubbleEle.newGridX - 1;

                        newBubble = ExsitBubble[newBubbleEle.newGridX - 1][newBubbleEle.gridY - 1];
                    }
                    break;
                case 1:
                    if (newBubbleEle.newGridX % 2 != 0)
                    {
                        if (newBubbleEle.gridY <= GRID_X_SIZE - 2)
                        {
                            if (ExsitBubble[newBubbleEle.newGridX - 1][newBubbleEle.gridY + 1] == null)
                            {
                                ExsitBubble[newBubbleEle.newGridX - 1][newBubbleEle.gridY + 1] = Instantiate(Res.GameObjects["Bubble"]);
                                gameObjContainer.AddGo(ExsitBubble[newBubbleEle.newGridX - 1][newBubbleEle.gridY + 1], (newBubbleEle.newGridX - 1) + "_" + (newBubbleEle.gridY + 1));

                                ExsitBubble[newBubbleEle.newGridX - 1][newBubbleEle.gridY + 1].GetComponent<BubbleEle>().Initialize(newBubbleEle.gridX - 1, newBubbleEle.gridY + 1, checkBubble.GetComponent<BubbleEle>().kind);
                                ExsitBubble[newBubbleEle.newGridX - 1][newBubbleEle.gridY + 1].GetComponent<BubbleEle>().newGridX = newBubbleEle.newGridX - 1;

                                newBubble = ExsitBubble[newBubbleEle.newGridX - 1][newBubbleEle.gridY + 1];
                            }
                            else if (newBubbleEle.gridY < GRID_X_SIZE - 2 && ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY + 1] == null)
                            {
                                ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY + 1] = Instantiate(Res.GameObjects["Bubble"]);
                                gameObjContainer.AddGo(ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY + 1], newBubbleEle.newGridX + "_" + (newBubbleEle.gridY + 1));

                                ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY + 1].GetComponent<BubbleEle>().Initialize(newBubbleEle.gridX, newBubbleEle.gridY + 1, checkBubble.GetComponent<BubbleEle>().kind);
                                ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY + 1].GetComponent<BubbleEle>().newGridX = newBubbleEle.newGridX;

                                newBubble = ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY + 1];
                            }
                        }
                        else if (ExsitBubble[newBubbleEle.newGridX - 1][newBubbleEle.gridY + 1] == null)
                        {
                            ExsitBubble[newBubbleEle.newGridX - 1][newBubbleEle.gridY + 1] = Instantiate(Res.GameObjects["Bubble"]);
                            gameObjContainer.AddGo(ExsitBubble[newBubbleEle.newGridX - 1][newBubbleEle.gridY + 1], (newBubbleEle.newGridX - 1) + "_" + (newBubbleEle.gridY + 1));

                            ExsitBubble[newBubbleEle.newGridX - 1][newBubbleEle.gridY + 1].GetComponent<BubbleEle>().Initialize(newBubbleEle.gridX - 1, newBubbleEle.gridY + 1, checkBubble.GetComponent<BubbleEle>().kind);
                            ExsitBubble[newBubbleEle.newGridX - 1][newBubbleEle.gridY + 1].GetComponent<BubbleEle>().newGridX = newBubbleEle.newGridX - 1;

                            newBubble = ExsitBubble[newBubbleEle.newGridX - 1][newBubbleEle.gridY + 1];
                        }
                    }
                    else if (newBubbleEle.newGridX >= 1 && newBubbleEle.gridY < GRID_X_SIZE - 1 && ExsitBubble[newBubbleEle.newGridX - 1][newBubbleEle.gridY] == null)
                    {
                        ExsitBubble[newBubbleEle.newGridX - 1][newBubbleEle.gridY] = Instantiate(Res.GameObjects["Bubble"]);
                        gameObjContainer.AddGo(ExsitBubble[newBubbleEle.newGridX - 1][newBubbleEle.gridY], (newBubbleEle.newGridX - 1) + "_" + newBubbleEle.gridY);

                        ExsitBubble[newBubbleEle.newGridX - 1][newBubbleEle.gridY].GetComponent<BubbleEle>().Initialize(newBubbleEle.gridX - 1, newBubbleEle.gridY, checkBubble.GetComponent<BubbleEle>().kind);
                        ExsitBubble[newBubbleEle.newGridX - 1][newBubbleEle.gridY].GetComponent<BubbleEle>().newGridX = newBubbleEle.newGridX - 1;

                        newBubble = ExsitBubble[newBubbleEle.newGridX - 1][newBubbleEle.gridY];
                    }
                    break;
                case 2:
                    if (newBubbleEle.gridY > 0)
                    {
                        if (newBubbleEle.gridY < GRID_X_SIZE)
                        {
                            if (ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY - 1] == null)
                            {
                                ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY - 1] = Instantiate(Res.GameObjects["Bubble"]);
                                gameObjContainer.AddGo(ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY - 1], newBubbleEle.newGridX + "_" + (newBubbleEle.gridY - 1));

                                ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY - 1].GetComponent<BubbleEle>().Initialize(newBubbleEle.gridX, newBubbleEle.gridY - 1, checkBubble.GetComponent<BubbleEle>().kind);
                                ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY - 1].GetComponent<BubbleEle>().newGridX = newBubbleEle.newGridX;

                                newBubble = ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY - 1];
                            }
                            else if (newBubbleEle.newGridX < GRID_Y_SIZE - 1)
                            {
                                if (newBubbleEle.newGridX % 2 == 0)
                                {
                                    if (ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY - 1] == null)
                                    {
                                        ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY - 1] = Instantiate(Res.GameObjects["Bubble"]);
                                        gameObjContainer.AddGo(ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY - 1], (newBubbleEle.newGridX + 1) + "_" + (newBubbleEle.gridY - 1));

                                        ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY - 1].GetComponent<BubbleEle>().Initialize(newBubbleEle.gridX + 1, newBubbleEle.gridY - 1, checkBubble.GetComponent<BubbleEle>().kind);
                                        ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY - 1].GetComponent<BubbleEle>().newGridX = newBubbleEle.newGridX + 1;

                                        newBubble = ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY - 1];
                                    }
                                }
                                else if (ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY] == null)
                                {
                                    ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY] = Instantiate(Res.GameObjects["Bubble"]);
                                    gameObjContainer.AddGo(ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY], (newBubbleEle.newGridX + 1) + "_" + newBubbleEle.gridY);

                                    ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY].GetComponent<BubbleEle>().Initialize(newBubbleEle.gridX + 1, newBubbleEle.gridY, checkBubble.GetComponent<BubbleEle>().kind);
                                    ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY].GetComponent<BubbleEle>().newGridX = newBubbleEle.newGridX + 1;

                                    newBubble = ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY];
                                }
                            }
                        }
                    }
                    else if (newBubbleEle.newGridX < GRID_Y_SIZE - 1 && ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY] == null)
                    {
                        ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY] = Instantiate(Res.GameObjects["Bubble"]);
                        gameObjContainer.AddGo(ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY], (newBubbleEle.newGridX + 1) + "_" + newBubbleEle.gridY);

                        ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY].GetComponent<BubbleEle>().Initialize(newBubbleEle.gridX + 1, newBubbleEle.gridY, checkBubble.GetComponent<BubbleEle>().kind);
                        ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY].GetComponent<BubbleEle>().newGridX = newBubbleEle.newGridX + 1;

                        newBubble = ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY];
                    }
                    break;
                case 3:
                    if (newBubbleEle.newGridX % 2 != 0)
                    {
                        if (newBubbleEle.gridY < GRID_X_SIZE - 2)
                        {
                            if (ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY + 1] == null)
                            {
                                ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY + 1] = Instantiate(Res.GameObjects["Bubble"]);
                                gameObjContainer.AddGo(ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY + 1], newBubbleEle.newGridX + "_" + (newBubbleEle.gridY + 1));

                                ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY + 1].GetComponent<BubbleEle>().Initialize(newBubbleEle.gridX, newBubbleEle.gridY + 1, checkBubble.GetComponent<BubbleEle>().kind);
                                ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY + 1].GetComponent<BubbleEle>().newGridX = newBubbleEle.newGridX;

                                newBubble = ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY + 1];
                            }
                            else if (newBubbleEle.newGridX < GRID_Y_SIZE - 1 && ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY + 1] == null)
                            {
                                ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY + 1] = Instantiate(Res.GameObjects["Bubble"]);
                                gameObjContainer.AddGo(ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY + 1], (newBubbleEle.newGridX + 1) + "_" + (newBubbleEle.gridY + 1));

                                ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY + 1].GetComponent<BubbleEle>().Initialize(newBubbleEle.gridX + 1, newBubbleEle.gridY + 1, checkBubble.GetComponent<BubbleEle>().kind);
                                ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY + 1].GetComponent<BubbleEle>().newGridX = newBubbleEle.newGridX + 1;

                                newBubble = ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY + 1];
                            }
                        }
                        else if (newBubbleEle.newGridX < GRID_Y_SIZE - 1 && ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY + 1] == null)
                        {
                            ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY + 1] = Instantiate(Res.GameObjects["Bubble"]);
                            gameObjContainer.AddGo(ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY + 1], (newBubbleEle.newGridX + 1) + "_" + (newBubbleEle.gridY + 1));

                            ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY + 1].GetComponent<BubbleEle>().Initialize(newBubbleEle.gridX + 1, newBubbleEle.gridY + 1, checkBubble.GetComponent<BubbleEle>().kind);
                            ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY + 1].GetComponent<BubbleEle>().newGridX = newBubbleEle.newGridX + 1;

                            newBubble = ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY + 1];
                        }
                    }
                    else
                    {
                        if (newBubbleEle.gridY < GRID_X_SIZE - 1)
                        {
                            if (ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY + 1] == null)
                            {
                                ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY + 1] = Instantiate(Res.GameObjects["Bubble"]);
                                gameObjContainer.AddGo(ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY + 1], newBubbleEle.newGridX + "_" + (newBubbleEle.gridY + 1));

                                ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY + 1].GetComponent<BubbleEle>().Initialize(newBubbleEle.gridX, newBubbleEle.gridY + 1, checkBubble.GetComponent<BubbleEle>().kind);
                                ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY + 1].GetComponent<BubbleEle>().newGridX = newBubbleEle.newGridX;

                                newBubble = ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY + 1];
                            }
                            else if (newBubbleEle.newGridX < GRID_Y_SIZE - 1 && ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY] == null)
                            {
                                ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY] = Instantiate(Res.GameObjects["Bubble"]);
                                gameObjContainer.AddGo(ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY], (newBubbleEle.newGridX + 1) + "_" + newBubbleEle.gridY);

                                ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY].GetComponent<BubbleEle>().Initialize(newBubbleEle.gridX + 1, newBubbleEle.gridY, checkBubble.GetComponent<BubbleEle>().kind);
                                ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY].GetComponent<BubbleEle>().newGridX = newBubbleEle.newGridX + 1;

                                newBubble = ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY];
                            }
                        }
                        else if (newBubbleEle.newGridX < GRID_Y_SIZE - 1 && ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY - 1] == null)
                        {
                            ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY - 1] = Instantiate(Res.GameObjects["Bubble"]);
                            gameObjContainer.AddGo(ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY - 1], (newBubbleEle.newGridX + 1) + "_" + (newBubbleEle.gridY - 1));

                            ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY - 1].GetComponent<BubbleEle>().Initialize(newBubbleEle.gridX + 1, newBubbleEle.gridY - 1, checkBubble.GetComponent<BubbleEle>().kind);
                            ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY - 1].GetComponent<BubbleEle>().newGridX = newBubbleEle.newGridX + 1;

                            newBubble = ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY - 1];
                        }
                    }
                    break;
                case 4:
                    if (newBubbleEle.newGridX % 2 != 0)
                    {
                        if (newBubbleEle.newGridX < GRID_Y_SIZE - 1)
                        {
                            if (ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY] == null)
                            {
                                ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY] = Instantiate(Res.GameObjects["Bubble"]);
                                gameObjContainer.AddGo(ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY], (newBubbleEle.newGridX + 1) + "_" + newBubbleEle.gridY);

                                ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY].GetComponent<BubbleEle>().Initialize(newBubbleEle.gridX + 1, newBubbleEle.gridY, checkBubble.GetComponent<BubbleEle>().kind);
                                ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY].GetComponent<BubbleEle>().newGridX = newBubbleEle.newGridX + 1;

                                newBubble = ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY];
                            }
                            else if (newBubbleEle.gridY > 0)
                            {
                                if (ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY - 1] == null)
                                {
                                    ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY - 1] = Instantiate(Res.GameObjects["Bubble"]);
                                    gameObjContainer.AddGo(ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY - 1], newBubbleEle.newGridX + "_" + (newBubbleEle.gridY - 1));

                                    ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY - 1].GetComponent<BubbleEle>().Initialize(newBubbleEle.gridX, newBubbleEle.gridY - 1, checkBubble.GetComponent<BubbleEle>().kind);
                                    ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY - 1].GetComponent<BubbleEle>().newGridX = newBubbleEle.newGridX;

                                    newBubble = ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY - 1];
                                }
                            }
                            else if (ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY + 1] == null)
                            {
                                ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY + 1] = Instantiate(Res.GameObjects["Bubble"]);
                                gameObjContainer.AddGo(ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY + 1], (newBubbleEle.newGridX + 1) + "_" + (newBubbleEle.gridY + 1));

                                ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY + 1].GetComponent<BubbleEle>().Initialize(newBubbleEle.gridX + 1, newBubbleEle.gridY + 1, checkBubble.GetComponent<BubbleEle>().kind);
                                ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY + 1].GetComponent<BubbleEle>().newGridX = newBubbleEle.newGridX + 1;

                                newBubble = ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY + 1];
                            }
                        }
                        else if (newBubbleEle.gridY > 0 && ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY - 1] == null)
                        {
                            ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY - 1] = Instantiate(Res.GameObjects["Bubble"]);
                            gameObjContainer.AddGo(ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY - 1], newBubbleEle.newGridX + "_" + (newBubbleEle.gridY - 1));

                            ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY - 1].GetComponent<BubbleEle>().Initialize(newBubbleEle.gridX, newBubbleEle.gridY - 1, checkBubble.GetComponent<BubbleEle>().kind);
                            ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY - 1].GetComponent<BubbleEle>().newGridX = newBubbleEle.newGridX;

                            newBubble = ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY - 1];
                        }
                    }
                    else if (newBubbleEle.gridY > 0)
                    {
                        if (newBubbleEle.newGridX < GRID_Y_SIZE - 1)
                        {
                            if (ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY - 1] == null)
                            {
                                ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY - 1] = Instantiate(Res.GameObjects["Bubble"]);
                                gameObjContainer.AddGo(ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY - 1], (newBubbleEle.newGridX + 1) + "_" + (newBubbleEle.gridY - 1));

                                ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY - 1].GetComponent<BubbleEle>().Initialize(newBubbleEle.gridX + 1, newBubbleEle.gridY - 1, checkBubble.GetComponent<BubbleEle>().kind);
                                ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY - 1].GetComponent<BubbleEle>().newGridX = newBubbleEle.newGridX + 1;

                                newBubble = ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY - 1];
                            }
                            else if (ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY - 1] == null)
                            {
                                ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY - 1] = Instantiate(Res.GameObjects["Bubble"]);
                                gameObjContainer.AddGo(ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY - 1], newBubbleEle.newGridX + "_" + (newBubbleEle.gridY - 1));

                                ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY - 1].GetComponent<BubbleEle>().Initialize(newBubbleEle.gridX, newBubbleEle.gridY - 1, checkBubble.GetComponent<BubbleEle>().kind);
                                ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY - 1].GetComponent<BubbleEle>().newGridX = newBubbleEle.newGridX;

                                newBubble = ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY - 1];
                            }
                            else if (ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY] == null)
                            {
                                ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY] = Instantiate(Res.GameObjects["Bubble"]);
                                gameObjContainer.AddGo(ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY], (newBubbleEle.newGridX + 1) + "_" + newBubbleEle.gridY);

                                ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY].GetComponent<BubbleEle>().Initialize(newBubbleEle.gridX + 1, newBubbleEle.gridY, checkBubble.GetComponent<BubbleEle>().kind);
                                ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY].GetComponent<BubbleEle>().newGridX = newBubbleEle.newGridX + 1;

                                newBubble = ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY];
                            }
                        }
                        else if (ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY - 1] == null)
                        {
                            ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY - 1] = Instantiate(Res.GameObjects["Bubble"]);
                            gameObjContainer.AddGo(ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY - 1], newBubbleEle.newGridX + "_" + (newBubbleEle.gridY - 1));

                            ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY - 1].GetComponent<BubbleEle>().Initialize(newBubbleEle.gridX, newBubbleEle.gridY - 1, checkBubble.GetComponent<BubbleEle>().kind);
                            ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY - 1].GetComponent<BubbleEle>().newGridX = newBubbleEle.newGridX;

                            newBubble = ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY - 1];
                        }
                    }
                    else if (newBubbleEle.newGridX < GRID_Y_SIZE - 1 && ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY] == null)
                    {
                        ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY] = Instantiate(Res.GameObjects["Bubble"]);
                        gameObjContainer.AddGo(ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY], (newBubbleEle.newGridX + 1) + "_" + newBubbleEle.gridY);

                        ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY].GetComponent<BubbleEle>().Initialize(newBubbleEle.gridX + 1, newBubbleEle.gridY, checkBubble.GetComponent<BubbleEle>().kind);
                        ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY].GetComponent<BubbleEle>().newGridX = newBubbleEle.newGridX + 1;

                        newBubble = ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY];
                    }
                    break;
                case 5:
                    if (newBubbleEle.newGridX % 2 != 0)
                    {
                        if (newBubbleEle.newGridX < GRID_Y_SIZE - 1)
                        {
                            if (ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY + 1] == null)
                            {
                                ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY + 1] = Instantiate(Res.GameObjects["Bubble"]);
                                gameObjContainer.AddGo(ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY + 1], (newBubbleEle.newGridX + 1) + "_" + (newBubbleEle.gridY + 1));

                                ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY + 1].GetComponent<BubbleEle>().Initialize(newBubbleEle.gridX + 1, newBubbleEle.gridY + 1, checkBubble.GetComponent<BubbleEle>().kind);
                                ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY + 1].GetComponent<BubbleEle>().newGridX = newBubbleEle.newGridX + 1;

                                newBubble = ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY + 1];
                            }
                            else if (newBubbleEle.gridY < GRID_X_SIZE - 2)
                            {
                                if (ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY + 1] == null)
                                {
                                    ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY + 1] = Instantiate(Res.GameObjects["Bubble"]);
                                    gameObjContainer.AddGo(ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY + 1], newBubbleEle.newGridX + "_" + (newBubbleEle.gridY + 1));

                                    ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY + 1].GetComponent<BubbleEle>().Initialize(newBubbleEle.gridX, newBubbleEle.gridY + 1, checkBubble.GetComponent<BubbleEle>().kind);
                                    ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY + 1].GetComponent<BubbleEle>().newGridX = newBubbleEle.newGridX;

                                    newBubble = ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY + 1];
                                }
                            }
                            else if (ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY] == null)
                            {
                                ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY] = Instantiate(Res.GameObjects["Bubble"]);
                                gameObjContainer.AddGo(ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY], (newBubbleEle.newGridX + 1) + "_" + newBubbleEle.gridY);

                                ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY].GetComponent<BubbleEle>().Initialize(newBubbleEle.gridX + 1, newBubbleEle.gridY, checkBubble.GetComponent<BubbleEle>().kind);
                                ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY].GetComponent<BubbleEle>().newGridX = newBubbleEle.newGridX + 1;

                                newBubble = ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY];
                            }
                        }
                        else if (newBubbleEle.gridY < GRID_X_SIZE - 2 && ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY + 1] == null)
                        {
                            ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY + 1] = Instantiate(Res.GameObjects["Bubble"]);
                            gameObjContainer.AddGo(ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY + 1], newBubbleEle.newGridX + "_" + (newBubbleEle.gridY + 1));

                            ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY + 1].GetComponent<BubbleEle>().Initialize(newBubbleEle.gridX, newBubbleEle.gridY + 1, checkBubble.GetComponent<BubbleEle>().kind);
                            ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY + 1].GetComponent<BubbleEle>().newGridX = newBubbleEle.newGridX;

                            newBubble = ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY + 1];
                        }
                    }
                    else if (newBubbleEle.newGridX < GRID_Y_SIZE - 1)
                    {
                        if (newBubbleEle.gridY < GRID_X_SIZE - 1)
                        {
                            if (ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY] == null)
                            {
                                ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY] = Instantiate(Res.GameObjects["Bubble"]);
                                gameObjContainer.AddGo(ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY], (newBubbleEle.newGridX + 1) + "_" + newBubbleEle.gridY);

                                ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY].GetComponent<BubbleEle>().Initialize(newBubbleEle.gridX + 1, newBubbleEle.gridY, checkBubble.GetComponent<BubbleEle>().kind);
                                ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY].GetComponent<BubbleEle>().newGridX = newBubbleEle.newGridX + 1;

                                newBubble = ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY];
                            }
                            else if (newBubbleEle.gridY < GRID_X_SIZE - 1)
                            {
                                if (ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY + 1] == null)
                                {
                                    ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY + 1] = Instantiate(Res.GameObjects["Bubble"]);
                                    gameObjContainer.AddGo(ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY + 1], newBubbleEle.newGridX + "_" + (newBubbleEle.gridY + 1));

                                    ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY + 1].GetComponent<BubbleEle>().Initialize(newBubbleEle.gridX, newBubbleEle.gridY + 1, checkBubble.GetComponent<BubbleEle>().kind);
                                    ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY + 1].GetComponent<BubbleEle>().newGridX = newBubbleEle.newGridX;

                                    newBubble = ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY + 1];
                                }
                            }
                            else if (newBubbleEle.gridY > 0 && ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY - 1] == null)
                            {
                                ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY - 1] = Instantiate(Res.GameObjects["Bubble"]);
                                gameObjContainer.AddGo(ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY - 1], (newBubbleEle.newGridX + 1) + "_" + (newBubbleEle.gridY - 1));

                                ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY - 1].GetComponent<BubbleEle>().Initialize(newBubbleEle.gridX + 1, newBubbleEle.gridY - 1, checkBubble.GetComponent<BubbleEle>().kind);
                                ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY - 1].GetComponent<BubbleEle>().newGridX = newBubbleEle.newGridX + 1;

                                newBubble = ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY - 1];
                            }
                        }
                        else if (newBubbleEle.gridY > 0 && ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY - 1] == null)
                        {
                            ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY - 1] = Instantiate(Res.GameObjects["Bubble"]);
                            gameObjContainer.AddGo(ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY - 1], (newBubbleEle.newGridX + 1) + "_" + (newBubbleEle.gridY - 1));

                            ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY - 1].GetComponent<BubbleEle>().Initialize(newBubbleEle.gridX + 1, newBubbleEle.gridY - 1, checkBubble.GetComponent<BubbleEle>().kind);
                            ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY - 1].GetComponent<BubbleEle>().newGridX = newBubbleEle.newGridX + 1;

                            newBubble = ExsitBubble[newBubbleEle.newGridX + 1][newBubbleEle.gridY - 1];
                        }
                    }
                    else if (newBubbleEle.gridY < GRID_X_SIZE - 1 && ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY + 1] == null)
                    {
                        ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY + 1] = Instantiate(Res.GameObjects["Bubble"]);
                        gameObjContainer.AddGo(ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY + 1], newBubbleEle.newGridX + "_" + (newBubbleEle.gridY + 1));

                        ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY + 1].GetComponent<BubbleEle>().Initialize(newBubbleEle.gridX, newBubbleEle.gridY + 1, checkBubble.GetComponent<BubbleEle>().kind);
                        ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY + 1].GetComponent<BubbleEle>().newGridX = newBubbleEle.newGridX;

                        newBubble = ExsitBubble[newBubbleEle.newGridX][newBubbleEle.gridY + 1];
                    }
                    break;
            }

            if (newBubble != null)
                newBubble.GetComponent<BubbleEle>().SetIntialPosition();
        }
    }
}
