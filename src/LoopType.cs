/// <summary>
/// Names two repeat modes, loop and pingPong, and holds no other values.
/// </summary>
public enum LoopType {
	loop,
	pingPong
}
