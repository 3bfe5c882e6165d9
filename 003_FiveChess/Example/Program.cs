// The start of the game: this program plays the engine's part and no more. It points Application's
// paths at the shipped StreamingAssets, as the editor would (isEditor), puts Launcher on a new
// GameObject as the launch scene would, and runs frames. Scenes are not part of this build, so the
// start ends where Launcher hands over to the loading screen that the scene would hold.
using System;
using System.IO;
using System.Threading;
using UnityEngine;

string project = AppContext.BaseDirectory;
while (!Directory.Exists(Path.Combine(project, "StreamingAssets")))
{
    project = Path.GetDirectoryName(project);
}
Directory.SetCurrentDirectory(project);
Application.streamingAssetsPath = Path.Combine(project, "StreamingAssets");
Application.persistentDataPath = Application.streamingAssetsPath;
Application.dataPath = project;
Application.isEditor = true;

new GameObject("Launcher").AddComponent<Launcher>();
for (int frame = 0; frame < 30; frame++)
{
    Engine.RunFrame(1f / 30);
    Thread.Sleep(33);
}
