/*
 * Level-selection pager over a row of world panels, one visible at a time, with a page Toggle per
 * world. NextWorld and PreviousWorld queue moves in _goRight and _goLeft; only one slide runs at a
 * time, guarded by _canTween, and each finished fade-in continues any queued move. On Start,
 * levels unlock in order up to the player's progression.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class LevelSelectionScreen : GUIScreen
{
    [Inject] private PlayerInfo _playerInfo;

    [SerializeField] private RectTransform[] worlds;
    [SerializeField] private Toggle[] pages;

    [SerializeField] private Ease moveEase;
    [SerializeField] private float moveDuration;
    [SerializeField] private float fadeDuration;
    
    private int _currentWorld;
    /// <summary>
    /// False while a slide or fade is running; MoveRight and MoveLeft do nothing until
    /// OnCompleteShow sets it back.
    /// </summary>
    private bool _canTween;

    private ToggleGroup _pagesGroup;

    private int _goRight;
    private int _goLeft;
    
    private void Awake()
    {
        base.Awake();

        _currentWorld = 0;
        _canTween = true;

        _goLeft = 0;
        _goRight = 0;

        ActivateCurrentWorld();
    }
    
    private void Start()
    {
        SetUnlockLevels();       
    }

    public void NextWorld()
    {
        // Caps queued moves at the last world: with 3 worlds, two quick taps from world 0 give
        // _goRight 2, and a third tap adds nothing.
        if (_goRight + _currentWorld < worlds.Length - 1)
        {
            _goRight++;
        }

        // If a tween is already running this call is ignored and OnCompleteShow picks up the
        // queued move.
        MoveRight();
    }

    public void PreviousWorld()
    {
        if (_currentWorld - _goLeft > 0)
        {
            _goLeft++;
        }

        MoveLeft();
    }

    private void MoveRight()
    {
        if (_currentWorld < worlds.Length - 1 && _canTween)
        {
            _canTween = false;

            worlds[_currentWorld].DOAnchorPosX(-265, moveDuration)
                .OnComplete(OnCompleteNextWorld);
        }
    }

    private void MoveLeft()
    {
        if (_currentWorld > 0 && _canTween)
        {
            _canTween = false;
            
            worlds[_currentWorld].DOAnchorPosX(265, moveDuration)
                .OnComplete(OnCompletePreviousWorld);
        }
    }

    private void SetUnlockLevels()
    {
        int unlockLevels = _playerInfo.GetLevelProgression();
        
        for (int j = 0; j < worlds.Length; j++)
        {
            // Each world is expected to hold six Level children in order, level number being j * 6
            // + i + 1; for example progression 8 unlocks all six of world 0 and the first two of
            // world 1, then returns at the first locked level.
            for (int i = 0; i < 6; i++)
            {
                if (j * 6 + (i + 1) <= unlockLevels)
                {
                    worlds[j].transform.GetChild(i).GetComponent<Level>().UnlockLevel();
                }
                else
                {
                    return;
                }
            }
        }
    }

    private void OnCompleteNextWorld()
    {
        _goRight--;

        DeactivateCurrentWorld();
        
        // The outgoing world is hidden and moved back to x 0 so it is in place when it is shown
        // again.
        worlds[_currentWorld].anchoredPosition = Vector2.zero;
        _currentWorld++;

        pages[_currentWorld].isOn = true;

        worlds[_currentWorld].GetComponent<CanvasGroup>().DOFade(1f, fadeDuration)
            .OnComplete(OnCompleteShow)
            .SetEase(moveEase);
    }

    private void OnCompletePreviousWorld()
    {
        _goLeft--;

        DeactivateCurrentWorld();

        worlds[_currentWorld].anchoredPosition = Vector2.zero;
        _currentWorld--;

        pages[_currentWorld].isOn = true;


        worlds[_currentWorld].GetComponent<CanvasGroup>().DOFade(1f, fadeDuration)
            .OnComplete(OnCompleteShow)
            .SetEase(moveEase);
    }

    private void OnCompleteShow()
    {
        ActivateCurrentWorld();
        _canTween = true;

        if (_goRight > 0)
        {
            MoveRight();
        }
        else if (_goLeft > 0)
        {
            MoveLeft();
        }
    }

    private void ActivateCurrentWorld()
    {
        CanvasGroup newWorld = worlds[_currentWorld].GetComponent<CanvasGroup>();

        newWorld.alpha = 1f;
        newWorld.blocksRaycasts = true;
    }

    private void DeactivateCurrentWorld()
    {
        CanvasGroup currentWorld = worlds[_currentWorld].GetComponent<CanvasGroup>();

        currentWorld.alpha = 0f;
        currentWorld.blocksRaycasts = false;
    }
    
    public override void Hide(){}

    public override void Show(){}
}
