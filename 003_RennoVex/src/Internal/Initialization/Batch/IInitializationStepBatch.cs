/*
 * Exposes one batch of initialization steps as an ordered list.
 */
using System.Collections.Generic;
using RennoVex.Internal.Initialization.Step;

namespace RennoVex.Internal.Initialization.Batch
{
	internal interface IInitializationStepBatch
	{
		IList<AbstractInitializationStep> Steps { get; }
	}
}
