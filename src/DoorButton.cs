/*
 * One-shot item: the first Interact plays the pressed animation and sound, then opens a random
 * door through the injected DoorsManager.
 */
using UnityEngine;
using Zenject;

public class DoorButton : Item
{
    private Animator _animator;
    private AudioSource _audioSource;

    [Inject] private DoorsManager _doorsManager;

    private bool _wasCollected;

    private void Awake()
    {
        _animator = GetComponent<Animator>();
        _audioSource = GetComponent<AudioSource>();

        _wasCollected = false;
    }

    public override void Interact()
    {
        if (_wasCollected) return;
        
        _wasCollected = true;
        _animator.SetBool("Pressed", true);
        _audioSource.Play();
        // The door opens only after a delay equal to the clip length, so it opens once the sound
        // has finished.
        Invoke(nameof(OpenRandomDoor), _audioSource.clip.length);
    }

    public override bool IsOver(Vector3 pos)
    {
        return Vector3.Distance(pos, transform.position) < _minDistance;
    }

    private void OpenRandomDoor()
    {
        _doorsManager.OpenRandomDoor();
    }
}
