/*
 * Drives one enemy that a Zenject factory places with a position, rotation and parent, then keeps
 * idle until callers unlock movement and shooting. Once it can move, each physics step tweens its
 * x toward the player's. Shooting raises the animator's Shoot flag, and bullets made through the
 * bullet factory are kept in a list so a game pause can reach them. EMP calls and the global pause
 * and game-over events stop the tweens and freeze or resume the animator.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

public class Enemy : MonoBehaviour {

    [Inject] private readonly Bullet.Factory _bulletFactory;
    [Inject] private PlayerManager _playerManager;

    [SerializeField] private AudioClip audioClip;

    private Transform _transform;
    private Animator _animator;
    private Transform _bulletSpawnPos;
    private Transform _bulletContainer;

    private AudioSource _audioSource;

    private bool _canShoot;
    private bool _canMove;
    /// <summary>
    /// Set only by UnlockEnemyMovement, so UnpauseEnemy can tell an enemy that never started from
    /// one that was paused.
    /// </summary>
    private bool _isUnlocked;

    private List<Bullet> _bullets;

    private void FixedUpdate() {
        if (_canMove) {
            EnemyMovement();
        }
    }

    private void OnEnable() {
        EventsManager.AddListener<IGameOver>(OnGameOver);
        EventsManager.AddListener<IPauseGame>(OnPauseGame);
    }

    private void OnDisable() {
        EventsManager.RemoveListener<IGameOver>(OnGameOver);
        EventsManager.RemoveListener<IPauseGame>(OnPauseGame);
    }

    /// <summary>
    /// Zenject calls this with the factory's arguments, so these fields are ready only after
    /// Create. Movement and shooting start disabled.
    /// </summary>
    [Inject]
    public void Construct(Vector3 pos, Quaternion quaternion, Transform parent) {
        _animator = GetComponent<Animator>();
        _audioSource = GetComponent<AudioSource>();
        // The first child marks where bullets leave the enemy.
        _bulletSpawnPos = transform.GetChild(0);
        // The new object sits at the scene root, not under the enemy.
        _bulletContainer = new GameObject("Bullet Container").transform;
        _transform = transform;

        _transform.position = pos;
        _transform.rotation = quaternion;
        _transform.parent = parent;

        _canShoot = false;
        _canMove = false;

        _bullets = new List<Bullet>();
    }

    public void UnlockEnemyMovement() {
        _isUnlocked = true;
        _canMove = true;
    }

    public void UnlockEnemyShooting() {
        _canShoot = true;
        Shoot();
    }

    public void PowerupAnimation(PowerupType type) {
        _animator.SetBool("EMP", true);
    }

    public void ActivateEMP() {
        PauseEnemyMovement();
    }

    public void DeactivateEMP() {
        Shoot();
        _animator.SetBool("EMP", false);
        UnpauseEnemyMovement();
    }

    private void EnemyMovement() {
        if (!_canMove) return;
        // Each call starts a 10-second OutExpo tween to the player's current x. DOKill in
        // PauseEnemyMovement stops running tweens on this transform.
        _transform.DOMoveX(_playerManager.GetPlayer().transform.position.x, 10f).SetEase(Ease.OutExpo);
    }

    private void SpawnBullet() {
        _audioSource.PlayOneShot(audioClip);
        var bullet = _bulletFactory.Create(_bulletSpawnPos.position, Quaternion.identity, _bulletContainer);
        bullet.Shoot();
        // Kept so PauseBullets can reach it. Entries that compare equal to null, as destroyed
        // Unity objects do, are skipped there.
        _bullets.Add(bullet);
    }

    private void Shoot() {
        if (_canShoot) {
            _animator.SetBool("Shoot", true);
        }
    }

    private void PauseEnemyMovement() {
        _canMove = false;
        _transform.DOKill();
    }

    private void UnpauseEnemyMovement() {
        _canMove = true;
    }
    private void PauseShooting() {
        // Maps _canShoot to animator speed: 1 when shooting is allowed and 0 otherwise, which
        // freezes all of this animator's animation.
        if (_canShoot) {
            _animator.speed = 1f;
        } else {
            _animator.speed = 0f;
        }
    }
    private void PauseEnemy() {
        // PauseShooting only drops the animator speed to 0 because _canShoot is cleared first.
        _canMove = false;
        _canShoot = false;
        PauseShooting();
        PauseEnemyMovement();
    }
    private void UnpauseEnemy() {
        // Before the unlock, pausing only stopped the animator, so only that starts again.
        if (!_isUnlocked) {
            _animator.speed = 1f;
            return;
        }
        _canMove = true;
        _canShoot = true;
        PauseShooting();
        UnpauseEnemyMovement();
    }

    private void PauseBullets(bool isPaused) {
        for (var i = 0; i < _bullets.Count; i++) {
            if(_bullets[i] != null) {
                _bullets[i].PauseBullet(isPaused);
            }
        }
    }

    private void OnGameOver(object sender, object args) {
        PauseEnemy();
    }

    private void OnPauseGame(object sender, object args) {
        // args must be a boxed bool. True pauses the enemy and its bullets, and false resumes
        // both.
        var isPaused = (bool)args;
        if (isPaused) {
            PauseEnemy();
            PauseBullets(isPaused);
        } else {
            UnpauseEnemy();
            PauseBullets(isPaused);
        }
    }

    public class Factory : Factory<Vector3, Quaternion, Transform, Enemy> { }
}
