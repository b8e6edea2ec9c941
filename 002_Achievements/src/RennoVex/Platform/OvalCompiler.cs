using System.Collections.Generic;
using System.Text;
using RennoVex.Language;

namespace RennoVex.Platform
{
    /// <summary>
    /// Stand-in for the native Oval compiler plug-in, which cannot be had here: a program compiles to
    /// one chunk holding its source text. Only Ollie and Ray robots use it; the editor's mock robot
    /// never does.
    /// </summary>
    public static class OvalCompiler
    {
        public static CompiledOvalProgram CompileOval(string source)
        {
            if(source == null)
            {
                return null;
            }
            return new CompiledOvalProgram(new List<CompiledOvalChunk> { new CompiledOvalChunk(new List<byte>(Encoding.UTF8.GetBytes(source))) });
        }

        public static void ResetOvalCompiler()
        {
        }

        public static void ForceGlobalAllocationOnNextCompile()
        {
        }
    }
}
