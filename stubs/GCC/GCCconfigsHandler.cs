// Stand-in for the GCC remote-config plug-in: asked with nothing kept in PlayerPrefs "gcc_configs", it stores the server's copy there (a JSON file, ServerCopyPath); it reads the JSON kept there.
using System.IO;
using System.Text.Json;
using UnityEngine;

public static class GCCconfigsHandler
{
    public const string PrefsKey = "gcc_configs";

    public static string version_balancer_config = string.Empty;
    public static string version_congig_save = string.Empty;

    // The server's copy of the config, a path the host may set; null is the shipped StreamingAssets/gcc_config.json.
    public static string ServerCopyPath;

    public static void GCCConfigs()
    {
        if (PlayerPrefs.GetString(PrefsKey, string.Empty) == string.Empty)
            PlayerPrefs.SetString(PrefsKey, File.ReadAllText(ServerCopyPath ?? Path.Combine(Application.streamingAssetsPath, "gcc_config.json")));
        version_balancer_config = string.Empty;
        version_congig_save = string.Empty;
        if (!TryRead(out var root)) return;
        version_congig_save = Text(root, "version");
        if (root.TryGetProperty("balancer", out var balancer) && balancer.ValueKind == JsonValueKind.Object)
            version_balancer_config = Text(balancer, "version");
    }

    // The section's JSON text from the "config" object, or "" if the stored JSON has no such section.
    public static string GetParamConfigToString(string section)
    {
        if (TryRead(out var root) && root.TryGetProperty("config", out var config)
            && config.ValueKind == JsonValueKind.Object && config.TryGetProperty(section, out var value))
            return value.GetRawText();
        return string.Empty;
    }

    static string Text(JsonElement obj, string key) =>
        obj.TryGetProperty(key, out var v) ? (v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText()) : string.Empty;

    static bool TryRead(out JsonElement root)
    {
        root = default;
        string json = PlayerPrefs.GetString(PrefsKey, string.Empty);
        if (string.IsNullOrWhiteSpace(json)) return false;
        try
        {
            using (var doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
                root = doc.RootElement.Clone();
            return root.ValueKind == JsonValueKind.Object;
        }
        catch (JsonException) { return false; }
    }
}

public static class GCCStaticData
{
    // The app's id in the GCC service; no remote config assigns one, so it is 0.
    public static int CustomeAppID() => 0;
}
