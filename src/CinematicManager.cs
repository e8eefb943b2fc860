/*
 * Plays the intro Timeline of the scene's PlayableDirector. Before playing, it binds some output
 * tracks to the current enemy and to the player. The callback is called after the director's
 * duration by a DOTween delayed call rather than by a Timeline event. PlayerManager and
 * IEnemyManager arrive by Zenject field injection.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using Zenject;

public class CinematicManager
{
    [Inject]
    private PlayerManager _playerManager;

    [Inject]
    private IEnemyManager _enemyManager;

    private PlayableDirector _playableDirector;
    private TimelineAsset _timeline;

    private float wait;

    public CinematicManager()
    {
        _playableDirector = Object.FindObjectOfType<PlayableDirector>();
        // The duration is read once here, so it reflects the playable asset assigned at
        // construction time.
        wait = (float)_playableDirector.duration;
    }

    public void StartIntroCinematic(TweenCallback callback)
    {
        BindTimelineTracks();

        _playableDirector.Play();
        // The callback fires after wait seconds whether or not the timeline has actually finished.
        DOVirtual.DelayedCall(wait, callback);
    }

    private void BindTimelineTracks() 
    {        
        _timeline = (TimelineAsset)_playableDirector.playableAsset;

        IEnumerator<PlayableBinding> iterator = _timeline.outputs.GetEnumerator();

        Enemy enemy = null;

        TrackAsset trackAsset;

        // Current lags one step behind i, because MoveNext runs at the end of each pass. So i == 2
        // binds the second output, and i == 3 and i == 4 bind the third and fourth. The timeline
        // therefore needs at least four outputs.
        for (int i = 0; i < 5; i++)
        {
            if (i == 2) // ENEMY MOVEMENT TRACK
            {
                enemy = _enemyManager.GetEnemy();
               
                // With no active enemy, that track stays unbound and the loop continues.
                if (enemy != null)
                {
                    trackAsset = (TrackAsset)iterator.Current.sourceObject;                 
                    _playableDirector.SetGenericBinding(trackAsset, enemy.gameObject);
                }
            }
            else if (i == 3 || i == 4) // PLAYER MOVEMENT TRACK
            {
                trackAsset = (TrackAsset)iterator.Current.sourceObject;
                _playableDirector.SetGenericBinding(trackAsset, _playerManager.GetPlayer().gameObject);
            }

            iterator.MoveNext();
        }
    }
}
