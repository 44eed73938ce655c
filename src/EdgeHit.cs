/// <summary>
/// Bundles a float scalar with two Edge values, splitA and splitB.
/// </summary>
public struct EdgeHit
{
    public float scalar;
    public Edge splitA;
    public Edge splitB;
}
