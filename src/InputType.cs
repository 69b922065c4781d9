/// <summary>
/// Which typed input controller a touch goes to; GameController picks it at finger down.
/// </summary>
public enum InputType
{
    NONE,
    PURCHASE_SLOT,
    COLLECT_CURRENCY
}
