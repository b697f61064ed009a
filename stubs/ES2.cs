// Stand-in for Easy Save 2: each key is saved as a JSON file under Application.persistentDataPath.
using System.IO;
using System.Text.Json;
using UnityEngine;

public static class ES2
{
    /// <summary>
    /// Identifiers are file names as given; Easy Save's ?tag= part isn't parsed.
    /// </summary>
    private static string PathOf(string identifier)
    {
        return Path.Combine(Application.persistentDataPath, identifier + ".json");
    }

    public static bool Exists(string identifier)
    {
        return File.Exists(PathOf(identifier));
    }

    public static void Save<T>(T param, string identifier)
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(PathOf(identifier), JsonSerializer.Serialize(param, Prime31.Json.Options));
    }

    public static T Load<T>(string identifier)
    {
        return JsonSerializer.Deserialize<T>(File.ReadAllText(PathOf(identifier)), Prime31.Json.Options);
    }
}
