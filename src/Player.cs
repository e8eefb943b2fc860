/*
 * Moves the player along a path drawn by dragging from it. A press on the Player layer starts
 * detection; each Update then raycasts the pointer and appends Cells to _path while MarkersManager
 * draws arrows, and a release or leaving the cells starts the walk. The walk tweens to _path[0]
 * one cell at a time, drops each reached cell and its marker, and asks ItemsManager for an item
 * there. Pause and game-over events from EventsManager freeze the tweens, and a Bullet contact
 * kills the player unless the shield is active.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Zenject;

public class Player : MonoBehaviour
{
    public class Factory : Factory<Vector3, Quaternion, Transform, Player>
    {
    }

    [Inject] private ItemsManager _itemsManager;
    [Inject] private MarkersManager _markersManager;
    [Inject] private IGameManager _gameManager;

    /// <summary>
    /// Speed in world units per second; a sprint replaces _playerSpeed, and DeactivateSprint
    /// restores this value.
    /// </summary>
    private readonly float _defaultPlayerSpeed = 4f;
    private Transform _transform;
    private Animator _animator;
    private AudioSource _audioSource;

    private bool _detectInput;
    /// <summary>
    /// _canInput gates both input calls: it is false until UnlockMovement or UnpauseInput sets it,
    /// and during a walk until StopMovement runs.
    /// </summary>
    private bool _canInput;

    private Cell _currentCell;
    /// <summary>
    /// _lastCell keeps a cell from being added again every frame while the pointer rests on it.
    /// </summary>
    private Cell _lastCell;

    private Camera _mainCamera;

    private List<Cell> _path;

    private float _playerSpeed;

    /// <summary>
    /// Vector2.zero means no teleport is pending.
    /// </summary>
    private Vector2 _teleportDestination;

    private bool _isPaused;
    private bool _isGameOver;

    private bool _isShieldActive;

    [SerializeField] private AudioClip powerupActivated;
    [SerializeField] private AudioClip powerupDeactivated;

    private TweenCallback _animationCallback;

    #region Monobehaviour

    private void Awake()
    {
        _animator = GetComponent<Animator>();
        _audioSource = GetComponent<AudioSource>();

        _detectInput = false;
        _canInput = false;

        _currentCell = null;
        _lastCell = null;

        _mainCamera = Camera.main;

        _path = new List<Cell>();

        _playerSpeed = _defaultPlayerSpeed;

        _teleportDestination = Vector2.zero;

        // Starting paused keeps Update and input idle until UnlockMovement runs.
        _isPaused = true;
        _isGameOver = false;
    }

    private void Update()
    {
        if (_detectInput && !_isPaused && !_isGameOver)
        {
            CellDetection();
        }
    }

    private void OnEnable()
    {
        // Paired with the removals in OnDisable, so a disabled player receives no events.
        EventsManager.AddListener<IGameOver>(OnGameOver);
        EventsManager.AddListener<IPauseGame>(OnPauseGame);
    }

    private void OnDisable()
    {
        EventsManager.RemoveListener<IGameOver>(OnGameOver);
        EventsManager.RemoveListener<IPauseGame>(OnPauseGame);
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        if (col.transform.CompareTag("Bullet"))
        {
            // The bullet is stopped before the shield check, so a shielded player still absorbs
            // it.
            col.gameObject.GetComponent<Bullet>().Hit();

            if (!_isShieldActive)
            {
                StartDeathAnimation();
            }
        }
    }

    [Inject]
    public void Construct(Vector3 pos, Quaternion quaternion, Transform parent)
    {
        _transform = transform;

        _transform.position = pos;
        _transform.rotation = quaternion;
        _transform.parent = parent;
    }

    #endregion

    #region Inputs

    public void InputDown()
    {
        if (!_canInput) return;

        // A drag starts only when the press lands on the player itself.
        if (CheckPlayer() && !_isPaused && !_isGameOver)
        {
            StartDetection();
        }
    }

    public void InputUp()
    {
        if (!_canInput) return;

        if (_detectInput && !_isPaused && !_isGameOver)
        {
            StopDetection();
            StartMovement();
        }
    }

    public void PauseInput()
    {
        _canInput = false;
    }

    public void UnpauseInput()
    {
        _canInput = true;
    }

    private void StartDetection()
    {
        _detectInput = true;
    }

    private void StopDetection()
    {
        _detectInput = false;
        _currentCell = null;
        _lastCell = null;
    }

    private void CellDetection()
    {
        var mousePos = _mainCamera.ScreenToWorldPoint(Input.mousePosition);

        // With a zero direction the cast tests only what lies under the pointer; Wall, Box and
        // Hole are in the mask so that a hit on them counts as leaving the cells.
        var mask = LayerMask.GetMask("Cell", "Wall", "Box", "Hole");
        var hit = Physics2D.Raycast(mousePos, Vector2.zero, 10f, mask);

        if (hit && hit.transform.CompareTag("Cell"))
        {
            _currentCell = hit.transform.GetComponent<Cell>();

            if (_currentCell != null && _currentCell != _lastCell)
            {
                AddNewCell(_currentCell);
                _lastCell = _currentCell;
            }
        }
        else
        {
            // Dragging off the cells acts as a release, so the walk starts with the path drawn so
            // far.
            InputUp();
        }
    }

    private bool CheckPlayer()
    {
        var mousePos = _mainCamera.ScreenToWorldPoint(Input.mousePosition);

        var mask = LayerMask.GetMask("Player");
        var hit = Physics2D.Raycast(mousePos, Vector2.zero, 10f, mask);

        return hit;
    }

    #endregion

    #region Movement

    public void UnlockMovement()
    {
        _canInput = true;
        _isPaused = false;
    }

    private void StartMovement()
    {
        // The first drawn cell is removed below, so a path needs at least two cells to leave a
        // target.
        if (_path.Count <= 1 || _isGameOver) return;

        _canInput = false;

        // The goal marker goes on the last cell; for example, path A,B,C puts it on C, drops A and
        // tweens toward B.
        _markersManager.CreateMarker(_path[_path.Count - 1].transform.position, Quaternion.identity, true);
        RemoveCell(0);

        StartMoveAnimation();
        MovePlayer();
    }

    private void StopMovement()
    {
        _canInput = true;

        // Killing the tween stops a pending OnCompleteCell from firing after the path is cleared.
        _transform.DOKill();

        _markersManager.DestroyAllMarkers();
        ClearPath();
    }

    private void PauseMovement()
    {
        _transform.DOPause();
    }

    private void UnpauseMovement()
    {
        _transform.DOPlay();
    }

    private float CalculateMovementDuration()
    {
        // Duration is distance divided by speed: a 1-unit step at the default 4 takes 0.25 s, so a
        // sprint shortens each step.
        return Vector3.Distance(_transform.position, _path[0].transform.position) / _playerSpeed;
    }

    private void CalculatePlayerDirection()
    {
        var destination = _path[0].transform.position;
        var direction = Vector3.Normalize(destination - _transform.position);

        SetAnimationDirection(direction);
    }

    private void OnCompleteCell()
    {
        RemoveCell(0);

        if (_path.Count <= 0)
        {
            StopMovement();
            StopMoveAnimation();

            ClearPath();
        }
        else
        {
            MovePlayer();
        }

        // Items are checked at every reached cell; an interaction pauses the tween until
        // StopInteractionAnimation or EndInteractionAnimation resumes it.
        if (_itemsManager.CheckItems(_transform.position))
        {
            StartInteractionAnimation();
        }
    }

    private void MovePlayer()
    {
        if (_isGameOver || _isPaused) return;

        CalculatePlayerDirection();

        // OnComplete chains to OnCompleteCell, which starts the next step, so the walk is a chain
        // of one tween per cell.
        _transform.DOMove(_path[0].transform.position, CalculateMovementDuration())
            .SetEase(Ease.Linear)
            .OnComplete(OnCompleteCell);
    }

    #endregion

    #region Animations

    public void StartTeleport(Vector2 destination)
    {
        StartTeleportAnimation();
        // StartTeleportAnimation has already stopped the walk; TeleportPlayer applies the
        // destination later.
        _teleportDestination = destination;
    }

    public void TeleportPlayer()
    {
        if (_teleportDestination != Vector2.zero)
        {
            _transform.position = _teleportDestination;
            // Reset so that a repeated call does nothing until a new teleport starts.
            _teleportDestination = Vector2.zero;
        }
    }

    private void PausePlayer()
    {
        PauseMovement();
        PauseAnimation();
    }

    private void UnpausePlayer()
    {
        UnpauseMovement();
        // PauseAnimation reads _isPaused, which is false here, so this call turns the animator
        // back on.
        PauseAnimation();
    }

    private void StartMoveAnimation()
    {
        _animator.SetBool("Move", true);
    }

    private void StopMoveAnimation()
    {
        _animator.SetBool("Move", false);
    }

    private void SetAnimationDirection(Vector2 direction)
    {
        _animator.SetFloat("Horizontal", direction.x);
        _animator.SetFloat("Vertical", direction.y);
    }

    private void StartTeleportAnimation()
    {
        StopMovement();
        _animator.SetTrigger("Teleport");
    }

    private void StartInteractionAnimation()
    {
        _animator.SetTrigger("Interact");
        PauseMovement();
    }

    public void StopInteractionAnimation()
    {
        UnpauseMovement();
    }

    private void EndInteractionAnimation()
    {
        UnpauseMovement();
    }

    private void PauseAnimation()
    {
        _animator.enabled = !_isPaused;
    }

    private void StartDeathAnimation()
    {
        _animator.SetTrigger("Death");
        // Reports a lost game at once; the cinematic waits for EndDeathAnimation.
        _gameManager.GameOver(false);
    }

    private void EndDeathAnimation()
    {
        _gameManager.StartGameOverCinematic();
    }

    public void PowerupAnimation(PowerupType type)
    {
        switch (type)
        {
            case PowerupType.Shield:
                _animator.SetTrigger("Shield");
                break;

            case PowerupType.EMP:
                _animator.SetTrigger("Emp");
                break;
        }
    }

    public void WaitForEMPAnimation(TweenCallback callback)
    {
        _animationCallback = callback;
    }

    /// <summary>
    /// Runs the callback stored by WaitForEMPAnimation, if there is one.
    /// </summary>
    private void EndEMPAnimation()
    {
        _animationCallback?.Invoke();
    }

    #endregion

    #region Path

    private void AddNewCell(Cell cell)
    {
        if (_path.Contains(cell))
        {
            // Going back onto a drawn cell cuts the path: with A,B,C,D and B again, D and C are
            // removed, leaving A,B, and B's arrow marker goes because B is now the end.
            var cellIndex = _path.IndexOf(cell);

            // Removing from the end keeps the lower indices valid during the loop.
            for (var i = _path.Count - 1; i > cellIndex; i--)
            {
                RemoveCell(i);
            }

            _markersManager.DestroyMarker(cellIndex);
        }
        else
        {
            _path.Add(cell);

            if (_path.Count >= 2)
            {
                // The arrow sits on the previous cell and points toward the new one; markers are
                // later removed by the same index as their cell.
                var cellIndex = _path.Count - 2;

                _markersManager.CreateMarker(_path[cellIndex].transform.position,
                    CalculateArrowDirection(cellIndex + 1),
                    false);
            }
        }
    }

    private void RemoveCell(int cellIndex)
    {
        _path.RemoveAt(cellIndex);

        _markersManager.DestroyMarker(cellIndex);
    }

    private void ClearPath()
    {
        _path.Clear();
        _markersManager.ClearMarkers();
    }

    private Quaternion CalculateArrowDirection(int cellIndex)
    {
        var vectorArrow = _path[cellIndex].transform.position - _path[cellIndex - 1].transform.position;
        vectorArrow.Normalize();

        // Atan2 measures the angle from +x, and subtracting 90 turns a step up into 0° and a step
        // right into -90°.
        var angleZ = Mathf.Atan2(vectorArrow.y, vectorArrow.x) * Mathf.Rad2Deg - 90;

        return Quaternion.Euler(0, 0, angleZ);
    }

    #endregion

    #region Powerups

    public void ActivateShield()
    {
        _isShieldActive = true;
        PlayPowerupActivated();
    }

    public void DeactivateShield()
    {
        _isShieldActive = false;
        PlayPowerupDeactivated();
    }

    public void ActivateSprint(float playerSpeed)
    {
        _playerSpeed = playerSpeed;
        PlayPowerupActivated();
    }

    public void DeactivateSprint()
    {
        _playerSpeed = _defaultPlayerSpeed;
        PlayPowerupDeactivated();
    }

    private void PlayPowerupActivated()
    {
        _audioSource.PlayOneShot(powerupActivated);
    }

    private void PlayPowerupDeactivated()
    {
        _audioSource.PlayOneShot(powerupDeactivated);
    }

    #endregion

    #region Events

    private void OnGameOver(object sender, object args)
    {
        // The event argument is the win flag; a game over ends play either way.
        _isGameOver = true;
        // Only the tween is paused; the animator keeps running.
        PauseMovement();
    }

    private void OnPauseGame(object sender, object args)
    {
        // The pause event's argument is the paused flag.
        _isPaused = (bool)args;

        if (_isPaused)
        {
            PausePlayer();
        }
        else
        {
            UnpausePlayer();
        }
    }

    #endregion
}
