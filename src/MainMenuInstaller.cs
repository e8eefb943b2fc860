/*
 * Binds the main menu's services as scene singletons; the serialized mixer is passed to
 * AudioManager's constructor.
 */
using UnityEngine;
using UnityEngine.Audio;
using Zenject;

public class MainMenuInstaller : MonoInstaller
{
    /// <summary>
    /// This field must be set in the scene; WithArguments supplies it to AudioManager by type.
    /// </summary>
    [SerializeField] private AudioMixer audioMixer;

    public override void InstallBindings()
    {
        Container.Bind<UIManager>().AsSingle();
        Container.BindInterfacesAndSelfTo<PlayerInfo>().AsSingle();
        Container.BindInterfacesAndSelfTo<LevelManager>().AsSingle();
        Container.Bind<AuthManager>().AsSingle();
        Container.Bind<DatabaseManager>().AsSingle();
        Container.Bind<AdsManager>().AsSingle();
        Container.Bind<AudioManager>().AsSingle().WithArguments(audioMixer);
    }
}
