using System;

namespace Augmentation.Shared.Utility
{
	//Delegate that is a generalization for the process of stemming,stripping and 
	//other text processing that work on the basis that each term must be checked in 
	//a call back method
	public delegate bool ProcessTermDelegate(Word term);
}
