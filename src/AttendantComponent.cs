/*
 * Game-context Entitas component storing an id, a double effect value and an integer bought count.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class AttendantComponent : IComponent
{
    public string id;
    public double effectValue;
    public int boughtCount;
}
