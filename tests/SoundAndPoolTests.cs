/*
 * Tests check that music and sound calls resolve through a resource lookup that caches loaded
 * clips, and that a pool hands out inactive prefab copies and reuses returned ones.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class SoundAndPoolTests
{
    [Fact]
    public void SoundsComeFromResourcesReadOnce()
    {
        Game.Start();
        Assert.Equal("music: Battle\nsound: Shoot\n", Capture(() => { SoundManager.PlayMusic("Battle"); SoundManager.PlaySound("Shoot"); }));
        // The same key twice yields the same object, so each clip is loaded once.
        Assert.Same(SoundDictionary.Get("SoundEffects/Dash"), SoundDictionary.Get("SoundEffects/Dash"));
        // Late starts absent; once its file exists, the next Get finds it.
        Assert.Null(SoundDictionary.Get("SoundEffects/Late"));
        string late = Path.Combine(AppContext.BaseDirectory, "Resources", "SoundEffects", "Late.wav");
        File.WriteAllText(late, "");
        try
        {
            Assert.Equal("Late", SoundDictionary.Get("SoundEffects/Late").name);
        }
        finally
        {
            File.Delete(late);
        }
    }

    /// <summary>
    /// Returns whatever play writes to Console.
    /// </summary>
    static string Capture(Action play)
    {
        var output = new StringWriter();
        Console.SetOut(output);
        play();
        return output.ToString();
    }

    [Fact]
    public void PoolHandsOutInactiveObjectsAndReusesReturnedOnes()
    {
        Engine.Reset();
        GameObject prefab = Engine.Prefab(g => g.AddComponent<Bullet>(), "Bullet");
        GameObjectPool pool = Engine.Set(new GameObject("Pool").AddComponent<GameObjectPool>(), "prefab", prefab);
        GameObject bullet = pool.Get();
        Assert.False(bullet.activeInHierarchy);
        Assert.Same(pool, bullet.GetComponent<Bullet>().Pool);
        bullet.SetActive(true);
        pool.ReturnToPool(bullet);
        Assert.False(bullet.activeInHierarchy);
        // The returned bullet is handed out first; with it taken, the next Get must give a
        // different object.
        Assert.Same(bullet, pool.Get());
        Assert.NotSame(bullet, pool.Get());
    }
}
