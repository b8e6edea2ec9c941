/*
 * Saves a Macro, executes a macro without taking an argument, and aborts the macro together with
 * the OrbBasic program.
 */
using RennoVex.Internal.Macros;

public interface IMacroPlayer
{
    void SaveMacro(Macro macro);
    void ExecuteMacro();
    void AbortMacroAndOrbBasicProgram();
}
