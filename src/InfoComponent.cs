/*
 * Config-context display info: title, description and sprite name strings.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Config]
public class InfoComponent : IComponent
{
    public string title;
    public string description;
    public string sprite;
}
