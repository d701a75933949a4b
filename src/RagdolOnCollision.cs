/*
 * Spawns a particle object at this object's position two seconds after start, then destroys this
 * object at four seconds.
 */
using UnityEngine;

public class RagdolOnCollision : MonoBehaviour {

    public GameObject souldParticle;

	void Start () {
        Invoke("showParticle",2f);
        Destroy(gameObject, 4);
	}

	void Update () {
	
	}

    void showParticle()
    {
        GameObject particle = Instantiate(souldParticle);
        particle.transform.position = this.gameObject.transform.position;
    }
}
