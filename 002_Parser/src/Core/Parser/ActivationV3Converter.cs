using Newtonsoft.Json.Linq;
using SelbeRio.Common.Logging;
using SelbeRio.Interface.DRM.Code.V4.Activation.API.Request;
using SelbeRio.Interface.DRM.Code.V4.API.Serializable;
using SelbeRio.Interface.DRM.Code.V4.Fingerprint;
using SelbeRio.Interface.DRM.Common.API;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using UnityEngine;
namespace SelbeRio.Interface.DRM.Code.V4.Activation
{
    /// <summary>
    /// Reads stored V3 activation codes, picks one holding a positive customer id, and starts a V4
    /// activation with it. The result reaches UpdateComplete subscribers later, not through the
    /// return value.
    /// </summary>
    [MustUseEDULogger]
    public class ActivationV3Converter
    {
        public delegate void UpdateCompleteCallback(bool success, ConverterErrorCode code);

        private UpdateCompleteCallback callback;
        private string myDocumentsFolder;

        public event UpdateCompleteCallback UpdateComplete
        {
            add
            {
                UpdateCompleteCallback original;
                UpdateCompleteCallback combined;
                do
                {
                    original = callback;
                    combined = (UpdateCompleteCallback)Delegate.Combine(original, value);
                } while (Interlocked.CompareExchange(ref callback, combined, original) != original);
            }
            remove
            {
                UpdateCompleteCallback original;
                UpdateCompleteCallback combined;
                do
                {
                    original = callback;
                    // Delegate.Remove returns null once the last handler is removed, which is why
                    // each invoke below uses the null-conditional call.
                    combined = (UpdateCompleteCallback)Delegate.Remove(original, value);
                } while (Interlocked.CompareExchange(ref callback, combined, original) != original);
            }
        }

        /// "myDocumentsFolder" is the generated secure content folder
        public ActivationV3Converter(string myDocumentsFolder)
        {
            // Used as a path segment between the generated-content folder and the activation file
            // name. Null or empty skips the file lookup, so only PlayerPrefs is read.
            this.myDocumentsFolder = myDocumentsFolder;
        }

        /// <summary>
        /// Converts activation from V3 -> V4
        /// The first stored activation code that holds a valid customer id is used.
        /// </summary>
        /// <param name="packageName"></param>
        /// <param name="fingerprintStorage"></param>
        /// <return>Returns "false" if no activation detected and the upgrading process will not start</return> 
        public bool ConvertToV4(string packageName, IFingerprintStorage fingerprintStorage)
        {
            // Codes come in priority order: the activation file first, then the PlayerPrefs value.
            string[] codes = GetV3ActivationCode(); // Multiple codes are only available if we detect previous failed attempt(s)
            if (codes.Length > 0)
            {
                JObject jsonObject = null;
                // If we found at lease one "activation code" we use it until we get a "successful activation"
                for (int i = 0; i < codes.Length; i++)
                {
                    try
                    {
                        string plainActivationCode = Decrypt(codes[i]);


                        // An empty decryption result returns false at once, so any remaining codes
                        // are not tried.
                        if (String.IsNullOrEmpty(plainActivationCode))
                        {
                            EDULogger.LogError(Locale.ActivationV3ConverterException.DecryptionFailed(), LogType.ActivationV3Converter);
                            return false;
                        }

                        JObject jsonInstance;
                        try
                        {
                            jsonInstance = JObject.Parse(plainActivationCode);
                        }
                        catch (Exception ex)
                        {
                            EDULogger.LogError(Locale.ActivationV3ConverterException.InvalidActivationCodeFormatDuringJSONParse() + ex.Message, LogType.ActivationV3Converter);
                            return false;
                        }
                        if (jsonInstance == null)
                        {
                            EDULogger.LogError(Locale.ActivationV3ConverterException.InvalidActivationCodeFormatAfterJSONParseAnalyzeFailed(), LogType.ActivationV3Converter);
                            return false;
                        }

                        if (jsonInstance.ContainsKey(Locale.ActivationV3ConverterObjectKeys.Customer()))
                        {
                            // The id must parse as an Int32 above zero. "42" is accepted, while
                            // "0", "-3", "abc" and JSON null are rejected and the loop moves on to
                            // the next code.
                            JToken id = jsonInstance[Locale.ActivationV3ConverterObjectKeys.CustomerID()];
                            if (id != null && id.Type != JTokenType.Null && Int32.TryParse(id.ToString(), out int castedId) && castedId > 0)
                            {
                                jsonObject = jsonInstance;
                                // The first code with a usable id wins, and later codes are never
                                // decrypted.
                                break;
                            }
                            else
                            {
                                EDULogger.LogError(Locale.ActivationV3ConverterException.CorruptCustomerID(), LogType.ActivationV3Converter);
                                // The "customer" value is available but the "id" value between the json brackets is unavailable
                            }

                        }
                        else
                        {
                            EDULogger.LogError(Locale.ActivationV3ConverterException.CustomerIDDoesNotExist(), LogType.ActivationV3Converter);
                            // The customer value between the json brackets is unavailable 
                        }

                    }
                    catch (Exception ex)
                    {
                        // Exceptions from Decrypt land here, such as a bad base64 string or an
                        // empty code. They are logged and the next code is tried.
                        ex.ToString();
                        EDULogger.Log(Locale.ActivationV3ConverterException.FailedToRetrieveV3Code(), LogType.ActivationV3Converter);
                    }
                }
                if (jsonObject != null)
                {
                    try
                    {
                        FingerprintType fingerprintType = FingerprintType.FNGRPRT1;

                        // The fallback key switches the request to FNGRPRT2 and records in
                        // PlayerPrefs which fingerprint variant was sent.
                        if (PlayerPrefs.HasKey(Locale.ActivationV3ConverterPrefsKeys.FallbackFingerprint()))
                        {
                            EDULogger.Log(Locale.ActivationV3ConverterLogs.FallbackFingerprintUsed(), LogType.ActivationV3Converter);
                            fingerprintType = FingerprintType.FNGRPRT2;
                            PlayerPrefs.SetString(Locale.ActivationV3ConverterPrefsKeys.Fingerprint(), Locale.ActivationV3ConverterPrefsValues.FallbackFingerprint());
                        }
                        else
                        { // Default fingerprint was used
                            PlayerPrefs.SetString(Locale.ActivationV3ConverterPrefsKeys.Fingerprint(), Locale.ActivationV3ConverterPrefsValues.DefaultFingerprint());
                        }
                        // The id is parsed again because only the JSON object survived the loop,
                        // and castedId is needed for the request.
                        JToken id = jsonObject[Locale.ActivationV3ConverterObjectKeys.CustomerID()];
                        if (id != null && id.Type != JTokenType.Null && Int32.TryParse(id.ToString(), out int castedId) && castedId > 0)
                        {
                            ActivationAPIClient.Start().Activate(castedId, packageName, fingerprintStorage.Fingerprint, fingerprintType,
                            delegate (APIResponse<global::SelbeRio.Interface.DRM.Code.V4.Activation.ActivationResult> response, bool network_issue)
                            {
                                OnActivationResponse(response, network_issue, packageName, fingerprintStorage.Fingerprint);
                            });

                            // True only means the request was started. Success or failure arrives
                            // asynchronously through OnActivationResponse.
                            return true;
                        }
                        else
                        {
                            EDULogger.LogError(Locale.ActivationV3ConverterException.InvalidCustomerIDForActivation(), LogType.ActivationV3Converter);
                        }

                    }
                    catch (Exception ex)
                    {
                        EDULogger.LogError(Locale.ActivationV3ConverterException.TriggeringV4Activation()  + ex.Message, LogType.ActivationV3Converter);
                    }
                }
                else
                {
                    EDULogger.LogError(Locale.ActivationV3ConverterException.ActivationCodeNotFoundLocally(), LogType.ActivationV3Converter);
                }
            }
            else
            {
                EDULogger.LogError(Locale.ActivationV3ConverterException.V3CodeMissing(), LogType.ActivationV3Converter);
            }
            return false;
        }

        /// <summary>
        /// Gets a v3 activation code. It will prioritize looking for an activation file but if the file is not readable,
        /// it will look at the exsiting "settings" file. Upon success, it will return an array with the 
        /// activation codes found ordered by "most reliable" first. If the first item doesn't work, the next item
        /// will be used.
        /// </summary>
        private string[] GetV3ActivationCode()
        {

            List<string> ActivationCodes = new List<string>();  // Only one Activation Code upgrade is possible buz multiple codes can be created if previous failed attempt(s) found

            bool isActivationFileFound = false;
            if (!String.IsNullOrEmpty(myDocumentsFolder))
            { // With this parameter we know where is the folder
                // "SelbeRio.GeneratedContent" is the folder inside "My Documents" folder that SelbeRio create
                FileInfo activationFile = new FileInfo(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + Locale.Path.MyDocumentGeneratedContent() + myDocumentsFolder + Locale.Historical.ActivationCodeFileName());
                if (activationFile.Exists)
                {
                    try
                    {
                        // Added before the PlayerPrefs code so the file content is tried first.
                        ActivationCodes.Add(File.ReadAllText(activationFile.FullName));
                        EDULogger.Log(Locale.ActivationV3ConverterLogs.ActivationFileFound(), LogType.ActivationV3Converter);
                        isActivationFileFound = true;
                    }
                    catch (Exception ex)
                    {
                        ex.ToString(); // File may exists but unable to read
                    }
                }
            }
            if (!isActivationFileFound)
            {
                EDULogger.LogError(Locale.ActivationV3ConverterException.DecryptionFailed(), LogType.ActivationV3Converter);
            }
            if (PlayerPrefs.HasKey(Historical.V3PrefsKeys.ActivationCode()))
            { // We are not sure the "activation code" stored here is valid but we can use it
                string settingsFileContent = PlayerPrefs.GetString(Historical.V3PrefsKeys.ActivationCode());
                EDULogger.Log(Locale.ActivationV3ConverterLogs.ActivationCodeFound(), LogType.ActivationV3Converter);
                // The comparison is exact text, so the same code held in both the file and the
                // prefs is tried only once.
                if (!ActivationCodes.Contains(settingsFileContent))
                { // Prevent duplicated activations
                    ActivationCodes.Add(PlayerPrefs.GetString(Historical.V3PrefsKeys.ActivationCode()));
                }
            }
            else
            {
                EDULogger.LogError(Locale.ActivationV3ConverterException.ActivationCodeMissingInLocalSettings(), LogType.ActivationV3Converter);

            }
            return ActivationCodes.ToArray(); // Only one Activation Code upgrade is possible but multiple codes can be created if previous failed attempt(s) found
        }

        /// <summary>
        /// Handles the response of the activation API
        /// </summary>
        /// <param name="response">The response from the API</param>
        /// <param name="network_issue">Will be "true" if an network issue was found</param>
        /// <param name="applicationName">The package name used for verification</param>
        /// <param name="fingerprint">The device fingerprint used for verification</param>
        /// <return>Nothing</return>
        private void OnActivationResponse(APIResponse<ActivationResult> response, bool network_issue, string applicationName, string fingerprint)
        {
            // A network issue is reported as NETWORK before the response is looked at.
            if (network_issue)
            {
                this.callback?.Invoke(false, ConverterErrorCode.NETWORK);
                return;
            }
            if (response.Status == APIResponseStatus.SUCCESS && response.Data != null)
            {
                // Request was successful
                ActivationVerifyParam param = new ActivationVerifyParam(applicationName, fingerprint);
                bool success = response.Data.Verify(param);
                // Subscribers are notified before the result is saved, and Save runs only when
                // Verify succeeds.
                this.callback?.Invoke(success, success ? ConverterErrorCode.SUCCESS : ConverterErrorCode.FAIL);
                EDULogger.Log(success ? Locale.ActivationV3ConverterLogs.ActivationUpgradedSuccess() : Locale.ActivationV3ConverterLogs.ActivationUpgradedFailed(), LogType.ActivationV3Converter);
                if (success)
                {
                    response.Data.Save(myDocumentsFolder);
                }
            }
            else
            {
                // Request was not successful
                if (String.IsNullOrEmpty(response.Message))
                {
                    EDULogger.LogError(Locale.ActivationV3ConverterException.ActivationV3ConverterErrorCodeUnspecified(), LogType.ActivationV3Converter);
                }
                else
                {
                    EDULogger.LogError(Locale.ActivationV3ConverterException.ActivationV3ConverterUpdateSpecificErrorEncountered() + response.Message, LogType.ActivationV3Converter);
                }
                // The error code is derived from the message text; a missing message yields
                // UNKNOWN.
                this.callback?.Invoke(false, FindErrorCode(response.Message));
            }
        }

        /// <summary>
        /// Decrypts a encrypted v3 by using a hardcoded key
        /// </summary>
        /// <param name="encoded">The encrypted v3 code</param>
        /// <returns>A decrypted json string</returns>
        private static string Decrypt(string encoded)
        {
            if (String.IsNullOrEmpty(encoded))
            {
                // Thrown for empty as well as null input. The caller's loop catches it and moves
                // to the next code.
                throw new ArgumentNullException(Locale.ActivationV3ConverterException.Input(), Locale.ActivationV3ConverterException.InputCannotBeNullorEmpty());
            }

            DESCryptoServiceProvider desp = new DESCryptoServiceProvider();
            // The same bytes serve as both the DES key and the IV. DES takes a 64-bit key, so the
            // ASCII form of this value must be 8 bytes long.
            byte[] keyArray = Encoding.ASCII.GetBytes(Locale.Historical.ActivationCodeKey());
            // Convert.FromBase64String throws a FormatException on non-base64 input, and a wrong
            // key usually fails on padding while reading.
            return (new StreamReader(new CryptoStream(new MemoryStream(Convert.FromBase64String(encoded)), desp.CreateDecryptor(keyArray, keyArray), CryptoStreamMode.Read))).ReadToEnd();
        }


        private ConverterErrorCode FindErrorCode(string msg)
        {
            // Only messages containing the marker text are parsed. Anything else maps to UNKNOWN.
            if (String.IsNullOrEmpty(msg) || !msg.Contains(Locale.ActivationV3ConverterException.ConverterErrorCodeAlreadyExists()))
            {
                return ConverterErrorCode.UNKNOWN;
            }

            // Takes the text between the first and second colon. For example, "X:NETWORK" and
            // "X:NETWORK:detail" both give "NETWORK".
            string error = msg.Split(':')[1];
            foreach (ConverterErrorCode c in Enum.GetValues(typeof(ConverterErrorCode)))
            {
                // The name must match exactly, including case and surrounding spaces, or the
                // result falls through to UNKNOWN.
                if (Enum.GetName(typeof(ConverterErrorCode), c) == error)
                {
                    return c;
                }
            }

            return ConverterErrorCode.UNKNOWN;
        }
    }
}
