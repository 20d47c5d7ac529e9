/*
 * Limits shots to currentFireRate per second by comparing against the last shot time, and spawns a
 * bullet at spawnPlace's position and rotation.
 */
using UnityEngine;

public class SimplePistol : MonoBehaviour, IWeapon
{
    GameObjectPool gameObjectPool;
    float _lastShootTime = float.NegativeInfinity;

    [SerializeField]
    private float rateOfFire = 2f;
    [SerializeField]
    private float randomModeRateOfFire = 2f;
    [SerializeField]
    private int directionTir = 1;
    [SerializeField]
    private GameObject spawnPlace;
    private float currentFireRate;

    public GameObject bulletPrefab;

    public void ChangeFireRateToRandomMode()
    {
        currentFireRate = randomModeRateOfFire;
    }

    public void ResetFireRate()
    {
        currentFireRate = rateOfFire;
    }

    private void Awake()
    {
        ResetFireRate();
    }

    public void Fire()
    {
        // At rate 2, shots need more than 0.5 seconds between them; the negative-infinity start
        // lets the first shot through.
        if (Time.time - _lastShootTime > 1f/currentFireRate)
        {
            SoundManager.PlaySound("Shoot");
            Instantiate(bulletPrefab, spawnPlace.transform.position, spawnPlace.transform.rotation);
            _lastShootTime = Time.time;
        }
    }
}
