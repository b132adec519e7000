// DRM types for ActivationV3Converter: ConverterErrorCode and the V4 activation result.
using System;
using System.IO;
using Newtonsoft.Json;
using SelbeRio.Interface.DRM.Code.V4.Activation.API.Request;

namespace SelbeRio.Interface.DRM.Code.V4.Activation
{
    public enum ConverterErrorCode
    {
        SUCCESS,
        FAIL,
        NETWORK,
        UNKNOWN
    }

    public class ActivationResult
    {
        /// Beside the V3 activation file, in the folder the converter reads it from.
        private const string FileName = "ActivationV4.json";

        public string Package { get; set; }
        public string Fingerprint { get; set; }

        public bool Verify(ActivationVerifyParam param)
        {
            return param != null && Package == param.Package && Fingerprint == param.Fingerprint;
        }

        public void Save(string folder)
        {
            string documents = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            if (String.IsNullOrEmpty(documents))
            {
                return; // No "My Documents" folder (e.g. no ~/Documents on Linux): never write at the file system root.
            }
            string dir = documents + Locale.Path.MyDocumentGeneratedContent() + folder;
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, FileName), JsonConvert.SerializeObject(this));
        }
    }
}
