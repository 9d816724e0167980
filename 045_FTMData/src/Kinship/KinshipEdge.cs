/*
 * Graph edge between kinship vertices, tagged with one character naming the step.
 */
using QuikGraph;

namespace FTM.Data.Kinship
{
	internal class KinshipEdge : TaggedEdge<KinshipVertex, char>
	{
		public KinshipEdge(KinshipVertex source, KinshipVertex target, char label)
			: base(source, target, label)
		{ }
	}
}
