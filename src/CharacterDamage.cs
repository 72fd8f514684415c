using UnityEngine;

/// <summary>
/// An enemy's health: each mini-gun bullet that hits this object takes damagePerHit.
/// </summary>
public class CharacterDamage : MonoBehaviour
{
    public float hitPoints = 100;
    public float damagePerHit = 1;

    void OnEnable()
    {
        MiniGun_FireScript_Handler.GunBulletsFired += TakeDamage;
    }

    void OnDisable()
    {
        MiniGun_FireScript_Handler.GunBulletsFired -= TakeDamage;
    }

    void TakeDamage(GameObject enemy)
    {
        if (enemy != gameObject)
        {
            return;
        }
        hitPoints -= damagePerHit;
        if (hitPoints <= 0)
        {
            hitPoints = 0;
            gameObject.SetActive(false);
        }
    }
}
