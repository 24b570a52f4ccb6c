// Starts the game: builds the scenes, loads scene 0 and delivers typed input, one command a line.
using System;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main(string[] args)
    {
        Console.WriteLine("Commands: wait SECONDS | click NAME | type NAME TEXT | drag NAME DY | pause | resume | closead | look | quit");
        Start();
        string line;
        while ((line = Console.ReadLine()) != null && Typed.Run(line)) { }
    }

    /// <summary>Registers the scenes and loads the first one, as the engine does at launch.</summary>
    public static void Start()
    {
        Scenes.Register();
        SceneManager.LoadScene(0);
        UnityEngine.Host.Step();
    }
}
