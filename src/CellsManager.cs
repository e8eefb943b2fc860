/*
 * Builds the board at construction time. A Cell.Factory fills a 16×7 grid, and one extra cell is
 * placed under the object tagged GameOverTarget. All cells are parented to one new container. Only
 * the grid cells are kept in _cells.
 */
using UnityEngine;

public class CellsManager 
{

    private readonly Cell.Factory _cellsFactory;

    private Transform[,] _cells;
    private Transform _cellsContainer;
    private GameObject _gameOverCell;

    private int _columns = 16;
    private int _rows = 7;
    private float _delta = 1f;
    private Vector2 _initialPosition = new Vector2(-7.5f, -3.5f);

    public CellsManager(Cell.Factory cellsFactory)
    {
        _cellsFactory = cellsFactory;

        CreateCells();
        CreateGameOverCell();
    }

    /// <summary>
    /// Cell (x, y) is placed at (-7.5 + x, -3.5 + y, 0.1). For example, x runs 0..15, giving
    /// -7.5..7.5, and y runs 0..6, giving -3.5..2.5.
    /// </summary>
    private void CreateCells()
    {
        _cells = new Transform[_columns, _rows];
        _cellsContainer = new GameObject("Cells Container").transform;

        for (int x = 0; x < _columns; x++)
        {
            for (int y = 0; y < _rows; y++)
            {
                _cells[x, y] = _cellsFactory.Create(new Vector3(_initialPosition.x + _delta * x, _initialPosition.y + _delta * y, 0.1f), Quaternion.identity, _cellsContainer).transform;
            }
        }
    }

    private void CreateGameOverCell()
    {
        // An object tagged GameOverTarget must exist when the constructor runs, because its
        // position is read on the next line.
        _gameOverCell = GameObject.FindGameObjectWithTag("GameOverTarget");

        Vector3 position = _gameOverCell.transform.position;
        // This uses the same 0.1 z offset as the grid cells.
        position.z += 0.1f;

        _cellsFactory.Create(position, Quaternion.identity, _cellsContainer);
    }
}
