/*
 * Tests two helpers on their own. The first checks LoadSaveControl's save and load with their
 * defaults. The second checks that ObjectPool hands back recycled objects keyed by their current
 * name.
 */
using UnityEngine;
using Xunit;

public class CoreTests : GameTest
{
    [Fact]
    public void LoadSaveControlStoresBoolsAsOneAndZeroAndFallsBackToDefaults()
    {
        LoadSaveControl.SaveData("On", true);
        LoadSaveControl.SaveData("Off", false);
        LoadSaveControl.SaveData("Two", 2);
        Assert.Equal(1, PlayerPrefs.GetInt("On"));
        Assert.Equal(0, PlayerPrefs.GetInt("Off"));
        Assert.True(LoadSaveControl.LoadBool("On"));
        Assert.False(LoadSaveControl.LoadBool("Off", true));
        // A stored 2 reads as false whatever the default. So LoadBool gives true only for a stored
        // 1, and the default is used only when the key is missing.
        Assert.False(LoadSaveControl.LoadBool("Two"));
        Assert.False(LoadSaveControl.LoadBool("Two", true));
        Assert.False(LoadSaveControl.LoadBool("Missing"));
        Assert.True(LoadSaveControl.LoadBool("Missing", true));
        Assert.Equal(7, LoadSaveControl.LoadInt("Missing", 7));
        Assert.Equal("x", LoadSaveControl.LoadData("Missing", "x"));
    }

    [Fact]
    public void ObjectPoolReusesRecycledObjectsByName()
    {
        ObjectPool pool = ObjectPool.GetInstance();
        GameObject coin = Spawn("Coin", 1, 2);
        Assert.Equal("Coin", coin.name);
        pool.RecycleObj(coin);
        Assert.False(coin.activeSelf);

        GameObject again = Spawn("Coin", 3, 4);
        Assert.Same(coin, again);
        Assert.True(again.activeSelf);
        // Reuse also places the object at the requested spawn position.
        Assert.Equal(new Vector2(3, 4), (Vector2)again.transform.position);

        // Renaming before recycling files the object under its new name. A later Coin request then
        // gets a new object, and Saw gets this one back.
        again.name = "Saw";
        pool.RecycleObj(again);
        Assert.NotSame(again, Spawn("Coin", 0, 0));
        Assert.Same(again, Spawn("Saw", 0, 0));
    }
}
