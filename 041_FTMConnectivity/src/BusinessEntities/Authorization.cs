/*
 * Holds the endpoint and file ID from an upload authorization and returns them through the base
 * class's Location and FileID overrides. TransferAPI3Service also sets IsAPI3Content here.
 */
using FTM.Services;

namespace FTM.Connectivity.BusinessEntities {
    class Authorization : FTM.Services.Authorization {

        private Endpoint _endpoint = null;
        private string _fileID = "";

        public Authorization ( Endpoint ep, string fileID ) {
            _endpoint = ep;
            _fileID = fileID;
        }

        public override Endpoint Location {
            get {
                return _endpoint;
            }
        }

        public override string FileID {
            get {
                return _fileID;
            }
        }

        public bool IsAPI3Content { get; set; }
    }

}
