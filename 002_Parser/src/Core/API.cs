// DRM types for ActivationV3Converter: the activation API's response, status and request parameter.
namespace SelbeRio.Interface.DRM.Common.API
{
    public enum APIResponseStatus
    {
        SUCCESS,
        FAIL
    }
}

namespace SelbeRio.Interface.DRM.Code.V4.API.Serializable
{
    using SelbeRio.Interface.DRM.Common.API;

    /// <summary>
    /// Envelope of an activation API reply: Status says whether the call worked, Data carries the
    /// payload of type T, and Message the text that goes with it.
    /// </summary>
    public class APIResponse<T>
    {
        public APIResponseStatus Status { get; set; }
        public T Data { get; set; }
        public string Message { get; set; }
    }
}

namespace SelbeRio.Interface.DRM.Code.V4.Activation.API.Request
{
    /// <summary>
    /// Read-only pair that ActivationResult.Verify compares with its stored Package and
    /// Fingerprint, using ordinal string equality; both must match.
    /// </summary>
    public class ActivationVerifyParam
    {
        public string Package { get; }
        public string Fingerprint { get; }

        public ActivationVerifyParam(string package, string fingerprint)
        {
            Package = package;
            Fingerprint = fingerprint;
        }
    }
}
