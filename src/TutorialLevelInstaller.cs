/// <summary>
/// A level with the tutorial's game manager in place of the cinematic and the HUD.
/// </summary>
public class TutorialLevelInstaller : LevelInstaller
{
    protected override void BindGameManager()
    {
        Container.BindInterfacesAndSelfTo<TutorialGameManager>().AsSingle();
    }
}
