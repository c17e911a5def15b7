using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's stand-in is one set of statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the player's scenes with the player's own commands.
static class Play
{
    // A progress folder of the test's own, holding the saved level when one is given.
    public static string Folder(int? saved = null)
    {
        string folder = Directory.CreateTempSubdirectory("program-test").FullName;
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", folder);
        if (saved != null)
            File.WriteAllText(Path.Combine(folder, "obvorio_TheWar_wudi.txt"), saved.ToString());
        Time.timeScale = 1;
        return folder;
    }

    // Starts the player and opens Scene1 from the start screen.
    public static void Open(int? saved = null)
    {
        Folder(saved);
        Player.Start();
        Do("click Start");
    }

    public static string Do(params string[] commands)
    {
        foreach (string c in commands)
            Assert.Null(Player.Do(c));
        return Player.Screen();
    }

    public static Monster[] Units(string tag)
    {
        return GameObject.FindGameObjectsWithTag(tag).Select(g => g.GetComponent<Monster>()).ToArray();
    }

    // Sets every unit of a side to HP 0.
    public static void Kill(string tag)
    {
        foreach (Monster m in Units(tag))
            m.monsterInfo.HP = 0;
    }

    // A copy of the player's unit prefab on a side, at x, z.
    public static Monster Spawn(int kind, string tag, float x, float z)
    {
        GameObject go = UnityEngine.Object.Instantiate(Player.buttonManager.prefab[kind], new Vector3(x, 0, z), Quaternion.identity);
        go.tag = tag;
        return go.GetComponent<Monster>();
    }
}
