using TellaDor.Installers;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

/// <summary>
/// The menu scene, loaded again when an exercise ends: its scene context runs the menu scene
/// installer.
/// </summary>
[SceneBuilder("MenuScene")]
public class MenuScene : ISceneBuilder
{
    public void Build(Scene scene)
    {
        SceneContext.Create(new GameObject("SceneInstallers").AddComponent<MenuSceneInstaller>());
    }
}
