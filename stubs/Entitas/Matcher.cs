// Stand-in for the Entitas ECS library (matchers), written from its callers in src/.
using System.Collections.Generic;
using System.Linq;

namespace Entitas {

    public interface IMatcher<TEntity> where TEntity : class, IEntity {
        int[] indices { get; }
        bool Matches(TEntity entity);
    }

    public interface INoneOfMatcher<TEntity> : IMatcher<TEntity> where TEntity : class, IEntity {
    }

    public interface IAnyOfMatcher<TEntity> : INoneOfMatcher<TEntity> where TEntity : class, IEntity {
        INoneOfMatcher<TEntity> NoneOf(params IMatcher<TEntity>[] matchers);
    }

    /// <summary>
    /// Unlike Entitas, this interface offers no AnyOf, so AllOf(...).AnyOf(...) cannot be chained
    /// through the interface type.
    /// </summary>
    public interface IAllOfMatcher<TEntity> : IAnyOfMatcher<TEntity> where TEntity : class, IEntity {
    }

    /// <summary>
    /// Entity filter: all of, any of and none of sets of component indices (each distinct and sorted).
    /// Two matchers with the same sets are equal, so they share one group.
    /// </summary>
    public class Matcher<TEntity> : IAllOfMatcher<TEntity> where TEntity : class, IEntity {
        int[] _allOfIndices = new int[0];
        int[] _anyOfIndices = new int[0];
        int[] _noneOfIndices = new int[0];
        int[] _indices;

        /// <summary>Names used by ToString, by component index.</summary>
        public string[] componentNames { get; set; }

        /// <summary>Every index the matcher looks at.</summary>
        public int[] indices {
            get { return _indices ?? (_indices = Merge(_allOfIndices.Concat(_anyOfIndices).Concat(_noneOfIndices))); }
        }

        Matcher() {
        }

        public static IAllOfMatcher<TEntity> AllOf(params int[] indices) {
            return new Matcher<TEntity> { _allOfIndices = Merge(indices) };
        }

        public static IAllOfMatcher<TEntity> AllOf(params IMatcher<TEntity>[] matchers) {
            var matcher = (Matcher<TEntity>)AllOf(IndicesOf(matchers));
            matcher.componentNames = NamesOf(matchers);
            return matcher;
        }

        public static IAnyOfMatcher<TEntity> AnyOf(params int[] indices) {
            return new Matcher<TEntity> { _anyOfIndices = Merge(indices) };
        }

        public static IAnyOfMatcher<TEntity> AnyOf(params IMatcher<TEntity>[] matchers) {
            var matcher = (Matcher<TEntity>)AnyOf(IndicesOf(matchers));
            matcher.componentNames = NamesOf(matchers);
            return matcher;
        }

        public INoneOfMatcher<TEntity> NoneOf(params int[] indices) {
            _noneOfIndices = Merge(indices);
            _indices = null;
            return this;
        }

        public INoneOfMatcher<TEntity> NoneOf(params IMatcher<TEntity>[] matchers) {
            // Keeps names that are already set; Entitas replaces them with the first names found
            // among the given matchers.
            componentNames = componentNames ?? NamesOf(matchers);
            return NoneOf(IndicesOf(matchers));
        }

        public bool Matches(TEntity entity) {
            return _allOfIndices.All(entity.HasComponent)
                && (_anyOfIndices.Length == 0 || _anyOfIndices.Any(entity.HasComponent))
                && !_noneOfIndices.Any(entity.HasComponent);
        }

        public override bool Equals(object obj) {
            var other = obj as Matcher<TEntity>;
            return other != null
                && _allOfIndices.SequenceEqual(other._allOfIndices)
                && _anyOfIndices.SequenceEqual(other._anyOfIndices)
                && _noneOfIndices.SequenceEqual(other._noneOfIndices);
        }

        public override int GetHashCode() {
            int hash = 17;
            foreach (var set in new[] { _allOfIndices, _anyOfIndices, _noneOfIndices }) {
                hash = hash * 31 + set.Length;
                foreach (var index in set) {
                    hash = hash * 31 + index;
                }
            }
            return hash;
        }

        public override string ToString() {
            var parts = new List<string>();
            if (_allOfIndices.Length > 0) parts.Add("AllOf(" + Names(_allOfIndices) + ")");
            if (_anyOfIndices.Length > 0) parts.Add("AnyOf(" + Names(_anyOfIndices) + ")");
            if (_noneOfIndices.Length > 0) parts.Add("NoneOf(" + Names(_noneOfIndices) + ")");
            return string.Join(".", parts);
        }

        string Names(int[] set) {
            return string.Join(", ", set.Select(i => componentNames != null && i < componentNames.Length ? componentNames[i] : i.ToString()));
        }

        static int[] Merge(IEnumerable<int> indices) {
            return indices.Distinct().OrderBy(i => i).ToArray();
        }

        /// <summary>
        /// Takes all indices of every given matcher, so the AllOf, AnyOf and NoneOf overloads
        /// accept compound matchers here; Entitas throws unless each given matcher has exactly one
        /// index.
        /// </summary>
        static int[] IndicesOf(IMatcher<TEntity>[] matchers) {
            return Merge(matchers.SelectMany(m => m.indices));
        }

        static string[] NamesOf(IMatcher<TEntity>[] matchers) {
            return matchers.OfType<Matcher<TEntity>>().Select(m => m.componentNames).FirstOrDefault(n => n != null);
        }
    }
}
