/*
 * Game-context in-game notification: title, image and text strings, a float timer, and the UI
 * object that shows it.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class IngameNotificationComponent : IComponent
{
    public string title;
    public string image;
    public string text;
    public float timer;
    public IngameNotificationUIObjectController ui;
}
