/*
 * Tutorial hand that fires its Move trigger when a touch begins, but only once the tutorial game
 * manager reports that the game has started.
 */
using UnityEngine;
using Zenject;

public class Hand : MonoBehaviour
{
	[Inject] private TutorialGameManager _gameManager;
	
	private Animator _animator;

	private bool _canMove;

	private void Awake()
	{
		_animator = GetComponent<Animator>();
		_canMove = false;
	}

	private void Update()
	{
		MobileInput();
	}

	private void PCInput()
	{
		if (Input.GetMouseButtonDown(0))
		{
			Move();
		}
	}

	private void MobileInput()
	{
		if (Input.touchCount > 0)
		{
			if (Input.GetTouch(0).phase == TouchPhase.Began)
			{
				Move();
			}
		}
	}

	private void Move()
	{
		// Taps made before the game starts are ignored.
		if (_gameManager.IsGameStarted())
		{
			_animator.SetTrigger("Move");
		}
	}
}
