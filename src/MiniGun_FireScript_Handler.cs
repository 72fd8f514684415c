/*
 * Runs a player mini gun. Each LateUpdate casts a line from startPosition to the first child.
 * While fireButton_State keeps gunStartFiring set, it reports Enemy hits through GunBulletsFired
 * and spawns impact effects on enemies and on objects tagged Envirenment. It also spins the
 * barrel, ejects shells, emits tracers, plays sound and shakes the camera. A hit enemy that still
 * has hit points becomes newTarget, and Update turns ParentTransform toward it until firing stops
 * or its last read health is zero. Damage itself is left to GunBulletsFired listeners.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityStandardAssets.Effects;

public class MiniGun_FireScript_Handler : MonoBehaviour
{

    public delegate void BulletsFired(GameObject enemy);
    public static event BulletsFired GunBulletsFired;

    public delegate void ChangeYAxis(int minY,int maxY);
    public static event ChangeYAxis SetYAxis;

    RaycastHit hit;
    public GameObject miniGun_FrontSideRotator;
    public GameObject emptyShellSpawn_location,emptyshells, bulletTracer;
    public GameObject emptyShellSpawn_locationForGun2;
    public GameObject fireParticle;
    public float customFire_delay,barrelRotationSpeed;
    public bool firing,stopping;

    ParticleSystem pst;
    public bool gunStartFiring;
    bool once;
    public Transform startPosition;
    public GameObject scanner;
    public GameObject targetLocked;
    public GameObject greenCrossHair;
    public GameObject redCrossHair;
    public ShakeCamera cam;
    public Material playerMat;
    public bool gunOne;
    bool isTargetLocked;
    bool onceAgain;
    Transform newTarget;
    public Transform ParentTransform;
    /// <summary>
    /// Starts at 1 so the Update check can pass before any enemy has been read. After that it holds
    /// the hit points of the last enemy struck.
    /// </summary>
    float healthOfEnemy=1f;

    void Start()
    {
        pst = bulletTracer.GetComponent<ParticleSystem>();
    }

    IEnumerator scanTarget()
    {
        scanner.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        scanner.SetActive(false);
        targetLocked.SetActive(true);
        onceAgain = false;
        isTargetLocked = true;

    }

    void Update()
    {
        if (newTarget != null && healthOfEnemy>0 )
        {
            ParentTransform.LookAt(newTarget);
        }

       
    }

    void LateUpdate()
    {
        // The linecast runs every frame, but hits only have an effect while firing.
        if (Physics.Linecast(startPosition.position, transform.GetChild(0).position, out hit))
        {
            if (hit.transform.CompareTag("Enemy"))
            {
                if (gunStartFiring)
                {
                    ApplyDamage(hit.transform.gameObject);
                    spawnParticle(hit.transform, hit.point);
                    // Every Enemy-tagged transform that is hit needs a CharacterDamage component.
                    // Its hit points are read after the event has been raised.
                    healthOfEnemy = hit.transform.gameObject.GetComponent<CharacterDamage>().hitPoints;
                    if (healthOfEnemy>0)
                    {
                        newTarget = hit.transform;
                    }

                }

            }
            else
            {
                if (gunStartFiring && hit.transform.tag.Equals("Envirenment"))
                {
                    spawnParticle(hit.transform, hit.point);
                }

            }

        }

        Debug.DrawLine(startPosition.position, transform.GetChild(0).position, Color.red);
        if (gunStartFiring)
        {
            fireBarrel_Rotation();
            firing = true;
            stopping = false;
            // once keeps a single shell chain running. When firing ends, it is cleared and the
            // chain is stopped.
            if (!once)
            {
                once = true;
                StartCoroutine("spawnEmptyBullets");
            }

            ParticleSystem.EmissionModule pem = pst.emission;
                pem.enabled = true;

            SoundManager.instance.SetMiniGunFiredSound(true);
            // A shake starts only when none is running, so holding fire does not restart it every
            // frame.
            if (!cam.isShakeRunning)
            {
                cam.shakeIntensity = 0.001f;
                cam.DoShake();
            }

        }
        else
        {
            // Clearing newTarget stops Update from turning the gun once firing ends.
            newTarget = null;
            once = false;
            StopCoroutine("spawnEmptyBullets");
            firing = false;
            stopping = true;
            SoundManager.instance.SetMiniGunFiredSound(false);
            // The barrel's first child mesh is visible only while firing; fireBarrel_Rotation
            // turns it back on.
            miniGun_FrontSideRotator.transform.GetChild(0).GetComponent<MeshRenderer>().enabled = false;
            ParticleSystem.EmissionModule pem = pst.emission;
                pem.enabled = false;
            
        }
    }

    /// <summary>
    /// Restarts itself every 0.1 s while firing, about ten shells a second, with gunOne choosing
    /// the spawn point. It is started by name so that StopCoroutine with the same string can end
    /// it.
    /// </summary>
    IEnumerator spawnEmptyBullets()
    {
        yield return new WaitForSeconds(0.1f);
        if (firing)
        {
            if (gunOne)
            {
                Instantiate(emptyshells, emptyShellSpawn_location.transform.position, emptyShellSpawn_location.transform.rotation);
            }
            else
            {
                Instantiate(emptyshells, emptyShellSpawn_locationForGun2.transform.position, emptyShellSpawn_locationForGun2.transform.rotation);
            }

            StartCoroutine("spawnEmptyBullets");
        }
    }

    public void fireButton_State(bool isPressed)
    {
        if (isPressed)
        {
                gunStartFiring = true;
        }
        else
        {
           gunStartFiring = false;
        }
    }

    void ApplyDamage(GameObject enemyObject)
    {
        if (gunStartFiring)
        {
            if (GunBulletsFired != null)
            {
                GunBulletsFired(enemyObject);
            }
        }
    }

    void fireBarrel_Rotation()
    {
        // The rotation is scaled by deltaTime, so barrelRotationSpeed is in degrees per second
        // about z.
        miniGun_FrontSideRotator.transform.Rotate(0, 0, barrelRotationSpeed * Time.deltaTime);
        miniGun_FrontSideRotator.transform.GetChild(0).GetComponent<MeshRenderer>().enabled = true;
    }

    void spawnParticle(Transform obj, Vector3 pos)
    {
        // Each impact effect is destroyed after 1 s.
        Destroy(Instantiate(fireParticle, pos, obj.rotation), 1f);
    }


}
