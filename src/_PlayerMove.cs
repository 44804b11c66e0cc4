/*
 * Each physics step, the rigidbody's velocity is split along the object's forward and right axes,
 * the sideways part is damped, and a forward force is added. If sideways speed exceeds a
 * threshold, the damping factor becomes 1, so the body keeps sliding.
 */
using UnityEngine;

public class _PlayerMove : MonoBehaviour
{

    private Rigidbody myRig;
		private Transform myTransform;

    private float speedForce = 10f;
    private float torqueForce = -200f;

    private float driftFactorSticky = 0.9f;
    private float driftFactorSlippy = 1;

    private float maxStickyVelocity = 2.5f;
    private float minSlippyVelocity = 1.5f;

		void Awake()
		{
				myTransform = transform;
		}

    void FixedUpdate()
    {
        myRig = GetComponent<Rigidbody>();

        float driftFactor = driftFactorSticky;

        // Example: sideways speed 3 exceeds 2.5, so it is kept whole, while sideways speed 2
        // becomes 1.8.
        if(RightVelocity().magnitude > maxStickyVelocity)
        {
            driftFactor = driftFactorSlippy;
        }

        myRig.velocity = ForwardVelocity() + RightVelocity() * driftFactor;

        myRig.AddForce(myTransform.forward * speedForce);
    }

    Vector3 ForwardVelocity()
    {
        return myTransform.forward * Vector3.Dot(myRig.velocity, transform.forward);
    }

    Vector3 RightVelocity()
    {
        return myTransform.right * Vector3.Dot(myRig.velocity, transform.right);
    }
	
}
