/*
 * Checks that account data and stored bytes survive a trip through files under
 * Application.persistentDataPath. The first test loads an Account before anything is saved, then
 * saves a changed Account and loads it into a new one. The second test sends bytes through the
 * base64 and text-encoding wrappers and compares both the file on disk and the bytes read back.
 */
using System.IO;
using System.Linq;
using System.Text;
using Horror;
using UnityEngine;
using Xunit;

public class AccountTests : EngineTest
{
    [Fact]
    public void AccountSavedThroughPersistentStorageLoadsIntoFreshAccountAndNoFileKeepsDefaults()
    {
        var firstLaunch = new Account();
        firstLaunch.GameSettings.AudioVolume.Value = 0.3f;
        // Nothing has been saved yet in this test, so the load leaves the 0.3 set just above and
        // the default flags: tips on, ads not disabled.
        firstLaunch.Load(new PersistentStorage());
        Assert.Equal(0.3f, firstLaunch.GameSettings.AudioVolume.Value);
        Assert.True(firstLaunch.TipsEnabled.Value);
        Assert.False(firstLaunch.AdsDisabled.Value);

        var account = new Account();
        account.AdsDisabled.Value = account.TutorialViewed.Value = account.IntroViewed.Value = account.SpecialOfferPurchased.Value = true;
        account.TipsEnabled.Value = false;
        var s = account.GameSettings;
        s.AudioVolume.Value = 0.5f;
        s.LookSensitivity.Value = 0.75f;
        s.GraphicsQuality.Value = 1;
        s.Framerate.Value = 45;
        s.VSync.Value = 0;
        account.UnlockCharacter("unlock_monster_2");
        account.Save(new PersistentStorage());
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "account.save")));

        var loaded = new Account();
        loaded.Load(new PersistentStorage());
        Assert.True(loaded.AdsDisabled.Value && loaded.TutorialViewed.Value && loaded.IntroViewed.Value && loaded.SpecialOfferPurchased.Value);
        Assert.False(loaded.TipsEnabled.Value);
        Assert.True(loaded.CharacterUnlocked("unlock_monster_2"));
        Assert.False(loaded.CharacterUnlocked("unlock_all"));
        var l = loaded.GameSettings;
        // One tuple compares all five settings, so a mismatch shows every value at once.
        Assert.Equal((0.5f, 0.75f, 1, 45, 0), (l.AudioVolume.Value, l.LookSensitivity.Value, l.GraphicsQuality.Value, l.Framerate.Value, l.VSync.Value));
    }

    [Fact]
    public void Base64AndEncodableStorageWrappersRoundTripBytes()
    {
        // All 256 byte values, 0 to 255, so the round trip also covers bytes that are not
        // printable text.
        var bytes = Enumerable.Range(0, 256).Select(i => (byte)i).ToArray();
        var base64 = new Base64StorageComposition(new PersistentStorage());
        base64.Save("data/blob.bin", bytes);
        Assert.Equal(System.Convert.ToBase64String(bytes), File.ReadAllText(Path.Combine(Application.persistentDataPath, "data/blob.bin")));
        Assert.Equal(bytes, base64.Load("data/blob.bin"));

        var text = Encoding.UTF8.GetBytes("Ключ: key");
        var utf16 = new EncodableStorageComposition(new PersistentStorage(), Encoding.Unicode);
        utf16.Save("note.txt", text);
        // Save turns the UTF-8 input into UTF-16 on disk, and Load turns it back into the same
        // UTF-8 bytes.
        Assert.Equal(Encoding.Unicode.GetBytes("Ключ: key"), File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "note.txt")));
        Assert.Equal(text, utf16.Load("note.txt"));
    }
}
