using UnityEngine;

/// <summary>
/// Moves the player along its facing. A boost multiplies the speed of the moves made in the frame
/// it is given.
/// </summary>
public class FPSController : MonoBehaviour {

	public float speed = 5f;
	private float boost = 1f;
	private int boostFrame = -1;

	public void Move(Vector3 direction)
	{
		float step = speed * (boostFrame == Time.frameCount ? boost : 1f) * Time.deltaTime;
		Vector3 right = Vector3.Cross(Vector3.up, transform.forward);
		transform.position += (transform.forward * direction.z + right * direction.x + Vector3.up * direction.y) * step;
	}

	public void Boost(float factor)
	{
		boost = factor;
		boostFrame = Time.frameCount;
	}
}
