// Small working replacement for the save plug-in ES2 (no registry serves it): Save and Load with
// "file?tag=name" keep every tag of a file in that file, under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class ES2
{
    static void Split(string identifier, out string file, out string tag)
    {
        int q = identifier.IndexOf("?tag=", StringComparison.Ordinal);
        file = Path.Combine(Application.persistentDataPath, q < 0 ? identifier : identifier.Substring(0, q));
        tag = q < 0 ? null : identifier.Substring(q + 5);
    }

    static Dictionary<string, string> Read(string file)
    {
        var tags = new Dictionary<string, string>();
        if (File.Exists(file))
            foreach (string line in File.ReadAllLines(file))
            {
                int eq = line.IndexOf('=');
                if (eq > 0) tags[line.Substring(0, eq)] = Uri.UnescapeDataString(line.Substring(eq + 1));
            }
        return tags;
    }

    public static bool Exists(string identifier)
    {
        Split(identifier, out string file, out string tag);
        return tag == null ? File.Exists(file) : Read(file).ContainsKey(tag);
    }

    public static void Save<T>(T data, string identifier)
    {
        Split(identifier, out string file, out string tag);
        Dictionary<string, string> tags = Read(file);
        // Values are saved as invariant text and read back with Convert.ChangeType, so only simple
        // values such as numbers, bools and strings round-trip, while Easy Save 2 also stores
        // types such as vectors and arrays.
        tags[tag] = Convert.ToString(data, CultureInfo.InvariantCulture);
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllLines(file, tags.Select(p => p.Key + "=" + Uri.EscapeDataString(p.Value)));
    }

    public static T Load<T>(string identifier)
    {
        Split(identifier, out string file, out string tag);
        if (!Read(file).TryGetValue(tag, out string value))
            throw new InvalidOperationException("ES2: no tag '" + tag + "' in " + Path.GetFileName(file));
        return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
    }
}
