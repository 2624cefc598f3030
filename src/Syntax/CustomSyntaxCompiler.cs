/*
 * Builds an object from a SyntaxTree by compiling the tree's generated source with the CodeDom VB
 * compiler into a library, either as a file at the tree's CompilePath or in memory.
 * LoadOrCompileShellObject first tries the file already on disk, and compiles and reloads only
 * when that fails. A file on disk counts as current only when the integer stored in the plug-in
 * settings under the tree's Name plus "_ShellVersion" equals the tree's Version. That value is
 * written only after an error-free compile to disk. Failures reach the user as message boxes and
 * reach the caller as a null result.
 */
using System;
using System.IO;
using System.Reflection;
using System.CodeDom.Compiler;
using Microsoft.VisualBasic;

namespace Syntax
{
    static class CustomSyntaxCompiler
    {
        /// <summary>
        /// Returns the cached instance when possible; otherwise compiles to CompilePath, which also
        /// stores the version, and loads again. A second load failure means the compiled assembly
        /// did not yield an instance of a type named like the tree.
        /// </summary>
        public static object LoadOrCompileShellObject(SyntaxTree iTree)
        {
            object shellObject = LoadShellObject(iTree);
            if (shellObject != null)
            {
                return shellObject;
            }
            if (!CompileShellObject(iTree))
            {
                Interaction.MsgBox("Compilation of shell object " + iTree.Name + " failed...", MsgBoxStyle.Exclamation, "RhinoScriptEditor dll compiler");
                return null;
            }
            shellObject = LoadShellObject(iTree);
            if (shellObject == null)
            {
                Interaction.MsgBox("Loading of shell object " + iTree.Name + " failed...", MsgBoxStyle.Exclamation, "RhinoScriptEditor dll loader");
                return null;
            }
            return shellObject;
        }

        private static object LoadShellObject(SyntaxTree iTree)
        {
            object shellObject = null;
            // A missing file or a stale version both return null, which LoadOrCompileShellObject
            // treats as a signal to recompile.
            if (!File.Exists(iTree.CompilePath))
            {
                return shellObject;
            }
            if (EditScriptPlugIn.ThePlugIn.Settings.GetInteger(iTree.Name + "_ShellVersion", -1) != iTree.Version)
            {
                return null;
            }
            // Only the instance creation is inside the try, so an exception from LoadFile itself
            // reaches the caller. CreateInstance matches the type name case-insensitively and
            // yields null when no such type exists.
            Assembly assembly = Assembly.LoadFile(iTree.CompilePath);
            try
            {
                shellObject = assembly.CreateInstance(iTree.Name, true);
            }
            catch (Exception)
            {
                return null;
            }
            return shellObject;
        }

        private static bool CompileShellObject(SyntaxTree iTree)
        {
            return CompileSyntaxTree(iTree);
        }

        public static bool CompileSyntaxTree(SyntaxTree tree)
        {
            return CompileSyntaxTree(tree, false);
        }

        public static bool CompileSyntaxTree(SyntaxTree tree, bool memoryAssembly)
        {
            // With a null log, every message is discarded, because each append below runs only
            // when the caller passes a non-null string, such as "".
            string log = null;
            return CompileSyntaxTree(tree, memoryAssembly, ref log);
        }

        public static bool CompileSyntaxTree(SyntaxTree tree, bool memoryAssembly, ref string log)
        {
            CompilerParameters options = new CompilerParameters();
            // Without an output path, an on-disk compile would not land at the location that
            // LoadShellObject checks.
            if (!memoryAssembly)
            {
                options.OutputAssembly = tree.CompilePath;
            }
            options.ReferencedAssemblies.Add("System.dll");
            options.ReferencedAssemblies.Add("mscorlib.dll");
            options.WarningLevel = 3;
            options.CompilerOptions = "/target:library";
            options.GenerateExecutable = false;
            options.GenerateInMemory = memoryAssembly;
            options.IncludeDebugInformation = false;
            CompilerResults results;
            // The language check comes before CreateProvider, so a machine without VB reports a
            // message and returns false instead of throwing.
            if (!CodeDomProvider.IsDefinedLanguage("VB"))
            {
                Interaction.MsgBox("Could not locate VisualBasic.NET compiler on the system" + Environment.NewLine + "Autocompletion will not work.", MsgBoxStyle.Information, "VB.NET compiler missing");
                return false;
            }
            CodeDomProvider provider = CodeDomProvider.CreateProvider("VB");
            results = provider.CompileAssemblyFromSource(options, new string[] { tree.DotNETSource() });
            foreach (string str in results.Output)
            {
                if (log != null)
                {
                    log = log + "Compiler message: " + str + "\r\n";
                }
            }
            foreach (CompilerError error in results.Errors)
            {
                if (log != null)
                {
                    if (error.IsWarning)
                    {
                        // Each diagnostic becomes three lines: kind and number, then source line,
                        // then text. For example, "Compiler error: BC30451", " Line : 4", "
                        // Message: ..." (the number shown is only an illustration).
                        log = log + "Compiler warning: " + Convert.ToString(error.ErrorNumber) + "\r\n";
                    }
                    else
                    {
                        log = log + "Compiler error: " + Convert.ToString(error.ErrorNumber) + "\r\n";
                    }
                    log = log + " Line : " + Convert.ToString(error.Line) + "\r\n";
                    log = log + " Message: " + error.ErrorText + "\r\n";
                }
            }
            // In-memory builds leave the stored version alone, because nothing was written to
            // CompilePath for the loader to pick up.
            if (!memoryAssembly && !results.Errors.HasErrors)
            {
                EditScriptPlugIn.ThePlugIn.Settings.SetInteger(tree.Name + "_ShellVersion", tree.Version);
            }
            return !results.Errors.HasErrors;
        }
    }
}
