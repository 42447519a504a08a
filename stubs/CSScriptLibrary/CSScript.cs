// Stand-in for CS-Script's entry point (CSScriptLibrary.CSScript): LoadCode compiles the source in
// memory with the framework's C# compiler (Microsoft.CSharp.CSharpCodeProvider), referencing the
// assemblies given to the evaluator and, when ShareHostRefAssemblies is set, those the host has
// loaded; compiler errors are thrown as one exception.
using System;
using System.CodeDom.Compiler;
using System.Linq;
using System.Reflection;
using Microsoft.CSharp;

namespace CSScriptLibrary
{
    public static class CSScript
    {
        private static readonly CodeDomEvaluator _evaluator = new CodeDomEvaluator();

        public static CodeDomEvaluator Evaluator
        {
            get { return _evaluator; }
        }

        public static bool Rethrow { get; set; }

        public static bool AssemblyResolvingEnabled { get; set; }

        public static bool ShareHostRefAssemblies { get; set; }

        public static Assembly LoadCode(string scriptText, string assemblyFile, bool debugBuild, params string[] refAssemblies)
        {
            var parameters = new CompilerParameters
            {
                GenerateInMemory = string.IsNullOrEmpty(assemblyFile),
                OutputAssembly = assemblyFile,
                IncludeDebugInformation = debugBuild
            };
            var references = _evaluator.References.AsEnumerable();
            if (ShareHostRefAssemblies)
                references = references.Concat(AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic && !string.IsNullOrEmpty(a.Location)).Select(a => a.Location));
            parameters.ReferencedAssemblies.AddRange(references.Concat(refAssemblies ?? new string[0]).Distinct(StringComparer.OrdinalIgnoreCase).ToArray());

            using (var compiler = new CSharpCodeProvider())
            {
                var results = compiler.CompileAssemblyFromSource(parameters, scriptText);
                if (results.Errors.HasErrors)
                    throw new ApplicationException(string.Join(Environment.NewLine, results.Errors.Cast<CompilerError>().Where(e => !e.IsWarning).Select(e => e.ToString())));
                return results.CompiledAssembly;
            }
        }
    }
}
