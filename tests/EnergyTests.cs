/*
 * Tests the energy component on its own: each test builds a fresh prefab with recovery 10 per
 * second, decay 0.1 and a cap of 3, runs the engine clock, and reads Energy.
 */
using UnityEngine;
using Xunit;

public class EnergyTests
{
    static EnergyUser Energy()
    {
        Engine.Reset();
        GameObject prefab = Engine.Prefab(g => Engine.Set(g.AddComponent<EnergyUser>(), "energyRecoveredPerSecond", 10f, "energyDecay", 0.1f, "maxEnergy", 3), "Energy");
        return Object.Instantiate(prefab).GetComponent<EnergyUser>();
    }

    [Fact]
    public void RecoveryAndWritesStopAtTheRoundCap()
    {
        EnergyUser energy = Energy();
        // After 0.15 seconds the test expects 2, which is still below the cap of 3.
        Engine.Run(0.15, new());
        Assert.Equal(2, energy.Energy);
        Engine.Run(1, new());
        Assert.Equal(3, energy.Energy);
        energy.Energy = 12;
        Assert.Equal(3, energy.Energy);
    }

    [Fact]
    public void DecayStopsAtZeroAndRefillGivesTheCap()
    {
        EnergyUser energy = Energy();
        Engine.Run(1, new());
        // Stopping the recovery first leaves only the decay running, repeated every EnergyDecay
        // seconds.
        energy.CancelInvoke();
        energy.InvokeRepeating("DecayEnergy", 0, energy.EnergyDecay);
        Engine.Run(1, new());
        Assert.Equal(0, energy.Energy);
        energy.MaxEnergyForTheRound = 5;
        energy.RefillEnergy();
        Assert.Equal(5, energy.Energy);
    }
}
