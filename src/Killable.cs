/*
 * Tracks a player's life points and alive state, both reset in Start. TakeDamage lowers life; when
 * life would reach zero or less, it marks the player dead once and calls Die, which plays effects
 * and reports the death to the object named GameManager.
 */
using UnityEngine;

public class Killable : MonoBehaviour
{
    [SerializeField]
    private int maxLife;
    private int _currentLife;
    public int CurrentLife { get { return _currentLife; } }

    private int _playerNumber;
    public int PlayerNumber { get { return _playerNumber; }  set { _playerNumber = value; } }

    private bool _isAlive;
    public bool IsAlive { get { return _isAlive; } }
    
    public ParticleSystem mortpart;
    void Start()
    {
        _isAlive = true;
        _currentLife = maxLife;
    }

    public void TakeDamage(int damage)
    {
        if (!_isAlive)
            return;
        // With maxLife 3, damage 2 leaves 1, then damage 1 reaches 0 and kills.
        if (_currentLife - damage <= 0)
        {
            _currentLife = 0;
            _isAlive = false;
            Die();
        }
        else
        {
            _currentLife -= damage;
        }
    }
    public void Die()
    {
        SoundManager.PlaySound("Die");

        GameObject.Find("GameManager").GetComponent<GameManager>().PlayerDies(_playerNumber - 1);
        GetComponentInChildren<SpriteRenderer>().color = Color.red;
        GetComponent<CameraShake>().TriggerShake();
        mortpart.Play();
    }
}
