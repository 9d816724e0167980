using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// The area of a media item that a tag marks.
    /// </summary>
    [DataContract]
    public class Rectangle
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Rectangle" /> class.
        /// </summary>
        public Rectangle()
        {
        }

        /// <summary>
        /// The left edge.
        /// </summary>
        [DataMember(Name="x", EmitDefaultValue=false)]
        public double X { get; set; }

        /// <summary>
        /// The top edge.
        /// </summary>
        [DataMember(Name="y", EmitDefaultValue=false)]
        public double Y { get; set; }

        /// <summary>
        /// The width.
        /// </summary>
        [DataMember(Name="w", EmitDefaultValue=false)]
        public double W { get; set; }

        /// <summary>
        /// The height.
        /// </summary>
        [DataMember(Name="h", EmitDefaultValue=false)]
        public double H { get; set; }
    }
}
