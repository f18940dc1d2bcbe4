/*
 * Runs a sliding-block puzzle on a row-major grid: GameMap has row*col cells, a piece covering
 * several cells appears in each of them, and null marks an empty cell. A click on a piece focuses
 * it and works out which directions are open. With exactly one open direction it slides at once;
 * otherwise it shows the arrow children, and a later arrow click slides the focused piece. Moving
 * tweens the piece, rewrites its cells, waits for the tween and then re-shows the arrows for the
 * new position.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

public class HuaRongDaoClickAction : NodeClickAction
{
    public List<GameObject> GameMap;
    public int col;
    public int row;
    public float MovingDistance;
    /// <summary>
    /// Milliseconds: divided by 1000 for the tween and passed as-is to Task.Delay.
    /// </summary>
    public int MovingDuration;
    public Transform Arrows;
    void Start()
    {
        Arrows.gameObject.SetActive(false);
    }

    GameObject focusGo;
    public override async Task NodeClick(GameObject clickedGO)
    {
        // Arrow children 0 to 3 mean up, right, down and left; each one hides the arrows and
        // slides focusGo without the completion check.
        if (clickedGO == Arrows.transform.GetChild(0).gameObject)
        {
            Arrows.gameObject.SetActive(false);
            await Moving(0, false);
            return;
        }
        if (clickedGO == Arrows.transform.GetChild(1).gameObject)
        {
            Arrows.gameObject.SetActive(false);
            await Moving(1, false);
            return;
        }
        if (clickedGO == Arrows.transform.GetChild(2).gameObject)
        {
            Arrows.gameObject.SetActive(false);
            await Moving(2, false);
            return;
        }
        if (clickedGO == Arrows.transform.GetChild(3).gameObject)
        {
            Arrows.gameObject.SetActive(false);
            await Moving(3, false);
            return;
        }

        if (clickedGO != focusGo)
        {
            focusGo = clickedGO;
            Arrows.gameObject.SetActive(false);
        }

        var indexes = new List<int>();

        for (int i = 0; i < GameMap.Count; i++)
        {
            if (GameMap[i] == clickedGO) indexes.Add(i);
        }

        var validArrows = new List<int>();
        //0，1，2，3分别为上右下左
        if (indexes.All(n => n >= col && (GameMap[n - col] == null || GameMap[n - col] == clickedGO)))
        {
            validArrows.Add(0);
        }
        if (indexes.All(n => n % col < col - 1 && (GameMap[n + 1] == null || GameMap[n + 1] == clickedGO)))
        {
            validArrows.Add(1);
        }
        if (indexes.All(n => n < row * col - col && (GameMap[n + col] == null || GameMap[n + col] == clickedGO)))
        {
            validArrows.Add(2);
        }
        if (indexes.All(n => n % col > 0 && (GameMap[n - 1] == null || GameMap[n - 1] == clickedGO)))
        {
            validArrows.Add(3);
        }

        // With one open direction the piece slides immediately. With several, the arrows sit on
        // the piece with only the open ones active. With none, nothing is shown.
        if (validArrows.Count == 1)
        {
            await Moving(validArrows[0], false);
        }
        else if (validArrows.Count > 1)
        {
            Arrows.gameObject.SetActive(true);
            Arrows.localPosition = clickedGO.transform.localPosition;
            for (int i = 0; i < Arrows.childCount; i++)
            {
                Arrows.GetChild(i).gameObject.SetActive(validArrows.Contains(i));
            }
        }
    }


    /// <summary>
    /// Slides focusGo one cell in dir. The tween is started before GameMap changes, so the grid is
    /// already updated while the piece is still animating.
    /// </summary>
    public async Task Moving(int dir, bool checkCompletion = true)
    {
        var indexes = new List<int>();
        for (int i = 0; i < GameMap.Count; i++)
        {
            if (GameMap[i] == focusGo) indexes.Add(i);
        }

        // Copy of the grid from before the move, so the covered-cell test reads the old layout
        // rather than cells already rewritten earlier in this loop.
        var goList = GameMap.ToList();

        switch (dir)
        {
            case 0:
                {
                    focusGo.transform.DOLocalMoveY(focusGo.transform.localPosition.y + MovingDistance, MovingDuration / 1000f).SetEase(Ease.Linear);
                    // Each cell's neighbour in the move direction receives the piece. A cell is
                    // cleared only if the cell behind it was not part of the piece, since
                    // otherwise the trailing part moves into it. Example with col 4 and a vertical
                    // piece at 5 and 9 moving up: cell 5 keeps the piece because 9 held it, and
                    // cell 1 gains it. Cell 9 is cleared because 13 did not hold it, so the piece
                    // ends at 1 and 5.
                    foreach (var item in indexes)
                    {
                        if (item >= row * col - col || goList[item + col] != focusGo)
                        {
                            GameMap[item] = null;
                        }
                        GameMap[item - col] = focusGo;
                    }
                    break;
                }
            case 1:
                {
                    focusGo.transform.DOLocalMoveX(focusGo.transform.localPosition.x + MovingDistance, MovingDuration / 1000f).SetEase(Ease.Linear);
                    foreach (var item in indexes)
                    {
                        if (item % col == 0 || goList[item - 1] != focusGo)
                        {
                            GameMap[item] = null;
                        }
                        GameMap[item + 1] = focusGo;
                    }
                    break;
                }
            case 2:
                {
                    focusGo.transform.DOLocalMoveY(focusGo.transform.localPosition.y - MovingDistance, MovingDuration / 1000f).SetEase(Ease.Linear);
                    foreach (var item in indexes)
                    {
                        if (item < col || goList[item - col] != focusGo)
                        {
                            GameMap[item] = null;
                        }
                        GameMap[item + col] = focusGo;
                    }
                    break;
                }
            case 3:
                {
                    focusGo.transform.DOLocalMoveX(focusGo.transform.localPosition.x - MovingDistance, MovingDuration / 1000f).SetEase(Ease.Linear);
                    foreach (var item in indexes)
                    {
                        if (item % col == col - 1 || goList[item + 1] != focusGo)
                        {
                            GameMap[item] = null;
                        }
                        GameMap[item - 1] = focusGo;
                    }
                    break;
                }
        }

        // Same MovingDuration as the tween, so the arrows appear after the piece stops.
        await Task.Delay(MovingDuration);
        var clickedGO = focusGo;
        var validIndexes = new List<int>();
        for (int i = 0; i < GameMap.Count; i++)
        {
            if (GameMap[i] == clickedGO) validIndexes.Add(i);
        }

        var validArrows = new List<int>();
        //0，1，2，3分别为上右下左
        if (validIndexes.All(n => n >= col && (GameMap[n - col] == null || GameMap[n - col] == clickedGO)))
        {
            validArrows.Add(0);
        }
        if (validIndexes.All(n => n % col < col - 1 && (GameMap[n + 1] == null || GameMap[n + 1] == clickedGO)))
        {
            validArrows.Add(1);
        }
        if (validIndexes.All(n => n < row * col - col && (GameMap[n + col] == null || GameMap[n + col] == clickedGO)))
        {
            validArrows.Add(2);
        }
        if (validIndexes.All(n => n % col > 0 && (GameMap[n - 1] == null || GameMap[n - 1] == clickedGO)))
        {
            validArrows.Add(3);
        }

        // Unlike NodeClick, a single open direction is shown as an arrow rather than taken, so one
        // slide never triggers another.
        if (validArrows.Count >= 1)
        {
            Arrows.gameObject.SetActive(true);
            Arrows.localPosition = clickedGO.transform.localPosition;
            for (int i = 0; i < Arrows.childCount; i++)
            {
                Arrows.GetChild(i).gameObject.SetActive(validArrows.Contains(i));
            }
        }
        // NodeClick passes false on every call, so this runs only for callers that keep the
        // default.
        if (checkCompletion)
        {
            await controller.CheckCompletion();
        }
    }
}
