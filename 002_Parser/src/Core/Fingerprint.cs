// DRM types for ActivationV3Converter: the device fingerprint (SelbeRio.Interface.DRM.Code.V4.Fingerprint).
namespace SelbeRio.Interface.DRM.Code.V4.Fingerprint
{
    public enum FingerprintType
    {
        FNGRPRT1,
        FNGRPRT2
    }

    /// Handed in by the converter's caller.
    public interface IFingerprintStorage
    {
        string Fingerprint { get; }
    }
}
