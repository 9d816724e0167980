using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// Body of the tree IO list calls: the tree, the options and the page asked for.
    /// </summary>
    [DataContract]
    public class IOBaseRequest : BaseRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IOBaseRequest" /> class.
        /// </summary>
        public IOBaseRequest(MemberTreeGid TreeGid = default(MemberTreeGid), IOOptions Options = default(IOOptions), string Page = default(string), string Rows = default(string)) : base()
        {
            this.TreeGid = TreeGid;
            this.Options = Options;
            this.Rows = Rows;
            this.Page = Page;
        }

        /// <summary>
        /// Gets or Sets TreeGid
        /// </summary>
        [DataMember(Name="TreeGid", EmitDefaultValue=false)]
        public MemberTreeGid TreeGid { get; set; }

        /// <summary>
        /// Gets or Sets Options
        /// </summary>
        [DataMember(Name="Options", EmitDefaultValue=false)]
        public IOOptions Options { get; set; }

        /// <summary>
        /// Gets or Sets Rows
        /// </summary>
        [DataMember(Name="Rows", EmitDefaultValue=false)]
        public string Rows { get; set; }

        /// <summary>
        /// Gets or Sets Page
        /// </summary>
        [DataMember(Name="Page", EmitDefaultValue=false)]
        public string Page { get; set; }
    }
}
