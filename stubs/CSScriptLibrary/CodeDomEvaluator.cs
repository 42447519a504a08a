// Stand-in for CS-Script's evaluator (CSScriptLibrary.CSScript.Evaluator): keeps the assemblies
// that scripts compiled by CSScript.LoadCode reference.
using System.Collections.Generic;
using System.Reflection;

namespace CSScriptLibrary
{
    public class CodeDomEvaluator
    {
        private readonly List<string> _references = new List<string>();

        internal IEnumerable<string> References
        {
            get { return _references; }
        }

        /// <summary>
        /// Forgets the referenced assemblies; with loadDefaultAssemblies, references System.
        /// </summary>
        public CodeDomEvaluator Reset(bool loadDefaultAssemblies)
        {
            _references.Clear();
            if (loadDefaultAssemblies)
                _references.Add(typeof(System.Uri).Assembly.Location);
            return this;
        }

        public CodeDomEvaluator ReferenceAssembly(Assembly assembly)
        {
            if (!_references.Contains(assembly.Location))
                _references.Add(assembly.Location);
            return this;
        }
    }
}
