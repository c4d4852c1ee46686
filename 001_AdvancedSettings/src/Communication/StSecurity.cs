/*
 * Holds three security flags as a small value-type struct.
 */
namespace AdvancedSettings.Communication
{
    public struct StSecurity
    {
        public bool PassPhrase;
        public bool HostAuth;
        public bool DataEnc;
    }
}
