/*
 * Holds the player's energy as a whole-number count, capped by a maximum for the round. A
 * repeating timer adds one unit at a time, DecayEnergy removes one, RefillEnergy restores the full
 * cap, and the Energy setter limits writes to the cap. Awake starts the timer and sets the round
 * cap to the campaign maximum. _energy starts at 0, so the player begins empty and fills up
 * through recovery unless something refills it.
 */
using UnityEngine;

/// <summary>
/// Gère les régles de l'énergie du joueur
/// </summary>
public class EnergyUser : MonoBehaviour
{
    /// <summary>
    /// Quantité d'énergie récupérée par seconde
    /// </summary>
    [SerializeField]
    [Min(0f)]
    private float energyRecoveredPerSecond;

    /// <summary>
    /// Quantité d'énergie décroissant par action d'utilisation
    /// </summary>
    [SerializeField]
    [Min(0f)]
    private float energyDecay;

    /// <summary>
    /// Quantité d'énergie actuelle du joueur
    /// </summary>
    private int _energy;

    /// <summary>
    /// Quantité d'énergie maximale du joueur si ceux-ci sont en mode Campagne
    /// </summary>
    [SerializeField]
    private int maxEnergy;

    /// <summary>
    /// Quantité d'énergie maximale du joueur si ceux-ci sont en mode Aléatoire
    /// </summary>
    [SerializeField]
    private int randomModeMaxEnergy;

    /// <summary>
    /// Quantité d'énergie maximale du joueur pour le niveau actuel
    /// </summary>
    private int maxEnergyForTheRound;


    /// <summary>
    /// Quantité d'énergie récupérée par seconde
    /// </summary>
    public float EnergyRecoveredPerSecond => energyRecoveredPerSecond;

    /// <summary>
    /// Quantité d'énergie décroissant par action d'utilisation
    /// </summary>
    public float EnergyDecay => energyDecay;

    /// <summary>
    /// Quantité d'énergie actuelle du joueur
    /// </summary>
    public int Energy
    {
        get
        {
            return _energy;
        }
        set
        {
            // Only the upper bound is applied: writing 12 with a cap of 10 stores 10, but a
            // negative value is stored unchanged.
            _energy = value < maxEnergyForTheRound ? value : maxEnergyForTheRound;
        }
    }

    /// <summary>
    /// Quantité d'énergie maximale du joueur si ceux-ci sont en mode Campagne
    /// </summary>
    public int MaxEnergy => maxEnergy;

    /// <summary>
    /// Quantité d'énergie maximale du joueur si ceux-ci sont en mode Aléatoire
    /// </summary>
    public int RandomModeMaxEnergy => randomModeMaxEnergy;

    /// <summary>
    /// Quantité d'énergie maximale du joueur pour le niveau actuel
    /// </summary>
    public int MaxEnergyForTheRound
    {
        get => maxEnergyForTheRound;
        set
        {
            // Setting the cap leaves the stored energy unchanged, so energy can stay above a
            // lowered cap until Energy is written or RefillEnergy runs.
            maxEnergyForTheRound = value;
        }
    }


    /// <summary>
    /// InvokeRepeating takes the repeat interval in seconds as its third argument, so the delay
    /// between single-unit gains is one over energyRecoveredPerSecond: 2 gives two units per second.
    /// </summary>
    private void Awake()
    {
        // Tentative de récupération d'énergie en permanence
        InvokeRepeating("RecoverEnergy", 0.0f, 1f / energyRecoveredPerSecond);

        // Le joueur récupère l'énergie maximal disponible pour le niveau
        maxEnergyForTheRound = maxEnergy;
    }

    /// <summary>
    /// Fait décroitre l'énergie du joueur d'une unité
    /// </summary>
    public void DecayEnergy()
    {
        // Energy stays at zero once it is empty.
        if (_energy > 0)
            _energy--;
    }

    /// <summary>
    /// Donne l'énergie maximale possible au joueur
    /// </summary>
    public void RefillEnergy()
    {
        _energy = maxEnergyForTheRound;
    }

    /// <summary>
    /// Fait récupérer au joueur une unité d'énergie
    /// </summary>
    public void RecoverEnergy()
    {
        // Gains stop at the round cap: with a cap of 5, going from empty to full takes five ticks.
        if (_energy < maxEnergyForTheRound)
            _energy++;
    }
}
