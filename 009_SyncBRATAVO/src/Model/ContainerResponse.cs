using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// Reply carrying a Container of persons, citations, sources, repositories, media and trees.
    /// </summary>
    [DataContract]
    public class ContainerResponse : BaseResponse
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ContainerResponse" /> class.
        /// </summary>
        public ContainerResponse(Container Container = default(Container)) : base(null, null, null, null, null)
        {
            this.Container = Container;
        }

        /// <summary>
        /// Gets or Sets Container
        /// </summary>
        [DataMember(Name="Container", EmitDefaultValue=false)]
        public Container Container { get; set; }
    }
}
