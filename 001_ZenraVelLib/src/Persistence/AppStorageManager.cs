using System.Text.Json;
using System.Text.Json.Nodes;

namespace ZenraVel.Lib.Persistence;

/// <summary>
/// Keeps objects in one JSON file, grouped as containers of keys: { "container": { "key": {...} } }.
/// A missing file, container or key, or an unreadable file, reads as default(T).
/// </summary>
public class AppStorageManager
{
    private static readonly object _fileLock = new object();
    private readonly string _filePath;

    public AppStorageManager(string filePath)
    {
        _filePath = filePath;
    }

    public T ReadData<T>(string container, string key)
    {
        try
        {
            var node = ReadRoot()[container]?[key];
            return node == null ? default : node.Deserialize<T>();
        }
        catch (Exception ex)
        {
            ZenraVelLib.Log($"ReadData {container}/{key} failed: {ex.Message}");
            return default;
        }
    }

    public async Task<bool> SaveData<T>(string container, T data, string key)
    {
        return await Task.Run(() =>
        {
            try
            {
                lock (_fileLock)
                {
                    var root = ReadRoot();
                    if (root[container] is not JsonObject section)
                    {
                        section = new JsonObject();
                        root[container] = section;
                    }
                    section[key] = JsonSerializer.SerializeToNode(data);
                    File.WriteAllText(_filePath, root.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
                }
                return true;
            }
            catch (Exception ex)
            {
                ZenraVelLib.Log($"SaveData {container}/{key} failed: {ex.Message}");
                return false;
            }
        });
    }

    private JsonObject ReadRoot()
    {
        lock (_fileLock)
        {
            try
            {
                if (File.Exists(_filePath) && JsonNode.Parse(File.ReadAllText(_filePath)) is JsonObject root)
                {
                    return root;
                }
            }
            catch (JsonException ex)
            {
                ZenraVelLib.Log($"Settings file {_filePath} is unreadable: {ex.Message}");
            }
            return new JsonObject();
        }
    }
}
