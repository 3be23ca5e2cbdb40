/*
 * Moves a rigidbody projectile and finds its hits by raycasting along the path covered in each
 * physics step, so a fast bullet cannot skip past a surface between steps. The tag of the surface
 * hit picks the outcome. Glass and water can be passed through a limited number of times, metal
 * can make the bullet ricochet, and any other hit stops it. Each outcome spawns its own impact,
 * hole and sound. Damage and an impulse go to the object hit, and the bullet destroys itself on a
 * final hit or when its lifetime ends.
 */
using UnityEngine;
[AddComponentMenu ("Shooter Engine/Weapon/Universal Bullet")]
[RequireComponent (typeof(Rigidbody))] [System.Serializable]
public class UniversalBullet : MonoBehaviour {

	public float life = 3.0f;
	public float emitTime = 3.0f;
	public bool applyForceAndDamage = true;
	public float impactForce = 10.0f;
	public float damage = 20.0f;
	public bool ricochets = true;
	public bool shootThroughGlass = true;
	public int glassWalls = 6;
	public LayerMask bulletLayerMask = -1;
	public GameObject explosion;
	public GameObject[] bulletThingImpact;
	public GameObject[] bulletThingHole;
	public AudioClip[] bulletThingSound;
	public GameObject[] bulletDirtImpact;
	public GameObject[] bulletDirtHole;
	public AudioClip[] bulletDirtSound;
	public GameObject[] bulletConcreteImpact;
	public GameObject[] bulletConcreteHole;
	public AudioClip[] bulletConcreteSound;
	public GameObject[] bulletMetalImpact;
	public GameObject[] bulletMetalHole;
	public AudioClip[] bulletMetalSound;
	public GameObject[] bulletWoodImpact;
	public GameObject[] bulletWoodHole;
	public AudioClip[] bulletWoodSound;
	public GameObject[] bulletGlassImpact;
	public GameObject[] bulletGlassHole;
	public AudioClip[] bulletGlassSound;
	public GameObject[] bulletWaterImpact;
	public AudioClip[] bulletWaterSound;
	public GameObject[] bulletFleshImpact;
	public GameObject[] bulletFleshSplat;
	public AudioClip[] bulletFleshSound;
	public float audioMinDistance = 1.0f;
	public float pitchMin = 0.9f;
	public float pitchMax = 1.1f;
	public float skinWidth = 0.1f;
	public bool detachChildren = false;
	/// <summary>
	/// Emitter found among the children at Start. It may be null, and both StopEmit and Kill check
	/// for that.
	/// </summary>
	ParticleEmitter emitter;
	/// <summary>
	/// Smallest half-extent of the collider's bounds. partialExtent is this value reduced by
	/// skinWidth: an extent of 0.1 with skinWidth 0.1 gives 0.09. sqrMinimumExtent (0.01 in that
	/// case) lets a step length be compared without a square root.
	/// </summary>
	float minimumExtent;
	float partialExtent;
	float sqrMinimumExtent;
	Vector3 previousPosition;
	Rigidbody myRigidbody;
	bool hasHit = false;
	/// <summary>
	/// Counts of ricochets and of glass or water passes, checked against their limits in
	/// FixedUpdate.
	/// </summary>
	int ricochetCounter = 0;
	int glassCounter = 0;
	public virtual void  Start (){
		emitter = (ParticleEmitter)this.GetComponentInChildren(typeof(ParticleEmitter));
		myRigidbody = rigidbody;
		previousPosition = myRigidbody.position;
		minimumExtent = Mathf.Min(Mathf.Min(collider.bounds.extents.x, collider.bounds.extents.y), collider.bounds.extents.z);
		partialExtent = minimumExtent * (1.0f - skinWidth);
		sqrMinimumExtent = minimumExtent * minimumExtent;
		// Emission stops after emitTime and the bullet is destroyed after life seconds. With both
		// at their default of 3, emission lasts until the bullet dies.
		Invoke("StopEmit", emitTime);
		Invoke("Kill", life);
	}
	public virtual void  FixedUpdate (){
		if (hasHit)return;
		// Only a step longer than the smallest extent is raycast. previousPosition is still
		// advanced at the end of every step.
		if ((previousPosition - myRigidbody.position).sqrMagnitude > sqrMinimumExtent) {
			Vector3 movementThisStep = myRigidbody.position - previousPosition;
			float movementMag = movementThisStep.magnitude;
			RaycastHit hitInfo;
			if (Physics.Raycast	 (previousPosition, movementThisStep, out hitInfo, movementMag, bulletLayerMask.value)) {
				// Turns the effect's up axis onto the surface normal, so impacts and holes face
				// out of the surface.
				Quaternion hitRotation = Quaternion.FromToRotation(Vector3.up, hitInfo.normal);
				if (hitInfo.transform.tag == "Glass" || hitInfo.transform.tag == "Water") {
					// glassCounter starts at 0 and is compared with <=. With glassWalls at 6, the
					// bullet passes through seven glass or water surfaces, and the eighth one
					// stops it.
					if (shootThroughGlass && glassCounter <= glassWalls) {
						// A pass moves the bullet partialExtent beyond the hit point along its
						// path, so the next raycast starts on the far side of the surface.
						myRigidbody.position = hitInfo.point + movementThisStep / movementMag * partialExtent;
						glassCounter++;
					} else {
						// A stop moves the bullet partialExtent back from the hit point, which
						// leaves it just in front of the surface.
						myRigidbody.position = hitInfo.point - movementThisStep / movementMag * partialExtent;
						if (explosion) {
							Vector3 hitPos = hitInfo.point + hitInfo.normal * 0.5f;
							GameObject.Instantiate(explosion, hitPos, hitRotation);
						}
						hasHit = true;
					}
					if (hitInfo.transform.tag == "Glass") {
						if(bulletGlassImpact.Length != 0)
							GameObject.Instantiate(bulletGlassImpact[Random.Range(0, bulletGlassImpact.Length)], hitInfo.point, hitRotation);
						if(bulletGlassHole.Length != 0) {
							GameObject hitObject = (GameObject)GameObject.Instantiate(bulletGlassHole[Random.Range(0, bulletGlassHole.Length)], hitInfo.point, hitRotation);
							// Parenting the hole to the transform that was hit makes the hole
							// follow that object when it moves.
							hitObject.transform.parent = hitInfo.transform;
						}
						if(bulletGlassSound.Length != 0)
							PlayAudioClip(bulletGlassSound[Random.Range(0, bulletGlassSound.Length)], hitInfo.point);
					} else {
						if(bulletWaterImpact.Length != 0)
							GameObject.Instantiate(bulletWaterImpact[Random.Range(0, bulletWaterImpact.Length)], hitInfo.point, hitRotation);
						if(bulletWaterSound.Length != 0)
							PlayAudioClip(bulletWaterSound[Random.Range(0, bulletWaterSound.Length)], hitInfo.point);
					}
				} else {
					myRigidbody.position = hitInfo.point - movementThisStep / movementMag * partialExtent;
					// Flesh effects point along the bullet's direction of travel, not along the
					// surface normal.
					Quaternion fleshHitRot = Quaternion.FromToRotation(Vector3.forward, movementThisStep);
					if (explosion) {
						Vector3 hitPos = hitInfo.point + hitInfo.normal * 0.5f;
						GameObject.Instantiate(explosion, hitPos, hitRotation);
					}
					if (hitInfo.transform.tag == "Thing") {
						if(bulletThingImpact.Length != 0)
							GameObject.Instantiate(bulletThingImpact[Random.Range(0, bulletThingImpact.Length)], hitInfo.point, hitRotation);
						if(bulletThingHole.Length != 0) {
							GameObject hitObject = (GameObject)GameObject.Instantiate(bulletThingHole[Random.Range(0, bulletThingHole.Length)], hitInfo.point, hitRotation);
							hitObject.transform.parent = hitInfo.transform;
						}
						if(bulletThingSound.Length != 0)
							PlayAudioClip(bulletThingSound[Random.Range(0, bulletThingSound.Length)], hitInfo.point);
					}
					if (hitInfo.transform.tag == "Dirt") {
						if(bulletDirtImpact.Length != 0)
							GameObject.Instantiate(bulletDirtImpact[Random.Range(0, bulletDirtImpact.Length)], hitInfo.point, hitRotation);
						if(bulletDirtHole.Length != 0) {
							GameObject hitObject = (GameObject)GameObject.Instantiate(bulletDirtHole[Random.Range(0, bulletDirtHole.Length)], hitInfo.point, hitRotation);
							hitObject.transform.parent = hitInfo.transform;
						}
						if(bulletDirtSound.Length != 0)
							PlayAudioClip(bulletDirtSound[Random.Range(0, bulletDirtSound.Length)], hitInfo.point);
					}
					if (hitInfo.transform.tag == "Concrete") {
						if(bulletConcreteImpact.Length != 0)
							GameObject.Instantiate(bulletConcreteImpact[Random.Range(0, bulletConcreteImpact.Length)], hitInfo.point, hitRotation);
						if(bulletConcreteHole.Length != 0) {
							GameObject hitObject = (GameObject)GameObject.Instantiate(bulletConcreteHole[Random.Range(0, bulletConcreteHole.Length)], hitInfo.point, hitRotation);
							hitObject.transform.parent = hitInfo.transform;
						}
						if(bulletConcreteSound.Length != 0)
							PlayAudioClip(bulletConcreteSound[Random.Range(0, bulletConcreteSound.Length)], hitInfo.point);
					}
					if (hitInfo.transform.tag == "Metal") {
						// A ricochet needs a glancing hit (more than 45 degrees between the
						// velocity and the inward normal), a 50% roll, and ricochetCounter at 3 or
						// less. That allows at most four ricochets.
						if (ricochets && ricochetCounter <= 3 && Vector3.Angle(myRigidbody.velocity, -hitInfo.normal) > 45 && Random.value < 0.5f) {
							myRigidbody.velocity = Vector3.Reflect(myRigidbody.velocity, -hitInfo.normal);
							Vector3 reflectedVelocity = myRigidbody.velocity;
							// The world z part of the bounced velocity is scaled by 0.1 to 0.3.
							// Each ricochet also halves the damage, so 20 becomes 10 and then 5.
							reflectedVelocity.z = reflectedVelocity.z * Random.Range(0.1f, 0.3f);
							myRigidbody.velocity = reflectedVelocity;
							damage = damage * 0.5f;
							ricochetCounter++;
						} else {
							hasHit = true;
						}
						if(bulletMetalImpact.Length != 0)
							GameObject.Instantiate(bulletMetalImpact[Random.Range(0, bulletMetalImpact.Length)], hitInfo.point, hitRotation);
						if(bulletMetalHole.Length != 0) {
							GameObject hitObject = (GameObject)GameObject.Instantiate(bulletMetalHole[Random.Range(0, bulletMetalHole.Length)], hitInfo.point, hitRotation);
							hitObject.transform.parent = hitInfo.transform;
						}
						if(bulletMetalSound.Length != 0)
							PlayAudioClip(bulletMetalSound[Random.Range(0, bulletMetalSound.Length)], hitInfo.point);
					}
					if (hitInfo.transform.tag == "Wood") {
						if(bulletWoodImpact.Length != 0)
							GameObject.Instantiate(bulletWoodImpact[Random.Range(0, bulletWoodImpact.Length)], hitInfo.point, hitRotation);
						if(bulletWoodHole.Length != 0) {
							GameObject hitObject = (GameObject)GameObject.Instantiate(bulletWoodHole[Random.Range(0, bulletWoodHole.Length)], hitInfo.point, hitRotation);
							hitObject.transform.parent = hitInfo.transform;
						}
						if(bulletWoodSound.Length != 0)
							PlayAudioClip(bulletWoodSound[Random.Range(0, bulletWoodSound.Length)], hitInfo.point);
					}
					if (hitInfo.transform.tag == "Flesh" || hitInfo.transform.tag == "Player" || hitInfo.transform.tag == "Friend" || hitInfo.transform.tag == "Enemy") {
						if(bulletFleshImpact.Length != 0)
							GameObject.Instantiate(bulletFleshImpact[Random.Range(0, bulletFleshImpact.Length)], hitInfo.point, fleshHitRot);
						// Splats spawn only while GameStatus.projectorsAllowed is true, and each
						// one increments GameStatus.projectors.
						if(bulletFleshSplat.Length != 0 && GameStatus.projectorsAllowed == true) {
							GameObject.Instantiate(bulletFleshSplat[Random.Range(0, bulletFleshSplat.Length)], hitInfo.point, fleshHitRot);
							GameStatus.projectors++;
						}
						if(bulletFleshSound.Length != 0)
							PlayAudioClip(bulletFleshSound[Random.Range(0, bulletFleshSound.Length)], hitInfo.point);
					}
				}
				if (applyForceAndDamage) {
					// Damage is sent on every hit, including glass or water passes and ricochets,
					// so one bullet can damage several objects.
					hitInfo.transform.SendMessageUpwards("ApplyDamage", this.damage, SendMessageOptions.DontRequireReceiver);
					if (hitInfo.rigidbody)
						hitInfo.rigidbody.AddForce(transform.forward * impactForce, ForceMode.Impulse);
				}
				// Because && binds tighter than ||, the bullet dies on any tag other than glass,
				// water or metal. It also dies on any hit that set hasHit, such as a blocked pass
				// or a metal hit without a ricochet.
				if (hitInfo.transform.tag != "Glass" && hitInfo.transform.tag != "Water" && hitInfo.transform.tag != "Metal" || hasHit) {
					hasHit = true;
					Kill();
				}
			}
		}
		previousPosition = myRigidbody.position;
	}
	public virtual AudioSource  PlayAudioClip ( AudioClip clip ,   Vector3 position  ){
		// Each clip plays on its own temporary object at the hit point, so the sound goes on after
		// the bullet is destroyed.
		GameObject g = new GameObject("One shot audio");
		g.transform.position = position;
		AudioSource asource = (AudioSource)g.AddComponent(typeof(AudioSource));
		asource.clip = clip;
		asource.volume = 1.0f;
		asource.minDistance = audioMinDistance;
		asource.pitch = Random.Range(pitchMin, pitchMax);
		asource.Play();
		// The temporary object is destroyed once the clip has played at its pitch.
		GameObject.Destroy(g, clip.length / asource.pitch);
		return asource;
	}
	public virtual void  StopEmit (){
		if (emitter != null)
			emitter.emit = false;
	}
	public virtual void  Kill (){
		if (emitter != null)
			emitter.emit = false;
		if (detachChildren)
			transform.DetachChildren();
		GameObject.Destroy(gameObject);
	}
	virtual public void  Main () {}
}
