// Stand-in for the Entitas ECS library (Entitas.Unity: linking a GameObject to an entity), written from its callers in src/.
using UnityEngine;

namespace Entitas.Unity {

    /// <summary>Component that ties a view GameObject to its entity, retaining the entity while linked.</summary>
    public class EntityLink : MonoBehaviour {
        IEntity _entity;

        public IEntity entity { get { return _entity; } }

        public void Link(IEntity entity, IContext context) {
            if (_entity != null) {
                throw new EntitasException("EntityLink is already linked to " + _entity + "!", "Please call gameObject.Unlink() first.");
            }
            _entity = entity;
            _entity.Retain(this);
        }

        public void Unlink() {
            if (_entity == null) {
                throw new EntitasException("EntityLink is already unlinked!", "An EntityLink can only be unlinked once after each Link.");
            }
            _entity.Release(this);
            _entity = null;
        }
    }

    public static class EntityLinkExtension {
        public static EntityLink GetEntityLink(this GameObject gameObject) {
            return gameObject.GetComponent<EntityLink>();
        }

        /// <summary>Links through the object's EntityLink, adding one if missing.</summary>
        public static EntityLink Link(this GameObject gameObject, IEntity entity, IContext context) {
            var link = gameObject.GetEntityLink();
            if (link == null) {
                link = gameObject.AddComponent<EntityLink>();
            }
            link.Link(entity, context);
            return link;
        }

        public static void Unlink(this GameObject gameObject) {
            gameObject.GetEntityLink().Unlink();
        }
    }
}
