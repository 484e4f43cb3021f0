using System;
using System.Collections.Generic;
using System.IO;

// Localised texts by code. Files hold one code=text a line ('#' starts a comment, "\n" in a text is
// a line break, {0}, {1}... are filled from the arguments). The built-in table is
// Resources/translations_<language>.txt beside the program; ReadTranslations lays a downloaded file
// over it.
public static class Loca
{
    public enum LocaFileReadMethod
    {
        SystemIO
    }

    private static readonly Logger log = new Logger(typeof(Loca));

    private static readonly string gameLanguage = "English";
    private static Dictionary<string, string> translations;

    public static string GameLanguage
    {
        get { return gameLanguage; }
    }

    private static Dictionary<string, string> Translations
    {
        get
        {
            if (translations == null)
            {
                translations = new Dictionary<string, string>();
                string builtInPath = Path.Combine(AppContext.BaseDirectory, "Resources", "translations_" + gameLanguage.ToLowerInvariant() + ".txt");
                if (File.Exists(builtInPath))
                {
                    ReadLines(File.ReadAllLines(builtInPath));
                }
                else
                {
                    log.Warn(Logger.User.Juergen, "Built-in translations not found: " + builtInPath);
                }
            }
            return translations;
        }
    }

    // Throws when the file cannot be read; the callers catch and log.
    public static void ReadTranslations(LocaFileReadMethod method, string path)
    {
        string[] lines = File.ReadAllLines(path);
        int count = ReadLines(lines);
        log.Info(Logger.User.Juergen, "Read " + count + " translations from " + path);
    }

    public static bool Exists(string code)
    {
        return code != null && Translations.ContainsKey(code);
    }

    // A missing code gives the code itself.
    public static string Get(string code)
    {
        string text;
        if (code != null && Translations.TryGetValue(code, out text))
        {
            return text;
        }
        return code;
    }

    public static string Get(string code, params string[] args)
    {
        string text = Get(code);
        if (text == null || args == null)
        {
            return text;
        }
        for (int i = 0; i < args.Length; i++)
        {
            text = text.Replace("{" + i + "}", args[i] ?? string.Empty);
        }
        return text;
    }

    private static int ReadLines(string[] lines)
    {
        int count = 0;
        foreach (string line in lines)
        {
            int separator = line.IndexOf('=');
            if (line.TrimStart().StartsWith("#") || separator <= 0)
            {
                continue;
            }
            Translations[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Replace("\\n", "\n");
            count++;
        }
        return count;
    }
}
