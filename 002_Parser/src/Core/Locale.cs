// DRM types for ActivationV3Converter: Locale and Historical, its texts, JSON keys, prefs keys and file names.
namespace SelbeRio.Interface.DRM.Code.V4.Activation
{
    /// <summary>
    /// Every text, key and file name the converter uses, each returned by a method and grouped by
    /// its purpose.
    /// </summary>
    public static class Locale
    {
        /// <summary>
        /// Messages for the converter's failures; those ending in ": " are followed by the detail,
        /// such as the JSON parser's error text.
        /// </summary>
        public static class ActivationV3ConverterException
        {
            public static string DecryptionFailed() { return "The V3 activation file could not be found or read."; }
            public static string InvalidActivationCodeFormatDuringJSONParse() { return "The V3 activation code is not valid JSON: "; }
            public static string InvalidActivationCodeFormatAfterJSONParseAnalyzeFailed() { return "The V3 activation code is empty after parsing."; }
            public static string CorruptCustomerID() { return "The V3 activation code holds no valid customer id."; }
            public static string CustomerIDDoesNotExist() { return "The V3 activation code holds no customer."; }
            public static string FailedToRetrieveV3Code() { return "A V3 activation code could not be decrypted."; }
            public static string InvalidCustomerIDForActivation() { return "The customer id is not valid for the V4 activation."; }
            public static string TriggeringV4Activation() { return "The V4 activation could not be started: "; }
            public static string ActivationCodeNotFoundLocally() { return "No usable V3 activation code was found on this computer."; }
            public static string V3CodeMissing() { return "No V3 activation code was found."; }
            public static string ActivationCodeMissingInLocalSettings() { return "No V3 activation code is stored in the local settings."; }
            public static string ActivationV3ConverterErrorCodeUnspecified() { return "The activation upgrade failed without a message."; }
            public static string ActivationV3ConverterUpdateSpecificErrorEncountered() { return "The activation upgrade failed: "; }
            public static string Input() { return "input"; }
            public static string InputCannotBeNullorEmpty() { return "The input cannot be null or empty."; }

            /// Marker of a server message that names a ConverterErrorCode, as in "ConverterErrorCode:NETWORK".
            public static string ConverterErrorCodeAlreadyExists() { return "ConverterErrorCode"; }
        }

        /// A V3 code holds the customer and, beside it, the customer's id: {"customer": "...", "id": 12345}.
        public static class ActivationV3ConverterObjectKeys
        {
            public static string Customer() { return "customer"; }
            public static string CustomerID() { return "id"; }
        }

        /// <summary>
        /// Keys that store the fingerprint choice in the local settings (PlayerPrefs, which
        /// Converter.Run fills from KEY=VALUE pairs).
        /// </summary>
        public static class ActivationV3ConverterPrefsKeys
        {
            public static string FallbackFingerprint() { return "FallbackFingerprint"; }
            public static string Fingerprint() { return "FingerprintType"; }
        }

        public static class ActivationV3ConverterPrefsValues
        {
            /// <summary>
            /// Match the names of the FingerprintType members, so Enum.Parse&lt;FingerprintType&gt;
            /// turns a stored value into the enum by name.
            /// </summary>
            public static string DefaultFingerprint() { return "FNGRPRT1"; }
            public static string FallbackFingerprint() { return "FNGRPRT2"; }
        }

        public static class ActivationV3ConverterLogs
        {
            /// <summary>
            /// Logged through EDULogger, which adds a prefix, so the line reads
            /// "[ActivationV3Converter] V3 activation file found."
            /// </summary>
            public static string ActivationFileFound() { return "V3 activation file found."; }
            public static string ActivationCodeFound() { return "V3 activation code found in the local settings."; }
            public static string FallbackFingerprintUsed() { return "The fallback fingerprint is used."; }
            public static string ActivationUpgradedSuccess() { return "The activation was upgraded to V4."; }
            public static string ActivationUpgradedFailed() { return "The V4 activation does not match this package or computer."; }
        }

        public static class Path
        {
            /// The folder that SelbeRio creates inside "My Documents", wrapped in separators.
            public static string MyDocumentGeneratedContent()
            {
                // Uses the platform separator, '\' on Windows and '/' elsewhere.
                // ActivationResult.Save joins documents + this + folder with plain +, giving for
                // example "/home/x/Documents/SelbeRio.GeneratedContent/game".
                char s = System.IO.Path.DirectorySeparatorChar;
                return s + "SelbeRio.GeneratedContent" + s;
            }
        }

        public static class Historical
        {
            /// <summary>
            /// Begins with the separator so it can be added straight to a folder path, as in folder
            /// + "/ActivationCode.dat", without Path.Combine.
            /// </summary>
            public static string ActivationCodeFileName() { return System.IO.Path.DirectorySeparatorChar + "ActivationCode.dat"; }

            /// DES key of the V3 activation codes (also their IV): 8 ASCII characters.
            public static string ActivationCodeKey() { return "S3lb3R10"; }
        }
    }

    /// <summary>
    /// A second class named Historical beside Locale.Historical; inside Locale the plain name
    /// resolves to the nested class, so code there must qualify this one.
    /// </summary>
    public static class Historical
    {
        public static class V3PrefsKeys
        {
            /// <summary>
            /// Local-settings key under which a V3 activation code is looked for;
            /// ActivationCodeMissingInLocalSettings is the message for when it holds nothing.
            /// </summary>
            public static string ActivationCode() { return "ActivationCode"; }
        }
    }
}
