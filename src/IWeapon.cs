/// <summary>
/// Arme d'un joueur : PlayerController tire avec, GameManager change sa cadence en mode aléatoire
/// </summary>
public interface IWeapon
{
    void Fire();
    void ChangeFireRateToRandomMode();
    void ResetFireRate();
}
