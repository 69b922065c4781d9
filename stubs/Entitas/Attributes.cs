// Stand-in for the Entitas ECS library (code generation attributes), written from its callers in src/.
using System;

namespace Entitas.CodeGeneration.Attributes {

    /// <summary>Base of the per-context attributes ([Game], [Config], ...): the component belongs to that context.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = true)]
    public class ContextAttribute : Attribute {
        public readonly string contextName;

        public ContextAttribute(string contextName) {
            this.contextName = contextName;
        }
    }

    /// <summary>At most one entity of the context carries the component.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public class UniqueAttribute : Attribute {
    }

    /// <summary>Prefix of a flag component's property (default "is").</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public class UniquePrefixAttribute : Attribute {
        public readonly string prefix;

        public UniquePrefixAttribute(string prefix) {
            this.prefix = prefix;
        }
    }
}
