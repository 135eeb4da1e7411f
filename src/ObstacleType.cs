/// <summary>
/// Classifies obstacles as colliders, slide obstacles or jumpable ones, with Collider as the zero
/// default.
/// </summary>
public enum ObstacleType
{
    Collider,

    Slide,

    Jumpable
}
