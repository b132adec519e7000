// The Player's `ActivationV3Converter FOLDER PACKAGE FINGERPRINT [KEY=VALUE ...]` command: runs the V3 -> V4 activation converter.
using System.Collections.Generic;
using SelbeRio.Interface.DRM.Code.V4.Activation;
using SelbeRio.Interface.DRM.Code.V4.Fingerprint;
using UnityEngine;

public static class Converter
{
    /// <summary>The fingerprint the converter's caller hands in: here, the one typed on the command line.</summary>
    class Storage : IFingerprintStorage
    {
        public string Fingerprint { get; init; }
    }

    /// <summary>Stores the KEY=VALUE settings in PlayerPrefs, as Unity's local settings would hold them, then runs
    /// ConvertToV4; its log lines, what UpdateComplete reports and what it returned go to Debug.Log.</summary>
    public static bool Run(string folder, string package, string fingerprint, IEnumerable<string> settings)
    {
        foreach (string setting in settings)
        {
            string[] pair = setting.Split('=', 2);
            PlayerPrefs.SetString(pair[0], pair[1]);
        }
        ActivationV3Converter converter = new ActivationV3Converter(folder);
        converter.UpdateComplete += (success, code) => Debug.Log("UpdateComplete: success " + success + ", code " + code);
        bool started = converter.ConvertToV4(package, new Storage { Fingerprint = fingerprint });
        Debug.Log("ConvertToV4 returned " + started);
        return started;
    }
}
