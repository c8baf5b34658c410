/// <summary>
/// Serializable controller placement tied to a shape by id, with required scale, rotation and
/// position.
/// </summary>
[System.Serializable]
public class ShapeTransformControllerData
{
	public Pos2 position;
	public int shapeId;
	public int type;

	public float requiredScale;
	public float requiredRotation;
	public Pos2 requiredPos;
}
