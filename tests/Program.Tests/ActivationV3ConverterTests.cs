// Tests of the Player's ActivationV3Converter command: no V3 code, a code that doesn't decrypt, a valid one.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using SelbeRio.Interface.DRM.Code.V4.Activation;
using UnityEngine;
using Xunit;

public class ActivationV3ConverterTests
{
    /// <summary>Runs the command with "My Documents" in a temp folder, the V3 code in its file or in PlayerPrefs.</summary>
    static void Run(string fileCode = null, string prefsCode = null)
    {
        string docs = Directory.CreateTempSubdirectory().FullName, old = Environment.GetEnvironmentVariable("XDG_DOCUMENTS_DIR");
        string file = docs + Locale.Path.MyDocumentGeneratedContent() + "Robomate" + Locale.Historical.ActivationCodeFileName();
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        if (fileCode != null) File.WriteAllText(file, fileCode);
        Engine.Reset();
        if (prefsCode != null) PlayerPrefs.SetString(Historical.V3PrefsKeys.ActivationCode(), prefsCode);
        Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", docs);
        try
        {
            Program.Main(new[] { "ActivationV3Converter", "Robomate", "ro.selberio.robomate", "fingerprint1" });
        }
        finally
        {
            Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", old);
            Directory.Delete(docs, true);
        }
    }

    [Fact]
    public void NoV3CodeReturnsFalse()
    {
        Run();
        Assert.True(Play.Said("ConvertToV4 returned False"));
    }

    [Fact]
    public void UndecryptableCodeReturnsFalse()
    {
        Run(prefsCode: Convert.ToBase64String(Encoding.ASCII.GetBytes("not a code")));
        Assert.True(Play.Said("ConvertToV4 returned False"));
    }

    [Fact]
    public void ValidCodeStartsTheUpgradeThatTheServerRefuses()
    {
        byte[] key = Encoding.ASCII.GetBytes(Locale.Historical.ActivationCodeKey()), json = Encoding.ASCII.GetBytes("{\"customer\": \"school\", \"id\": 12345}");
        using DES des = DES.Create();
        Run(fileCode: Convert.ToBase64String(des.CreateEncryptor(key, key).TransformFinalBlock(json, 0, json.Length)));
        Assert.True(Play.Said("ConvertToV4 returned True"));
        Assert.True(Play.Said("UpdateComplete: success False, code UNKNOWN"));
    }
}
