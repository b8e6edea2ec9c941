/*
 * Compiles Oval program text, one or many at once, and can force global allocation on the next
 * compile.
 */
using RennoVex.Language;

namespace RennoVex.Internal.Oval
{
	internal interface IOvalCompiler
	{
		CompiledOvalProgram CompileOval (string program);
		CompiledOvalProgram[] CompileOval (string[] programs);
		void ForceGlobalAllocationOnNextCompile ();
	}
}
