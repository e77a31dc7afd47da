/*
 * Stores string values as Base64-encoded text files inside Unity's persistent data folder, one
 * file per normalized key. SetKey, GetKey and Exists each normalize the key the same way (trim it,
 * turn spaces into underscores) and throw a FormatException unless it passes IsAlphanumeric.
 * Because of this, a key written by one method is found by the others.
 */
using EduUtils.Common;
using UnityEngine;
using System.IO;
using System.Text.RegularExpressions;

public static class AndroidSecondaryStorage
{
    private static string GetStoragePath()
    {
        return Application.persistentDataPath;
    }

    public static void SetKey(string name, string value)
    {
        // Normalizes the key, so " high score " becomes "high_score"; an all-space name becomes
        // empty and fails the check below.
        var trimmedName = name.Trim().Replace(' ', '_');
        if (!IsAlphanumeric(trimmedName))
        {
            throw new System.FormatException($"The key name '{trimmedName}' contains non-alphanumeric characters. It must only contain A-Z, a-z, 0-9.");
        }

        // The pattern admits no path separators, so the file always lands directly in the storage
        // folder.
        var filePath = Path.Combine(GetStoragePath(), trimmedName);
        var encodedValue = value.Base64Encode();
        
        // Only IOException is caught and logged, and the write is then skipped.
        try
        {
            var dirPath = Path.GetDirectoryName(filePath);
            if (!Directory.Exists(dirPath))
            {
                Directory.CreateDirectory(dirPath);
            }
            
            File.WriteAllText(filePath, encodedValue);
        }
        catch (IOException e)
        {
            UnityEngine.Debug.LogError($"Failed to write file {filePath}: {e.Message}");
        }
    }

    public static string GetKey(string name, string defaultValue)
    {
        var trimmedName = name.Trim().Replace(' ', '_');
        if (!IsAlphanumeric(trimmedName))
        {
            throw new System.FormatException($"The key name '{trimmedName}' contains non-alphanumeric characters. It must only contain A-Z, a-z, 0-9.");
        }

        var filePath = Path.Combine(GetStoragePath(), trimmedName);
        
        // A missing file, a read IOException or a FormatException while decoding all fall through
        // to return defaultValue.
        if (File.Exists(filePath))
        {
            try
            {
                var encodedValue = File.ReadAllText(filePath);

                return encodedValue.Base64Decode();
            }
            catch (IOException e)
            {
                UnityEngine.Debug.LogError($"Failed to read file {filePath}: {e.Message}");
            }
            catch (System.FormatException e)
            {
                UnityEngine.Debug.LogError($"Failed to decode Base64 content from {filePath}: {e.Message}");
            }
        }

        return defaultValue;
    }

    public static bool IsAlphanumeric(string input)
    {
        // The whole string must be one or more ASCII letters, digits, underscores or hyphens, so
        // an empty string fails.
        var pattern = @"^[a-zA-Z0-9_-]+$";
        return Regex.IsMatch(input, pattern);
    }

    public static bool Exists(string name)
    {
        var trimmedName = name.Trim().Replace(' ', '_');
        if (!IsAlphanumeric(trimmedName))
        {
            throw new System.FormatException($"The key name '{name}' contains non-alphanumeric characters. It must only contain A-Z, a-z, 0-9.");
        }
        
        var filePath = Path.Combine(GetStoragePath(), trimmedName);
        return File.Exists(filePath);
    }
}
