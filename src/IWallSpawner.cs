/// <summary>
/// Construction et sélection des murs d'un joueur, appelée par PlayerController
/// </summary>
public interface IWallSpawner
{
    void Spawn();
    void SwitchWallSelectionAscending();
    void SwitchWallSelectionDescending();
    void RepairOrDestroy();
}
