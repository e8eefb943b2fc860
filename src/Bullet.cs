/*
 * Projectile created through a Zenject factory, which places it; Shoot then pushes it downward
 * with a single impulse of force. Hitting a Wall, or an outside Hit call, stops it once and fires
 * the Hit animation. PauseBullet freezes it in a coroutine that saves its physics state and
 * restores it on resume, unless it was hit in the meantime.
 */
using System.Collections;
using UnityEngine;
using Zenject;

public class Bullet : MonoBehaviour
{
    public class Factory : Factory<Vector3, Quaternion, Transform, Bullet>
    {
    }

    private Transform _transform;

    private Rigidbody2D _rigidbody;
    private Animator _animator;
    private Collider2D _collider;

    [SerializeField] private float force;

    private bool _hasCollided;
    private bool _isPaused;

    #region Monobehaviour

    /// <summary>
    /// Zenject calls this with the factory's arguments, and the components are cached here, so
    /// Construct must run before Shoot, Hit or any pause.
    /// </summary>
    [Inject]
    public void Construct(Vector3 pos, Quaternion quaternion, Transform parent)
    {
        _rigidbody = GetComponent<Rigidbody2D>();
        _animator = GetComponent<Animator>();
        _collider = GetComponent<Collider2D>();

        _transform = transform;

        _hasCollided = false;
        _isPaused = false;

        _transform.position = pos;
        _transform.rotation = quaternion;
        _transform.parent = parent;
    }

    #endregion

    public void Shoot()
    {
        _rigidbody.AddForce(Vector2.down * force, ForceMode2D.Impulse);
    }

    private void Destroy()
    {
        Destroy(gameObject);
    }

    public void Hit()
    {
        // _hasCollided makes Hit run only once, and disabling the collider stops further collision
        // callbacks.
        if (_hasCollided) return;

        _hasCollided = true;
        _collider.enabled = false;
        
        _animator.SetTrigger("Hit");
        _rigidbody.velocity = Vector2.zero;
        _rigidbody.angularVelocity = 0;
        _rigidbody.Sleep();
    }

    public void PauseBullet(bool isPaused)
    {
        _isPaused = isPaused;

        if (_isPaused)
        {
            // Unpausing only clears the flag; the running coroutine's WaitWhile then lets it
            // resume.
            StartCoroutine(PauseBulletMovement());
        }
    }

    public IEnumerator PauseBulletMovement()
    {
        var oldDrag = _rigidbody.drag;
        var oldMass = _rigidbody.mass;

        var oldSpeed = _rigidbody.velocity;
        var oldRot = _rigidbody.angularVelocity;

        // Being kinematic with zero velocity holds the bullet still; the old values are saved
        // first so they can be put back.
        _rigidbody.isKinematic = true;
        _rigidbody.drag = 0;
        _rigidbody.velocity = Vector2.zero;
        _rigidbody.angularVelocity = 0;

        _animator.speed = 0;

        yield return new WaitWhile(() => _isPaused);

        _animator.speed = 1;

        // A bullet hit during the pause stays stopped instead of getting its saved velocity back.
        if (!_hasCollided)
        {
            _rigidbody.isKinematic = false;
            _rigidbody.drag = oldDrag;
            _rigidbody.mass = oldMass;

            _rigidbody.velocity = oldSpeed;
            _rigidbody.angularVelocity = oldRot;
        }
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        if (col.transform.CompareTag("Wall"))
        {
            Hit();
        }
    }
}
