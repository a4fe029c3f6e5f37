using System;
using System.IO;
using UnityEngine;

// The start: `dotnet run --project host [--scene NAME] [commandfile]`.
public static class Program
{
    public static int Main(string[] args)
    {
        string scene = "TitleScreen";
        string file = null;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--scene" && i + 1 < args.Length)
            {
                scene = args[++i];
            }
            else
            {
                file = args[i];
            }
        }

        Engine.SceneBuilder = Scenes.Build;
        // Started straight in the fight: first what Versus on the title does, offline mode and its room.
        if (scene == "Level")
        {
            PhotonNetwork.offlineMode = true;
            PhotonNetwork.CreateRoom("offline_versus");
        }
        Engine.LoadScene(scene);

        TextReader input = file != null ? new StreamReader(file) : Console.In;
        string line;
        while (!Commands.Done && (line = input.ReadLine()) != null)
        {
            try
            {
                Commands.Run(line);
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
            {
                Engine.Output("[error] bad command: " + line);
            }
        }
        return 0;
    }
}
