/// <summary>
/// What a dart's tip met on the board: the point or edge of a wire, the bristle between the wires,
/// or nothing of the board at all.
/// </summary>
public enum eDartboardCollision
{
    WirePoint,
    WireEdge,
    Bristle,
    OutsideBoard
}
