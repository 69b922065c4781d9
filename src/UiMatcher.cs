/*
 * Typed shortcuts that forward to Entitas Matcher<UiEntity>.AllOf and AnyOf, either by component
 * indices or by combining matchers.
 */
using Entitas;

public sealed class UiMatcher
{
    /// <summary>
    /// UiComponentsLookup defines no indices, so any index passed here must come from elsewhere.
    /// </summary>
    public static IAllOfMatcher<UiEntity> AllOf(params int[] indices)
    {
        return Matcher<UiEntity>.AllOf(indices);
    }

    public static IAllOfMatcher<UiEntity> AllOf(params IMatcher<UiEntity>[] matchers)
    {
        return Matcher<UiEntity>.AllOf(matchers);
    }

    public static IAnyOfMatcher<UiEntity> AnyOf(params int[] indices)
    {
        return Matcher<UiEntity>.AnyOf(indices);
    }

    public static IAnyOfMatcher<UiEntity> AnyOf(params IMatcher<UiEntity>[] matchers)
    {
        return Matcher<UiEntity>.AnyOf(matchers);
    }
}
