/*
 * Fires rigidbody projectiles and manages ammunition, reloading, fire modes and growing spread.
 * Fire decides whether a shot is allowed and then calls FireOneShot. FireOneShot spawns the
 * projectiles and the shell, lowers the ammunition count and records the current frame. LateUpdate
 * reads that frame number to show or hide the flash, light, particles and shot sound. It also
 * counts the shots in the current trigger hold for the Single and Burst limits, and widens or
 * narrows the spread as the fire button is held or released.
 */
using UnityEngine;
using System.Collections;
[AddComponentMenu ("Shooter Engine/Weapon/Universal Gun")] [System.Serializable]
public class UniversalGun : MonoBehaviour {

	public string weaponName;
	public Rigidbody[] bullet = new Rigidbody[1];
	public Light lightFlash;
	public Renderer muzzleFlash;
	public GameObject particleEffect;
	public AudioClip shotNearSound;
	public AudioClip shotFarSound;
	public float farSoundStartDist = 6.0f;
	public AudioClip emptySound;
	public AudioClip reloadSound;
	public float bulletSpeed = 20f;
	public BurstMode burstMode = BurstMode.Auto;
	public bool switchModes = true;
	public float fireRate = 0.1f;
	public int bulletsPerClip = 30;
	public int clips = 20;
	public float reloadTime = 2.0f;
	public int startBullets = 0;
	public Transform sightTarget;
	public Texture scopeTexture;
	public float scopeFOV = 7.5f;
	public Transform throwPos;
	public Rigidbody emptyHull;
	public float hullSpeed = 3f;
	public float hullTorque = 15f;
	public Transform leftArmPos;
	public float baseInaccuracy = 0.5f;
	public float inaccuracyIncreaseOverTime = 0.03f;
	public float maximumInaccuracy = 2.0f;
	/// <summary>
	/// Current spread, used as the scale of the random muzzle rotation. It is kept between
	/// baseInaccuracy and maximumInaccuracy.
	/// </summary>
	public float triggerTime;
	Rigidbody carrierRigidbody;
	CharacterController carrierController;
	/// <summary>
	/// Shots fired since Fire1 was last released. Fire refuses to shoot once this reaches 1 in
	/// Single mode or 3 in Burst mode.
	/// </summary>
	int count;
	int bulletsLeft;
	float nextFireTime;
	int m_LastFrameShot = -1 ;
	[HideInInspector]
	public bool inScope = false;
	bool effectActive = false;
	bool busy;
	Quaternion currentRotation ;
	bool emptyAudio = false;
	float vol;
	
	public virtual void  Start (){
		carrierRigidbody = (Rigidbody)transform.root.GetComponentInChildren(typeof(Rigidbody));
		carrierController = (CharacterController)transform.root.GetComponentInChildren(typeof(CharacterController));
		currentRotation = transform.localRotation ;
		bulletsLeft = startBullets;
		triggerTime = baseInaccuracy;
		// Starting volume of the AudioSource. Shots reuse it as is, and the empty and reload
		// sounds use a reduced share of it.
		vol = audio.volume;
	}
	public virtual void  LateUpdate (){
		if (switchModes && Input.GetButtonDown("BurstMode")) {
			switch (burstMode) {
				// Each press of BurstMode moves through Single, Burst and Auto, then back to
				// Single.
				case BurstMode.Single 	: burstMode = BurstMode.Burst;	 break;
				case BurstMode.Burst 	: burstMode = BurstMode.Auto; 		break;
				case BurstMode.Auto 	: burstMode = BurstMode.Single; 	break;
			}
		}
		// This is true only on a frame in which FireOneShot ran.
		if (m_LastFrameShot == Time.frameCount) {
			count++;
			if (lightFlash != null) lightFlash.enabled = true;
			if (particleEffect != null) SetSpecialEffectActive(true);
			if (muzzleFlash != null) {
				muzzleFlash.transform.localRotation = Quaternion.AngleAxis(Random.value * 360, Vector3.forward);
				muzzleFlash.enabled = true;
			}
			// If the main camera is within farSoundStartDist (6 by default), the near sound plays;
			// if it is farther, the far sound plays.
			if (shotNearSound != null && Vector3.Distance(Camera.main.transform.position, transform.position) <= farSoundStartDist) {
				audio.clip = shotNearSound;
				audio.volume = vol;
				audio.Play();
			}
			if (shotFarSound != null && Vector3.Distance(Camera.main.transform.position, transform.position) > farSoundStartDist) {
				audio.clip = shotFarSound;
				audio.volume = vol;
				audio.Play();
			}
		} else {
			if (lightFlash != null) lightFlash.enabled = false;
			if (particleEffect != null) SetSpecialEffectActive(false);
			if (muzzleFlash != null) muzzleFlash.enabled = false;
		}
if (Screen.lockCursor && Input.GetButton("Fire1")) {
		 	// With the defaults, holding fire adds 0.03 per frame up to 2.0, and releasing removes
		 	// 0.09 per frame. Starting from 0.5, reaching the maximum takes 50 frames, and
		 	// dropping back takes about 17.
		 	triggerTime = triggerTime + inaccuracyIncreaseOverTime;
		 	if (triggerTime >= maximumInaccuracy) triggerTime = maximumInaccuracy;
		 		// The empty click plays once per trigger hold, and releasing the button arms it
		 		// again.
		 		if (bulletsLeft == 0 && busy == false && emptyAudio == false) {
					if (emptySound != null) audio.PlayOneShot(emptySound, vol * 0.3f);
					emptyAudio = true;
				}
		 } else {
			triggerTime = triggerTime - inaccuracyIncreaseOverTime * 3;
			if (triggerTime <= baseInaccuracy) triggerTime = baseInaccuracy;
		 }
if (Screen.lockCursor && Input.GetButtonUp("Fire1")) {
		 	count = 0;
				if (bulletsLeft == 0 && busy == false && emptyAudio == true) emptyAudio = false;
		 }
	}
	public virtual void  Fire (){
		// StartCoroutine runs Reload at once up to its first yield. When a reload starts, busy is
		// therefore already true at the else-if below, and that call fires no shot.
		if (bulletsLeft == 0 && clips > 0) StartCoroutine(Reload());
		if (bulletsLeft == 0 && clips == 0) SendMessageUpwards("GunIsEmpty", SendMessageOptions.DontRequireReceiver);
		else if (busy == false) {
		switch (burstMode) {
			case BurstMode.Single :
				if (count >= 1) {
						SendMessageUpwards("GunIsEmpty", SendMessageOptions.DontRequireReceiver);
					return ;
				}
			break;
			case BurstMode.Burst :
				if (count >= 3) {
						SendMessageUpwards("GunIsEmpty", SendMessageOptions.DontRequireReceiver);
					return ;
				}
			break;
		}
		// The comparison is strictly greater than, so with fireRate at 0.1 there is at most one
		// shot every 0.1 seconds.
		if (Time.time > nextFireTime) {
		if (bulletsLeft != 0) {
			FireOneShot();
				nextFireTime = Time.time + fireRate;
			}
		  }
		}
		}
	public virtual void  FireOneShot (){
		// Each non-null entry in bullet spawns its own projectile, but bulletsLeft drops by only
		// one per call.
		for (int i = 0; i < bullet.Length; i++) {
			if (bullet[i] != null) {
				// Kicks the muzzle by up to half of triggerTime on each axis before spawning. The
				// rotation is restored after the spawn, so the deviation does not build up.
				transform.Rotate(Random.Range(-0.5f, 0.5f) * triggerTime, Random.Range(-0.5f, 0.5f) * triggerTime, 0);
				Rigidbody instantiatedProjectile = (Rigidbody)Instantiate(bullet[i], transform.position, transform.rotation);
				if (carrierRigidbody != null)
					instantiatedProjectile.velocity = carrierRigidbody.GetPointVelocity(transform.position) + transform.TransformDirection(0, 0, bulletSpeed);
				else if (carrierController != null)
					instantiatedProjectile.velocity = carrierController.velocity + transform.TransformDirection(0, 0, bulletSpeed);
				else
					instantiatedProjectile.velocity = transform.TransformDirection(0, 0, bulletSpeed);
				// Stops the projectile from colliding with the collider on the weapon's root
				// object.
				Physics.IgnoreCollision(instantiatedProjectile.collider, transform.root.collider);
				transform.localRotation = currentRotation;
			}
		}
		if (emptyHull != null) {
			Rigidbody instantiatedProjectile = (Rigidbody)Instantiate(emptyHull, throwPos.position, throwPos.rotation);
			if (carrierRigidbody != null)
				instantiatedProjectile.velocity = carrierRigidbody.GetPointVelocity(throwPos.position) + throwPos.TransformDirection(0, 0, Random.Range(0.9f, 1.1f) * hullSpeed);
			else if (carrierController != null)
				instantiatedProjectile.velocity = carrierController.velocity + throwPos.TransformDirection(0, 0, Random.Range(0.9f, 1.1f) * hullSpeed);
			else
				instantiatedProjectile.velocity = throwPos.TransformDirection(0, 0, Random.Range(0.9f, 1.1f) * hullSpeed);
			// With hullTorque at 15, spin is capped at 22.5, and the torque about the local y axis
			// is between -7.5 and -22.5.
			instantiatedProjectile.maxAngularVelocity = hullTorque * 1.5f;
			instantiatedProjectile.AddRelativeTorque(0, -Random.Range(0.5f, 1.5f) * hullTorque, 0);
			Physics.IgnoreCollision(instantiatedProjectile.collider, transform.root.collider);
		}
		bulletsLeft--;
		
		m_LastFrameShot = Time.frameCount;
	}
	public virtual void  SetSpecialEffectActive ( bool  on  ){
		// Emitters are changed only when the requested state differs from effectActive, because
		// LateUpdate calls this method every frame.
		if (on != effectActive) {
			Component[] comps = particleEffect.GetComponentsInChildren(typeof(ParticleEmitter));
			foreach (ParticleEmitter e in comps)
				e.emit = on;
			
			effectActive = on;
		}
	}
	public virtual IEnumerator  Reload (){
		if (bulletsLeft < bulletsPerClip && clips > 0 && busy == false ) {
				busy = true;
				SendMessageUpwards("Reloading", reloadTime, SendMessageOptions.DontRequireReceiver);
				if (reloadSound != null) audio.PlayOneShot(reloadSound, vol * 0.4f);
			yield return new WaitForSeconds(reloadTime);
					// After the wait, one clip is used up and the magazine is set to
					// bulletsPerClip. Any rounds still in it are replaced, not added to.
					clips--;
					bulletsLeft = bulletsPerClip;
					busy = false;
		}
	}
	public virtual void  WeaponChanged (){
		busy = false;
	}
	public virtual void  ShowOptics (){
		if (scopeTexture != null)
		inScope = true;
	}
	public virtual void  HideOptics (){
		if (scopeTexture != null)
		inScope = false;
	}
		public virtual object  GetBulletsLeft (){
			// When the magazine is empty, spare clips remain and the object is active, this
			// returns a string formatted with "*". Otherwise it returns the int count.
			if (bulletsLeft == 0 && clips > 0 && gameObject.active == true)
				return bulletsLeft.ToString("*");
			else
				return bulletsLeft;
		}
		public virtual int  GetClips (){
			return clips;
		}
	virtual public void  Main () {}
}
