// Stand-in for the licence server's client: it refuses every activation (there is no licence server here).
using SelbeRio.Interface.DRM.Code.V4.API.Serializable;
using SelbeRio.Interface.DRM.Code.V4.Fingerprint;
using SelbeRio.Interface.DRM.Common.API;

namespace SelbeRio.Interface.DRM.Code.V4.Activation.API.Request
{
    public delegate void ActivationCallback(APIResponse<ActivationResult> response, bool network_issue);

    public class ActivationAPIClient
    {
        public static ActivationAPIClient Start()
        {
            return new ActivationAPIClient();
        }

        /// Refuses at once, whatever it is given: no key, setting, date or input gets past it.
        public void Activate(int customerId, string package, string fingerprint, FingerprintType type, ActivationCallback callback)
        {
            APIResponse<ActivationResult> refusal = new APIResponse<ActivationResult>
            {
                Status = APIResponseStatus.FAIL,
                Data = null,
                Message = "The licence server refused the activation, it cannot be reached from this build. ConverterErrorCode:FAIL"
            };
            callback?.Invoke(refusal, false);
        }
    }
}
