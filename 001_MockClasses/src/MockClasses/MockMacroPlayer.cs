/*
 * Macro player whose save, execute and abort calls all do nothing.
 */
using RennoVex.Internal.Macros;

namespace MockClasses
{
    public class MockMacroPlayer : IMacroPlayer
    {
        public void SaveMacro(Macro macro) { }

        public void ExecuteMacro() { }

        public void AbortMacroAndOrbBasicProgram() { }
    }
}
