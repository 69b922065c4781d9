/*
 * Typed shortcuts that forward to Entitas Matcher<PlayerEntity>.AllOf and AnyOf, either by
 * component indices or by combining matchers.
 */
using Entitas;

public sealed class PlayerMatcher
{
    /// <summary>
    /// PlayerComponentsLookup defines no indices, so any index passed here must come from
    /// elsewhere.
    /// </summary>
    public static IAllOfMatcher<PlayerEntity> AllOf(params int[] indices)
    {
        return Matcher<PlayerEntity>.AllOf(indices);
    }

    public static IAllOfMatcher<PlayerEntity> AllOf(params IMatcher<PlayerEntity>[] matchers)
    {
        return Matcher<PlayerEntity>.AllOf(matchers);
    }

    public static IAnyOfMatcher<PlayerEntity> AnyOf(params int[] indices)
    {
        return Matcher<PlayerEntity>.AnyOf(indices);
    }

    public static IAnyOfMatcher<PlayerEntity> AnyOf(params IMatcher<PlayerEntity>[] matchers)
    {
        return Matcher<PlayerEntity>.AnyOf(matchers);
    }
}
