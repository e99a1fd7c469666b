/// <summary>
/// How a MachineController part moves: along a local axis, or turning about it.
/// </summary>
public enum PartMovementType
{
	X,
	Y,
	Z,
	RotateX,
	RotateY,
	RotateZ
}
