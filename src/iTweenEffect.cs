/// <summary>
/// The tween an ItweeEffectGenerator slot plays; none leaves the slot empty.
/// </summary>
public enum iTweenEffect
{
    none,
    MoveTo,
    RotateTo,
    ScaleTo
}
