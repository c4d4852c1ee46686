/*
 * Groups three SNMP community strings, one each for get, set and trap.
 */
namespace XMLParser
{
    public struct stSNMPCommunityName
    {
        public string getCommunityName;
        public string setCommunityName;
        public string trapCommunityName;
        
    }
}
