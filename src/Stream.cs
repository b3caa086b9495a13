/*
 * Runs a beam mesh and its particle system through the HeatUp, Running, HeatDown and Stop states,
 * which are set from outside through currentState. While another collider stays in the trigger,
 * the beam's _Cutoff and the particle position follow that collider's height along the beam.
 * Leaving the trigger resets the height to 0. Heat-up and heat-down blend this height with a timer
 * over HeatUpSeconds, then move on to Running or Stop. Apart from Stop, states advance only during
 * trigger callbacks. Players touching the solid collider are pushed along -transform.up.
 */
using UnityEngine;

public class Stream : MonoBehaviour {

	public float HeatUpSeconds = 1;
    public Transform mParticleSystem;

    private MeshRenderer mMeshRenderer;
    public beamState currentState;
    float HeatUpTime = 0;
    float length;
	// Use this for initialization
	void Awake () {
        mMeshRenderer = GetComponent<MeshRenderer>();
        // length is the largest world-space bounds extent and scales heights into _Cutoff ratios.
        // It is recomputed before each use because world bounds change when the object moves or
        // rotates.
        length = Mathf.Max(mMeshRenderer.bounds.size.x,
                           mMeshRenderer.bounds.size.y,
                           mMeshRenderer.bounds.size.z);
        }

    // Update is called once per frame
    void Update () {
        if (currentState == beamState.Stop)
        {
            // Stop sets the same _Cutoff of 1 that UpdateStream uses for that state, and halts
            // particles that are still playing.
            mMeshRenderer.material.SetFloat("_Cutoff", 1);
            if (mParticleSystem.GetComponent<ParticleSystem>().isPlaying) 
			{
                mParticleSystem.GetComponent<ParticleSystem>().Stop();
            }
        }
	}
    private void OnTriggerStay(Collider other)
    {
        if (currentState != beamState.Stop)
        {
            UpdateStream(GetHeight(other));
        }
    }

    private void OnCollisionStay(Collision collision) 
	{
		if (collision.transform.GetComponent<FirstPersonCharacter>() != null) 
		{
			// A fixed force of 500000 along -up is applied on every physics step the contact
			// lasts.
			collision.transform.GetComponent<Rigidbody>().AddForce(transform.up *-1 * 500000);
		}
	}

    private void OnTriggerExit(Collider other)
    {
        if (currentState != beamState.Stop)
        {
            UpdateStream(0);
        }
    }

    float GetHeight(Collider collider)
    {
        length = Mathf.Max(mMeshRenderer.bounds.size.x,
                mMeshRenderer.bounds.size.y,
                mMeshRenderer.bounds.size.z);
        // Multiplies the collider's world position by transform.up component by component, takes
        // the result's length, and adds half the collider's height. With up = (0,1,0), a collider
        // at y = 2 and height 1 gives 2.5.
        return Vector3.Distance (Vector3.zero, new Vector3(transform.up.x * collider.transform.position.x, 
                                            transform.up.y * collider.transform.position.y, 
                                            transform.up.z * collider.transform.position.z)) + collider.bounds.size.y / 2;
    }
    
    void UpdateStream(float newHeight)
    {
        length = Mathf.Max(mMeshRenderer.bounds.size.x,
            mMeshRenderer.bounds.size.y,
            mMeshRenderer.bounds.size.z);
        if (mParticleSystem.GetComponent<ParticleSystem>().isStopped)
        {
            mParticleSystem.GetComponent<ParticleSystem>().Play();
        }
        if (currentState == beamState.HeatUp)
        {
            // The cutoff falls from 1 as time passes but never goes below the height ratio. With
            // HeatUpSeconds 1, HeatUpTime 0.25 and ratio 0.5, it is max(0.5, 0.75) = 0.75.
            float normalizedTime = HeatUpTime / HeatUpSeconds;
            normalizedTime = Mathf.Max(newHeight / length, 1 - normalizedTime);
            Vector3 particlePosition = new Vector3(0, length * normalizedTime, 0);
            mParticleSystem.localPosition = particlePosition;
            mMeshRenderer.material.SetFloat("_Cutoff", normalizedTime);
            // The check runs before the increment, and the Running block below runs in the same
            // call as the switch. The timer is reset and then incremented, so the next phase
            // starts at one deltaTime.
            if (HeatUpTime > HeatUpSeconds) 
			{
				HeatUpTime = 0;
				currentState = beamState.Running;
              }
            HeatUpTime += Time.deltaTime;
        }
        if (currentState == beamState.Running)
        {
            Vector3 particlePosition = new Vector3(0, newHeight, 0);
            mParticleSystem.localPosition = particlePosition;
            // In Running the particles sit at the raw height while the cutoff uses height over
            // length.
            mMeshRenderer.material.SetFloat("_Cutoff", newHeight / length);
        }
        if (currentState == beamState.HeatDown)
        {
            // Heat-down reuses HeatUpTime, so the cutoff rises toward 1 but never drops below the
            // height ratio.
            float normalizedTime = HeatUpTime / HeatUpSeconds;
            normalizedTime = Mathf.Max(newHeight / length, normalizedTime);
            Vector3 particlePosition = new Vector3(0, length * normalizedTime, 0);
            mParticleSystem.localPosition = particlePosition;
            mMeshRenderer.material.SetFloat("_Cutoff", normalizedTime);
            if (HeatUpTime > HeatUpSeconds) 
			{
				HeatUpTime = 0;
				currentState = beamState.Stop;
            }
            HeatUpTime += Time.deltaTime;
        }
        if (currentState == beamState.Stop)
        {
            mMeshRenderer.material.SetFloat("_Cutoff", 1);
            if (mParticleSystem.GetComponent<ParticleSystem>().isPlaying)
            {
                mParticleSystem.GetComponent<ParticleSystem>().Stop();
            }
        }
    }
}
