/*
 * Config-context notification: text, image name and display time.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Config]
public class NotificationInfoComponent : IComponent
{
    public string text;
    public string image;
    public float time;
}
