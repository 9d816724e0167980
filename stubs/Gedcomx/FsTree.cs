// Stand-in for the GEDCOM X model library's FamilySearch tree extension (Gx.Fs.Tree): a child with
// its parents, and the facts (adoptive, biological, ...) of each parent's link to the child.
using System.Collections.Generic;
using Gx.Common;
using Gx.Conclusion;

namespace Gx.Fs.Tree
{
    public class ChildAndParentsRelationship : Gx.Conclusion.Conclusion
    {
        public ResourceReference Child { get; set; }
        public ResourceReference Parent1 { get; set; }
        public ResourceReference Parent2 { get; set; }
        public List<Fact> Parent1Facts { get; set; }
        public List<Fact> Parent2Facts { get; set; }
    }
}
