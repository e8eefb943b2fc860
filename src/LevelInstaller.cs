/*
 * Installs a level's services as scene singletons, plus five factories that instantiate the
 * serialized prefabs. CellsManager is created at install time even if nothing injects it.
 * BindGameManager runs last and is virtual, so a derived installer can replace the game manager
 * and its helpers while keeping every other binding.
 */
using UnityEngine;
using Zenject;

public class LevelInstaller : MonoInstaller
{
    [Header("Prefabs")]
    [SerializeField] private GameObject playerPrefab;
    [SerializeField] private GameObject enemyPrefab;
    [SerializeField] private GameObject bulletPrefab;
    [SerializeField] private GameObject cellPrefab;
    [SerializeField] private GameObject markerPrefab;

    public override void InstallBindings()
    {
        Container.Bind<UIManager>().AsSingle();
        Container.BindInterfacesAndSelfTo<PlayerInfo>().AsSingle();
        Container.BindInterfacesAndSelfTo<LevelManager>().AsSingle();
        // The player spawns on Initialize, before the game manager starts the level.
        Container.BindInterfacesAndSelfTo<PlayerManager>().AsSingle();
        Container.BindInterfacesAndSelfTo<EnemyManager>().AsSingle();
        Container.Bind<ItemsManager>().AsSingle();
        Container.Bind<MarkersManager>().AsSingle();
        Container.Bind<DoorsManager>().AsSingle();
        Container.Bind<CellsManager>().AsSingle().NonLazy();

        // Create(position, rotation, parent) instantiates the prefab under the parent and returns
        // its component, as MarkersManager does with its container.
        Container.BindFactory<Vector3, Quaternion, Transform, Player, Player.Factory>().FromComponentInNewPrefab(playerPrefab);
        Container.BindFactory<Vector3, Quaternion, Transform, Enemy, Enemy.Factory>().FromComponentInNewPrefab(enemyPrefab);
        Container.BindFactory<Vector3, Quaternion, Transform, Bullet, Bullet.Factory>().FromComponentInNewPrefab(bulletPrefab);
        Container.BindFactory<Vector3, Quaternion, Transform, Cell, Cell.Factory>().FromComponentInNewPrefab(cellPrefab);
        Container.BindFactory<Vector3, Quaternion, Transform, Marker, Marker.Factory>().FromComponentInNewPrefab(markerPrefab);

        BindGameManager();
    }

    protected virtual void BindGameManager()
    {
        // Binding the interfaces also registers GameManager as IInitializable, so Zenject calls
        // its Initialize at scene start.
        Container.BindInterfacesAndSelfTo<GameManager>().AsSingle();
        Container.Bind<CinematicManager>().AsSingle();
        Container.Bind<PowerupsManager>().AsSingle();
    }
}
