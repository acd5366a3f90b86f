using UnityEngine;

/* This script serves example of how to simulate the motion of the wheel.
 * You should never use it in your own works - it just a very abstract piece of code
 */

public class ExampleWheelController : MonoBehaviour 
{
	private static class Uniforms {
		/// <summary>
		/// Caching the property ID avoids a string lookup on every SetFloat call.
		/// </summary>
		internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
	}

	public float acceleration;
	public Renderer motionVectorRenderer;
	private Rigidbody m_Rigidbody;

	void Start() 
	{
		m_Rigidbody = GetComponent<Rigidbody>();
		// Unity's default cap of 7 rad/s would stop the wheel spinning fast enough to show blur.
		m_Rigidbody.maxAngularVelocity = 100;
	}

	void Update() 
	{
		// Simplified input, physics & motion vectors 
		if (Input.GetKey(KeyCode.UpArrow))
		{
			m_Rigidbody.AddRelativeTorque(new Vector3(-1f, 0f, 0f) * acceleration, ForceMode.Acceleration);
		} else if (Input.GetKey(KeyCode.DownArrow))
		{
			m_Rigidbody.AddRelativeTorque(new Vector3(1f, 0f, 0f) * acceleration, ForceMode.Acceleration);
		}

		// For example, angularVelocity.x of -20 gives speed 0.2; above 25 rad/s the clamp below
		// saturates at 0.25.
		float speed = -m_Rigidbody.angularVelocity.x / 100f;
		
		if (motionVectorRenderer)
		{
			motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount, Mathf.Clamp(speed, -0.25f, 0.25f));
		}
	}
}
