/*
 * Component holding an integer click counter. Unlike its neighbours, it carries no context
 * attribute.
 */
using Entitas;

public class ClickBoostCounterComponent : IComponent
{
    public int value;
}
