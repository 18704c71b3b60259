using System.Linq;
using TellaDor.Configuration;
using TellaDor.Installers;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

/// <summary>
/// The exercise scene the menu loads: its scene context runs the exercise scene installer; the
/// scene's test parameters (read in Debug mode) are the exercise parameters chosen in the menu.
/// </summary>
[SceneBuilder("SimulationScene")]
public class SimulationScene : ISceneBuilder
{
    public void Build(Scene scene)
    {
        var installer = new GameObject("SceneInstallers").AddComponent<SceneInstaller>();
        installer.testParameters = ProjectContext.Instance.Container.Resolve<IContextService>().OriginalExerciseParameteres
            .Select(p => new Param { key = p.Key, value = p.Value }).ToList();
        SceneContext.Create(installer);
    }
}
