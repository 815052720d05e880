/*
 * Drives the game from standard input. Scenes are registered before Home loads, and one second
 * runs so Home is set up before the first print. Each non-blank line is echoed, run through
 * Host.Do and followed by the new screen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Starts the game on Home, then reads one command a line and prints the screen after it.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Application.LoadLevel("Home");
        SceneManager.Run(1f);
        System.Console.WriteLine(Host.Screen());
        System.Console.WriteLine("commands: " + Host.Commands);
        string line;
        while ((line = System.Console.ReadLine()) != null && line.Trim() != "quit")
        {
            if (line.Trim().Length == 0)
                continue;
            System.Console.WriteLine("> " + line.Trim());
            try
            {
                string problem = Host.Do(line);
                if (problem != null)
                    System.Console.WriteLine(problem);
            }
            catch (System.Exception e)
            {
                // An exception from a command, such as a bad number, is printed and the loop goes
                // on. The screen is still printed afterwards.
                System.Console.WriteLine("error: " + e);
            }
            System.Console.WriteLine(Host.Screen());
        }
    }
}
