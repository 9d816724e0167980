using System;

namespace Augmentation.Shared.Utility
{
	//Delegate that is a generalization for the process of stemming or 
	//other text processing that changes a term string on the basis of a delegate callback method
	public delegate string ModifyTermDelegate(Word term, out bool atEnd);
}
