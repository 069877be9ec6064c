/// <summary>
/// A value type, so assignment copies every field; its default has zero speeds and isLanding false.
/// </summary>
public struct HeroMovementState
{
    public float moveSpeed;
    //velocity y
    public float verticalSpeed;
    //velocity z
    public float zSpeed;
    //is landing
    public bool isLanding;
    //land time
    public float landTime;
}
