// Tests of the Player's ActivationV3Converter command: no V3 code, a code that doesn't decrypt, a valid one
// in the activation file, and one in the local settings with the fallback fingerprint.
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using SelbeRio.Interface.DRM.Code.V4.Activation;
using UnityEngine;
using Xunit;

public class ActivationV3ConverterTests
{
    /// <summary>Runs the command with "My Documents" in a temp folder, the V3 code in its file or in the local settings.</summary>
    static void Run(string fileCode = null, params string[] settings)
    {
        string docs = Directory.CreateTempSubdirectory().FullName, old = Environment.GetEnvironmentVariable("XDG_DOCUMENTS_DIR");
        string file = docs + Locale.Path.MyDocumentGeneratedContent() + "Robomate" + Locale.Historical.ActivationCodeFileName();
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        if (fileCode != null) File.WriteAllText(file, fileCode);
        Engine.Reset();
        Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", docs);
        try
        {
            Program.Main(new[] { "ActivationV3Converter", "Robomate", "ro.selberio.robomate", "fingerprint1" }.Concat(settings).ToArray());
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
        Run(null, "ActivationCode=" + Convert.ToBase64String(Encoding.ASCII.GetBytes("not a code")));
        Assert.True(Play.Said("ConvertToV4 returned False"));
    }

    static string ValidCode()
    {
        byte[] key = Encoding.ASCII.GetBytes(Locale.Historical.ActivationCodeKey()), json = Encoding.ASCII.GetBytes("{\"customer\": \"school\", \"id\": 12345}");
        using DES des = DES.Create();
        return Convert.ToBase64String(des.CreateEncryptor(key, key).TransformFinalBlock(json, 0, json.Length));
    }

    [Fact]
    public void ValidCodeStartsTheUpgradeThatTheServerRefuses()
    {
        Run(ValidCode());
        Assert.True(Play.Said("ConvertToV4 returned True"));
        Assert.True(Play.Said("UpdateComplete: success False, code FAIL"));
        Assert.Equal(Locale.ActivationV3ConverterPrefsValues.DefaultFingerprint(), PlayerPrefs.GetString(Locale.ActivationV3ConverterPrefsKeys.Fingerprint()));
    }

    [Fact]
    public void CodeInTheLocalSettingsWithTheFallbackFingerprint()
    {
        Run(null, "ActivationCode=" + ValidCode(), "FallbackFingerprint=1");
        Assert.True(Play.Said("[ActivationV3Converter] " + Locale.ActivationV3ConverterLogs.ActivationCodeFound()));
        Assert.True(Play.Said("[ActivationV3Converter] " + Locale.ActivationV3ConverterLogs.FallbackFingerprintUsed()));
        Assert.Equal(Locale.ActivationV3ConverterPrefsValues.FallbackFingerprint(), PlayerPrefs.GetString(Locale.ActivationV3ConverterPrefsKeys.Fingerprint()));
        Assert.True(Play.Said("UpdateComplete: success False, code FAIL"));
    }
}
