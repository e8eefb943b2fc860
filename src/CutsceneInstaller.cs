/*
 * Binds the cutscene scene's services: the UI screens, player info, and the loading screen found
 * in the hierarchy.
 */
using Zenject;

public class CutsceneInstaller : MonoInstaller
{
    public override void InstallBindings()
    {
        Container.Bind<UIManager>().AsSingle();
        Container.BindInterfacesAndSelfTo<PlayerInfo>().AsSingle();
        Container.Bind<LoadingScreen>().FromComponentInHierarchy().AsSingle();
    }
}
