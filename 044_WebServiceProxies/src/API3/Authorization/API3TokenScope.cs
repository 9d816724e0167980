/*
 * Authorization scopes as distinct powers of two, so several can be combined with bitwise OR;
 * SCOPE_ALLSCOPE is 65535, the low sixteen bits set, covering every listed value.
 */
namespace WebServiceProxies.API3.Authorization
{
    public enum API3TokenScope
    {
        BTAS_TREES = 1,
        BTAS_HINTS = 2,
        RECORDS_SEARCH = 4,
        RECORDS_SERVICE = 8,
        MEDIASVC_UPLOAD = 16,
        MEDIASVC_DOWNLOAD = 32,
        COLLECTIONINFO_CATEGORIES = 64,
        SEARCHFORMMETADATA_COLLECTIONS = 128,
        SEARCHFORMMETADATA_CATEGORIES = 256,
        BTAS_IO = 512,
        SUBAUTHZ_SERVICE = 1024,
        COLLECTIONINFO_PARTNERATTRIBUTION = 2048,
        OPEN_ID = 4096,
        SOX_SUBSCRIPTIONS = 8192,
        SOX_CATALOG = 16384,
        SCOPE_ALLSCOPE = 65535,
    }
}
