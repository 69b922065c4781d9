/*
 * A Systems subclass whose two constructors add nothing and ignore the given name.
 */
using Entitas;

public class Feature : Entitas.Systems {

    public Feature(string name) {
    }

    public Feature() {
    }
}
