/*
 * Drives the game through GameTest's command runner to check coins and sound. The first test
 * follows coins from where they first sit above each traffic car to when the player or another car
 * takes them. A taken coin goes back into the CoinManager pool, and at game over the count is
 * added to the saved total. The second test checks AudioManager name lookups, the music and
 * effects toggles, how mute survives a restart, the single AudioManager kept across scene loads,
 * click sounds and the screenshot key.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class CoinAndSoundTests : GameTest
{
    /// <summary>
    /// Single throws unless exactly one pickupable lies within 0.01 of the point, so each lookup
    /// also asserts that exactly one coin is at that spot.
    /// </summary>
    static GameObject CoinAt(Vector3 place) => GameObject.FindGameObjectsWithTag("Pickupable").Single(c => Vector3.Distance(c.transform.position, place) < 0.01f);

    [Fact]
    public void TrafficDropsCoinsThatThePlayerTakes()
    {
        Run("click PlayButton", "wait 1");
        GameObject[] cars = Traffic();
        // Each car's coin is looked up 1.5 above the car, so this line fails unless every starting
        // car carries its own coin at that height.
        GameObject[] coins = cars.Select(c => CoinAt(c.transform.position + new Vector3(0, 1.5f, 0))).ToArray();
        Quaternion turned = coins[0].transform.rotation;
        Run("click StartButton", "wait 4");
        Assert.NotEqual(turned, coins[0].transform.rotation);

        CoinManager manager = Get<CoinManager>("CoinManager");
        // The private pool is read by reflection: a coin in play must be absent from the list, and
        // it must return to the list once taken.
        List<GameObject> pool = (List<GameObject>)Field(manager, "avalibleCoins");
        Transform player = Obj("Player").transform;
        manager.SpawnCoin(player.position + new Vector3(0, 0, 5));
        // SpawnCoin at player +5 in z gives a coin 1.5 higher, the same offset that traffic coins
        // have.
        GameObject coin = CoinAt(player.position + new Vector3(0, 1.5f, 5));
        Assert.DoesNotContain(coin, pool);
        Run("wait 0.5");
        Assert.Equal("1", Text("CoinText"));
        Assert.True(Playing("Coin Pickup"));
        Assert.False(coin.activeSelf);
        Assert.Contains(coin, pool);

        // Takes the first coin still active and moves a different car to 1.5 below it, so the coin
        // is taken by traffic rather than by the player.
        int first = System.Array.FindIndex(coins, c => c.activeSelf);
        GameObject dropped = coins[first], other = cars[first == 0 ? 1 : 0];
        other.transform.position = dropped.transform.position - new Vector3(0, 1.5f, 0);
        Run("wait 0.1");
        Assert.False(dropped.activeSelf);
        Assert.Contains(dropped, pool);

        // After GameOver, a coin spawned ahead is still collected: the game-over count shows 1,
        // and the saved Coins rises from the fresh file's 0 to 1.
        Get<GameController>("GameController").GameOver();
        manager.SpawnCoin(player.position + new Vector3(0, 0, 5));
        Run("wait 0.5");
        Assert.Equal("1", Text("GameOverCoinsText"));
        Assert.Equal(1, PlayerPrefs.GetFloat("Coins"));
    }

    [Fact]
    public void SoundsPlayAndTheTogglesMuteTheirOwnSources()
    {
        AudioManager.instance.Play("Horn");
        // An unknown sound name produces a warning in the captured console and no exception.
        Assert.Contains("Warning: Sound: Horn not found!", log.ToString());

        Sound[] sounds = AudioManager.instance.sounds;
        Assert.True(Playing("Music"));
        Assert.All(sounds, s => Assert.False(s.source.mute));
        Run("click SettingsButton");
        Assert.True(Active("MusicOn") && Active("EffectsOn") && !Active("MusicOff") && !Active("EffectsOff"));
        Run("click MusicOn");
        Assert.True(Active("MusicOff") && !Active("MusicOn"));
        // After MusicOn is clicked, the source named Music is the only one muted.
        Assert.All(sounds, s => Assert.Equal(s.name == "Music", s.source.mute));
        Run("click MusicOff", "click EffectsOn");
        Assert.True(Active("MusicOn") && Active("EffectsOff") && !Active("EffectsOn"));
        // Switching music back on and effects off inverts the pattern, so every source except
        // Music is muted.
        Assert.All(sounds, s => Assert.Equal(s.name != "Music", s.source.mute));
        Restart();
        // The same pattern is checked on the instance after Restart, which shows that the toggles
        // are saved and reapplied.
        Assert.All(AudioManager.instance.sounds, s => Assert.Equal(s.name != "Music", s.source.mute));

        AudioManager kept = AudioManager.instance;
        Run("click PlayButton", "wait 1");
        Assert.Same(kept, Get<AudioManager>("AudioManager"));
        Assert.False(Playing("Button Click"));
        Run("click PauseButton");
        Assert.True(Playing("Button Click"));
        Run("click MenuButton", "wait 1");
        // Back in the menu there is still a single AudioManager, and it is the one kept from
        // before.
        Assert.Single(Engine.SceneObjects, o => o.name == "AudioManager");
        Assert.Same(kept, AudioManager.instance);

        // The file is deleted first so that its existence afterwards proves the P key wrote it.
        File.Delete("Screenshot.png");
        Run("key P");
        Assert.True(File.Exists("Screenshot.png"));
    }
}
